using Avalonia.Controls;

namespace TalvaLio.Views
{
    /// <summary>
    /// The view for renaming a local branch.
    /// </summary>
    public partial class RenameBranch : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RenameBranch"/> class.
        /// </summary>
        public RenameBranch()
        {
            // Loads RenameBranch.axaml, whose compiled bindings expect a ViewModels.RenameBranch
            // data context.
            InitializeComponent();
        }
    }
}
