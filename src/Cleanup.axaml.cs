/*
 * Code-behind for an Avalonia user control; its constructor only loads the layout declared in
 * markup.
 */
using Avalonia.Controls;

namespace TalvaLio.Views;

public partial class Cleanup : UserControl
{
    public Cleanup()
    {
        InitializeComponent();
    }
}
