using System;

using Avalonia.Controls;

namespace TalvaLio.Views
{
    /// <summary>
    /// The box for a branch or tag name; the popups validate what is typed.
    /// </summary>
    public class BranchOrTagNameTextBox : TextBox
    {
        // Keeps the TextBox theme, which a subclass would otherwise lose.
        protected override Type StyleKeyOverride => typeof(TextBox);
    }
}
