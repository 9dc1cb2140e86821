/*
 * An attached property that, once set to true on a control, makes that control take keyboard focus
 * each time its Loaded event fires. The static constructor registers one class handler for every
 * change of the property. The getter and setter are the accessors that markup uses to set it.
 */
using Avalonia;
using Avalonia.Controls;

namespace TalvaLio.Views
{
    /// <summary>
    /// Focuses a control each time it is shown, e.g. a flyout's search box.
    /// </summary>
    public class AutoFocusBehaviour : AvaloniaObject
    {
        public static readonly AttachedProperty<bool> IsEnabledProperty =
            AvaloniaProperty.RegisterAttached<AutoFocusBehaviour, Control, bool>("IsEnabled");

        static AutoFocusBehaviour()
        {
            IsEnabledProperty.Changed.AddClassHandler<Control>((control, e) =>
            {
                if (e.NewValue is true)
                    control.Loaded += (_, _) => control.Focus();
            });
        }

        public static bool GetIsEnabled(Control control)
        {
            return control.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(Control control, bool value)
        {
            control.SetValue(IsEnabledProperty, value);
        }
    }
}
