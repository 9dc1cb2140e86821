/*
 * Avalonia user control whose constructor builds its XAML-defined layout through
 * InitializeComponent.
 */
using Avalonia.Controls;

namespace TalvaLio.Views
{
    public partial class PruneRemote : UserControl
    {
        public PruneRemote()
        {
            InitializeComponent();
        }
    }
}
