/*
 * Avalonia user control whose constructor builds its content from XAML markup.
 */
using Avalonia.Controls;

namespace TalvaLio.Views
{
    public partial class WelcomeToolbar : UserControl
    {
        public WelcomeToolbar()
        {
            InitializeComponent();
        }
    }
}
