using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class EditBranchDescription : Popup
    {
        public Models.Branch Target { get; }

        public string Description { get; set; }

        public EditBranchDescription(Repository repo, Models.Branch target)
        {
            _repo = repo;
            Target = target;
            _key = $"branch.{target.Name}.description";
            Description = Config(_key).ReadToEnd().StdOut.TrimEnd();
        }

        public override async Task<bool> Sure()
        {
            // Unsetting fails, with nothing to undo, when no description was set.
            if (string.IsNullOrWhiteSpace(Description))
                await Config("--unset", _key).ReadToEndAsync();
            else
                await Config(_key, Description).ExecAsync();
            return true;
        }

        private Commands.Command Config(params string[] args)
        {
            return new Commands.Command() { WorkingDirectory = _repo.FullPath, Args = ["config", .. args] };
        }

        private readonly Repository _repo;
        private readonly string _key;
    }
}
