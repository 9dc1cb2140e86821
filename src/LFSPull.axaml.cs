/*
 * Avalonia user control whose constructor builds its XAML-defined layout.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace TalvaLio.Views
{
    public partial class LFSPull : UserControl
    {
        public LFSPull()
        {
            // Runs before anything can use the XAML-declared child controls.
            InitializeComponent();
        }
    }
}
