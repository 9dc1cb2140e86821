/*
 * Code-behind for custom window caption buttons. Each click handler finds the Window that hosts
 * this control and then minimizes it, toggles it between maximized and normal, or closes it. A
 * handler does nothing when the top level is not a Window. IsCloseButtonOnly is a styled property
 * for the markup to bind; nothing here reads it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace TalvaLio.Views
{
    public partial class CaptionButtons : UserControl
    {
        public static readonly StyledProperty<bool> IsCloseButtonOnlyProperty =
            AvaloniaProperty.Register<CaptionButtons, bool>(nameof(IsCloseButtonOnly));

        public bool IsCloseButtonOnly
        {
            get => GetValue(IsCloseButtonOnlyProperty);
            set => SetValue(IsCloseButtonOnlyProperty, value);
        }

        public CaptionButtons()
        {
            InitializeComponent();
        }

        private void Minimize(object _, RoutedEventArgs e)
        {
            if (TopLevel.GetTopLevel(this) is Window window)
                window.WindowState = WindowState.Minimized;
        }

        private void MaximizeOrRestore(object _, RoutedEventArgs e)
        {
            if (TopLevel.GetTopLevel(this) is Window window)
                window.WindowState = window.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }

        private void CloseWindow(object _, RoutedEventArgs e)
        {
            if (TopLevel.GetTopLevel(this) is Window window)
                window.Close();
        }
    }
}
