using System;

namespace TalvaLio.Commands
{
    public class GitFlow : Command
    {
        /// <summary>
        /// The branch's git-flow type and its name without the prefix, from the prefixes
        /// `git flow init` wrote to the config.
        /// </summary>
        public static (Models.GitFlowBranchType, string) Detect(string repo, string branch)
        {
            var rs = new Command() { WorkingDirectory = repo, Args = ["config", "--get-regexp", @"^gitflow\.prefix\.(feature|release|hotfix)$"] }.ReadToEnd();
            foreach (var line in rs.StdOut.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = line.Split(' ', 2);
                if (parts.Length == 2 && parts[1].Length > 0 && branch.StartsWith(parts[1]))
                    return (Enum.Parse<Models.GitFlowBranchType>(parts[0].Substring(15), true), branch.Substring(parts[1].Length));
            }
            return (Models.GitFlowBranchType.None, branch);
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
