using System;

using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Platform;

namespace TalvaLio.Views
{
    /// <summary>
    /// A window that draws its own title bar unless the preferences ask for the system's frame.
    /// </summary>
    public class ChromelessWindow : Window
    {
        public bool UseSystemWindowFrame { get; } = ViewModels.Preferences.Instance.UseSystemWindowFrame;

        public bool CloseOnESC { get; set; }

        protected override Type StyleKeyOverride => typeof(Window);

        public ChromelessWindow()
        {
            if (!UseSystemWindowFrame)
            {
                ExtendClientAreaToDecorationsHint = true;
                ExtendClientAreaChromeHints = ExtendClientAreaChromeHints.NoChrome;
                // X11 ignores the hints above, so the system title bar is dropped here instead.
                if (OperatingSystem.IsLinux())
                    SystemDecorations = SystemDecorations.BorderOnly;
            }
        }

        public void BeginMoveWindow(object sender, PointerPressedEventArgs e)
        {
            if (e.ClickCount == 1 && e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
                BeginMoveDrag(e);
        }

        public void MaximizeOrRestoreWindow(object sender, TappedEventArgs e)
        {
            WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            e.Handled = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (!e.Handled && CloseOnESC && e.Key == Key.Escape)
            {
                Close();
                e.Handled = true;
            }
        }
    }
}
