/*
 * Avalonia user control whose constructor builds its view from XAML markup.
 */
using Avalonia.Controls;

namespace TalvaLio.Views
{
    public partial class Rebase : UserControl
    {
        public Rebase()
        {
            InitializeComponent();
        }
    }
}
