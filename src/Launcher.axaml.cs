/*
 * Handles input for the launcher window by sending it to the active page's popup, to flyouts and
 * to other windows. Escape cancels a shown popup and Enter confirms it, unless the focused
 * control's Tag is StealHotKey.Enter. The Sure and Cancel buttons do the same. Switcher flyouts
 * get a view model built with the flyout's Hide, so a choice can close its own flyout.
 */
using System;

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
            // Keys pass through untouched unless the active page has a popup open.
            if (DataContext is not ViewModels.Launcher { ActivePage: { Popup: not null } page })
                return;

            if (e.Key == Key.Escape)
            {
                page.CancelPopup();
                e.Handled = true;
            }
            else if (e.Key == Key.Enter && (FocusManager?.GetFocusedElement() as Control)?.Tag is not StealHotKey.Enter)
            {
                // Set before the await, because routing goes on once this handler first yields,
                // and a Handled set later would come too late.
                e.Handled = true;
                await page.ProcessPopup();
            }
        }

        private async void OnPopupSure(object sender, RoutedEventArgs e)
        {
            if (DataContext is ViewModels.Launcher { ActivePage: { } page })
                await page.ProcessPopup();
            // Marked handled even when there is no page, so the click goes no further up the tree.
            e.Handled = true;
        }

        private void OpenPageSwitcher(object sender, RoutedEventArgs e)
        {
            ShowFlyout(sender, e, close => new LauncherPageSwitcher() { DataContext = new ViewModels.LauncherPageSwitcher((ViewModels.Launcher)DataContext, close) });
        }

        private void OpenWorkspaceSwitcher(object sender, RoutedEventArgs e)
        {
            ShowFlyout(sender, e, close => new WorkspaceSwitcher() { DataContext = new ViewModels.WorkspaceSwitcher((ViewModels.Launcher)DataContext, close) });
        }

        private void OpenConfigureWorkspace(object sender, RoutedEventArgs e)
        {
            App.ShowWindow(new ConfigureWorkspace() { DataContext = new ViewModels.ConfigureWorkspace() });
            e.Handled = true;
        }

        /// <summary>
        /// Windows read the frame preference when made, so it takes effect after a restart.
        /// </summary>
        private void ToggleSystemWindowFrame(object sender, RoutedEventArgs e)
        {
            ViewModels.Preferences.Instance.UseSystemWindowFrame = ((MenuItem)sender).IsChecked;
            // Saved before the restart prompt, so the choice holds whether or not the user
            // restarts now.
            ViewModels.Preferences.Instance.Save();
            App.ShowWindow(new ConfirmRestart());
            e.Handled = true;
        }

        /// <summary>
        /// Shows a switcher under its button, over a fresh view model that can close it.
        /// </summary>
        private static void ShowFlyout(object sender, RoutedEventArgs e, Func<Action, Control> make)
        {
            var flyout = new Flyout();
            // make receives Hide before the content exists, so the view model gets its way to
            // close when it is constructed.
            flyout.Content = make(flyout.Hide);
            flyout.ShowAt((Control)sender);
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
