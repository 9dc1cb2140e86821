using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Platform.Storage;

namespace TalvaLio.Views
{
    public partial class Clone : UserControl
    {
        public Clone()
        {
            InitializeComponent();
        }

        private async void SelectParentFolder(object _, RoutedEventArgs e)
        {
            var topLevel = TopLevel.GetTopLevel(this);
            if (topLevel == null)
                return;

            var selected = await topLevel.StorageProvider.OpenFolderPickerAsync(new FolderPickerOpenOptions() { AllowMultiple = false });
            if (selected.Count == 1)
                TxtParentFolder.Text = selected[0].TryGetLocalPath();
            e.Handled = true;
        }
    }
}
