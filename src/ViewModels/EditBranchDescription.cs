/*
 * Edits a branch's description, which git config stores under branch.<name>.description. The
 * constructor reads the current value in the background and sets Description on the thread that
 * built it. Sure unsets the key when the text is blank, and otherwise writes the new text.
 */
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class EditBranchDescription : Popup
    {
        public Models.Branch Target { get; }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public EditBranchDescription(Repository repo, Models.Branch target)
        {
            _repo = repo;
            Target = target;
            _key = $"branch.{target.Name}.description";
            // TrimEnd drops the newline git config prints after the value, so an unchanged
            // description is written back exactly as it was read.
            Config(_key).ReadToEndAsync().ContinueWith(t => Description = t.Result.StdOut.TrimEnd(), TaskScheduler.FromCurrentSynchronizationContext());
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
        private string _description;
    }
}
