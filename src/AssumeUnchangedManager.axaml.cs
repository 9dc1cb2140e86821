/*
 * Window code-behind that closes on Escape and, on a row button click, asks its view model to
 * remove that button's bound string.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace TalvaLio.Views
{
    public partial class AssumeUnchangedManager : ChromelessWindow
    {
        public AssumeUnchangedManager()
        {
            CloseOnESC = true;
            InitializeComponent();
        }

        private async void OnRemoveButtonClicked(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModels.AssumeUnchangedManager vm && sender is Button btn)
                await vm.RemoveAsync(btn.DataContext as string);

            // Marks the click handled even when the type checks fail, so it stops bubbling either
            // way.
            e.Handled = true;
        }
    }
}
