/*
 * Avalonia user control whose layout comes from its paired XAML markup.
 */
using Avalonia.Controls;

namespace TalvaLio.Views
{
    public partial class Checkout : UserControl
    {
        public Checkout()
        {
            // Loads that XAML layout, so it must run before child controls are used.
            InitializeComponent();
        }
    }
}
