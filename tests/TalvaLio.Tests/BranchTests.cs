/*
 * Headless UI tests for the branch popups. Each test builds a throwaway repository with TempRepo,
 * shapes it with raw git commands and opens it as a Repository view model. It then confirms a
 * popup and checks the outcome with git again. Views are shown with TempRepo.Show before
 * confirming, and TempRepo.Until is awaited for values that are not ready right after
 * construction. A refused operation surfaces as an InvalidOperationException from Sure.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;

using TalvaLio.ViewModels;

using Xunit;

namespace TalvaLio.Tests
{
    public class BranchTests
    {
        /// <summary>
        /// Looks up a branch by its short name, e.g. dev, among the branches loaded when the
        /// repository was opened.
        /// </summary>
        private static Models.Branch Local(Repository repo, string name)
        {
            return repo.LocalBranches.Find(x => x.Name == name);
        }

        [AvaloniaFact]
        public async Task CheckoutKeepsLocalChanges()
        {
            using var r = new TempRepo();
            r.Commit("a.txt", "a", "first");
            r.Git("branch dev");
            // The edit is made after dev is created at the same commit, so a.txt is identical on
            // both branches and checkout can carry the change across.
            File.WriteAllText(Path.Combine(r.Path, "a.txt"), "changed");
            var repo = await r.OpenAsync();

            var vm = new Checkout(repo, Local(repo, "dev"));
            TempRepo.Show(new Views.Checkout(), vm);
            await TempRepo.Until(() => vm.HasLocalChanges);
            Assert.True(vm.HasLocalChanges);
            Assert.True(await vm.Sure());
            Assert.Equal("dev", r.Git("branch --show-current"));
            Assert.Equal("changed", File.ReadAllText(Path.Combine(r.Path, "a.txt")));
        }

        [AvaloniaFact]
        public async Task CheckoutRefusesStashesOrDiscardsChangesInTheWay()
        {
            using var r = new TempRepo();
            var file = Path.Combine(r.Path, "a.txt");
            r.Commit("a.txt", "1\n2\n3\n4\n5\n6\n", "first");
            r.Git("checkout -q -b dev");
            r.Commit("a.txt", "x\n2\n3\n4\n5\n6\n", "on dev");
            r.Git("checkout -q main");
            File.WriteAllText(file, "1\n2\n3\n4\n5\ny\n");
            var repo = await r.OpenAsync();

            var vm = new Checkout(repo, Local(repo, "dev"));
            var view = new Views.Checkout();
            TempRepo.Show(view, vm);
            // With the default choice the checkout fails, because a.txt differs between the
            // branches and is also modified locally.
            await Assert.ThrowsAsync<InvalidOperationException>(vm.Sure);
            // The second radio button in the view maps to StashAndReapply; the next assertion
            // checks that the binding carries it through.
            view.GetVisualDescendants().OfType<RadioButton>().ElementAt(1).IsChecked = true;
            Assert.Equal(Models.DealWithLocalChanges.StashAndReapply, vm.DealWithLocalChanges);
            Assert.True(await vm.Sure());
            Assert.Equal("x\n2\n3\n4\n5\ny\n", File.ReadAllText(file));
            // The stash is popped after it is reapplied, so none is left behind.
            Assert.Empty(r.Git("stash list"));

            // Refreshed so that the branch list reflects dev as current before main is checked out
            // again.
            await repo.RefreshAsync();
            vm = new Checkout(repo, Local(repo, "main")) { DealWithLocalChanges = Models.DealWithLocalChanges.Discard };
            Assert.True(await vm.Sure());
            Assert.Equal("main", r.Git("branch --show-current"));
            Assert.Empty(r.Git("status --porcelain"));
        }

        [AvaloniaFact]
        public async Task CheckoutAndFastForwardCatchesUpWithUpstream()
        {
            using var remote = new TempRepo(true);
            using var r = new TempRepo();
            r.Commit("a.txt", "1", "first");
            r.Commit("a.txt", "2", "second");
            r.Git($"remote add origin {remote.Path}");
            r.Git("push -q -u origin main");
            r.Git("checkout -q -b other HEAD~1");
            // main is moved back to the first commit, one behind origin/main, so its track status
            // reads 1↓.
            r.Git("branch -f main HEAD");
            var repo = await r.OpenAsync();

            var vm = new CheckoutAndFastForward(repo, Local(repo, "main"), repo.RemoteBranches[0]);
            TempRepo.Show(new Views.CheckoutAndFastForward(), vm);
            Assert.Equal("1↓", vm.LocalBranch.TrackStatusDescription);
            Assert.True(await vm.Sure());
            Assert.Equal("main", r.Git("branch --show-current"));
            Assert.Equal(r.Git("rev-parse origin/main"), r.Git("rev-parse HEAD"));
        }

        [AvaloniaFact]
        public async Task CreateBranchFromCommitThenFromTagWithCheckout()
        {
            using var r = new TempRepo();
            r.Commit("a.txt", "1", "first");
            r.Git("tag v1");
            r.Commit("a.txt", "2", "second");
            var repo = await r.OpenAsync();

            // Created from the first commit, which v1 also tags, so old must resolve to the same
            // commit as v1. With checkout off, the current branch stays main.
            var vm = new CreateBranch(repo, repo.Commits.Find(x => x.Subject == "first")) { CreateBranchName = "old", CheckoutAfterCreated = false };
            TempRepo.Show(new Views.CreateBranch(), vm);
            Assert.True(await vm.Sure());
            Assert.Equal(r.Git("rev-parse v1"), r.Git("rev-parse old"));
            Assert.Equal("main", r.Git("branch --show-current"));

            // CheckoutAfterCreated keeps its default here, and the assertions expect the new
            // branch to be checked out.
            vm = new CreateBranch(repo, repo.Tags[0]) { CreateBranchName = "fix" };
            Assert.True(await vm.Sure());
            Assert.Equal("fix", r.Git("branch --show-current"));
            Assert.Equal(r.Git("rev-parse v1"), r.Git("rev-parse HEAD"));
        }

        [AvaloniaFact]
        public async Task NewBranchNamesMustBeValidAndFreeUnlessOverwritten()
        {
            using var r = new TempRepo();
            r.Commit("a.txt", "1", "first");
            r.Git("branch dev");
            r.Commit("a.txt", "2", "second");
            var repo = await r.OpenAsync();

            var vm = new CreateBranch(repo, Local(repo, "main")) { CheckoutAfterCreated = false };
            TempRepo.Show(new Views.CreateBranch(), vm);
            // An empty name fails the check.
            Assert.False(vm.Check());
            // The space makes this name invalid, and dev is invalid because it already exists;
            // renaming main to dev is refused the same way.
            vm.CreateBranchName = "a b";
            Assert.True(vm.HasErrors);
            vm.CreateBranchName = "dev";
            Assert.True(vm.HasErrors);
            Assert.False(new RenameBranch(repo, Local(repo, "main")) { Name = "dev" }.Check());

            // With overwrite set, dev is reset to main's commit, one ahead of where it was.
            vm.OverwriteExisting = true;
            Assert.True(vm.Check());
            Assert.True(await vm.Sure());
            Assert.Equal(r.Git("rev-parse main"), r.Git("rev-parse dev"));
        }

        [AvaloniaFact]
        public async Task RenameBranchMovesIt()
        {
            using var r = new TempRepo();
            r.Commit("a.txt", "1", "first");
            r.Git("branch dev");
            var repo = await r.OpenAsync();

            var vm = new RenameBranch(repo, Local(repo, "dev")) { Name = "feature" };
            TempRepo.Show(new Views.RenameBranch(), vm);
            Assert.True(await vm.Sure());
            // One branch per line in sorted order, with feature in place of dev.
            Assert.Equal("feature\nmain", r.Git("branch --format=%(refname:short)"));
        }

        [AvaloniaFact]
        public async Task DeleteLocalBranchesForcedThenARemoteOne()
        {
            using var remote = new TempRepo(true);
            using var r = new TempRepo();
            r.Commit("a.txt", "1", "first");
            r.Git("branch merged");
            r.Git("checkout -q -b unmerged");
            r.Commit("a.txt", "2", "second");
            r.Git("checkout -q main");
            r.Git($"remote add origin {remote.Path}");
            r.Git("push -q origin main merged");
            var repo = await r.OpenAsync();

            // Both non-current branches are passed. merged is deleted, but unmerged is refused
            // without Force, so Sure throws after merged is already gone.
            var vm = new DeleteMultipleBranches(repo, repo.LocalBranches.FindAll(x => !x.IsCurrent));
            TempRepo.Show(new Views.DeleteMultipleBranches(), vm);
            await Assert.ThrowsAsync<InvalidOperationException>(vm.Sure);
            Assert.Equal("main\nunmerged", r.Git("branch --format=%(refname:short)"));
            vm.Force = true;
            Assert.True(await vm.Sure());
            Assert.Equal("main", r.Git("branch --format=%(refname:short)"));

            // Deleting the remote-tracking branch also deletes merged on the remote itself, which
            // is checked in the bare repository.
            Assert.True(await new DeleteMultipleBranches(repo, repo.RemoteBranches.FindAll(x => x.Name == "merged")).Sure());
            Assert.Equal("main", remote.Git("branch --format=%(refname:short)"));
        }

        [AvaloniaFact]
        public async Task EditBranchDescriptionWritesThenClears()
        {
            using var r = new TempRepo();
            r.Commit("a.txt", "1", "first");
            var repo = await r.OpenAsync();

            var vm = new EditBranchDescription(repo, Local(repo, "main"));
            TempRepo.Show(new Views.EditBranchDescription(), vm);
            // The description becomes non-null once it is loaded, even when none has been set yet.
            await TempRepo.Until(() => vm.Description != null);
            vm.Description = "one\ntwo";
            Assert.True(await vm.Sure());
            Assert.Equal("one\ntwo", r.Git("config branch.main.description"));

            vm = new EditBranchDescription(repo, Local(repo, "main"));
            await TempRepo.Until(() => vm.Description != null);
            Assert.Equal("one\ntwo", vm.Description);
            // An empty description removes the config key, so reading it with git fails and the
            // helper throws.
            vm.Description = "";
            Assert.True(await vm.Sure());
            Assert.Throws<InvalidOperationException>(() => r.Git("config branch.main.description"));
        }
    }
}
