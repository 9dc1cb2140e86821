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
                var parts = line.Split(['\t', ' '], StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 3 && parts[2] == "(fetch)")
                    remotes.Add(new Models.Remote() { Name = parts[0], URL = parts[1] });
            }
            return remotes;
        }
    }
}
