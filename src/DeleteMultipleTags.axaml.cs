using Avalonia.Controls;

namespace TalvaLio.Views
{
    public partial class DeleteMultipleTags : UserControl
    {
        public DeleteMultipleTags()
        {
            // Loads the paired XAML layout; its controls exist only after this call.
            InitializeComponent();
        }
    }
}
