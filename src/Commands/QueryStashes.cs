/*
 * Lists stashes with git stash list. Each line holds the reflog selector and the message,
 * separated by NUL, and lines without exactly two fields are skipped.
 */
using System;
using System.Collections.Generic;

namespace TalvaLio.Commands
{
    public class QueryStashes : Command
    {
        public QueryStashes(string repo)
        {
            WorkingDirectory = repo;
            Args = ["stash", "list", "--format=%gd%x00%s"];
        }

        public List<Models.Stash> Result()
        {
            var stashes = new List<Models.Stash>();
            foreach (var line in ReadToEnd().StdOut.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = line.Split('\0');
                if (parts.Length == 2)
                    stashes.Add(new Models.Stash() { Name = parts[0], Message = parts[1] });
            }
            return stashes;
        }
    }
}
