using System;
using System.Collections.Generic;

namespace TalvaLio.Commands
{
    public class QueryRemotes : Command
    {
        public QueryRemotes(string repo)
        {
            WorkingDirectory = repo;
            Args = ["remote", "-v"];
        }

        public List<Models.Remote> Result()
        {
            var remotes = new List<Models.Remote>();
            foreach (var line in ReadToEnd().StdOut.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                // A local path may hold spaces, so only the tab and the last space split the line.
                var parts = line.Split('\t', 2);
                if (parts.Length == 2 && parts[1].EndsWith(" (fetch)"))
                    remotes.Add(new Models.Remote() { Name = parts[0], URL = parts[1].Substring(0, parts[1].Length - 8) });
            }
            return remotes;
        }
    }
}
