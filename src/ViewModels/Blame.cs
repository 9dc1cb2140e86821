/*
 * Blames one file at a chosen revision and keeps a history of revisions, like a browser's, for
 * Back and Forward. _revisions holds the visited SHAs and _current points at the one shown, or is
 * −1 before the first. Every move changes _current, and then LoadAsync reloads the commit and the
 * blame for that entry. Toggling IgnoreWhitespace reloads the same entry.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using CommunityToolkit.Mvvm.ComponentModel;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// A file blamed at a revision, with the revisions visited for going back and forward.
    /// </summary>
    public class Blame : ObservableObject
    {
        public string Repo { get; }

        public string File { get; }

        public bool IgnoreWhitespace
        {
            get => _ignoreWhitespace;
            set
            {
                // Reloads only when the value really changed, without waiting for the load to
                // finish.
                if (SetProperty(ref _ignoreWhitespace, value))
                    _ = LoadAsync();
            }
        }

        /// <summary>
        /// Null while git is running.
        /// </summary>
        public List<Models.BlameLine> BlameData
        {
            get => _blameData;
            private set => SetProperty(ref _blameData, value);
        }

        /// <summary>
        /// True for a binary file, which git's line blame can't show.
        /// </summary>
        public bool IsBinary
        {
            get => _isBinary;
            private set => SetProperty(ref _isBinary, value);
        }

        public Models.Commit Commit
        {
            get => _commit;
            private set
            {
                if (SetProperty(ref _commit, value))
                    OnPropertyChanged(nameof(PrevRevision));
            }
        }

        /// <summary>
        /// The first parent; null for a root commit or while no commit is loaded.
        /// </summary>
        public string PrevRevision => _commit?.Parents.Count > 0 ? _commit.Parents[0] : null;

        public bool CanBack => _current > 0;
        /// <summary>
        /// With 3 revisions and _current at 1, both are true; at 2, only CanBack is.
        /// </summary>
        public bool CanForward => _current < _revisions.Count - 1;

        public Blame(string repo, string file, string revision)
        {
            Repo = repo;
            File = file;
            // The first load is not awaited, so the constructor returns before any blame is
            // loaded.
            _ = NavigateToCommit(revision);
        }

        /// <summary>
        /// Blames at another revision, dropping the ones that Forward would have gone to.
        /// </summary>
        public Task NavigateToCommit(string sha)
        {
            // Revisiting the SHA already shown does nothing, and the _current check keeps an empty
            // list from being indexed.
            if (_current >= 0 && _revisions[_current] == sha)
                return Task.CompletedTask;

            // For example, [a, b, c] with _current at 0 after two Backs: going to d removes b and
            // c, giving [a, d] with _current at 1. On the first call _current is −1 and the range
            // is empty.
            _revisions.RemoveRange(_current + 1, _revisions.Count - _current - 1);
            _revisions.Add(sha);
            _current++;
            return LoadAsync();
        }

        public Task GotoPrevRevision()
        {
            return PrevRevision == null ? Task.CompletedTask : NavigateToCommit(PrevRevision);
        }

        public Task Back()
        {
            if (!CanBack)
                return Task.CompletedTask;
            _current--;
            return LoadAsync();
        }

        public Task Forward()
        {
            if (!CanForward)
                return Task.CompletedTask;
            _current++;
            return LoadAsync();
        }

        private async Task LoadAsync()
        {
            OnPropertyChanged(nameof(CanBack));
            OnPropertyChanged(nameof(CanForward));
            // Cleared first, so the old lines aren't shown beside the new commit.
            BlameData = null;

            var sha = _revisions[_current];
            Commit = await Task.Run(() => new Commands.QuerySingleCommit(Repo, sha).Result());
            List<Models.BlameLine> data;
            try
            {
                data = await Task.Run(() => new Commands.Blame(Repo, File, sha, _ignoreWhitespace).Result());
            }
            catch (Exception e)
            {
                // A failed blame shows as an empty file after the alert.
                data = new();
                await new Views.Alert().ShowAsync(App.MainWindow, e.Message, true);
            }
            // Git's own test for a binary file: a NUL byte.
            IsBinary = data.Exists(x => x.Content.Contains('\0'));
            // Binary content is replaced by an empty list, and IsBinary tells the view why.
            BlameData = IsBinary ? new() : data;
        }

        private readonly List<string> _revisions = new();
        private int _current = -1;
        private bool _ignoreWhitespace;
        private List<Models.BlameLine> _blameData;
        private bool _isBinary;
        private Models.Commit _commit;
    }
}
