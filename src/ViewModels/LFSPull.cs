/*
 * Pulls Git LFS content from a remote the person picks, with the repository's first remote
 * selected at the start.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class LFSPull : Popup
    {
        public List<Models.Remote> Remotes { get; }

        [Required]
        public Models.Remote SelectedRemote
        {
            get => _selectedRemote;
            set => SetProperty(ref _selectedRemote, value, true);
        }

        public LFSPull(Repository repo)
        {
            _repo = repo;
            Remotes = repo.Remotes;
            // With no remotes, the selection starts as null, which fails the Required check.
            _selectedRemote = Remotes.Count > 0 ? Remotes[0] : null;
        }

        public override async Task<bool> Sure()
        {
            await new Commands.LFS(_repo.FullPath).PullAsync(SelectedRemote.Name);
            return true;
        }

        private readonly Repository _repo;
        private Models.Remote _selectedRemote;
    }
}
