/*
 * A popup that applies one stash when confirmed, optionally restoring its index and then dropping
 * it.
 */
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class ApplyStash : Popup
    {
        public Models.Stash Stash { get; }

        public bool RestoreIndex { get; set; }

        public bool DropAfterApply { get; set; }

        public ApplyStash(Repository repo, Models.Stash stash)
        {
            _repo = repo;
            Stash = stash;
        }

        public override async Task<bool> Sure()
        {
            var cmd = new Commands.Stash(_repo.FullPath);
            await cmd.ApplyAsync(Stash.Name, RestoreIndex);
            // Reached only when the apply didn't throw, so a failed apply never drops the stash.
            if (DropAfterApply)
                await cmd.DropAsync(Stash.Name);
            return true;
        }

        private readonly Repository _repo;
    }
}
