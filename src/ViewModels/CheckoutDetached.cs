/*
 * Confirms a detached-HEAD checkout of a commit or tag. The constructor starts a background check
 * for local changes and posts the answer to the thread that built it, so it must be built where a
 * synchronization context is current. Sure then checks out with --detach and the chosen way of
 * dealing with local changes.
 */
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class CheckoutDetached : Popup
    {
        /// <summary>
        /// A commit or a tag.
        /// </summary>
        public object Target { get; }

        public bool HasLocalChanges
        {
            get => _hasLocalChanges;
            private set => SetProperty(ref _hasLocalChanges, value);
        }

        public Models.DealWithLocalChanges DealWithLocalChanges { get; set; }

        public CheckoutDetached(Repository repo, object target)
        {
            _repo = repo;
            Target = target;
            // The popup shows at once; the local-changes choice follows when git has answered.
            Task.Run(() => Commands.Checkout.HasLocalChanges(repo.FullPath)).ContinueWith(t => HasLocalChanges = t.Result, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public override async Task<bool> Sure()
        {
            // Uses whatever DealWithLocalChanges holds at confirmation, even if the background
            // check has not answered yet.
            await Commands.Checkout.RunAsync(_repo.FullPath, DealWithLocalChanges, ["--detach", RevisionOf(Target)]);
            return true;
        }

        private readonly Repository _repo;
        private bool _hasLocalChanges;
    }
}
