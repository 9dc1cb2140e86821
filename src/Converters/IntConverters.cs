/*
 * Value converters from int: a bookmark number to its brush, and a test for zero.
 */
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace TalvaLio.Converters
{
    public static class IntConverters
    {
        /// <summary>
        /// A bookmark's colour; 0, no bookmark, is a plain grey.
        /// </summary>
        public static readonly IBrush[] BookmarkBrushes = [Brushes.Gray, Brushes.Red, Brushes.Orange, Brushes.Gold, Brushes.ForestGreen, Brushes.DarkCyan, Brushes.DeepSkyBlue, Brushes.Purple];

        public static readonly FuncValueConverter<int, IBrush> ToBookmarkBrush =
            new(v => v > 0 && v < BookmarkBrushes.Length ? BookmarkBrushes[v] : BookmarkBrushes[0]);

        public static readonly FuncValueConverter<int, bool> IsZero =
            new(v => v == 0);
    }
}
