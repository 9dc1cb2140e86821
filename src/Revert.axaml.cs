/*
 * Avalonia user control whose layout comes entirely from its paired markup.
 */
using Avalonia;
using Avalonia.Controls;

namespace TalvaLio.Views
{
    public partial class Revert : UserControl
    {
        public Revert()
        {
            // Builds the markup's controls; they exist only after this call.
            InitializeComponent();
        }
    }
}
