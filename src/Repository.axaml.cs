/*
 * Code-behind of the repository view, which builds menus on demand and opens a popup or window for
 * the action chosen. OnContextRequested picks its items by the clicked row's data object.
 * AddBranchItems adds the checkout, create, rename and delete actions, the type switch adds
 * actions for each type, and AddRevisionItems adds rebase, archive and the history filter. Every
 * entry is made by Item and mostly hands a new popup view model to the repository view model.
 */
using System;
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

            // The clicked element's DataContext is the row's model object; anything else matches
            // no case below and leaves only the items for the whole list.
            var item = (e.Source as StyledElement)?.DataContext;
            var menu = new ContextMenu();
            AddBranchItems(menu, repo, list, item);
            switch (item)
            {
                // Local branches must come before the general Branch case, which would otherwise
                // catch them too.
                case Models.Branch { IsLocal: true } branch:
                    var flow = new ViewModels.GitFlowFinish(repo, branch);
                    // Built up front only to learn the branch's git-flow kind; None leaves Finish
                    // out, and the same object becomes the popup.
                    if (flow.Type != Models.GitFlowBranchType.None)
                        menu.Items.Add(Item("Text.GitFlow.Finish" + flow.Type, () => repo.ShowPopup(flow)));
                    // The current branch can't be rebased onto itself, so canRebase is false for
                    // it.
                    AddRevisionItems(menu, repo, branch, !branch.IsCurrent, branch.FullName);
                    break;
                case Models.Branch branch:
                    // A remote branch always allows rebasing the current branch onto it.
                    AddRevisionItems(menu, repo, branch, true, branch.FullName);
                    break;
                case Models.Tag tag:
                    menu.Items.Add(Item("Text.CheckoutDetached", () => repo.ShowPopup(new ViewModels.CheckoutDetached(repo, tag))));
                    menu.Items.Add(Item("Text.PushTag", () => repo.ShowPopup(new ViewModels.PushTag(repo, tag))));
                    // Deletes all selected tags when the clicked one is among them; otherwise it
                    // deletes only the clicked one.
                    menu.Items.Add(Item("Text.DeleteMultiTags", () => repo.ShowPopup(new ViewModels.DeleteMultipleTags(repo, SelectedOrClicked(list, tag)))));
                    AddRevisionItems(menu, repo, tag, false, "refs/tags/" + tag.Name);
                    break;
                case Models.Remote remote:
                    menu.Items.Add(Item("Text.DeleteRemote", () => repo.ShowPopup(new ViewModels.DeleteRemote(repo, remote))));
                    menu.Items.Add(Item("Text.PruneRemote", () => repo.ShowPopup(new ViewModels.PruneRemote(repo, remote))));
                    break;
                case Models.Stash stash:
                    menu.Items.Add(Item("Text.ApplyStash", () => repo.ShowPopup(new ViewModels.ApplyStash(repo, stash))));
                    break;
                case Models.Submodule submodule:
                    menu.Items.Add(Item("Text.ChangeSubmoduleUrl", () => repo.ShowPopup(new ViewModels.ChangeSubmoduleUrl(repo, submodule))));
                    menu.Items.Add(Item("Text.SetSubmoduleBranch", () => repo.ShowPopup(new ViewModels.SetSubmoduleBranch(repo, submodule))));
                    break;
                case Models.Commit commit:
                    menu.Items.Add(Item("Text.CheckoutDetached", () => repo.ShowPopup(new ViewModels.CheckoutDetached(repo, commit))));
                    menu.Items.Add(Item("Text.Revert", () => repo.ShowPopup(new ViewModels.Revert(repo, commit))));
                    // Dropping the head needs a parent to move back to, so a root commit doesn't
                    // offer it.
                    if (commit.IsHead && commit.Parents.Count > 0)
                        menu.Items.Add(Item("Text.DropHead", () => repo.ShowPopup(new ViewModels.DropHead(repo, commit))));
                    // A commit passes no ref name, so it gets no history filter item.
                    AddRevisionItems(menu, repo, commit, !commit.IsHead, null);
                    break;
            }

            // These act on the whole list, so they show on its rows and on its empty space alike.
            if (list == StashList)
                menu.Items.Add(Item("Text.ClearStashes", () => repo.ShowPopup(new ViewModels.ClearStashes(repo))));
            else if (list == WorktreeList)
                menu.Items.Add(Item("Text.PruneWorktrees", () => repo.ShowPopup(new ViewModels.PruneWorktrees(repo))));

            // Handled even when the menu stays empty, so the request routes no further.
            e.Handled = true;
            if (menu.Items.Count > 0)
                menu.Open(list);
        }

        private void OnCommitDoubleTapped(object sender, TappedEventArgs e)
        {
            // Opens a separate window for the commit, identified by repository path and SHA.
            if (DataContext is ViewModels.Repository repo && (e.Source as StyledElement)?.DataContext is Models.Commit commit)
                App.ShowWindow(new CommitDetailStandalone() { DataContext = new ViewModels.CommitDetail(repo.FullPath, commit.SHA) });
        }

        /// <summary>
        /// Checkout, create, rename, describe and delete, for the branch, tag or commit clicked.
        /// </summary>
        private static void AddBranchItems(ContextMenu menu, ViewModels.Repository repo, ListBox list, object item)
        {
            // Checkout is offered only for a local branch that isn't already checked out.
            if (item is Models.Branch { IsLocal: true, IsCurrent: false } other)
                menu.Items.Add(Item("Text.Checkout", () => repo.ShowPopup(new ViewModels.Checkout(repo, other))));
            // A remote branch gets a fast-forward checkout only when some local branch has it as
            // upstream, and the first such branch is used.
            if (item is Models.Branch { IsLocal: false } remote && repo.LocalBranches.Find(x => x.Upstream == remote.FullName) is { } tracking)
                menu.Items.Add(Item("Text.Checkout.WithFastForward", () => repo.ShowPopup(new ViewModels.CheckoutAndFastForward(repo, tracking, remote))));
            // item is passed as it is, so CreateBranch receives the branch, tag or commit object
            // itself.
            if (item is Models.Branch or Models.Tag or Models.Commit)
                menu.Items.Add(Item("Text.CreateBranch.Title", () => repo.ShowPopup(new ViewModels.CreateBranch(repo, item))));
            if (item is Models.Branch { IsLocal: true } local)
            {
                menu.Items.Add(Item("Text.RenameBranch", () => repo.ShowPopup(new ViewModels.RenameBranch(repo, local))));
                menu.Items.Add(Item("Text.EditBranchDescription", () => repo.ShowPopup(new ViewModels.EditBranchDescription(repo, local))));
            }
            // Local and remote branches can both be deleted, all selected ones at once when the
            // clicked one is among them.
            if (item is Models.Branch branch)
                menu.Items.Add(Item("Text.DeleteBranch", () => repo.ShowPopup(new ViewModels.DeleteMultipleBranches(repo, SelectedOrClicked(list, branch)))));
        }

        private void OnMenuButtonClicked(object sender, RoutedEventArgs e)
        {
            if (DataContext is not ViewModels.Repository repo)
                return;

            var menu = new ContextMenu();
            menu.Items.Add(Item("Text.Repository.Clean", () => repo.ShowPopup(new ViewModels.Cleanup(repo))));

            var lfs = new MenuItem() { Header = App.Text("Text.GitLFS") };
            lfs.Items.Add(Item("Text.GitLFS.Prune", () => repo.ShowPopup(new ViewModels.LFSPrune(repo))));
            lfs.Items.Add(Item("Text.GitLFS.Pull.Title", () => repo.ShowPopup(new ViewModels.LFSPull(repo))));
            menu.Items.Add(lfs);

            menu.Items.Add(Item("Text.AssumeUnchanged", async () =>
            {
                var vm = new ViewModels.AssumeUnchangedManager(repo);
                App.ShowWindow(new AssumeUnchangedManager() { DataContext = vm });
                // Item takes an Action, so this lambda becomes async void and Click returns before
                // loading ends. The window is shown first, so it opens at once and the list fills
                // in afterwards.
                await vm.LoadAsync();
            }));

            e.Handled = true;
            menu.Open(MenuButton);
        }

        private void OnConventionalCommitClicked(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModels.Repository repo)
                App.ShowWindow(new ConventionalCommitMessageBuilder() { DataContext = new ViewModels.ConventionalCommitMessageBuilder(repo) });
            e.Handled = true;
        }

        /// <summary>
        /// Items of a branch, tag or commit: rebase the current branch on it, archive it, and for a
        /// ref the history filter.
        /// </summary>
        private static void AddRevisionItems(ContextMenu menu, ViewModels.Repository repo, object target, bool canRebase, string refName)
        {
            // Rebase also needs a checked-out branch to move.
            if (canRebase && repo.CurrentBranch != null)
                menu.Items.Add(Item("Text.Rebase", () => repo.ShowPopup(new ViewModels.Rebase(repo, target))));
            menu.Items.Add(Item("Text.Archive.Title", () => repo.ShowPopup(new ViewModels.Archive(repo, target))));
            if (refName != null)
                menu.Items.Add(new MenuItem() { Header = new FilterModeInGraph() { DataContext = new ViewModels.FilterModeInGraph(repo, refName) }, StaysOpenOnClick = true });
        }

        /// <summary>
        /// The selected items of a list, or only the clicked one when it isn't among them.
        /// </summary>
        private static List<T> SelectedOrClicked<T>(ListBox list, T clicked)
        {
            // OfType<T> drops selected items of another type, and a null SelectedItems gives an
            // empty list.
            var selected = list.SelectedItems?.OfType<T>().ToList() ?? new List<T>();
            // For example, with [a, b] selected, clicking b gives [a, b] and clicking c gives [c].
            return selected.Contains(clicked) ? selected : new List<T>() { clicked };
        }

        internal static MenuItem Item(string textKey, Action action)
        {
            var item = new MenuItem() { Header = App.Text(textKey) };
            item.Click += (_, e) =>
            {
                action();
                // Handled after the action runs, so the click doesn't bubble on to parent menu
                // items.
                e.Handled = true;
            };
            return item;
        }
    }
}
