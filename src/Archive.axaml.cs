/*
 * Opens the platform save dialog for a ZIP file and puts the chosen local path into TxtSaveFile.
 */
using System.Diagnostics.CodeAnalysis;

using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Platform.Storage;

namespace TalvaLio.Views
{
    public partial class Archive : UserControl
    {
        public Archive()
        {
            InitializeComponent();
        }

        private async void SelectOutputFile(object _, RoutedEventArgs e)
        {
            var topLevel = TopLevel.GetTopLevel(this);
            // Without a top-level window there is no storage provider, so nothing opens.
            if (topLevel == null)
                return;

            var options = new FilePickerSaveOptions()
            {
                DefaultExtension = ".zip",
                FileTypeChoices = new[] { new FilePickerFileType("ZIP") { Patterns = new[] { "*.zip" } } }
            };

            var file = await topLevel.StorageProvider.SaveFilePickerAsync(options);
            // Cancelling returns null, leaving the previous text as it was.
            if (file != null)
                TxtSaveFile.Text = file.Path.LocalPath;

            // The event is marked handled even when the dialog was cancelled.
            e.Handled = true;
        }
    }
}
