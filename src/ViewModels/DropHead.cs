using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class DropHead : Popup
    {
        public Models.Commit Target { get; }

        public Models.Commit NewHead { get; }

        public DropHead(Repository repo, Models.Commit head)
        {
            _repo = repo;
            Target = head;
            // The parent may be outside a filtered history; its SHA is enough then.
            NewHead = repo.Commits.Find(x => x.SHA == head.Parents[0]) ?? new Models.Commit() { SHA = head.Parents[0] };
        }

        public override async Task<bool> Sure()
        {
            // --keep moves the branch but keeps (or refuses to lose) the local changes.
            await new Commands.Reset(_repo.FullPath, NewHead.SHA, "--keep").ExecAsync();
            return true;
        }

        private readonly Repository _repo;
    }
}
