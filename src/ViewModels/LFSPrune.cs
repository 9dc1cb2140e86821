/*
 * Confirms pruning the repository's Git LFS objects, and returns true once the prune has finished.
 */
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class LFSPrune : Popup
    {
        public LFSPrune(Repository repo)
        {
            _repo = repo;
        }

        public override async Task<bool> Sure()
        {
            await new Commands.LFS(_repo.FullPath).PruneAsync();
            return true;
        }

        private readonly Repository _repo;
    }
}
