/*
 * Avalonia user control whose constructor only loads its markup-defined content.
 */
using Avalonia.Controls;

namespace TalvaLio.Views
{
    public partial class DropHead : UserControl
    {
        public DropHead()
        {
            InitializeComponent();
        }
    }
}
