using System.Diagnostics.CodeAnalysis;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;
using Avalonia.Media.Imaging;
using Avalonia.Media;
using Avalonia.Threading;

using StbImageSharp;

namespace TalvaLio.Views
{
    public partial class ImageDiffView : UserControl
    {
    }
}
