using System;
using System.Collections.Generic;

namespace TalvaLio.Commands
{
    public class GitFlow : Command
    {
        /// <summary>
        /// The branch prefixes `git flow init` wrote to the config, by branch type.
        /// </summary>
        public static Dictionary<Models.GitFlowBranchType, string> QueryPrefixes(string repo)
        {
            var prefixes = new Dictionary<Models.GitFlowBranchType, string>();
            var rs = new Command() { WorkingDirectory = repo, Args = ["config", "--get-regexp", @"^gitflow\.prefix\.(feature|release|hotfix)$"] }.ReadToEnd();
            foreach (var line in rs.StdOut.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = line.Split(' ', 2);
                if (parts.Length == 2 && parts[1].Length > 0)
                    prefixes[Enum.Parse<Models.GitFlowBranchType>(parts[0].Substring(15), true)] = parts[1];
            }
            return prefixes;
        }

        public GitFlow(string repo, Models.GitFlowBranchType type, string name, bool rebase, bool squash, bool keep)
        {
            WorkingDirectory = repo;
            Args = ["flow", type.ToString().ToLowerInvariant(), "finish"];
            // Only features rebase; releases and hotfixes tag, so they take a message instead of
            // prompting for one.
            if (type != Models.GitFlowBranchType.Feature)
                Args.AddRange(["-m", name]);
            else if (rebase)
                Args.Add("-r");
            if (squash)
                Args.Add("-S");
            if (keep)
                Args.Add("-k");
            Args.Add(name);
        }
    }
}
