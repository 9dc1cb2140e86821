using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;

namespace TalvaLio.Views
{
    public partial class Launcher : ChromelessWindow
    {
        public Launcher()
        {
            InitializeComponent();
            // Tunnelling sees Enter before a text box takes it; StealHotKey lets a box keep it.
            AddHandler(KeyDownEvent, OnPreviewKeyDown, RoutingStrategies.Tunnel);
        }

        private async void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (DataContext is not ViewModels.Launcher { ActivePage: { Popup: not null } page })
                return;

            if (e.Key == Key.Escape)
            {
                page.CancelPopup();
                e.Handled = true;
            }
            else if (e.Key == Key.Enter && (FocusManager?.GetFocusedElement() as Control)?.Tag is not StealHotKey.Enter)
            {
                e.Handled = true;
                await page.ProcessPopup();
            }
        }

        private async void OnPopupSure(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModels.Launcher { ActivePage: { } page })
                await page.ProcessPopup();
            e.Handled = true;
        }

        private void OnPopupCancel(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModels.Launcher { ActivePage: { } page })
                page.CancelPopup();
            e.Handled = true;
        }
    }
}
