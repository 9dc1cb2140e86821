/*
 * Avalonia user control whose constructor only loads its markup-defined layout.
 */
using Avalonia.Controls;

namespace TalvaLio.Views
{
    public partial class LFSPrune : UserControl
    {
        public LFSPrune()
        {
            InitializeComponent();
        }
    }
}
