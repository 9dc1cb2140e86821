using System.Diagnostics.CodeAnalysis;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;

namespace TalvaLio.Views
{
    public partial class ConventionalCommitMessageBuilder : ChromelessWindow
    {
        public ConventionalCommitMessageBuilder()
        {
            // Escape closes the window; the custom title bar row shows unless the system frame is used.
            CloseOnESC = true;

            InitializeComponent();
        }
        
        private void OnApplyClicked(object _, RoutedEventArgs e)
        {
            // Stays open unless Apply reports success, keeping the entered text.
            if (DataContext is ViewModels.ConventionalCommitMessageBuilder vm && vm.Apply())
                Close();

            e.Handled = true;
        }
    }
}
