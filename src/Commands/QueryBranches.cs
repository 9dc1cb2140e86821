/*
 * Lists local and remote-tracking branches by running git for-each-ref with NUL-separated fields.
 * Each output line is parsed into a Models.Branch with its name, remote, current flag, upstream
 * and ahead/behind counts. Refs ending in /HEAD are skipped.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TalvaLio.Commands
{
    public class QueryBranches : Command
    {
        public QueryBranches(string repo)
        {
            WorkingDirectory = repo;
            // The fields are the ref name, '*' for the checked-out branch, the upstream and track
            // text such as '[ahead 2, behind 1]'.
            Args = ["for-each-ref", "--format=%(refname)%00%(HEAD)%00%(upstream)%00%(upstream:track)", "refs/heads", "refs/remotes"];
        }

        public List<Models.Branch> Result()
        {
            var branches = new List<Models.Branch>();
            foreach (var line in ReadToEnd().StdOut.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = line.Split('\0');
                if (parts.Length < 4 || parts[0].EndsWith("/HEAD"))
                    continue;

                var branch = new Models.Branch() { FullName = parts[0], IsCurrent = parts[1] == "*", Upstream = parts[2] };
                if (parts[0].StartsWith("refs/heads/"))
                {
                    branch.IsLocal = true;
                    branch.Name = parts[0].Substring(11);
                }
                else
                {
                    // 13 is the length of 'refs/remotes/'. The remote is the part before the first
                    // slash, so refs/remotes/origin/feature/x gives remote origin and name
                    // feature/x.
                    var shortName = parts[0].Substring(13);
                    var slash = shortName.IndexOf('/');
                    branch.Remote = shortName.Substring(0, slash);
                    branch.Name = shortName.Substring(slash + 1);
                }

                // From '[ahead 2, behind 1]' this gives Ahead 2 and Behind 1; empty track text
                // leaves both 0.
                var ahead = Regex.Match(parts[3], @"ahead (\d+)");
                var behind = Regex.Match(parts[3], @"behind (\d+)");
                branch.Ahead = ahead.Success ? int.Parse(ahead.Groups[1].Value) : 0;
                branch.Behind = behind.Success ? int.Parse(behind.Groups[1].Value) : 0;
                branches.Add(branch);
            }
            return branches;
        }
    }
}
