using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Media;

namespace TalvaLio.Views
{
    /// <summary>
    /// A turning arc; Styles.axaml turns it while it is visible.
    /// </summary>
    public class LoadingIcon : UserControl
    {
        public LoadingIcon()
        {
            IsHitTestVisible = false;
            RenderTransform = new RotateTransform();
            Content = new Path()
            {
                Data = Geometry.Parse("M8,1 A7,7 0 1 1 1,8"),
                Stroke = Brushes.Gray,
                StrokeThickness = 2,
                Fill = null,
            };
        }
    }
}
