/*
 * Code-behind for the clone form. The folder button asks ViewModels.Welcome.PickFolder for a
 * folder and writes the result into the parent-folder text box.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;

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
            var folder = await ViewModels.Welcome.PickFolder();
            // A null result leaves the current text as it is.
            if (folder != null)
                TxtParentFolder.Text = folder;
            e.Handled = true;
        }
    }
}
