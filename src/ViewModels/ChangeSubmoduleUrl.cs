/*
 * A popup that sets a new URL for one submodule, starting from its current URL.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class ChangeSubmoduleUrl : Popup
    {
        public Models.Submodule Submodule { get; }

        [Required]
        public string Url
        {
            get => _url;
            set => SetProperty(ref _url, value, true);
        }

        public ChangeSubmoduleUrl(Repository repo, Models.Submodule submodule)
        {
            _repo = repo;
            Submodule = submodule;
            // Set on the field directly, so no validation or change notice runs before the popup
            // shows.
            _url = submodule.URL;
        }

        public override async Task<bool> Sure()
        {
            await new Commands.Submodule(_repo.FullPath).SetUrlAsync(Submodule.Path, Url);
            return true;
        }

        private readonly Repository _repo;
        private string _url;
    }
}
