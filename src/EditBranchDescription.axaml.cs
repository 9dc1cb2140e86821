using System.Diagnostics.CodeAnalysis;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Media;
using Avalonia.Markup.Xaml;

namespace TalvaLio.Views
{
    /// <summary>
    /// Bindings in the markup expect a ViewModels.EditBranchDescription as data context.
    /// </summary>
    public partial class EditBranchDescription : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditBranchDescription"/> class.
        /// </summary>
        public EditBranchDescription()
        {
            InitializeComponent();
        }
    }
}
