/*
 * Confirms running git remote prune for one remote, which drops the local remote-tracking branches
 * that no longer exist on that remote. Returns true once the command has finished.
 */
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class PruneRemote : Popup
    {
        public Models.Remote Remote { get; }

        public PruneRemote(Repository repo, Models.Remote remote)
        {
            _repo = repo;
            Remote = remote;
        }

        public override async Task<bool> Sure()
        {
            await new Commands.Remote(_repo.FullPath, "prune", Remote.Name).ExecAsync();
            return true;
        }

        private readonly Repository _repo;
    }
}
