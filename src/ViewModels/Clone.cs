/*
 * Collects a remote URL, a parent folder and a local name, checks them through data annotations,
 * and clones into parent/local. Setting Remote fills in Local, which re-runs Local's checks,
 * including whether that folder already exists. Sure creates the parent if needed, clones with
 * progress into the full path, then opens the new repository in the launcher.
 */
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class Clone : Popup
    {
        [Required(ErrorMessage = "Remote URL is required")]
        public string Remote
        {
            get => _remote;
            set
            {
                if (SetProperty(ref _remote, value, true) && !string.IsNullOrWhiteSpace(value))
                {
                    // The local name defaults to the URL's last part.
                    var name = value.TrimEnd('/', '\\');
                    name = name.Substring(name.LastIndexOfAny(['/', '\\', ':']) + 1);
                    Local = name.EndsWith(".git") ? name.Substring(0, name.Length - 4) : name;
                }
            }
        }

        [Required(ErrorMessage = "Parent folder is required")]
        public string ParentFolder
        {
            get => _parentFolder;
            set => SetProperty(ref _parentFolder, value, true);
        }

        [Required(ErrorMessage = "Local name is required")]
        [CustomValidation(typeof(Clone), nameof(ValidateLocal))]
        public string Local
        {
            get => _local;
            set => SetProperty(ref _local, value, true);
        }

        public Clone(Launcher launcher)
        {
            _launcher = launcher;
            _parentFolder = Preferences.Instance.ActiveWorkspace.DefaultCloneDir;
        }

        public static ValidationResult ValidateLocal(string local, ValidationContext ctx)
        {
            var clone = (Clone)ctx.ObjectInstance;
            // Only tested when both parts are present, so an empty parent or name never matches an
            // existing path.
            if (!string.IsNullOrEmpty(clone.ParentFolder) && !string.IsNullOrEmpty(local) && Path.Exists(Path.Combine(clone.ParentFolder, local)))
                return new ValidationResult("A folder with this name already exists");
            return ValidationResult.Success;
        }

        public override async Task<bool> Sure()
        {
            var folder = Path.GetFullPath(Path.Combine(_parentFolder, _local ?? string.Empty));
            // Only the parent is created here, and git clone makes the target folder itself;
            // CreateDirectory does nothing if the parent already exists.
            Directory.CreateDirectory(_parentFolder);
            await new Commands.Command() { WorkingDirectory = _parentFolder, Args = ["clone", "--progress", _remote, folder] }.ExecAsync();
            _launcher.OpenRepository(folder);
            return true;
        }

        private readonly Launcher _launcher;
        private string _remote = string.Empty;
        private string _parentFolder;
        private string _local = string.Empty;
    }
}
