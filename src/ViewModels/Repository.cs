/*
 * Holds one open repository's lists, which RefreshAsync loads from git, and the history filters
 * that shape the log query. RefreshAsync runs every query on a worker thread and assigns the
 * results only after all of them have finished. CurrentBranch is derived from the local branches,
 * so its change is raised by hand. Popups are shown by handing them to the page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using CommunityToolkit.Mvvm.ComponentModel;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// An open repository's page: what git says of it, and its popups.
    /// </summary>
    public class Repository : ObservableObject
    {
        public string FullPath { get; }

        public LauncherPage Page { get; }

        public List<Models.Branch> LocalBranches
        {
            get => _localBranches;
            private set => SetProperty(ref _localBranches, value);
        }

        public List<Models.Branch> RemoteBranches
        {
            get => _remoteBranches;
            private set => SetProperty(ref _remoteBranches, value);
        }

        /// <summary>
        /// Null before the first refresh, and whenever no local branch is marked current.
        /// </summary>
        public Models.Branch CurrentBranch => _localBranches.Find(x => x.IsCurrent);

        public List<Models.Tag> Tags
        {
            get => _tags;
            private set => SetProperty(ref _tags, value);
        }

        public List<Models.Remote> Remotes
        {
            get => _remotes;
            private set => SetProperty(ref _remotes, value);
        }

        public List<Models.Stash> Stashes
        {
            get => _stashes;
            private set => SetProperty(ref _stashes, value);
        }

        public List<Models.Submodule> Submodules
        {
            get => _submodules;
            private set => SetProperty(ref _submodules, value);
        }

        public List<Models.Worktree> Worktrees
        {
            get => _worktrees;
            private set => SetProperty(ref _worktrees, value);
        }

        public List<Models.Commit> Commits
        {
            get => _commits;
            private set => SetProperty(ref _commits, value);
        }

        /// <summary>
        /// The git-flow branch prefixes of the repository's config, read with the lists.
        /// </summary>
        public Dictionary<Models.GitFlowBranchType, string> GitFlowPrefixes { get; private set; } = new();

        /// <summary>
        /// Full names of the refs the history shows only, or leaves out; kept while the page is open.
        /// </summary>
        public HashSet<string> FilteredRefs { get; } = new();

        /// <summary>
        /// Full names left out of the history when no filter is set. Unlike FilteredRefs, they are
        /// never pruned on refresh.
        /// </summary>
        public HashSet<string> ExcludedRefs { get; } = new();

        public string CommitMessage
        {
            get => _commitMessage;
            set => SetProperty(ref _commitMessage, value);
        }

        public Repository(string path, LauncherPage page)
        {
            FullPath = path;
            Page = page;
        }

        public void ShowPopup(Popup popup)
        {
            // Replaces whatever popup the page held.
            Page.Popup = popup;
        }

        /// <summary>
        /// Reads everything the page shows from git, off the UI thread.
        /// </summary>
        public async Task RefreshAsync()
        {
            // FullPath is copied into a local for the lambdas. Each query awaits the one before
            // it, so they run one after another, not in parallel.
            var path = FullPath;
            var branches = await Task.Run(() => new Commands.QueryBranches(path).Result());
            var tags = await Task.Run(() => new Commands.QueryTags(path).Result());
            // git log refuses a filtered ref that was renamed or deleted, which would empty the history.
            FilteredRefs.RemoveWhere(x => !branches.Exists(b => b.FullName == x) && !tags.Exists(t => "refs/tags/" + t.Name == x));
            // Limits are built after stale filters are dropped but before LocalBranches is
            // updated, so the HEAD check in GetLogLimits still sees the current branch from the
            // previous refresh.
            var logLimits = GetLogLimits();
            var remotes = await Task.Run(() => new Commands.QueryRemotes(path).Result());
            var stashes = await Task.Run(() => new Commands.QueryStashes(path).Result());
            var submodules = await Task.Run(() => new Commands.QuerySubmodules(path).Result());
            var worktrees = await Task.Run(() => new Commands.QueryWorktrees(path).Result());
            var commits = await Task.Run(() => new Commands.QueryCommits(path, logLimits).Result());
            GitFlowPrefixes = await Task.Run(() => Commands.GitFlow.QueryPrefixes(path));

            LocalBranches = branches.FindAll(x => x.IsLocal);
            RemoteBranches = branches.FindAll(x => !x.IsLocal);
            // CurrentBranch has no setter of its own, so its notification is raised right after
            // the local branches change.
            OnPropertyChanged(nameof(CurrentBranch));
            Tags = tags;
            Remotes = remotes;
            Stashes = stashes;
            Submodules = submodules;
            Worktrees = worktrees;
            Commits = commits;
        }

        private List<string> GetLogLimits()
        {
            // A filter list replaces every other limit, so ExcludedRefs has no effect while any
            // filter is set.
            if (FilteredRefs.Count > 0)
                return [.. FilteredRefs];

            // Each --exclude holds only for the next --glob.
            var limits = new List<string>();
            foreach (var glob in new[] { "refs/heads/*", "refs/remotes/*", "refs/tags/*" })
            {
                foreach (var excluded in ExcludedRefs)
                    limits.Add("--exclude=" + excluded);
                limits.Add("--glob=" + glob);
            }
            // HEAD is added unless the current branch is excluded. When no branch is current, the
            // key "HEAD" is looked up instead.
            if (!ExcludedRefs.Contains(CurrentBranch?.FullName ?? "HEAD"))
                limits.Add("HEAD");
            return limits;
        }

        private List<Models.Branch> _localBranches = new();
        private List<Models.Branch> _remoteBranches = new();
        private List<Models.Tag> _tags = new();
        private List<Models.Remote> _remotes = new();
        private List<Models.Stash> _stashes = new();
        private List<Models.Submodule> _submodules = new();
        private List<Models.Worktree> _worktrees = new();
        private List<Models.Commit> _commits = new();
        private string _commitMessage = string.Empty;
    }
}
