/*
 * Runs git worktree prune in the repository's folder; when Sure returns true, the Launcher page
 * closes this popup and refreshes the repository.
 */
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// Forgets the linked worktrees whose folders are gone.
    /// </summary>
    public class PruneWorktrees : Popup
    {
        public PruneWorktrees(Repository repo)
        {
            _repo = repo;
        }

        public override async Task<bool> Sure()
        {
            await new Commands.Command() { WorkingDirectory = _repo.FullPath, Args = ["worktree", "prune"] }.ExecAsync();
            // Whatever ExecAsync returns is ignored, so the popup closes once the command
            // finishes.
            return true;
        }

        private readonly Repository _repo;
    }
}
