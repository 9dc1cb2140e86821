/*
 * Code-behind that sends Enter presses and item taps to the view model's Switch, and lets Up/Down
 * in the search box move focus into the page list and step its selection with wrap-around.
 */
using Avalonia.Controls;
using Avalonia.Input;

namespace TalvaLio.Views
{
    public partial class LauncherPageSwitcher : UserControl
    {
        public LauncherPageSwitcher()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Enter triggers Switch only when DataContext is the matching view model; otherwise the
        /// key stays unhandled.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Key == Key.Enter)
            {
                if (DataContext is ViewModels.LauncherPageSwitcher vm)
                {
                    vm.Switch();
                    e.Handled = true;
                }
            }
        }

        private void OnItemTapped(object sender, TappedEventArgs e)
        {
            if (DataContext is ViewModels.LauncherPageSwitcher vm)
            {
                vm.Switch();
                e.Handled = true;
            }
        }

        private void OnSearchBoxKeyDown(object sender, KeyEventArgs e)
        {
            // With an empty list, arrow keys are left to the search box.
            if (PagesListBox.ItemCount == 0)
                return;

            if (e.Key == Key.Down)
            {
                PagesListBox.Focus(NavigationMethod.Directional);
                // Down wraps from last to first: with 3 items, index 2 becomes 0; no selection
                // (-1) becomes 0.
                if (PagesListBox.SelectedIndex < PagesListBox.ItemCount - 1)
                    PagesListBox.SelectedIndex++;
                else
                    PagesListBox.SelectedIndex = 0;
                e.Handled = true;
            }
            else if (e.Key == Key.Up)
            {
                PagesListBox.Focus(NavigationMethod.Directional);
                // Up from index 0, or from no selection (-1), wraps to ItemCount - 1.
                if (PagesListBox.SelectedIndex > 0)
                    PagesListBox.SelectedIndex--;
                else
                    PagesListBox.SelectedIndex = PagesListBox.ItemCount - 1;
                e.Handled = true;
            }
        }
    }
}
