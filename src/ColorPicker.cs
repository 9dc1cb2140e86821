using System;

using Avalonia;
using Avalonia.Data;
using Avalonia.Media;

namespace TalvaLio.Views
{
    /// <summary>
    /// Avalonia's ColorPicker over a workspace's uint ARGB colour.
    /// </summary>
    public class ColorPicker : Avalonia.Controls.ColorPicker
    {
        public static readonly StyledProperty<uint> ValueProperty =
            AvaloniaProperty.Register<ColorPicker, uint>(nameof(Value), defaultBindingMode: BindingMode.TwoWay);

        public uint Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        protected override Type StyleKeyOverride => typeof(Avalonia.Controls.ColorPicker);

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            // Each side sets the other; equal values stop the round trip.
            if (change.Property == ValueProperty)
                Color = Color.FromUInt32(Value);
            else if (change.Property == ColorProperty)
                Value = Color.ToUInt32();
        }
    }
}
