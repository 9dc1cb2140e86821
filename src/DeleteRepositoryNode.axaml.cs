/*
 * Avalonia user control whose constructor just loads its XAML-defined layout.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace TalvaLio.Views
{
    public partial class DeleteRepositoryNode : UserControl
    {
        public DeleteRepositoryNode()
        {
            // Builds the child controls from the paired XAML markup.
            InitializeComponent();
        }
    }
}
