/*
 * Avalonia user control whose constructor only loads its XAML layout.
 */
using Avalonia.Controls;

namespace TalvaLio.Views
{
    public partial class SetSubmoduleBranch : UserControl
    {
        public SetSubmoduleBranch()
        {
            // Without this call the control shows no content.
            InitializeComponent();
        }
    }
}
