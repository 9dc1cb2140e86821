using Avalonia.Controls;

namespace TalvaLio.Views
{
    public partial class Welcome : UserControl
    {
        public Welcome()
        {
            InitializeComponent();
        }
    }
}
