using System;
using System.IO;
using System.Linq;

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

        public Workspace ActiveWorkspace => Preferences.Instance.ActiveWorkspace;

        public Launcher()
        {
            var welcome = new LauncherPage(new RepositoryNode());
            welcome.Data = new Welcome(this, welcome);
            Pages.Add(welcome);
            ActivePage = welcome;

            var workspace = Preferences.Instance.ActiveWorkspace;
            if (workspace.RestoreOnStartup)
                OpenWorkspacePages(workspace);
        }

        /// <summary>
        /// Adds the repository to the tree (once) and opens it.
        /// </summary>
        public void OpenRepository(string path)
        {
            OpenRepositoryInTab(Preferences.Instance.FindOrAddRepository(path));
        }

        /// <summary>
        /// Activates the repository's page, opening one first when there is none.
        /// </summary>
        public void OpenRepositoryInTab(RepositoryNode node)
        {
            foreach (var opened in Pages)
            {
                if (opened.Node.Id == node.Id)
                {
                    ActivePage = opened;
                    return;
                }
            }

            AddPage(node);
            SavePages();
        }

        public void CloseTab(object param)
        {
            // The Welcome page stays.
            if (param is not LauncherPage { Node.IsRepository: true } page)
                return;

            var idx = Pages.IndexOf(page);
            Pages.Remove(page);
            if (_activePage == page || _activePage == null)
                ActivePage = Pages[Math.Max(0, idx - 1)];
            SavePages();
        }

        /// <summary>
        /// Closes the repository pages, which the old workspace keeps, and opens the new one's.
        /// </summary>
        public void SwitchWorkspace(Workspace workspace)
        {
            // Activated first, so the tab strip never selects a removed page.
            ActivePage = Pages[0];
            Pages.RemoveAll(Pages.Where(x => x.Node.IsRepository).ToList());
            ActiveWorkspace.IsActive = false;
            workspace.IsActive = true;
            OnPropertyChanged(nameof(ActiveWorkspace));
            OpenWorkspacePages(workspace);
            Preferences.Instance.Save();
        }

        /// <summary>
        /// Opens the repository pages a workspace had, skipping folders that are gone.
        /// </summary>
        private void OpenWorkspacePages(Workspace workspace)
        {
            foreach (var path in workspace.Repositories)
            {
                if (Directory.Exists(path))
                    AddPage(Preferences.Instance.FindNode(path) ?? new RepositoryNode() { Id = path, Name = Path.GetFileName(path), IsRepository = true });
            }
        }

        private void AddPage(RepositoryNode node)
        {
            var page = new LauncherPage(node);
            var repo = new Repository(node.Id, page);
            page.Data = repo;
            Pages.Add(page);
            ActivePage = page;
            _ = repo.RefreshAsync();
        }

        /// <summary>
        /// Keeps the open repository pages in the active workspace.
        /// </summary>
        private void SavePages()
        {
            var workspace = Preferences.Instance.ActiveWorkspace;
            workspace.Repositories.Clear();
            foreach (var page in Pages)
            {
                if (page.Node.IsRepository)
                    workspace.Repositories.Add(page.Node.Id);
            }
            Preferences.Instance.Save();
        }

        private LauncherPage _activePage;
    }
}
