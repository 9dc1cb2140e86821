/*
 * Avalonia user control whose constructor only loads its XAML-defined layout.
 */
using Avalonia.Controls;

namespace TalvaLio.Views
{
    public partial class GitFlowFinish : UserControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public GitFlowFinish()
        {
            // Child controls from the markup exist only after this call.
            InitializeComponent();
        }
    }
}
