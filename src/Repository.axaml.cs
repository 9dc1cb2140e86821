using System.Collections.Generic;
using System.Linq;

using Avalonia;
using Avalonia.Controls;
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
            AddBranchItems(menu, repo, list, item);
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

        /// <summary>
        /// Checkout, create, rename, describe and delete, for the branch, tag or commit clicked.
        /// </summary>
        private static void AddBranchItems(ContextMenu menu, ViewModels.Repository repo, ListBox list, object item)
        {
            if (item is Models.Branch { IsLocal: true, IsCurrent: false } other)
                menu.Items.Add(Item("Text.Checkout", () => repo.ShowPopup(new ViewModels.Checkout(repo, other))));
            if (item is Models.Branch { IsLocal: false } remote && repo.LocalBranches.Find(x => x.Upstream == remote.FullName) is { } tracking)
                menu.Items.Add(Item("Text.Checkout.WithFastForward", () => repo.ShowPopup(new ViewModels.CheckoutAndFastForward(repo, tracking, remote))));
            if (item is Models.Branch or Models.Tag or Models.Commit)
                menu.Items.Add(Item("Text.CreateBranch.Title", () => repo.ShowPopup(new ViewModels.CreateBranch(repo, item))));
            if (item is Models.Branch { IsLocal: true } local)
            {
                menu.Items.Add(Item("Text.RenameBranch", () => repo.ShowPopup(new ViewModels.RenameBranch(repo, local))));
                menu.Items.Add(Item("Text.EditBranchDescription", () => repo.ShowPopup(new ViewModels.EditBranchDescription(repo, local))));
            }
            if (item is Models.Branch branch)
                menu.Items.Add(Item("Text.DeleteBranch", () => repo.ShowPopup(new ViewModels.DeleteMultipleBranches(repo, SelectedOrClicked(list, branch)))));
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

        private static MenuItem Item(string textKey, System.Action action)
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
