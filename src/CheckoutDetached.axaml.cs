/*
 * Avalonia user control whose constructor loads its XAML-declared layout.
 */
using Avalonia.Controls;

namespace TalvaLio.Views
{
    public partial class CheckoutDetached : UserControl
    {
        public CheckoutDetached()
        {
            // Without this call, the markup's controls are never created.
            InitializeComponent();
        }
    }
}
