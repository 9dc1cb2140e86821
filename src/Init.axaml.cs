/*
 * Avalonia user control whose constructor loads its markup-defined layout.
 */
using Avalonia.Controls;

namespace TalvaLio.Views
{
    public partial class Init : UserControl
    {
        public Init()
        {
            // Builds the child controls declared in the paired axaml file.
            InitializeComponent();
        }
    }
}
