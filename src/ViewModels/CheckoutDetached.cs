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
            HasLocalChanges = Git("status", "--porcelain", "--untracked-files=no").ReadToEnd().StdOut.Trim().Length > 0;
        }

        public override async Task<bool> Sure()
        {
            var stash = HasLocalChanges && DealWithLocalChanges == Models.DealWithLocalChanges.StashAndReapply;
            if (stash)
                await Git("stash", "push").ExecAsync();

            var checkout = Git("checkout", "--detach", RevisionOf(Target));
            if (DealWithLocalChanges == Models.DealWithLocalChanges.Discard)
                checkout.Args.Add("-f");
            await checkout.ExecAsync();

            if (stash)
                await Git("stash", "pop").ExecAsync();
            return true;
        }

        private Commands.Command Git(params string[] args)
        {
            return new Commands.Command() { WorkingDirectory = _repo.FullPath, Args = [.. args] };
        }

        private readonly Repository _repo;
    }
}
