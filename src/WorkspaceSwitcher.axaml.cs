/*
 * Code-behind for the workspace switcher view. Pressing Enter or tapping a list item calls Switch
 * on the view model bound as DataContext, and nothing happens if the DataContext is another type.
 * Up and Down in the search box move focus into the list and step its selection, wrapping at
 * either end.
 */
using System.Diagnostics.CodeAnalysis;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;

using TalvaLio.ViewModels;

namespace TalvaLio.Views
{
    public partial class WorkspaceSwitcher : UserControl
    {
        public WorkspaceSwitcher()
        {
            InitializeComponent();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Key == Key.Enter && DataContext is ViewModels.WorkspaceSwitcher vm)
            {
                vm.Switch();
                e.Handled = true;
            }
        }

        private void OnItemTapped(object sender, TappedEventArgs e)
        {
            if (DataContext is ViewModels.WorkspaceSwitcher vm)
            {
                vm.Switch();
                e.Handled = true;
            }
        }

        private void OnSearchBoxKeyDown(object sender, KeyEventArgs e)
        {
            // With an empty list there is nothing to select, so the arrow keys stay unhandled.
            if (WorkspaceListBox.ItemCount == 0)
                return;

            if (e.Key == Key.Down)
            {
                WorkspaceListBox.Focus(NavigationMethod.Directional);

                // With three items, index 2 wraps to 0, and no selection (-1) goes to 0.
                if (WorkspaceListBox.SelectedIndex < (WorkspaceListBox.ItemCount - 1))
                    WorkspaceListBox.SelectedIndex++;
                else
                    WorkspaceListBox.SelectedIndex = 0;

                e.Handled = true;
                return;
            }

            if (e.Key == Key.Up)
            {
                WorkspaceListBox.Focus(NavigationMethod.Directional);

                // Index 0 or no selection (-1) wraps to the last item.
                if (WorkspaceListBox.SelectedIndex > 0)
                    WorkspaceListBox.SelectedIndex--;
                else
                    WorkspaceListBox.SelectedIndex = WorkspaceListBox.ItemCount - 1;

                e.Handled = true;
            }
        }
    }
}
