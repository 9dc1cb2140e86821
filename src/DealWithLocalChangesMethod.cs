/*
 * A horizontal row of radio buttons, one per DealWithLocalChanges value, kept in two-way sync with
 * Method. Checking a radio button writes its value to Method. A change to Method from a binding
 * checks the matching button, and the other buttons in the same panel are then unchecked.
 */
using System;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;

namespace TalvaLio.Views
{
    /// <summary>
    /// Picks what a checkout does with local changes: one radio button per choice.
    /// </summary>
    public class DealWithLocalChangesMethod : StackPanel
    {
        public static readonly StyledProperty<Models.DealWithLocalChanges> MethodProperty =
            AvaloniaProperty.Register<DealWithLocalChangesMethod, Models.DealWithLocalChanges>(nameof(Method), defaultBindingMode: BindingMode.TwoWay);

        public Models.DealWithLocalChanges Method
        {
            get => GetValue(MethodProperty);
            set => SetValue(MethodProperty, value);
        }

        public DealWithLocalChangesMethod()
        {
            Orientation = Orientation.Horizontal;
            // GetValues returns the values ordered by value, and the buttons are added in that
            // order. Casting Method to int therefore gives a child index only while the values run
            // 0, 1, 2 and so on.
            foreach (var method in Enum.GetValues<Models.DealWithLocalChanges>())
            {
                // IsChecked reads Method while the buttons are built, so the button for the
                // default value starts checked.
                var radio = new RadioButton() { Content = App.Text("Text.LocalChanges." + method), Margin = new Thickness(0, 0, 8, 0), IsChecked = method == Method };
                radio.IsCheckedChanged += (_, _) =>
                {
                    if (radio.IsChecked == true)
                        Method = method;
                };
                Children.Add(radio);
            }
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            // Setting IsChecked on a button that is already checked raises no change, so this and
            // the radio handler do not loop.
            if (change.Property == MethodProperty)
                ((RadioButton)Children[(int)Method]).IsChecked = true;
        }
    }
}
