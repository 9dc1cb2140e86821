using System;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Styling;

namespace TalvaLio.Views
{
    /// <summary>
    /// The box for a branch or tag name; the popups validate what is typed.
    /// </summary>
    public class BranchOrTagNameTextBox : TextBox
    {
        // Keeps the TextBox theme, which a subclass would otherwise lose.
        protected override Type StyleKeyOverride => typeof(TextBox);

        public BranchOrTagNameTextBox()
        {
            // The views give the box one line's height, which an error written under the text
            // would squeeze the text out of: the error shows as an icon with a tooltip instead.
            if (Application.Current?.FindResource("TooltipDataValidationErrors") is ControlTheme theme)
                Styles.Add(new Style(x => x.OfType<DataValidationErrors>()) { Setters = { new Setter(ThemeProperty, theme) } });
        }
    }
}
