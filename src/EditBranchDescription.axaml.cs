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
    public class EditBranchDescription : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditBranchDescription"/> class.
        /// </summary>
        public EditBranchDescription()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passing false skips loading the markup, so the title, target name and description box
        /// never exist.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.3.22.0")]
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
        public void InitializeComponent(bool loadXaml = true)
        {
            if (loadXaml)
            {
                AvaloniaXamlLoader.Load(this);
            }
        }
    }
}
