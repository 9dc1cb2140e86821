/*
 * Popup that, when confirmed, reverts one commit in the repository's working copy, and optionally
 * leaves the result uncommitted.
 */
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class Revert : Popup
    {
        public Models.Commit Target { get; }

        /// <summary>
        /// Passed straight to the revert command; false leaves the reverted changes staged rather
        /// than committed.
        /// </summary>
        public bool AutoCommit { get; set; } = true;

        public Revert(Repository repo, Models.Commit target)
        {
            _repo = repo;
            Target = target;
        }

        public override async Task<bool> Sure()
        {
            await new Commands.Revert(_repo.FullPath, Target.SHA, AutoCommit).ExecAsync();
            return true;
        }

        private readonly Repository _repo;
    }
}
