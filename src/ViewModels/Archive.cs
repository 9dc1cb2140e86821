/*
 * A popup that writes an archive of a branch, tag or commit to the chosen file when confirmed.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class Archive : Popup
    {
        /// <summary>
        /// A branch, a tag or a commit.
        /// </summary>
        public object Revision { get; }

        [Required(ErrorMessage = "Output file name is required")]
        public string SaveFile
        {
            get => _saveFile;
            // Passing true validates on each set, so an emptied name shows the Required error at
            // once.
            set => SetProperty(ref _saveFile, value, true);
        }

        public Archive(Repository repo, object revision)
        {
            _repo = repo;
            Revision = revision;
        }

        public override async Task<bool> Sure()
        {
            await new Commands.Archive(_repo.FullPath, RevisionOf(Revision), _saveFile).ExecAsync();
            return true;
        }

        private readonly Repository _repo;
        private string _saveFile = string.Empty;
    }
}
