using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class CheckoutAndFastForward : Popup
    {
        public Models.Branch LocalBranch { get; }

        public Models.Branch RemoteBranch { get; }

        public bool HasLocalChanges { get; }

        public Models.DealWithLocalChanges DealWithLocalChanges { get; set; }

        public CheckoutAndFastForward(Repository repo, Models.Branch localBranch, Models.Branch remoteBranch)
        {
            _repo = repo;
            LocalBranch = localBranch;
            RemoteBranch = remoteBranch;
            HasLocalChanges = Commands.Checkout.HasLocalChanges(repo.FullPath);
        }

        public override async Task<bool> Sure()
        {
            await Commands.Checkout.RunAsync(_repo.FullPath, DealWithLocalChanges, [LocalBranch.Name], ["merge", "--ff-only", RemoteBranch.FriendlyName]);
            return true;
        }

        private readonly Repository _repo;
    }
}
