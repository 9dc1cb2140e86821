/*
 * Headless tests for maintenance popups: stash apply and clear, submodule URL and branch changes,
 * cleanup, worktree pruning, git-lfs prune and pull, the assume-unchanged manager and the
 * conventional commit message builder. Most tests build and open a repository with TempRepo, then
 * pass a view and its view model to TempRepo.Sure. Afterwards they check the effect by running git
 * directly. WithStash and WithSubmodule build the shared starting states, and LFSObjects counts
 * the files in the lfs object store.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using Avalonia.VisualTree;

using TalvaLio.ViewModels;

using Xunit;

namespace TalvaLio.Tests
{
    public class UpkeepTests
    {
        /// <summary>
        /// The change to a.txt is staged before stashing, so the stash holds index state that
        /// RestoreIndex can bring back.
        /// </summary>
        private static TempRepo WithStash()
        {
            var r = new TempRepo();
            r.Commit("a.txt", "1", "init");
            File.WriteAllText(Path.Combine(r.Path, "a.txt"), "2");
            r.Git("add a.txt");
            r.Git("stash");
            return r;
        }

        [AvaloniaFact]
        public async Task ApplyStashRestoresIndexAndDrops()
        {
            using var r = WithStash();
            var repo = await r.OpenAsync();
            // RestoreIndex puts a.txt back in the index, and DropAfterApply removes the only
            // stash, which leaves the stash list empty.
            var vm = new ApplyStash(repo, repo.Stashes[0]) { RestoreIndex = true, DropAfterApply = true };
            await TempRepo.Sure(new Views.ApplyStash(), vm);
            Assert.Equal("a.txt", r.Git("diff --cached --name-only"));
            Assert.Empty(r.Git("stash list"));
        }

        [AvaloniaFact]
        public async Task ClearStashesRemovesAll()
        {
            using var r = WithStash();
            // A second change is stashed on top, giving two stashes, so clearing has more than one
            // to remove.
            File.WriteAllText(Path.Combine(r.Path, "a.txt"), "3");
            r.Git("stash");
            var repo = await r.OpenAsync();
            await TempRepo.Sure(new Views.ClearStashes(), new ClearStashes(repo));
            Assert.Empty(r.Git("stash list"));
        }

        /// <summary>
        /// Commits into lib, then adds it as submodule sub of a new repository;
        /// protocol.file.allow=always lets git use a local path as a submodule source. The caller
        /// owns and disposes both repositories.
        /// </summary>
        private static TempRepo WithSubmodule(TempRepo lib)
        {
            lib.Commit("lib.txt", "lib", "lib");
            var r = new TempRepo();
            r.Git($"-c protocol.file.allow=always submodule add -q {lib.Path} sub");
            r.Git("commit -q -m sub");
            return r;
        }

        [AvaloniaFact]
        public async Task ChangeSubmoduleUrlSwitchesProtocolAndRefusesEmpty()
        {
            using var lib = new TempRepo();
            using var r = WithSubmodule(lib);
            var repo = await r.OpenAsync();
            var vm = new ChangeSubmoduleUrl(repo, repo.Submodules[0]);
            var view = new Views.ChangeSubmoduleUrl();
            TempRepo.Show(view, vm);
            var switcher = view.GetVisualDescendants().OfType<Views.RemoteProtocolSwitcher>().Single();
            // A local path is neither form, so the switcher hides.
            Assert.False(switcher.IsVisible);

            // Clicking the switcher converts an https URL to the scp-style ssh form with the same
            // host and path, and a second click converts it back.
            vm.Url = "https://example.com/team/lib.git";
            switcher.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            Assert.Equal("git@example.com:team/lib.git", vm.Url);
            switcher.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
            Assert.Equal("https://example.com/team/lib.git", vm.Url);

            // Check passes for a non-empty URL and Sure writes it into .gitmodules; an empty URL
            // then fails Check.
            Assert.True(vm.Check());
            Assert.True(await vm.Sure());
            Assert.Equal(vm.Url, r.Git("config -f .gitmodules submodule.sub.url"));
            vm.Url = "";
            Assert.False(vm.Check());
        }

        [AvaloniaFact]
        public async Task SetSubmoduleBranchSetsAndClears()
        {
            using var lib = new TempRepo();
            using var r = WithSubmodule(lib);
            var repo = await r.OpenAsync();
            var vm = new SetSubmoduleBranch(repo, repo.Submodules[0]) { ChangeTo = "dev" };
            await TempRepo.Sure(new Views.SetSubmoduleBranch(), vm);
            Assert.Equal("dev", r.Git("config -f .gitmodules submodule.sub.branch"));

            // An empty ChangeTo clears the setting. Reading the key then makes git fail, which
            // r.Git surfaces as InvalidOperationException.
            vm.ChangeTo = "";
            Assert.True(await vm.Sure());
            Assert.Throws<InvalidOperationException>(() => r.Git("config -f .gitmodules submodule.sub.branch"));
        }

        [AvaloniaFact]
        public async Task CleanupPacksAndPrunesUnreachableNow()
        {
            using var r = new TempRepo();
            r.Commit("a.txt", "1", "init");
            // hash-object -w stores a blob that no commit references, so it is unreachable from
            // the start.
            File.WriteAllText(Path.Combine(r.Path, "a.txt"), "unreachable");
            var loose = r.Git("hash-object -w a.txt");
            var repo = await r.OpenAsync();
            await TempRepo.Sure(new Views.Cleanup(), new Cleanup(repo));
            // "count: 0" means no loose objects remain, and the failing cat-file -e shows the
            // unreachable blob was pruned rather than packed.
            Assert.Contains("count: 0", r.Git("count-objects -v"));
            Assert.Throws<InvalidOperationException>(() => r.Git($"cat-file -e {loose}"));
        }

        [AvaloniaFact]
        public async Task PruneWorktreesForgetsRemovedFolder()
        {
            using var r = new TempRepo();
            r.Commit("a.txt", "1", "init");
            var wt = r.Path + "-wt";
            // Deleting the worktree folder by hand leaves a stale worktree entry that only pruning
            // removes.
            r.Git($"worktree add -q -b side {wt}");
            Directory.Delete(wt, true);
            var repo = await r.OpenAsync();
            await TempRepo.Sure(new Views.PruneWorktrees(), new PruneWorktrees(repo));
            Assert.DoesNotContain("side", r.Git("worktree list"));
        }

        private static int LFSObjects(TempRepo r)
        {
            // git-lfs keeps objects in nested folders under .git/lfs/objects, hence the recursive
            // search.
            return Directory.GetFiles(Path.Combine(r.Path, ".git", "lfs", "objects"), "*", SearchOption.AllDirectories).Length;
        }

        [AvaloniaFact]
        public async Task LFSPruneDropsUnreferencedObject()
        {
            using var r = new TempRepo();
            r.Git("lfs install --local");
            r.Git("lfs track *.bin");
            // Adding b.bin stores its object in lfs, and unstaging it leaves that object on disk
            // with nothing referencing it: two objects before prune, one after.
            r.Commit("a.bin", "kept", "lfs");
            File.WriteAllText(Path.Combine(r.Path, "b.bin"), "dropped");
            r.Git("add b.bin");
            r.Git("rm -q --cached b.bin");
            Assert.Equal(2, LFSObjects(r));
            var repo = await r.OpenAsync();
            await TempRepo.Sure(new Views.LFSPrune(), new LFSPrune(repo));
            Assert.Equal(1, LFSObjects(r));
        }

        [AvaloniaFact]
        public async Task LFSPullFillsSkippedFile()
        {
            using var remote = new TempRepo(bare: true);
            using var src = new TempRepo();
            src.Git("lfs install --local");
            src.Git("lfs track *.bin");
            src.Git("add .gitattributes");
            src.Commit("a.bin", "large content", "lfs");
            // git-lfs takes a bare path only as a named remote's URL, not as a push target.
            src.Git($"remote add origin {remote.Path}");
            src.Git("push -q origin main");

            using var r = new TempRepo();
            r.Git("lfs install --local");
            r.Git($"remote add origin {remote.Path}");
            // GIT_LFS_SKIP_SMUDGE makes the pull check out pointer files instead of content. It is
            // cleared in finally because environment variables are process-wide and would affect
            // later tests.
            Environment.SetEnvironmentVariable("GIT_LFS_SKIP_SMUDGE", "1");
            try
            {
                r.Git("pull -q origin main");
            }
            finally
            {
                Environment.SetEnvironmentVariable("GIT_LFS_SKIP_SMUDGE", null);
            }
            var file = Path.Combine(r.Path, "a.bin");
            // The working copy holds the lfs pointer text until LFSPull fetches the real content.
            Assert.StartsWith("version https://git-lfs", File.ReadAllText(file));

            var repo = await r.OpenAsync();
            await TempRepo.Sure(new Views.LFSPull(), new LFSPull(repo));
            Assert.Equal("large content", File.ReadAllText(file));
        }

        [AvaloniaFact]
        public async Task AssumeUnchangedManagerListsAndRemoves()
        {
            using var r = new TempRepo();
            r.Commit("a.txt", "1", "a");
            r.Commit("b.txt", "1", "b");
            // ls-files -v prints a lowercase h for assume-unchanged files and an uppercase H for
            // normal ones, so removing a.txt gives "H a.txt" and "h b.txt".
            r.Git("update-index --assume-unchanged a.txt b.txt");
            var vm = new AssumeUnchangedManager(await r.OpenAsync());
            new Views.AssumeUnchangedManager() { DataContext = vm }.Show();
            await vm.LoadAsync();
            Assert.Equal(new[] { "a.txt", "b.txt" }, vm.Files);

            await vm.RemoveAsync("a.txt");
            Assert.Single(vm.Files, "b.txt");
            Assert.Equal("H a.txt\nh b.txt", r.Git("ls-files -v"));
        }

        [AvaloniaFact]
        public async Task ConventionalCommitRefusesWithoutDescriptionThenWritesMessage()
        {
            using var r = new TempRepo();
            var repo = await r.OpenAsync();
            var vm = new ConventionalCommitMessageBuilder(repo) { Scope = "ui", Detail = "More." };
            new Views.ConventionalCommitMessageBuilder() { DataContext = vm }.Show();
            // With no type and no short description, Apply refuses and leaves the commit message
            // untouched.
            Assert.False(vm.Apply());
            Assert.Empty(repo.CommitMessage);

            vm.SelectedType = vm.Types.Find(x => x.Type == "fix");
            vm.ShortDescription = "keep the size";
            vm.BreakingChanges = "none left";
            vm.ClosedIssue = "#7";
            Assert.True(vm.Apply());
            // The message is the header type(scope): description, a blank line, the detail body,
            // another blank line, then the BREAKING CHANGE and Closes footer lines.
            Assert.Equal("fix(ui): keep the size\n\nMore.\n\nBREAKING CHANGE: none left\nCloses #7", repo.CommitMessage);
        }
    }
}
