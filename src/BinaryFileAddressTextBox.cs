using System;

using Avalonia.Controls;

namespace TalvaLio.Views
{
    /// <summary>
    /// The hex viewer's go-to-address box, styled as a plain TextBox.
    /// </summary>
    public class BinaryFileAddressTextBox : TextBox
    {
        protected override Type StyleKeyOverride => typeof(TextBox);
    }
}
