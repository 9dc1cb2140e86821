/*
 * Headless UI tests for the commit, tag, remote, git-flow and graph-filter popups. Most start from
 * ThreeCommits, whose history and v1 tag are known in advance, and change it with raw git. They
 * then open it as a Repository view model and confirm through TempRepo.Sure with the matching
 * view. Results are read back with git, and background results are awaited with TempRepo.Until.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;

using Avalonia.Headless.XUnit;

using TalvaLio.ViewModels;

using Xunit;

namespace TalvaLio.Tests
{
    public class CommitTests
    {
        /// <summary>
        /// main: "first" adds b.txt (tagged v1), "second" and "third" write a.txt.
        /// </summary>
        private static TempRepo ThreeCommits()
        {
            var r = new TempRepo();
            r.Commit("b.txt", "1\n2\n3\n", "first");
            r.Git("tag v1");
            r.Commit("a.txt", "1", "second");
            r.Commit("a.txt", "2", "third");
            return r;
        }

        [AvaloniaFact]
        public async Task CheckoutDetachedTagStashesAndReapplies()
        {
            using var r = ThreeCommits();
            r.Commit("b.txt", "1\n2\nX\n", "fourth");
            File.WriteAllText(Path.Combine(r.Path, "b.txt"), "L\n2\nX\n");
            var repo = await r.OpenAsync();
            var vm = new CheckoutDetached(repo, repo.Tags[0]) { DealWithLocalChanges = Models.DealWithLocalChanges.StashAndReapply };
            await TempRepo.Until(() => vm.HasLocalChanges);
            Assert.True(vm.HasLocalChanges);
            await TempRepo.Sure(new Views.CheckoutDetached(), vm);
            Assert.Equal(r.Git("rev-parse v1"), r.Git("rev-parse HEAD"));
            // rev-parse --abbrev-ref prints HEAD when no branch is checked out, which shows the
            // checkout is detached.
            Assert.Equal("HEAD", r.Git("rev-parse --abbrev-ref HEAD"));
            Assert.Equal("L\n2\n3\n", File.ReadAllText(Path.Combine(r.Path, "b.txt")));
        }

        [AvaloniaFact]
        public async Task RevertWithoutCommitLeavesChangesStaged()
        {
            using var r = ThreeCommits();
            var repo = await r.OpenAsync();
            // Commits[0] is the newest commit, third. Without auto-commit its undoing of a.txt
            // stays staged, and the last commit is still third.
            await TempRepo.Sure(new Views.Revert(), new Revert(repo, repo.Commits[0]) { AutoCommit = false });
            Assert.Equal("third", r.Git("log -1 --format=%s"));
            Assert.Contains("M  a.txt", r.Git("status --porcelain"));
        }

        [AvaloniaFact]
        public async Task DropHeadKeepsLocalChanges()
        {
            using var r = ThreeCommits();
            var repo = await r.OpenAsync();
            File.WriteAllText(Path.Combine(r.Path, "b.txt"), "local");
            // HEAD is dropped, while the unrelated local edit to b.txt survives unstaged.
            await TempRepo.Sure(new Views.DropHead(), new DropHead(repo, repo.Commits.First(x => x.IsHead)));
            Assert.Equal("second", r.Git("log -1 --format=%s"));
            Assert.Equal("M b.txt", r.Git("status --porcelain"));
        }

        [AvaloniaFact]
        public async Task RebaseTestsForConflictsThenRebases()
        {
            using var r = new TempRepo();
            // clash and clean both start at base. clash rewrites a.txt against main's change,
            // while clean only adds c.txt, giving one conflicting case and one clean case.
            r.Commit("a.txt", "1", "base");
            r.Git("branch clash");
            r.Git("branch clean");
            r.Commit("a.txt", "2", "main");
            r.Git("checkout -q clash");
            r.Commit("a.txt", "3", "clash");
            r.Git("checkout -q clean");
            r.Commit("c.txt", "c", "clean");
            r.Git("checkout -q main");
            var repo = await r.OpenAsync();

            var vm = new Rebase(repo, repo.LocalBranches.Find(x => x.Name == "clash"));
            await TempRepo.Until(() => vm.TestingState == RebaseTestingState.WillCauseConflicts);
            vm = new Rebase(repo, repo.LocalBranches.Find(x => x.Name == "clean"));
            await TempRepo.Until(() => vm.TestingState == RebaseTestingState.NoConflicts);
            await TempRepo.Sure(new Views.Rebase(), vm);
            // Succeeds only when clean is an ancestor of main; otherwise git exits non-zero and
            // the Git helper throws.
            r.Git("merge-base --is-ancestor clean main");
        }

        [AvaloniaFact]
        public async Task ArchiveNeedsFileThenWritesZip()
        {
            using var r = ThreeCommits();
            var repo = await r.OpenAsync();
            var vm = new Archive(repo, repo.Tags[0]);
            // There is no save file yet, so the check fails.
            Assert.False(vm.Check());
            vm.SaveFile = Path.Combine(r.Path, "out.zip");
            await TempRepo.Sure(new Views.Archive(), vm);
            using var zip = ZipFile.OpenRead(vm.SaveFile);
            // Archiving v1 yields only b.txt, because a.txt arrives in later commits.
            Assert.Equal(["b.txt"], zip.Entries.Select(x => x.FullName));
        }

        [AvaloniaFact]
        public async Task PushTagToAllThenDeleteTagsEverywhere()
        {
            using var r = ThreeCommits();
            using var a = new TempRepo(true);
            using var b = new TempRepo(true);
            r.Git($"remote add a {a.Path}");
            r.Git($"remote add b {b.Path}");
            // v2 stays local while v1 is pushed to every remote. v2 is then pushed to b by hand,
            // so deletion must reach remotes that hold different tags.
            r.Git("tag v2");
            var repo = await r.OpenAsync();
            await TempRepo.Sure(new Views.PushTag(), new PushTag(repo, repo.Tags.Find(x => x.Name == "v1")) { PushAllRemotes = true });
            // Each bare remote lists v1 alone, so the joined output reads v1v1.
            Assert.Equal("v1v1", a.Git("tag") + b.Git("tag"));
            r.Git("push -q b v2");

            await TempRepo.Sure(new Views.DeleteMultipleTags(), new DeleteMultipleTags(repo, repo.Tags) { DeleteFromRemote = true });
            Assert.Equal("", r.Git("tag") + a.Git("tag") + b.Git("tag"));
        }

        [AvaloniaFact]
        public async Task PruneThenDeleteRemote()
        {
            using var r = ThreeCommits();
            using var bare = new TempRepo(true);
            r.Git($"remote add origin {bare.Path}");
            // main:gone creates a second remote branch. Deleting it in the bare repository leaves
            // a stale tracking ref for prune to remove.
            r.Git("push -q origin main main:gone");
            r.Git("fetch -q origin");
            bare.Git("branch -D gone");
            r.Git("remote add spaced \"/my remotes/x.git\"");
            var repo = await r.OpenAsync();
            await TempRepo.Sure(new Views.PruneRemote(), new PruneRemote(repo, repo.Remotes[0]));
            Assert.Equal("origin/main", r.Git("branch -r"));

            // A remote at a path with a space is listed, and goes too.
            foreach (var remote in repo.Remotes)
                await TempRepo.Sure(new Views.DeleteRemote(), new DeleteRemote(repo, remote));
            Assert.Equal("", r.Git("remote"));
        }

        [AvaloniaFact]
        public async Task GitFlowFinishesKeptFeatureAndRelease()
        {
            using var r = ThreeCommits();
            // flow init -d takes the default names, so the feature sits under feature/ and the
            // release tag is named 1.0, as the later tag check expects.
            r.Git("flow init -d");
            r.Git("flow feature start f1");
            r.Commit("f.txt", "f", "feature");
            r.Git("flow release start 1.0");
            var repo = await r.OpenAsync();

            // KeepBranch keeps feature/f1, so the ancestor check below can still name it.
            var vm = new GitFlowFinish(repo, repo.LocalBranches.Find(x => x.Name == "feature/f1")) { KeepBranch = true };
            Assert.Equal(Models.GitFlowBranchType.Feature, vm.Type);
            await TempRepo.Sure(new Views.GitFlowFinish(), vm);
            r.Git("merge-base --is-ancestor feature/f1 develop");

            await TempRepo.Sure(new Views.GitFlowFinish(), new GitFlowFinish(repo, repo.LocalBranches.Find(x => x.Name == "release/1.0")));
            Assert.Equal("1.0\nv1", r.Git("tag"));
            // Finishing the release tags it 1.0 and, with KeepBranch left off, removes its branch.
            Assert.DoesNotContain("release/1.0", r.Git("branch"));
        }

        [AvaloniaFact]
        public async Task FilterThenExcludeBranch()
        {
            using var r = ThreeCommits();
            r.Git("checkout -q -b side v1");
            r.Commit("s.txt", "s", "side");
            r.Git("checkout -q main");
            var repo = await r.OpenAsync();
            var side = repo.LocalBranches.Find(x => x.Name == "side");
            // Filters by side's full ref name; side forks from v1 and adds one commit.
            var vm = new FilterModeInGraph(repo, side.FullName);
            var view = new Views.FilterModeInGraph() { DataContext = vm };
            TempRepo.Show(view, vm);

            vm.IsFiltered = true;
            // Filtered to side, the graph holds only first and side.
            await TempRepo.Until(() => repo.Commits.Count == 2);
            vm.IsExcluded = true;
            // Excluding clears the filter mark, so the two states never hold together.
            Assert.False(vm.IsFiltered);
            // Excluded, the graph shows main's three commits and nothing from side.
            await TempRepo.Until(() => repo.Commits.Count == 3 && repo.Commits.All(x => x.Subject != "side"));

            // Renaming the filtered branch drops its filter rather than emptying the history.
            vm.IsFiltered = true;
            await TempRepo.Until(() => repo.Commits.Count == 2);
            await TempRepo.Sure(new Views.RenameBranch(), new RenameBranch(repo, side) { Name = "side2" });
            await repo.RefreshAsync();
            // All four commits show again, so the filter on the old name is gone.
            Assert.Equal(4, repo.Commits.Count);
        }
    }
}
