using Avalonia.Collections;

using CommunityToolkit.Mvvm.ComponentModel;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// Edits the preferences' workspaces in place; the window saves them when it closes.
    /// </summary>
    public class ConfigureWorkspace : ObservableObject
    {
        public AvaloniaList<Workspace> Workspaces => Preferences.Instance.Workspaces;

        public Workspace Selected
        {
            get => _selected;
            set
            {
                if (SetProperty(ref _selected, value))
                    OnPropertyChanged(nameof(CanDeleteSelected));
            }
        }

        /// <summary>
        /// The active workspace holds the open pages, so it stays.
        /// </summary>
        public bool CanDeleteSelected => _selected is { IsActive: false };

        public void Add()
        {
            var workspace = new Workspace() { Name = "Unnamed" };
            Workspaces.Add(workspace);
            Selected = workspace;
        }

        public void Delete()
        {
            if (!CanDeleteSelected)
                return;

            Workspaces.Remove(_selected);
            Selected = null;
        }

        public void MoveSelectedUp()
        {
            MoveSelected(-1);
        }

        public void MoveSelectedDown()
        {
            MoveSelected(1);
        }

        private void MoveSelected(int offset)
        {
            var workspace = _selected;
            var idx = Workspaces.IndexOf(workspace);
            if (idx < 0 || idx + offset < 0 || idx + offset >= Workspaces.Count)
                return;

            Workspaces.Move(idx, idx + offset);
            // The list drops its selection when the item moves.
            Selected = workspace;
        }

        private Workspace _selected;
    }
}
