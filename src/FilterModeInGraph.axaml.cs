/*
 * Avalonia user control code-behind with no logic of its own; constructing it only loads its
 * markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using TalvaLio.ViewModels;

namespace TalvaLio.Views
{
    public partial class FilterModeInGraph : UserControl
    {
        public FilterModeInGraph()
        {
            // Builds the control tree declared in the matching markup file; constructor code would
            // need to come after this call to use that content.
            InitializeComponent();
        }
    }
}
