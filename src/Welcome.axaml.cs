/*
 * Code-behind for the Welcome view, turning double taps and context-menu requests on tree items
 * into calls on the Welcome view model.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;

namespace TalvaLio.Views
{
    public partial class Welcome : UserControl
    {
        public Welcome()
        {
            InitializeComponent();
        }

        private void OnTreeDoubleTapped(object sender, TappedEventArgs e)
        {
            // The tapped element's DataContext is the node under the pointer. A tap anywhere else
            // matches nothing and is left unhandled.
            if ((e.Source as StyledElement)?.DataContext is ViewModels.RepositoryNode node && DataContext is ViewModels.Welcome welcome)
            {
                welcome.OpenNode(node);
                e.Handled = true;
            }
        }

        private void OnTreeContextRequested(object sender, ContextRequestedEventArgs e)
        {
            if ((e.Source as StyledElement)?.DataContext is not ViewModels.RepositoryNode node || DataContext is not ViewModels.Welcome welcome)
                return;

            var menu = new ContextMenu();
            // The only menu entry deletes the node, and its title differs for a repository and for
            // a group.
            menu.Items.Add(Repository.Item(node.IsRepository ? "Text.DeleteRepositoryNode.TitleForRepository" : "Text.DeleteRepositoryNode.TitleForGroup", () => welcome.DeleteNode(node)));
            menu.Open(Tree);
            e.Handled = true;
        }
    }
}
