/*
 * Renames a local branch with git branch -m, checking the new name with the same test CreateBranch
 * uses.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class RenameBranch : Popup
    {
        public Models.Branch Target { get; }

        [Required(ErrorMessage = "Branch name is required")]
        [CustomValidation(typeof(RenameBranch), nameof(ValidateName))]
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value, true);
        }

        public RenameBranch(Repository repo, Models.Branch target)
        {
            _repo = repo;
            Target = target;
        }

        public static ValidationResult ValidateName(string name, ValidationContext ctx)
        {
            // Always passes overwrite as false, so the name of any existing local branch is
            // rejected, including the target's current name.
            return CreateBranch.CheckNewName(((RenameBranch)ctx.ObjectInstance)._repo, name, false);
        }

        public override async Task<bool> Sure()
        {
            await new Commands.Branch(_repo.FullPath, "-m", Target.Name, _name).ExecAsync();
            return true;
        }

        private readonly Repository _repo;
        private string _name;
    }
}
