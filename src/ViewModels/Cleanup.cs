using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// Packs loose objects and drops unreachable ones at once.
    /// </summary>
    public class Cleanup : Popup
    {
        public Cleanup(Repository repo)
        {
            _repo = repo;
        }

        public override async Task<bool> Sure()
        {
            await new Commands.Command() { WorkingDirectory = _repo.FullPath, Args = ["gc", "--prune=now"] }.ExecAsync();
            return true;
        }

        private readonly Repository _repo;
    }
}
