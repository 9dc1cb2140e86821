/*
 * Code-behind for a user control whose content is loaded from its XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace TalvaLio.Views
{
    public partial class PushTag : UserControl
    {
        public PushTag()
        {
            InitializeComponent();
        }
    }
}
