/*
 * Window for editing workspace settings. It closes on Escape and saves the shared preferences when
 * closing, except in the designer. Its folder handler needs a selected workspace in the data
 * context and opens a single-folder picker. It stores a local path for an absolute URI, or the URI
 * text otherwise, and shows an alert if the picker throws.
 */
using System;

using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Platform.Storage;

namespace TalvaLio.Views
{
    public partial class ConfigureWorkspace : ChromelessWindow
    {
        public ConfigureWorkspace()
        {
            CloseOnESC = true;
            InitializeComponent();
        }

        protected override void OnClosing(WindowClosingEventArgs e)
        {
            base.OnClosing(e);

            // The designer preview skips this, so it never writes preferences.
            if (!Avalonia.Controls.Design.IsDesignMode)
                ViewModels.Preferences.Instance.Save();
        }

        private async void SelectDefaultCloneDir(object _, RoutedEventArgs e)
        {
            if (DataContext is not ViewModels.ConfigureWorkspace { Selected: not null } workspace)
                return;

            var options = new FolderPickerOpenOptions { AllowMultiple = false };
            try
            {
                var selected = await StorageProvider.OpenFolderPickerAsync(options);
                // Any count other than one, including zero, leaves the setting unchanged.
                if (selected.Count == 1)
                {
                    var folder = selected[0];
                    workspace.Selected.DefaultCloneDir = folder?.Path is { IsAbsoluteUri: true } path
                        ? path.LocalPath
                        : folder?.Path.ToString();
                }
            }
            catch (Exception exception)
            {
                await new Alert().ShowAsync(this, $"Failed to select default clone directory: {exception.Message}", true);
            }

            e.Handled = true;
        }
    }
}
