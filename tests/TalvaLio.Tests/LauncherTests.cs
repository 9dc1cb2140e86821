/*
 * Headless tests for the launcher's page switcher, workspace switcher, workspace editor and
 * window-frame menu item, checking both view-model state and what reaches the preferences file.
 * Saved reads preference.json back from the application data folder, so tests can assert what was
 * persisted rather than the in-memory Preferences.Instance. Several tests change the shared
 * Preferences.Instance and undo those changes at the end, since later tests in the same process
 * see the same instance.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;

using TalvaLio.ViewModels;

using Xunit;

namespace TalvaLio.Tests
{
    public class LauncherTests
    {
        /// <summary>
        /// Deserializes the on-disk preferences fresh each call; File.ReadAllText throws if nothing
        /// has ever been saved, so call this only after a save.
        /// </summary>
        internal static Preferences Saved()
        {
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TalvaLio", "preference.json");
            return JsonSerializer.Deserialize<Preferences>(File.ReadAllText(file));
        }

        [AvaloniaFact]
        public async Task PageSwitcherFiltersByNameAndEnterSwitches()
        {
            using var a = new TempRepo();
            using var b = new TempRepo();
            await a.OpenAsync();
            var launcher = (Launcher)App.MainWindow.DataContext;
            // The second repository is opened as a further page, so the switcher has more than one
            // page to filter.
            launcher.OpenRepository(b.Path);

            var closed = false;
            // The close callback only sets a flag, so the test can see when the switcher asks to
            // close.
            var vm = new ViewModels.LauncherPageSwitcher(launcher, () => closed = true);
            var window = TempRepo.Show(new Views.LauncherPageSwitcher(), vm);
            Assert.Equal(launcher.Pages.Count, vm.VisiblePages.Count);

            vm.SearchFilter = "no such page";
            Assert.Empty(vm.VisiblePages);
            // Switching while nothing is visible does nothing, so the close callback must not
            // fire.
            vm.Switch();
            Assert.False(closed);

            // Upper-casing the folder name checks that the filter ignores case.
            vm.SearchFilter = Path.GetFileName(a.Path).ToUpperInvariant();
            Assert.Equal(a.Path, Assert.Single(vm.VisiblePages).Node.Id);
            // Pending layout and binding jobs must run before the key press so the view is ready
            // to handle Enter.
            Dispatcher.UIThread.RunJobs();
            window.KeyPressQwerty(PhysicalKey.Enter, RawInputModifiers.None);
            Assert.True(closed);
            Assert.Equal(a.Path, launcher.ActivePage.Node.Id);
        }

        [AvaloniaFact]
        public async Task WorkspaceSwitcherSwapsPagesAndSaves()
        {
            using var a = new TempRepo();
            using var b = new TempRepo();
            await a.OpenAsync();
            var launcher = (Launcher)App.MainWindow.DataContext;
            var old = Preferences.Instance.ActiveWorkspace;
            // A second workspace holding only b is added to the shared preferences and removed
            // again at the end.
            var other = new Workspace() { Name = "Other", Repositories = { b.Path } };
            Preferences.Instance.Workspaces.Add(other);

            var closed = false;
            var vm = new ViewModels.WorkspaceSwitcher(launcher, () => closed = true);
            TempRepo.Show(new Views.WorkspaceSwitcher(), vm);
            vm.Filter = "OTH";
            Assert.Same(other, Assert.Single(vm.FilteredWorkspaces));
            vm.Switch();

            Assert.True(closed);
            Assert.Same(other, launcher.ActiveWorkspace);
            // After the switch, the only repository pages are those of the new workspace, and the
            // old workspace still records a as its repository.
            Assert.Equal([b.Path], launcher.Pages.Where(x => x.Node.IsRepository).Select(x => x.Node.Id));
            Assert.Equal([a.Path], old.Repositories);
            Assert.True(Saved().Workspaces.Single(x => x.Name == "Other").IsActive);

            // Switching back restores a's page, so later tests start from the original workspace.
            launcher.SwitchWorkspace(old);
            Assert.Equal(a.Path, launcher.ActivePage.Node.Id);
            Preferences.Instance.Workspaces.Remove(other);
        }

        [AvaloniaFact]
        public void ConfigureWorkspaceAddsMovesKeepsActiveAndSavesOnClose()
        {
            var vm = new ViewModels.ConfigureWorkspace();
            var window = new Views.ConfigureWorkspace() { DataContext = vm };
            window.Show();
            var active = Preferences.Instance.ActiveWorkspace;

            // Each Add selects the workspace it creates, so one is the first new workspace and
            // Selected after the second Add is the second.
            vm.Add();
            var one = vm.Selected;
            vm.Add();
            vm.Selected.Name = "Two";
            Dispatcher.UIThread.RunJobs();
            // The color picker is bound to the selected workspace, so setting Colors.Red through
            // it stores the packed ARGB value 0xFFFF0000 on the model.
            window.GetVisualDescendants().OfType<Views.ColorPicker>().Single().Color = Colors.Red;
            Assert.Equal(0xFFFF0000, vm.Selected.Color);
            // The two new workspaces sit at the end; moving the second one up swaps them, which
            // puts Two second to last.
            vm.MoveSelectedUp();
            Assert.Equal("Two", vm.Workspaces[^2].Name);

            // The active workspace cannot be deleted, so Delete leaves it in place, while the
            // non-active one is removed.
            vm.Selected = active;
            Assert.False(vm.CanDeleteSelected);
            vm.Delete();
            vm.Selected = one;
            vm.Delete();
            Assert.Contains(active, vm.Workspaces);
            Assert.DoesNotContain(one, vm.Workspaces);

            // Closing the window is what saves, so the last saved workspace is Two with its color.
            window.Close();
            var saved = Saved().Workspaces.Last();
            Assert.Equal(("Two", 0xFFFF0000), (saved.Name, saved.Color));
            // Removes Two from the shared list so it does not carry into other tests.
            vm.Workspaces.RemoveAt(vm.Workspaces.Count - 1);
        }

        [AvaloniaFact]
        public void WindowFrameItemSavesAndAsksForRestart()
        {
            var window = TestApp.Start();
            // The menu button's flyout holds the window options, and item 1 is the system window
            // frame toggle.
            var menu = (MenuFlyout)window.FindControl<Button>("MenuButton").Flyout;
            var item = (MenuItem)menu.Items[1];
            // A click checks the item before its handler runs.
            item.IsChecked = true;
            item.RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent));

            // The click handler saves the setting and opens a restart confirmation owned by the
            // main window; the setting is reset afterwards for later tests.
            Assert.True(Saved().UseSystemWindowFrame);
            Assert.Single(window.OwnedWindows.OfType<Views.ConfirmRestart>());
            Preferences.Instance.UseSystemWindowFrame = false;
        }
    }
}
