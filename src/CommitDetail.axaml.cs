/*
 * Code-behind for the commit detail view. The Contains In button opens a flyout holding a
 * CommitRelationTracking control, then asks it to load its data. That load calls back into
 * GetRefsContainsThisCommitAsync and on to the view model. A right-click on a changed file offers
 * Blame and hex viewer windows for that file at the shown commit.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace TalvaLio.Views
{
    public partial class CommitDetail : UserControl
    {
        public static readonly StyledProperty<bool> IsDetailsPanelExpandedProperty =
            AvaloniaProperty.Register<CommitDetail, bool>(nameof(IsDetailsPanelExpanded));

        public bool IsDetailsPanelExpanded
        {
            get => GetValue(IsDetailsPanelExpandedProperty);
            set => SetValue(IsDetailsPanelExpandedProperty, value);
        }

        public CommitDetail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The branches and tags holding the shown commit, for the CommitRelationTracking
        /// flyout, which is handed this view; the view model does the work.
        /// </summary>
        public Task<List<Models.Decorator>> GetRefsContainsThisCommitAsync()
        {
            // The cast throws if DataContext is not a ViewModels.CommitDetail; the click handler
            // checks this before handing the view over.
            return ((ViewModels.CommitDetail)DataContext).GetRefsContainsThisCommitAsync();
        }

        private async void OnContainsInClicked(object sender, RoutedEventArgs e)
        {
            if (DataContext is not ViewModels.CommitDetail { Commit: not null })
                return;

            // The flyout is shown first and filled afterwards, so it appears at once while the
            // refs are looked up.
            var tracking = new CommitRelationTracking();
            new Flyout() { Content = tracking }.ShowAt((Control)sender);
            e.Handled = true;
            await tracking.SetDataAsync(this);
        }

        private void OnChangeContextRequested(object sender, ContextRequestedEventArgs e)
        {
            // The request is marked handled even when no menu opens, so it stops here.
            e.Handled = true;
            // A deleted file has nothing left to blame or read at this commit.
            if (DataContext is not ViewModels.CommitDetail detail ||
                (e.Source as StyledElement)?.DataContext is not Models.Change { Status: not "D" } change)
                return;

            // Each window gets its own view model, built from the repository, the file's path and
            // this commit's SHA.
            var sha = detail.Commit.SHA;
            var menu = new ContextMenu();
            menu.Items.Add(Repository.Item("Text.Blame", () => App.ShowWindow(new Blame() { DataContext = new ViewModels.Blame(detail.Repo, change.Path, sha) })));
            menu.Items.Add(Repository.Item("Text.File.HexViewer", () => App.ShowWindow(new BinaryFileViewer() { DataContext = new ViewModels.BinaryFileViewer(detail.Repo, change.Path, sha) })));
            menu.Open((Control)sender);
        }
    }
}
