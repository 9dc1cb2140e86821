/*
 * A popup that checks out a local branch and fast-forwards it to the remote branch it tracks, with
 * the same choice for uncommitted changes as a plain checkout. HasLocalChanges is filled in by a
 * background check once git answers.
 */
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class CheckoutAndFastForward : Popup
    {
        public Models.Branch LocalBranch { get; }

        public Models.Branch RemoteBranch { get; }

        public bool HasLocalChanges
        {
            get => _hasLocalChanges;
            private set => SetProperty(ref _hasLocalChanges, value);
        }

        public Models.DealWithLocalChanges DealWithLocalChanges { get; set; }

        public CheckoutAndFastForward(Repository repo, Models.Branch localBranch, Models.Branch remoteBranch)
        {
            _repo = repo;
            LocalBranch = localBranch;
            RemoteBranch = remoteBranch;
            // The popup shows at once; the local-changes choice follows when git has answered.
            Task.Run(() => Commands.Checkout.HasLocalChanges(repo.FullPath)).ContinueWith(t => HasLocalChanges = t.Result, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public override async Task<bool> Sure()
        {
            // The second list holds git arguments for a merge that only fast-forwards, so a
            // diverged local branch fails rather than gaining a merge commit.
            await Commands.Checkout.RunAsync(_repo.FullPath, DealWithLocalChanges, [LocalBranch.Name], ["merge", "--ff-only", RemoteBranch.FriendlyName]);
            return true;
        }

        private readonly Repository _repo;
        private bool _hasLocalChanges;
    }
}
