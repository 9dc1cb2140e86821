/*
 * Reverts one commit with git revert --no-edit; without autoCommit, --no-commit leaves the changes
 * uncommitted.
 */
namespace TalvaLio.Commands
{
    public class Revert : Command
    {
        public Revert(string repo, string sha, bool autoCommit)
        {
            WorkingDirectory = repo;
            Args = ["revert", "--no-edit", sha];
            if (!autoCommit)
                Args.Add("--no-commit");
        }
    }
}
