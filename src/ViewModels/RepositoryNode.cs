using Avalonia.Collections;

using CommunityToolkit.Mvvm.ComponentModel;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// A node of the Welcome tree: a repository (Id is its full path) or a folder of nodes.
    /// </summary>
    public class RepositoryNode : ObservableObject
    {
        public string Id { get; set; } = string.Empty;

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public bool IsRepository { get; set; }

        public int Bookmark
        {
            get => _bookmark;
            set => SetProperty(ref _bookmark, value);
        }

        public AvaloniaList<RepositoryNode> SubNodes { get; set; } = new();

        private string _name = string.Empty;
        private int _bookmark;
    }
}
