using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;

namespace TalvaLio.Views
{
    public partial class DeleteMultipleBranches : UserControl
    {
        public DeleteMultipleBranches()
        {
            // Loads the XAML, whose bindings expect a DeleteMultipleBranches view model as
            // DataContext.
            InitializeComponent();
        }
    }
}
