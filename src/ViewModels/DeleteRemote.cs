/*
 * Confirms removing one remote by running git remote remove with its name, and returns true once
 * the command has finished.
 */
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class DeleteRemote : Popup
    {
        public Models.Remote Remote { get; }

        public DeleteRemote(Repository repo, Models.Remote remote)
        {
            _repo = repo;
            Remote = remote;
        }

        public override async Task<bool> Sure()
        {
            await new Commands.Remote(_repo.FullPath, "remove", Remote.Name).ExecAsync();
            return true;
        }

        private readonly Repository _repo;
    }
}
