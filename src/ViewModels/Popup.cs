using System.Threading.Tasks;

using CommunityToolkit.Mvvm.ComponentModel;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// A page's popup: the Launcher shows its view with Sure and Cancel.
    /// </summary>
    public class Popup : ObservableValidator
    {
        public bool InProgress
        {
            get => _inProgress;
            set => SetProperty(ref _inProgress, value);
        }

        /// <summary>
        /// Validates the DataAnnotations of every property; errors show on the fields.
        /// </summary>
        public bool Check()
        {
            ValidateAllProperties();
            return !HasErrors;
        }

        /// <summary>
        /// Does the popup's work; true closes it.
        /// </summary>
        public virtual Task<bool> Sure()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// What git takes for a branch, tag or commit of the page's lists.
        /// </summary>
        protected static string RevisionOf(object target)
        {
            return target switch
            {
                Models.Branch branch => branch.FullName,
                Models.Tag tag => "refs/tags/" + tag.Name,
                _ => ((Models.Commit)target).SHA,
            };
        }

        private bool _inProgress;
    }
}
