/*
 * Reads up to 10000 commits in date order with git log, one line of NUL-separated fields per
 * commit. Each line becomes a Models.Commit with its parents, author, timestamp, subject and
 * decorators, which are parsed from full ref names. The caller's limits go before a trailing "--",
 * so they are never read as paths.
 */
using System;
using System.Collections.Generic;

namespace TalvaLio.Commands
{
    public class QueryCommits : Command
    {
        public QueryCommits(string repo, IEnumerable<string> limits)
        {
            WorkingDirectory = repo;
            // --decorate=full makes %D report full names such as refs/heads/main, which the prefix
            // checks below rely on.
            Args = ["log", "--date-order", "--no-show-signature", "--decorate=full", "-n", "10000", "--format=%H%x00%P%x00%an%x00%ae%x00%at%x00%D%x00%s"];
            Args.AddRange(limits);
            Args.Add("--");
        }

        public List<Models.Commit> Result()
        {
            var commits = new List<Models.Commit>();
            foreach (var line in ReadToEnd().StdOut.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = line.Split('\0');
                // Lines with fewer than seven fields are dropped rather than half-parsed.
                if (parts.Length < 7)
                    continue;

                // AuthorTime is the Unix timestamp from %at, and Parents is empty for a root
                // commit.
                var commit = new Models.Commit()
                {
                    SHA = parts[0],
                    Parents = new List<string>(parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries)),
                    Author = parts[2],
                    AuthorEmail = parts[3],
                    AuthorTime = ulong.Parse(parts[4]),
                    Subject = parts[6],
                };

                // %D separates refs with ', '. The prefix lengths are 19 for 'HEAD ->
                // refs/heads/', 11 for 'refs/heads/', 13 for 'refs/remotes/' and 15 for 'tag:
                // refs/tags/'. So 'HEAD -> refs/heads/main' becomes a CurrentBranchHead named
                // main, a detached 'HEAD' keeps its name, and remote /HEAD refs are ignored.
                foreach (var d in parts[5].Split(", ", StringSplitOptions.RemoveEmptyEntries))
                {
                    if (d.StartsWith("HEAD -> refs/heads/"))
                        commit.Decorators.Add(new() { Type = Models.DecoratorType.CurrentBranchHead, Name = d.Substring(19) });
                    else if (d == "HEAD")
                        commit.Decorators.Add(new() { Type = Models.DecoratorType.Head, Name = d });
                    else if (d.StartsWith("refs/heads/"))
                        commit.Decorators.Add(new() { Type = Models.DecoratorType.LocalBranchHead, Name = d.Substring(11) });
                    else if (d.StartsWith("refs/remotes/") && !d.EndsWith("/HEAD"))
                        commit.Decorators.Add(new() { Type = Models.DecoratorType.RemoteBranchHead, Name = d.Substring(13) });
                    else if (d.StartsWith("tag: refs/tags/"))
                        commit.Decorators.Add(new() { Type = Models.DecoratorType.Tag, Name = d.Substring(15) });
                }
                commits.Add(commit);
            }
            return commits;
        }
    }
}
