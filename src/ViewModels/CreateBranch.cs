/*
 * Creates a branch at a chosen branch, tag or commit, optionally checks it out, and optionally
 * replaces a branch of the same name. Like the detached checkout, it learns in the background
 * whether there are local changes. Names are checked through data annotations by CheckNewName,
 * which RenameBranch reuses. Sure picks one of three git commands from the checkout and overwrite
 * flags.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class CreateBranch : Popup
    {
        /// <summary>
        /// The branch, tag or commit the new branch starts at.
        /// </summary>
        public object BasedOn { get; }

        [Required(ErrorMessage = "Branch name is required")]
        [CustomValidation(typeof(CreateBranch), nameof(ValidateName))]
        public string CreateBranchName
        {
            get => _name;
            set => SetProperty(ref _name, value, true);
        }

        public bool CheckoutAfterCreated
        {
            get => _checkoutAfterCreated;
            set
            {
                if (SetProperty(ref _checkoutAfterCreated, value))
                    OnPropertyChanged(nameof(OverwriteExistingTip));
            }
        }

        public bool HasLocalChanges
        {
            get => _hasLocalChanges;
            private set => SetProperty(ref _hasLocalChanges, value);
        }

        public Models.DealWithLocalChanges LocalChangesMethod
        {
            get => _localChangesMethod;
            set
            {
                if (SetProperty(ref _localChangesMethod, value))
                    OnPropertyChanged(nameof(UseStashToDeal));
            }
        }

        /// <summary>
        /// A stash is only taken around a checkout, so the view then keeps the checkout on.
        /// </summary>
        public bool UseStashToDeal => _localChangesMethod == Models.DealWithLocalChanges.StashAndReapply;

        public bool OverwriteExisting
        {
            get => _overwriteExisting;
            set
            {
                // Re-validates the name because clashing with an existing branch is only an error
                // while overwriting is off. This is skipped while no name has been typed.
                if (SetProperty(ref _overwriteExisting, value) && !string.IsNullOrEmpty(_name))
                    ValidateProperty(_name, nameof(CreateBranchName));
            }
        }

        public string OverwriteExistingTip => _checkoutAfterCreated ? "-B" : "--force";

        public CreateBranch(Repository repo, object basedOn)
        {
            _repo = repo;
            BasedOn = basedOn;
            // The popup shows at once; the local-changes choice follows when git has answered.
            Task.Run(() => Commands.Checkout.HasLocalChanges(repo.FullPath)).ContinueWith(t => HasLocalChanges = t.Result, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public static ValidationResult ValidateName(string name, ValidationContext ctx)
        {
            var popup = (CreateBranch)ctx.ObjectInstance;
            return CheckNewName(popup._repo, name, popup._overwriteExisting);
        }

        /// <summary>
        /// A new branch name must be one git takes and, unless it replaces that branch, no local
        /// branch's.
        /// </summary>
        public static ValidationResult CheckNewName(Repository repo, string name, bool overwrite)
        {
            // Starts git check-ref-format synchronously, so every validation runs a git process on
            // the calling thread. A non-zero exit marks the name invalid.
            if (!new Commands.Command() { WorkingDirectory = repo.FullPath, Args = ["check-ref-format", "--branch", name] }.ReadToEnd().IsSuccess)
                return new ValidationResult("Not a valid branch name");
            // Compares exact names against local branches only.
            if (!overwrite && repo.LocalBranches.Exists(x => x.Name == name))
                return new ValidationResult("A branch with this name already exists");
            return ValidationResult.Success;
        }

        public override async Task<bool> Sure()
        {
            var basedOn = RevisionOf(BasedOn);
            // With checkout, -b or -B creates the branch and switches to it in one step, honouring
            // the local-changes choice. Without checkout, git branch, with or without --force,
            // leaves the working tree alone.
            if (_checkoutAfterCreated)
                await Commands.Checkout.RunAsync(_repo.FullPath, _localChangesMethod, [_overwriteExisting ? "-B" : "-b", _name, basedOn]);
            else if (_overwriteExisting)
                await new Commands.Branch(_repo.FullPath, "--force", _name, basedOn).ExecAsync();
            else
                await new Commands.Branch(_repo.FullPath, _name, basedOn).ExecAsync();
            return true;
        }

        private readonly Repository _repo;
        private bool _hasLocalChanges;
        private string _name;
        private bool _checkoutAfterCreated = true;
        private Models.DealWithLocalChanges _localChangesMethod;
        private bool _overwriteExisting;
    }
}
