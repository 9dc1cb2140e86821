/*
 * Avalonia user control that only loads its markup-defined layout.
 */
using Avalonia.Controls;

namespace TalvaLio.Views
{
    public partial class ApplyStash : UserControl
    {
        public ApplyStash()
        {
            // Builds the child controls declared in markup.
            InitializeComponent();
        }
    }
}
