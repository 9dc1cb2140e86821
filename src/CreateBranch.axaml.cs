/*
 * Avalonia user control whose constructor builds its layout from the accompanying XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;

namespace TalvaLio.Views
{
    public partial class CreateBranch : UserControl
    {
        public CreateBranch()
        {
            InitializeComponent();
        }
    }
}
