/*
 * Popup that changes the branch a submodule tracks: it starts from the submodule's current branch
 * and applies the edited value when confirmed.
 */
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class SetSubmoduleBranch : Popup
    {
        public Models.Submodule Submodule { get; }

        public string ChangeTo { get; set; }

        public SetSubmoduleBranch(Repository repo, Models.Submodule submodule)
        {
            _repo = repo;
            Submodule = submodule;
            // Pre-filled, so confirming without an edit writes back the same branch.
            ChangeTo = submodule.Branch;
        }

        public override async Task<bool> Sure()
        {
            await new Commands.Submodule(_repo.FullPath).SetBranchAsync(Submodule.Path, ChangeTo);
            return true;
        }

        private readonly Repository _repo;
    }
}
