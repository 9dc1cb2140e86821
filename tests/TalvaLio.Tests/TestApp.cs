using System;
using System.IO;

using Avalonia;
using Avalonia.Headless;

using TalvaLio.Tests;

[assembly: AvaloniaTestApplication(typeof(TestApp))]
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TalvaLio.Tests
{
    /// <summary>
    /// Builds the real App headless, with preferences in a folder of its own.
    /// </summary>
    public static class TestApp
    {
        public static AppBuilder BuildAvaloniaApp()
        {
            var config = Path.Combine(Path.GetTempPath(), "talvalio-tests-" + Environment.ProcessId);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            // The tree the start must show: a folder holding two repositories.
            Directory.CreateDirectory(Path.Combine(config, "TalvaLio"));
            File.WriteAllText(Path.Combine(config, "TalvaLio", "preference.json"), """
                {"RepositoryNodes":[{"Id":"/srv/group","Name":"group","SubNodes":[
                  {"Id":"/srv/group/one","Name":"one","IsRepository":true},{"Id":"/srv/group/two","Name":"two","IsRepository":true}]}]}
                """);
            return AppBuilder.Configure<App>().UseSkia().UseHeadless(new AvaloniaHeadlessPlatformOptions() { UseHeadlessDrawing = false });
        }

        /// <summary>
        /// Starts the Launcher as the program does, without the pages an earlier test left open.
        /// </summary>
        public static Views.Launcher Start()
        {
            ViewModels.Preferences.Instance.ActiveWorkspace.Repositories.Clear();
            var window = App.CreateMainWindow();
            window.Show();
            return window;
        }
    }
}
