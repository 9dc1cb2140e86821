using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

using Avalonia.Controls;

using Xunit;

namespace TalvaLio.Tests
{
    /// <summary>
    /// A temporary git repository with its own user, removed on Dispose.
    /// </summary>
    public sealed class TempRepo : IDisposable
    {
        public string Path { get; }

        public TempRepo(bool bare = false)
        {
            Path = Directory.CreateTempSubdirectory("talvalio-").FullName;
            Git(bare ? "init --bare -b main" : "init -b main");
            Git("config user.name Tester");
            Git("config user.email tester@example.com");
        }

        public string Git(string args, string dir = null)
        {
            var start = new ProcessStartInfo("git", args) { WorkingDirectory = dir ?? Path, RedirectStandardOutput = true, RedirectStandardError = true };
            using var proc = Process.Start(start)!;
            var output = proc.StandardOutput.ReadToEnd();
            var error = proc.StandardError.ReadToEnd();
            proc.WaitForExit();
            if (proc.ExitCode != 0)
                throw new InvalidOperationException($"git {args}: {error}");
            return output.Trim();
        }

        public void Commit(string file, string content, string message)
        {
            File.WriteAllText(System.IO.Path.Combine(Path, file), content);
            Git($"add {file}");
            Git($"commit -q -m \"{message}\"");
        }

        /// <summary>
        /// Opens the repository in the Launcher as the program does and reads it.
        /// </summary>
        public async Task<ViewModels.Repository> OpenAsync()
        {
            var launcher = (ViewModels.Launcher)TestApp.Start().DataContext;
            launcher.OpenRepository(Path);
            var repo = (ViewModels.Repository)launcher.ActivePage.Data;
            await repo.RefreshAsync();
            return repo;
        }

        /// <summary>
        /// Shows a view over its view model in a headless window.
        /// </summary>
        public static Window Show(Control view, object dataContext)
        {
            view.DataContext = dataContext;
            var window = new Window() { Content = view };
            window.Show();
            return window;
        }

        /// <summary>
        /// Validates and runs a popup over its view, as its Sure button does.
        /// </summary>
        public static async Task Sure(Control view, ViewModels.Popup vm)
        {
            Show(view, vm);
            Assert.True(vm.Check());
            Assert.True(await vm.Sure());
        }

        /// <summary>
        /// Lets the UI thread run until a view model's read from git has come in.
        /// </summary>
        public static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Path, true);
            }
            catch
            {
                // A git process may still hold a file; then the temporary folder is left behind.
            }
        }
    }
}
