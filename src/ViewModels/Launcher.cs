using Avalonia.Collections;

using CommunityToolkit.Mvvm.ComponentModel;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// The main window's pages: the Welcome page first, then one page per open repository.
    /// </summary>
    public class Launcher : ObservableObject
    {
        public AvaloniaList<LauncherPage> Pages { get; } = new();

        public LauncherPage ActivePage
        {
            get => _activePage;
            set => SetProperty(ref _activePage, value);
        }

        public Launcher()
        {
            var welcome = new LauncherPage(new RepositoryNode());
            welcome.Data = new Welcome(this, welcome);
            Pages.Add(welcome);
            ActivePage = welcome;
        }

        public void CloseTab(object param)
        {
            // The Welcome page stays.
            if (param is not LauncherPage { Node.IsRepository: true } page)
                return;

            var idx = Pages.IndexOf(page);
            Pages.Remove(page);
            if (_activePage == page || _activePage == null)
                ActivePage = Pages[System.Math.Max(0, idx - 1)];
        }

        private LauncherPage _activePage;
    }
}
