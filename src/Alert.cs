/*
 * Shows a modal message box. ShowAsync sets the title, sizing and placement, and lays out a
 * wrapping message above a centred OK button. It then opens the window as a dialog of the owner.
 * The returned task completes when the window closes, and the OK button's click closes it.
 */
using System.Threading.Tasks;

using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Media;

namespace TalvaLio.Views
{
    /// <summary>
    /// A small owned window with a message and an OK button.
    /// </summary>
    public class Alert : Window
    {
        public Task ShowAsync(Window owner, string message, bool isError)
        {
            Title = isError ? "Error" : "Info";
            SizeToContent = SizeToContent.WidthAndHeight;
            CanResize = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // The label is looked up as the Text.Sure resource, so it follows the application's
            // resource dictionaries.
            var ok = new Button() { Content = this.FindResource("Text.Sure"), Width = 80, HorizontalAlignment = HorizontalAlignment.Center, Margin = new(0, 16, 0, 0) };
            ok.Click += (_, _) => Close();

            var panel = new StackPanel() { Margin = new(16), MaxWidth = 480 };
            panel.Children.Add(new TextBlock() { Text = message, TextWrapping = TextWrapping.Wrap, Foreground = isError ? Brushes.OrangeRed : null });
            panel.Children.Add(ok);
            Content = panel;

            return ShowDialog(owner);
        }
    }
}
