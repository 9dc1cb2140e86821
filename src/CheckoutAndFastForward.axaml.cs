/*
 * Avalonia user control whose code-behind does nothing beyond loading its XAML layout.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace TalvaLio.Views
{
    public partial class CheckoutAndFastForward : UserControl
    {
        public CheckoutAndFastForward()
        {
            InitializeComponent();
        }
    }
}
