/*
 * Filters the launcher's open pages by a search text and switches to the chosen one. Each filter
 * change rebuilds VisiblePages and preselects the first entry. Switch makes the selection the
 * active page and then calls the close action the view supplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CommunityToolkit.Mvvm.ComponentModel;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// The tab strip's flyout that finds an open page by name and activates it.
    /// </summary>
    public class LauncherPageSwitcher : ObservableObject
    {
        public List<LauncherPage> VisiblePages
        {
            get => _visiblePages;
            private set => SetProperty(ref _visiblePages, value);
        }

        public string SearchFilter
        {
            get => _searchFilter;
            set
            {
                if (SetProperty(ref _searchFilter, value))
                    UpdateVisiblePages();
            }
        }

        public LauncherPage SelectedPage
        {
            get => _selectedPage;
            set => SetProperty(ref _selectedPage, value);
        }

        public LauncherPageSwitcher(Launcher launcher, Action close)
        {
            _launcher = launcher;
            _close = close;
            // Fills the list at once. The filter starts empty, and every name contains the empty
            // string, so all pages show.
            UpdateVisiblePages();
        }

        public void ClearFilter()
        {
            SearchFilter = string.Empty;
        }

        public void Switch()
        {
            // When nothing matched or nothing is selected, the flyout stays open.
            if (_selectedPage == null)
                return;

            _launcher.ActivePage = _selectedPage;
            _close();
        }

        private void UpdateVisiblePages()
        {
            // The Welcome page goes by the title its tab shows.
            VisiblePages = _launcher.Pages
                .Where(x => (x.Node.IsRepository ? x.Node.Name : App.Text("Text.PageTabBar.Welcome.Title")).Contains(_searchFilter, StringComparison.OrdinalIgnoreCase))
                .ToList();
            // Enter after typing takes the first match.
            SelectedPage = VisiblePages.FirstOrDefault();
        }

        private readonly Launcher _launcher;
        private readonly Action _close;
        private List<LauncherPage> _visiblePages;
        private string _searchFilter = string.Empty;
        private LauncherPage _selectedPage;
    }
}
