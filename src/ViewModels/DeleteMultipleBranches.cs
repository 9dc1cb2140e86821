using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class DeleteMultipleBranches : Popup
    {
        /// <summary>
        /// All local or all remote branches: the selection of one list.
        /// </summary>
        public List<Models.Branch> Targets { get; }

        public bool Force { get; set; }

        public DeleteMultipleBranches(Repository repo, List<Models.Branch> targets)
        {
            _repo = repo;
            Targets = targets;
        }

        public override async Task<bool> Sure()
        {
            // Deleted branches leave Targets, so another Sure goes on with the rest.
            foreach (var branch in new List<Models.Branch>(Targets))
            {
                if (branch.IsLocal)
                    await new Commands.Branch(_repo.FullPath, Force ? "-D" : "-d", branch.Name).ExecAsync();
                else
                    await new Commands.Push(_repo.FullPath, branch.Remote, [branch.Name], true).ExecAsync();
                Targets.Remove(branch);
            }
            return true;
        }

        private readonly Repository _repo;
    }
}
