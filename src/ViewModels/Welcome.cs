/*
 * Backs the Welcome page's actions: cloning, opening or initialising a chosen folder, starting a
 * terminal, and building the repository tree kept in Preferences. Folder choices come from
 * PickFolder, which yields a local path or null, and every caller skips null. A root folder is
 * scanned recursively, and the repositories found are collected under one group node, which is
 * then added to Preferences and saved. Popups are shown by assigning them to the page's Popup, and
 * repositories are opened through the Launcher.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

using Avalonia.Platform.Storage;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// The Welcome page: the tree of repositories and folders, and its toolbar's jobs.
    /// </summary>
    public class Welcome
    {
        public Welcome(Launcher launcher, LauncherPage page)
        {
            _launcher = launcher;
            _page = page;
        }

        public void Clone()
        {
            _page.Popup = new Clone(_launcher);
        }

        public async Task OpenLocalRepository()
        {
            var folder = await PickFolder();
            if (folder != null)
                await OpenOrInitRepository(folder);
        }

        /// <summary>
        /// Opens the repository holding the folder, or offers to initialise a plain folder.
        /// </summary>
        public async Task OpenOrInitRepository(string folder)
        {
            // git rev-parse --show-toplevel succeeds for any folder inside a work tree and prints
            // that tree's top folder, so choosing a subfolder opens the enclosing repository.
            // Failure means a plain folder, and git's error text goes to the Init popup.
            var rs = await new Commands.Command() { WorkingDirectory = folder, Args = ["rev-parse", "--show-toplevel"] }.ReadToEndAsync();
            if (rs.IsSuccess)
                _launcher.OpenRepository(Path.GetFullPath(rs.StdOut.Trim()));
            else
                _page.Popup = new Init(_launcher, folder, rs.StdErr);
        }

        public void OpenTerminal()
        {
            var dir = Preferences.Instance.ActiveWorkspace.DefaultCloneDir;
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
                dir = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            // With UseShellExecute false, the program name is started directly in the chosen
            // working directory.
            Process.Start(new ProcessStartInfo("x-terminal-emulator") { WorkingDirectory = dir, UseShellExecute = false });
        }

        public async Task AddRootNode()
        {
            var folder = await PickFolder();
            if (folder != null)
                AddRootFolder(folder);
        }

        public async Task ScanDefaultCloneDir()
        {
            var dir = Preferences.Instance.ActiveWorkspace.DefaultCloneDir;
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
                await new Views.Alert().ShowAsync(App.MainWindow, App.Text("Text.Welcome.NoDefaultCloneDir"), true);
            else
                AddRootFolder(dir);
        }

        /// <summary>
        /// Adds a folder node at the root holding a node for each git repository inside it.
        /// </summary>
        public void AddRootFolder(string folder)
        {
            // Trimming the trailing separator keeps Path.GetFileName from returning an empty name;
            // e.g. /home/me/src/ becomes /home/me/src, named src.
            folder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar);
            var root = new RepositoryNode() { Id = folder, Name = Path.GetFileName(folder), IsRepository = false };
            ScanRepositories(new DirectoryInfo(folder), root);
            Preferences.Instance.RepositoryNodes.Add(root);
            Preferences.Instance.Save();
        }

        public void OpenNode(RepositoryNode node)
        {
            if (node.IsRepository)
                _launcher.OpenRepositoryInTab(node);
        }

        public void DeleteNode(RepositoryNode node)
        {
            _page.Popup = new DeleteRepositoryNode(node);
        }

        /// <summary>
        /// Repositories found at any depth are added straight to parent, so plain folders in
        /// between never become nodes; e.g. root/a/b/repo appears as a direct child of root.
        /// </summary>
        private static void ScanRepositories(DirectoryInfo dir, RepositoryNode parent)
        {
            // A folder the person may not read holds nothing to list, and must not end the scan.
            foreach (var sub in dir.EnumerateDirectories("*", new EnumerationOptions() { IgnoreInaccessible = true }))
            {
                // Folders whose names start with a dot are skipped, so the scan never walks into
                // hidden folders.
                if (sub.Name.StartsWith('.'))
                    continue;

                // A repository's own folders hold no further repositories worth listing.
                if (Directory.Exists(Path.Combine(sub.FullName, ".git")) || File.Exists(Path.Combine(sub.FullName, ".git")))
                    parent.SubNodes.Add(new RepositoryNode() { Id = sub.FullName, Name = sub.Name, IsRepository = true });
                else
                    ScanRepositories(sub, parent);
            }
        }

        internal static async Task<string> PickFolder()
        {
            var selected = await App.MainWindow.StorageProvider.OpenFolderPickerAsync(new FolderPickerOpenOptions() { AllowMultiple = false });
            // Anything but exactly one choice, including a cancelled dialog, gives null, and
            // TryGetLocalPath may also give null for an item that has no local path.
            return selected.Count == 1 ? selected[0].TryGetLocalPath() : null;
        }

        private readonly Launcher _launcher;
        private readonly LauncherPage _page;
    }
}
