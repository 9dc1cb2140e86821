/*
 * Parses git worktree list --porcelain into Models.Worktree entries holding each path and short
 * branch name. In that output each worktree is a block of lines, and a blank line separates the
 * blocks.
 */
using System;
using System.Collections.Generic;

namespace TalvaLio.Commands
{
    public class QueryWorktrees : Command
    {
        public QueryWorktrees(string repo)
        {
            WorkingDirectory = repo;
            Args = ["worktree", "list", "--porcelain"];
        }

        /// <summary>
        /// The linked worktrees; the main one comes first in git's list and is left out.
        /// </summary>
        public List<Models.Worktree> Result()
        {
            var worktrees = new List<Models.Worktree>();
            foreach (var block in ReadToEnd().StdOut.Split("\n\n", StringSplitOptions.RemoveEmptyEntries))
            {
                var wt = new Models.Worktree();
                // Lines other than worktree and branch, such as HEAD or detached, are ignored, so
                // a detached worktree leaves Branch unset.
                foreach (var line in block.Split('\n'))
                {
                    if (line.StartsWith("worktree "))
                        wt.FullPath = line.Substring(9);
                    else if (line.StartsWith("branch "))
                        wt.Branch = line.Substring(7).Replace("refs/heads/", "");
                }
                worktrees.Add(wt);
            }
            if (worktrees.Count > 0)
                worktrees.RemoveAt(0);
            return worktrees;
        }
    }
}
