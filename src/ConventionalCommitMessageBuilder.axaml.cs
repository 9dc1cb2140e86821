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
            // Also hides the custom title bar row, whose visibility the XAML binds to the negation
            // of this.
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
