/*
 * A popup that checks out a local branch by name and lets the user choose what happens to
 * uncommitted changes. A background check sets HasLocalChanges once git answers.
 */
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class Checkout : Popup
    {
        public string BranchName { get; }

        /// <summary>
        /// False until that check finishes, and also when the check finds nothing to keep.
        /// </summary>
        public bool HasLocalChanges
        {
            get => _hasLocalChanges;
            private set => SetProperty(ref _hasLocalChanges, value);
        }

        public Models.DealWithLocalChanges DealWithLocalChanges { get; set; }

        public Checkout(Repository repo, Models.Branch branch)
        {
            _repo = repo;
            BranchName = branch.Name;
            // The popup shows at once; the local-changes choice follows when git has answered.
            Task.Run(() => Commands.Checkout.HasLocalChanges(repo.FullPath)).ContinueWith(t => HasLocalChanges = t.Result, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public override async Task<bool> Sure()
        {
            // Passes the short name captured at construction, as a one-item list.
            await Commands.Checkout.RunAsync(_repo.FullPath, DealWithLocalChanges, [BranchName]);
            return true;
        }

        private readonly Repository _repo;
        private bool _hasLocalChanges;
    }
}
