/*
 * Rebases the current branch onto a chosen branch or commit, with auto-stash and no-verify
 * options. On opening, it starts a background test that predicts whether the rebase will conflict,
 * and reports the result through TestingState for the view.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// Disabled is both the starting value and the result when git is too old to run the test.
    /// </summary>
    public enum RebaseTestingState
    {
        Disabled,
        Testing,
        NoConflicts,
        WillCauseConflicts,
        UnknownError,
    }

    public class Rebase : Popup
    {
        public Models.Branch Current { get; }

        /// <summary>
        /// A branch or a commit.
        /// </summary>
        public object On { get; }

        public bool AutoStash { get; set; } = true;

        public bool NoVerify { get; set; }

        public RebaseTestingState TestingState
        {
            get => _testingState;
            private set => SetProperty(ref _testingState, value);
        }

        public Rebase(Repository repo, object on)
        {
            _repo = repo;
            Current = repo.CurrentBranch;
            On = on;
            _ = TestAsync();
        }

        public override async Task<bool> Sure()
        {
            await new Commands.Rebase(_repo.FullPath, RevisionOf(On), AutoStash, NoVerify).ExecAsync();
            return true;
        }

        private async Task TestAsync()
        {
            TestingState = RebaseTestingState.Testing;

            // merge-tree learned --write-tree in git 2.38.
            var version = Regex.Match((await new Commands.Command() { WorkingDirectory = _repo.FullPath, Args = ["version"] }.ReadToEndAsync()).StdOut, @"\d+\.\d+");
            if (!version.Success || new Version(version.Value) < new Version(2, 38))
            {
                TestingState = RebaseTestingState.Disabled;
                return;
            }

            var rs = await new Commands.MergeTree(_repo.FullPath, Current.FullName, RevisionOf(On)).ReadToEndAsync();
            // git merge-tree --write-tree exits 0 on a clean merge and 1 on conflicts; any other
            // code is treated as an error. The prediction merges the two tips and does not replay
            // each commit.
            TestingState = rs.ExitCode switch
            {
                0 => RebaseTestingState.NoConflicts,
                1 => RebaseTestingState.WillCauseConflicts,
                _ => RebaseTestingState.UnknownError,
            };
        }

        private readonly Repository _repo;
        private RebaseTestingState _testingState = RebaseTestingState.Disabled;
    }
}
