/*
 * Confirms dropping all of the repository's stashes in one step, and returns true once the clear
 * has finished.
 */
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class ClearStashes : Popup
    {
        public ClearStashes(Repository repo)
        {
            _repo = repo;
        }

        public override async Task<bool> Sure()
        {
            await new Commands.Stash(_repo.FullPath).ClearAsync();
            return true;
        }

        private readonly Repository _repo;
    }
}
