using System;
using System.Linq;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Data.Core.Plugins;
using Avalonia.Markup.Xaml;
using Avalonia.Metadata;

[assembly: XmlnsDefinition("https://github.com/avaloniaui", "TalvaLio.Views")]

namespace TalvaLio
{
    public partial class App : Application
    {
        /// <summary>
        /// The Launcher window; windows the pages open are owned by it.
        /// </summary>
        public static Views.Launcher MainWindow { get; private set; }

        [STAThread]
        public static void Main(string[] args)
        {
            BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
        }

        public static AppBuilder BuildAvaloniaApp()
        {
            return AppBuilder.Configure<App>().UsePlatformDetect().WithInterFont();
        }

        /// <summary>
        /// Makes the Launcher over a new ViewModels.Launcher, as the start does.
        /// </summary>
        public static Views.Launcher CreateMainWindow()
        {
            MainWindow = new Views.Launcher() { DataContext = new ViewModels.Launcher() };
            return MainWindow;
        }

        /// <summary>
        /// The English string of a Text.* key.
        /// </summary>
        public static string Text(string key)
        {
            return Current?.FindResource(key) as string ?? key;
        }

        public static void ShowWindow(Window window)
        {
            window.Show(MainWindow);
        }

        public static void Quit(int exitCode)
        {
            if (Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
                desktop.Shutdown(exitCode);
            else
                Environment.Exit(exitCode);
        }

        public override void Initialize()
        {
            AvaloniaXamlLoader.Load(this);
        }

        public override void OnFrameworkInitializationCompleted()
        {
            // Popups validate through INotifyDataErrorInfo when a value is set or Sure is pressed;
            // Avalonia's own DataAnnotations check would flag empty fields as soon as they show.
            foreach (var plugin in BindingPlugins.DataValidators.OfType<DataAnnotationsValidationPlugin>().ToArray())
                BindingPlugins.DataValidators.Remove(plugin);

            if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
                desktop.MainWindow = CreateMainWindow();

            base.OnFrameworkInitializationCompleted();
        }
    }
}
