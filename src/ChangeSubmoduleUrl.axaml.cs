/*
 * Avalonia user control whose constructor only loads its paired XAML layout.
 */
using Avalonia.Controls;

namespace TalvaLio.Views
{
    public partial class ChangeSubmoduleUrl : UserControl
    {
        public ChangeSubmoduleUrl()
        {
            InitializeComponent();
        }
    }
}
