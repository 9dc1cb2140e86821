using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class Checkout : Popup
    {
        public string BranchName { get; }

        public bool HasLocalChanges { get; }

        public Models.DealWithLocalChanges DealWithLocalChanges { get; set; }

        public Checkout(Repository repo, Models.Branch branch)
        {
            _repo = repo;
            BranchName = branch.Name;
            HasLocalChanges = Commands.Checkout.HasLocalChanges(repo.FullPath);
        }

        public override async Task<bool> Sure()
        {
            await Commands.Checkout.RunAsync(_repo.FullPath, DealWithLocalChanges, [BranchName]);
            return true;
        }

        private readonly Repository _repo;
    }
}
