/*
 * Keeps a name-filtered list of workspaces and a selected workspace for the switcher flyout. Each
 * filter change rebuilds the list from Preferences and moves the selection to the first match, or
 * to null when nothing matches. Switch hands the selection to the Launcher only when it is not
 * already active, and it always closes the flyout through the callback given at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CommunityToolkit.Mvvm.ComponentModel;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// The workspace button's flyout: picks a workspace and has the Launcher switch to it.
    /// </summary>
    public class WorkspaceSwitcher : ObservableObject
    {
        public List<Workspace> FilteredWorkspaces
        {
            get => _filteredWorkspaces;
            private set => SetProperty(ref _filteredWorkspaces, value);
        }

        public string Filter
        {
            get => _filter;
            set
            {
                // SetProperty returns false for an unchanged value, so setting the same filter
                // again keeps the current selection.
                if (SetProperty(ref _filter, value))
                {
                    UpdateFilteredWorkspaces();
                    SelectedWorkspace = FilteredWorkspaces.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// The selected workspace; the active one when the flyout opens.
        /// </summary>
        public Workspace SelectedWorkspace
        {
            get => _selectedWorkspace;
            set => SetProperty(ref _selectedWorkspace, value);
        }

        public WorkspaceSwitcher(Launcher launcher, Action close)
        {
            _launcher = launcher;
            _close = close;
            UpdateFilteredWorkspaces();
            // Assigned to the field, so no notification is raised. The list starts with an empty
            // filter and holds every workspace, so the active one is in it.
            _selectedWorkspace = Preferences.Instance.ActiveWorkspace;
        }

        public void ClearFilter()
        {
            Filter = string.Empty;
        }

        public void Switch()
        {
            if (_selectedWorkspace == null)
                return;

            if (!_selectedWorkspace.IsActive)
                _launcher.SwitchWorkspace(_selectedWorkspace);
            _close();
        }

        private void UpdateFilteredWorkspaces()
        {
            // Case-insensitive substring match, and the empty filter matches every name; e.g.
            // "dev" matches both Dev and Backend-devs.
            FilteredWorkspaces = Preferences.Instance.Workspaces.Where(x => x.Name.Contains(_filter, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        private readonly Launcher _launcher;
        private readonly Action _close;
        private List<Workspace> _filteredWorkspaces;
        private string _filter = string.Empty;
        private Workspace _selectedWorkspace;
    }
}
