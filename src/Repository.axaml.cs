using System.Collections.Generic;
using System.Linq;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;

namespace TalvaLio.Views
{
    public partial class Repository : UserControl
    {
        public Repository()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the context menu of the list item under the pointer, or of the list itself.
        /// </summary>
        private void OnContextRequested(object sender, ContextRequestedEventArgs e)
        {
            if (sender is not ListBox list || DataContext is not ViewModels.Repository repo)
                return;

            var item = (e.Source as StyledElement)?.DataContext;
            var menu = new ContextMenu();
            switch (item)
            {
                case Models.Branch { IsLocal: true } branch:
                    break;
                case Models.Branch branch:
                    break;
                case Models.Tag tag:
                    break;
                case Models.Remote remote:
                    break;
                case Models.Stash stash:
                    break;
                case Models.Submodule submodule:
                    break;
                case Models.Commit commit:
                    break;
            }

            e.Handled = true;
            if (menu.Items.Count > 0)
                menu.Open(list);
        }

        private void OnCommitDoubleTapped(object sender, TappedEventArgs e)
        {
            if (DataContext is ViewModels.Repository repo && (e.Source as StyledElement)?.DataContext is Models.Commit commit)
                App.ShowWindow(new CommitDetailStandalone() { DataContext = new ViewModels.CommitDetail(repo.FullPath, commit.SHA) });
        }

        private void OnMenuButtonClicked(object sender, RoutedEventArgs e)
        {
            if (DataContext is not ViewModels.Repository repo)
                return;

            var menu = new ContextMenu();
            e.Handled = true;
            if (menu.Items.Count > 0)
                menu.Open(MenuButton);
        }

        /// <summary>
        /// The selected items of a list, or only the clicked one when it isn't among them.
        /// </summary>
        private static List<T> SelectedOrClicked<T>(ListBox list, T clicked)
        {
            var selected = list.SelectedItems?.OfType<T>().ToList() ?? new List<T>();
            return selected.Contains(clicked) ? selected : new List<T>() { clicked };
        }

        internal static MenuItem Item(string textKey, System.Action action)
        {
            var item = new MenuItem() { Header = App.Text(textKey) };
            item.Click += (_, e) =>
            {
                action();
                e.Handled = true;
            };
            return item;
        }
    }
}
