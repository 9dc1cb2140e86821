/*
 * Headless tests for startup and for a page's popup flow: which pages the launcher opens first,
 * how popups are validated and run, and how Enter and Escape reach them. FailingPopup is a minimal
 * popup with one required property and a Sure whose git command fails, so a test can see both
 * validation and command-error handling. Tests start from TestApp.Start or App.CreateMainWindow
 * and read the Launcher from the window's DataContext.
 */
using System.Linq;
using System.Threading.Tasks;

using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;

using TalvaLio.ViewModels;

using Xunit;

namespace TalvaLio.Tests
{
    public class ShellTests
    {
        [AvaloniaFact]
        public void StartShowsWelcomePageWithSavedTree()
        {
            var window = TestApp.Start();

            var launcher = (Launcher)window.DataContext;
            Assert.Single(launcher.Pages);
            Assert.IsType<ViewModels.Welcome>(launcher.ActivePage.Data);
            Assert.False(launcher.ActivePage.Node.IsRepository);

            // The first tree item is a saved folder; expanding it and running pending jobs
            // realizes its child items so their texts can be read.
            var tree = window.GetVisualDescendants().OfType<TreeView>().Single();
            var folder = (TreeViewItem)tree.ContainerFromIndex(0);
            folder.IsExpanded = true;
            Dispatcher.UIThread.RunJobs();
            var names = folder.GetVisualDescendants().OfType<TextBlock>().Select(x => x.Text).ToList();
            // Other text blocks in the item are filtered out, and only the names group, one and
            // two are compared, in order.
            Assert.Equal(["group", "one", "two"], names.Where(x => x is "group" or "one" or "two"));
            window.Close();
        }

        [AvaloniaFact]
        public void StartReopensWorkspacePagesOnlyWhenAsked()
        {
            using var repo = new TempRepo();
            var workspace = Preferences.Instance.ActiveWorkspace;
            // One path is real and one does not exist; with restore on, the active page is the
            // real repository.
            workspace.Repositories = [repo.Path, repo.Path + "-gone"];
            var launcher = (Launcher)App.CreateMainWindow().DataContext;
            Assert.Equal(repo.Path, Assert.IsType<Repository>(launcher.ActivePage.Data).FullPath);
            Assert.Equal(2, launcher.Pages.Count);

            // With RestoreOnStartup off, only one page is opened. The flag is set back before the
            // assertion so a failure does not leave it off.
            workspace.RestoreOnStartup = false;
            launcher = (Launcher)App.CreateMainWindow().DataContext;
            workspace.RestoreOnStartup = true;
            Assert.Single(launcher.Pages);
        }

        public class FailingPopup : Popup
        {
            /// <summary>
            /// Required makes validation fail while Name is null, so ProcessPopup has to stop
            /// before calling Sure.
            /// </summary>
            [System.ComponentModel.DataAnnotations.Required]
            public string Name { get; set; }

            public bool Ran { get; private set; }

            /// <summary>
            /// Records that it ran, then runs a git command that fails. It still returns true, so
            /// the test shows that the command's error, not the return value, keeps the popup open.
            /// </summary>
            public override async Task<bool> Sure()
            {
                Ran = true;
                await new Commands.Command() { WorkingDirectory = System.IO.Path.GetTempPath(), Args = { "no-such-command" } }.ExecAsync();
                return true;
            }
        }

        [AvaloniaFact]
        public async Task PopupValidatesThenKeepsGitErrorAndEscapeCancels()
        {
            var window = TestApp.Start();
            var page = ((Launcher)window.DataContext).ActivePage;

            var popup = new FailingPopup();
            page.Popup = popup;
            // With Name unset, validation fails first: Sure never runs and the popup reports
            // errors.
            await page.ProcessPopup();
            Assert.False(popup.Ran);
            Assert.True(popup.HasErrors);

            popup.Name = "x";
            await page.ProcessPopup();
            Assert.True(popup.Ran);
            Assert.Same(popup, page.Popup);
            // The popup stays open and the page shows the git error text.
            Assert.Contains("no-such-command", page.PopupError);

            // Escape on the main window cancels and clears the popup.
            window.KeyPressQwerty(PhysicalKey.Escape, RawInputModifiers.None);
            Assert.Null(page.Popup);
            window.Close();
        }

        [AvaloniaFact]
        public async Task EnterIsSureUnlessTheFocusedBoxStealsIt()
        {
            using var r = new TempRepo();
            r.Commit("a.txt", "a", "first");
            var repo = await r.OpenAsync();
            var popup = new EditBranchDescription(repo, repo.CurrentBranch);
            repo.ShowPopup(popup);
            // The popup loads the current description asynchronously; waiting for it keeps the
            // load from overwriting the value set next.
            await TempRepo.Until(() => popup.Description != null);
            popup.Description = "kept";
            var window = App.MainWindow;
            Dispatcher.UIThread.RunJobs();

            // The description box keeps Enter for a new line.
            window.GetVisualDescendants().OfType<TextBox>().Single(x => x.Tag is Views.StealHotKey.Enter).Focus();
            window.KeyPressQwerty(PhysicalKey.Enter, RawInputModifiers.None);
            Assert.Same(popup, repo.Page.Popup);

            // With focus cleared, Enter confirms the popup, which writes the description to git
            // config.
            window.FocusManager.ClearFocus();
            window.KeyPressQwerty(PhysicalKey.Enter, RawInputModifiers.None);
            await TempRepo.Until(() => repo.Page.Popup == null);
            Assert.Null(repo.Page.Popup);
            Assert.Equal("kept", r.Git("config branch.main.description"));
        }
    }
}
