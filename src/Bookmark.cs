/*
 * Shows a bookmark icon coloured by its integer Value, or nothing when Value is 0 or less.
 * Whenever Value changes, the content is rebuilt as a Path. The Path uses the application's
 * Icons.Bookmark geometry, filled with the brush that IntConverters.ToBookmarkBrush gives for that
 * value.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;

namespace TalvaLio.Views
{
    /// <summary>
    /// Draws Icons.Bookmark in the colour of a node's bookmark, and nothing for 0.
    /// </summary>
    public class Bookmark : UserControl
    {
        public static readonly StyledProperty<int> ValueProperty =
            AvaloniaProperty.Register<Bookmark, int>(nameof(Value));

        public int Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == ValueProperty)
            {
                var v = Value;
                // Values beyond the palette fall back to grey through the converter, so Value 9
                // draws a grey icon.
                Content = v <= 0 ? null : new Path()
                {
                    Data = Application.Current?.FindResource("Icons.Bookmark") as Avalonia.Media.Geometry,
                    Fill = Converters.IntConverters.ToBookmarkBrush.Convert(v, typeof(object), null, null) as Avalonia.Media.IBrush,
                };
            }
        }
    }
}
