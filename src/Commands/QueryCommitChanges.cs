using System;
using System.Collections.Generic;

namespace TalvaLio.Commands
{
    public class QueryCommitChanges : Command
    {
        public QueryCommitChanges(string repo, string sha)
        {
            WorkingDirectory = repo;
            // Unlike diff-tree, show lists a root commit's files too.
            Args = ["show", "--no-show-signature", "--name-status", "--format=", sha];
        }

        public List<Models.Change> Result()
        {
            var changes = new List<Models.Change>();
            foreach (var line in ReadToEnd().StdOut.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                // A rename or copy lists the old path, then the new one.
                var parts = line.Split('\t');
                if (parts.Length >= 2)
                    changes.Add(new Models.Change() { Status = parts[0].Substring(0, 1), Path = parts[^1] });
            }
            return changes;
        }
    }
}
