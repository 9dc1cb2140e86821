/*
 * Pushes one tag to the selected remote or, when PushAllRemotes is on, to every remote of the
 * repository.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class PushTag : Popup
    {
        public Models.Tag Target { get; }

        public List<Models.Remote> Remotes { get; }

        [Required(ErrorMessage = "Remote is required")]
        public Models.Remote SelectedRemote
        {
            get => _selectedRemote;
            set => SetProperty(ref _selectedRemote, value, true);
        }

        public bool PushAllRemotes
        {
            get => _pushAllRemotes;
            set => SetProperty(ref _pushAllRemotes, value);
        }

        public PushTag(Repository repo, Models.Tag target)
        {
            _repo = repo;
            Target = target;
            Remotes = repo.Remotes;
            // With no remotes, nothing is selected, which fails the Required check.
            _selectedRemote = Remotes.Count > 0 ? Remotes[0] : null;
        }

        public override async Task<bool> Sure()
        {
            // Remotes are pushed one after another, each in its own git call. With PushAllRemotes
            // off, the list holds only the selected remote.
            foreach (var remote in _pushAllRemotes ? Remotes : [_selectedRemote])
                await new Commands.Push(_repo.FullPath, remote.Name, [RevisionOf(Target)], false).ExecAsync();
            return true;
        }

        private readonly Repository _repo;
        private Models.Remote _selectedRemote;
        private bool _pushAllRemotes;
    }
}
