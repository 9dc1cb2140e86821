/*
 * Code-behind for an Avalonia user control; its constructor only loads its markup-defined layout.
 */
using Avalonia.Controls;

namespace TalvaLio.Views;

public partial class ClearStashes : UserControl
{
    public ClearStashes()
    {
        InitializeComponent();
    }
}
