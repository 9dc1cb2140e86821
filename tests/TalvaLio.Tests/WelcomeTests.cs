/*
 * Headless tests for the Welcome page: cloning, opening or initializing local folders, launching a
 * terminal, scanning the default clone folder into the repository tree, deleting tree nodes,
 * opening a repository with all its lists, and context menus. Start launches the app and returns
 * the launcher together with the Welcome view model taken from the first page. Popups are shown in
 * their views with TempRepo.Show and confirmed through the page's ProcessPopup. Results are
 * checked both in Preferences.Instance and in the file read by LauncherTests.Saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Avalonia.VisualTree;

using TalvaLio.ViewModels;

using Xunit;

namespace TalvaLio.Tests
{
    public class WelcomeTests
    {
        /// <summary>
        /// Casting Pages[0].Data relies on the welcome page being first, as it is right after
        /// startup.
        /// </summary>
        private static (Launcher, ViewModels.Welcome) Start()
        {
            var launcher = (Launcher)TestApp.Start().DataContext;
            return (launcher, (ViewModels.Welcome)launcher.Pages[0].Data);
        }

        [AvaloniaFact]
        public async Task CloneRefusesEmptyUrlThenClonesAndOpens()
        {
            using var remote = new TempRepo(true);
            using var source = new TempRepo();
            source.Commit("a.txt", "a", "first");
            // The bare remote gets one commit on main, so a clone has something to check out.
            source.Git($"push -q {remote.Path} main");
            var parent = Directory.CreateTempSubdirectory().FullName;

            var (launcher, welcome) = Start();
            welcome.Clone();
            var page = launcher.ActivePage;
            var clone = Assert.IsType<Clone>(page.Popup);
            TempRepo.Show(new Views.Clone(), clone);
            clone.ParentFolder = parent;
            // Without a Remote, ProcessPopup keeps the popup open and records a validation error
            // on Remote.
            await page.ProcessPopup();
            Assert.Same(clone, page.Popup);
            Assert.NotEmpty(clone.GetErrors(nameof(Clone.Remote)));

            // Local comes from the last folder name of the remote, ignoring the trailing slash, so
            // remote.Path + "/" still yields the remote folder's name.
            clone.Remote = remote.Path + "/";
            Assert.Equal(Path.GetFileName(remote.Path), clone.Local);
            await page.ProcessPopup();
            Assert.Null(page.Popup);
            var target = Path.Combine(parent, clone.Local);
            // The second argument points git at the target folder, so this reads the clone's last
            // commit subject.
            Assert.Equal("first", remote.Git("log -1 --format=%s", target));
            Assert.Equal(target, ((Repository)launcher.ActivePage.Data).FullPath);
            // A successful clone opens the new repository as the active page and adds it to the
            // repository tree.
            Assert.NotNull(Preferences.Instance.FindNode(target));

            // The same folder can't be cloned into twice.
            clone = new Clone(launcher) { Remote = remote.Path, ParentFolder = parent };
            Assert.False(clone.Check());
        }

        [AvaloniaFact]
        public async Task OpenLocalAddsOnceAndPlainFolderOffersInit()
        {
            using var repo = new TempRepo();
            var (launcher, welcome) = Start();
            // Opening the same path twice gives one node and one repository page, so the count of
            // two is the welcome page plus the repository.
            await welcome.OpenOrInitRepository(repo.Path);
            await welcome.OpenOrInitRepository(repo.Path);
            Assert.Equal(2, launcher.Pages.Count);
            Assert.Single(Preferences.Instance.RepositoryNodes, x => x.Id == repo.Path);
            Assert.Contains(LauncherTests.Saved().RepositoryNodes, x => x.Id == repo.Path);

            // A plain folder makes the welcome page offer an Init popup whose reason holds git's
            // error; confirming it creates .git and opens the folder.
            var folder = Directory.CreateTempSubdirectory().FullName;
            await welcome.OpenOrInitRepository(folder);
            var init = Assert.IsType<Init>(launcher.Pages[0].Popup);
            TempRepo.Show(new Views.Init(), init);
            Assert.Contains("not a git repository", init.Reason);
            await launcher.Pages[0].ProcessPopup();
            Assert.True(Directory.Exists(Path.Combine(folder, ".git")));
            Assert.Equal(folder, ((Repository)launcher.ActivePage.Data).FullPath);
        }

        [AvaloniaFact]
        public async Task OpenTerminalStartsInDefaultCloneDir()
        {
            var bin = Directory.CreateTempSubdirectory().FullName;
            var dir = Directory.CreateTempSubdirectory().FullName;
            // An executable shell script named x-terminal-emulator is put first on PATH, so
            // launching a terminal runs it. It writes its working directory to a file the test
            // polls for.
            var script = Path.Combine(bin, "x-terminal-emulator");
            File.WriteAllText(script, $"#!/bin/sh\npwd > {bin}/cwd\n");
            File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            var path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            // The terminal is expected to start in DefaultCloneDir; the finally block restores it
            // along with PATH.
            Preferences.Instance.ActiveWorkspace.DefaultCloneDir = dir;
            try
            {
                Start().Item2.OpenTerminal();
                await TempRepo.Until(() => File.Exists(Path.Combine(bin, "cwd")));
                // Trim drops the newline that pwd writes.
                Assert.Equal(dir, File.ReadAllText(Path.Combine(bin, "cwd")).Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Preferences.Instance.ActiveWorkspace.DefaultCloneDir = string.Empty;
            }
        }

        [AvaloniaFact]
        public async Task ScanAddsRootFolderOfRepositoriesAndDeleteRemovesIt()
        {
            var root = Directory.CreateTempSubdirectory().FullName;
            using var a = new TempRepo();
            using var b = new TempRepo();
            Directory.Move(a.Path, Path.Combine(root, "a"));
            Directory.CreateDirectory(Path.Combine(root, "group"));
            Directory.Move(b.Path, Path.Combine(root, "group", "b"));
            // plain holds no repository and locked cannot be read, and the scan still finishes and
            // lists only a and b.
            Directory.CreateDirectory(Path.Combine(root, "plain"));
            Directory.CreateDirectory(Path.Combine(root, "locked"));
            File.SetUnixFileMode(Path.Combine(root, "locked"), UnixFileMode.None);
            Preferences.Instance.ActiveWorkspace.DefaultCloneDir = root;

            var (launcher, welcome) = Start();
            await welcome.ScanDefaultCloneDir();
            Preferences.Instance.ActiveWorkspace.DefaultCloneDir = string.Empty;
            var node = Preferences.Instance.RepositoryNodes.Last(x => x.Id == root);
            Assert.False(node.IsRepository);
            // b lives inside group on disk yet appears directly under the root node, next to a.
            Assert.Equal(["a", "b"], node.SubNodes.Select(x => x.Name).Order());
            Assert.Contains(LauncherTests.Saved().RepositoryNodes.Last(x => x.Id == root).SubNodes, x => x.Id == Path.Combine(root, "group", "b"));

            // Deleting goes through a confirmation popup. It removes the node and its children
            // from the tree and the saved file, but leaves the folders on disk.
            welcome.DeleteNode(node);
            var popup = Assert.IsType<DeleteRepositoryNode>(launcher.ActivePage.Popup);
            TempRepo.Show(new Views.DeleteRepositoryNode(), popup);
            await launcher.ActivePage.ProcessPopup();
            Assert.Null(Preferences.Instance.FindNode(Path.Combine(root, "a")));
            Assert.DoesNotContain(LauncherTests.Saved().RepositoryNodes, x => x.Id == root);
            Assert.True(Directory.Exists(Path.Combine(root, "a")));
        }

        [AvaloniaFact]
        public async Task OpenNodeShowsEveryList()
        {
            using var remote = new TempRepo(true);
            using var sub = new TempRepo();
            sub.Commit("s.txt", "s", "sub");
            using var r = new TempRepo();
            r.Commit("a.txt", "a", "first");
            r.Git("tag v1");
            r.Git($"remote add origin {remote.Path}");
            r.Git("push -q -u origin main");
            r.Commit("a.txt", "b", "second");
            r.Git($"-c protocol.file.allow=always submodule -q add {sub.Path} mod");
            r.Git("commit -qm sub");
            File.WriteAllText(Path.Combine(r.Path, "a.txt"), "c");
            r.Git("stash -q");
            r.Git($"worktree add -q {r.Path}-wt -b side");

            var (launcher, welcome) = Start();
            // The node is added to preferences first; opening it twice still yields one repository
            // page beside the welcome page.
            var node = Preferences.Instance.FindOrAddRepository(r.Path);
            welcome.OpenNode(node);
            welcome.OpenNode(node);
            Assert.Equal(2, launcher.Pages.Count);
            var repo = (Repository)launcher.ActivePage.Data;
            // RefreshAsync is awaited so every list is loaded before the assertions.
            await repo.RefreshAsync();

            var main = repo.LocalBranches.Find(x => x.Name == "main");
            Assert.True(main.IsCurrent);
            // Local main is two commits ahead of origin/main, because "second" and "sub" were made
            // after the push.
            Assert.Equal("2↑", main.TrackStatusDescription);
            Assert.Equal("origin/main", Assert.Single(repo.RemoteBranches).FriendlyName);
            Assert.Equal("v1", Assert.Single(repo.Tags).Name);
            Assert.Equal(remote.Path, Assert.Single(repo.Remotes).URL);
            Assert.Equal("stash@{0}", Assert.Single(repo.Stashes).Name);
            Assert.Equal("mod", Assert.Single(repo.Submodules).Path);
            Assert.Equal("side", Assert.Single(repo.Worktrees).Branch);
            // Commits are listed newest first, so the tagged first commit is at index 2.
            Assert.Equal(["sub", "second", "first"], repo.Commits.ConvertAll(x => x.Subject));
            Assert.Contains(repo.Commits[2].Decorators, x => x.IsTag && x.Name == "v1");
            // The worktree folder sits beside r.Path rather than inside it, so it is removed here
            // explicitly.
            Directory.Delete(r.Path + "-wt", true);
        }

        [AvaloniaFact]
        public async Task MenusOfferItemsOnlyWhereTheyApply()
        {
            using var remote = new TempRepo(true);
            using var r = new TempRepo();
            r.Commit("a.txt", "a", "first");
            r.Git($"remote add origin {remote.Path}");
            r.Git("push -q -u origin main");
            r.Git("push -q origin main:other");
            // The feature prefix makes feature/x a git-flow feature branch, so its menu is
            // expected to offer finishing the feature.
            r.Git("config gitflow.prefix.feature feature/");
            r.Git("branch feature/x");
            r.Commit("a.txt", "b", "second");
            var repo = await r.OpenAsync();
            var window = App.MainWindow;
            Dispatcher.UIThread.RunJobs();

            ContextMenu opened = null;
            // A class handler on ContextMenu's Opened event captures whichever menu a request
            // opens; disposing watch removes the handler when the test ends.
            using var watch = MenuBase.OpenedEvent.AddClassHandler(typeof(ContextMenu), (s, _) => opened = (ContextMenu)s);
            // Raises a context request on the item's container and runs pending jobs so the menu
            // opens, then closes it and returns its MenuItem headers. Headers that are not strings
            // come back as null. Because opened is reused, each call depends on a new menu
            // actually opening.
            List<string> Menu(string list, object item)
            {
                var box = window.GetVisualDescendants().OfType<ListBox>().Single(x => x.Name == list);
                ((Control)box.ContainerFromItem(item)).RaiseEvent(new ContextRequestedEventArgs());
                Dispatcher.UIThread.RunJobs();
                opened.Close();
                return opened.Items.OfType<MenuItem>().Select(x => x.Header as string).ToList();
            }

            var checkout = App.Text("Text.Checkout");
            // Checkout is not offered for the current branch.
            Assert.DoesNotContain(checkout, Menu("LocalBranchList", repo.CurrentBranch));
            var feature = Menu("LocalBranchList", repo.LocalBranches.Find(x => x.Name == "feature/x"));
            Assert.Contains(checkout, feature);
            Assert.Contains(App.Text("Text.GitFlow.FinishFeature"), feature);

            var fastForward = App.Text("Text.Checkout.WithFastForward");
            // Fast-forward checkout appears for origin/main, which local main tracks, but not for
            // origin/other.
            Assert.Contains(fastForward, Menu("RemoteBranchList", repo.RemoteBranches.Find(x => x.Name == "main")));
            Assert.DoesNotContain(fastForward, Menu("RemoteBranchList", repo.RemoteBranches.Find(x => x.Name == "other")));

            // The HEAD commit offers dropping itself but not rebasing onto itself, and the older
            // commit offers the reverse.
            var head = Menu("CommitList", repo.Commits[0]);
            Assert.Contains(App.Text("Text.DropHead"), head);
            Assert.DoesNotContain(App.Text("Text.Rebase"), head);
            var older = Menu("CommitList", repo.Commits[1]);
            Assert.DoesNotContain(App.Text("Text.DropHead"), older);
            Assert.Contains(App.Text("Text.Rebase"), older);
        }
    }
}
