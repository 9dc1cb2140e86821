using Avalonia.Controls;

namespace TalvaLio.Views
{
    /// <summary>
    /// Interaction logic for ImageDiffView.xaml
    /// </summary>
    public partial class ImageDiffView : UserControl
    {
        public ImageDiffView()
        {
            // Loads the XAML layout; named controls exist only after this call.
            InitializeComponent();
        }
    }
}
