/*
 * Avalonia user control whose layout is loaded from its paired XAML.
 */
using Avalonia.Controls;

namespace TalvaLio.Views
{
    public partial class DeleteRemote : UserControl
    {
        public DeleteRemote()
        {
            // Must run before any named child controls are used.
            InitializeComponent();
        }
    }
}
