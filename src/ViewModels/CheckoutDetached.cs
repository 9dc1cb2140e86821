using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class CheckoutDetached : Popup
    {
        /// <summary>
        /// A commit or a tag.
        /// </summary>
        public object Target { get; }

        public bool HasLocalChanges { get; }

        public Models.DealWithLocalChanges DealWithLocalChanges { get; set; }

        public CheckoutDetached(Repository repo, object target)
        {
            _repo = repo;
            Target = target;
            HasLocalChanges = Commands.Checkout.HasLocalChanges(repo.FullPath);
        }

        public override async Task<bool> Sure()
        {
            await Commands.Checkout.RunAsync(_repo.FullPath, DealWithLocalChanges, ["--detach", RevisionOf(Target)]);
            return true;
        }

        private readonly Repository _repo;
    }
}
