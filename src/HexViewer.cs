/*
 * Renders a hex dump of the Models.BinaryFile in its DataContext. Each row shows an eight-digit
 * hex offset, sixteen bytes as two-digit hex, and the same bytes as printable ASCII or dots. Rows
 * start at Offset and stop at the file's end or the control's bottom. SetHighlightedIndex stores a
 * byte index and forces a redraw, and Render outlines that byte in both columns when its row is
 * visible. AffectsRender redraws the control when Offset or either brush changes.
 */
using System;
using System.Globalization;
using System.Text;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Media;

namespace TalvaLio.Views
{
    /// <summary>
    /// Draws its BinaryFile from Offset on: 16 bytes a row, 18 pixels a row, under a 24-pixel
    /// header, as offset, hex and text columns.
    /// </summary>
    public class HexViewer : Control
    {
        public static readonly StyledProperty<long> OffsetProperty =
            AvaloniaProperty.Register<HexViewer, long>(nameof(Offset));

        public long Offset
        {
            get => GetValue(OffsetProperty);
            set => SetValue(OffsetProperty, value);
        }

        public static readonly StyledProperty<IBrush> ForegroundProperty =
            TextElement.ForegroundProperty.AddOwner<HexViewer>();

        public IBrush Foreground
        {
            get => GetValue(ForegroundProperty);
            set => SetValue(ForegroundProperty, value);
        }

        public static readonly StyledProperty<IBrush> HeaderForegroundProperty =
            AvaloniaProperty.Register<HexViewer, IBrush>(nameof(HeaderForeground));

        public IBrush HeaderForeground
        {
            get => GetValue(HeaderForegroundProperty);
            set => SetValue(HeaderForegroundProperty, value);
        }

        static HexViewer()
        {
            AffectsRender<HexViewer>(OffsetProperty, ForegroundProperty, HeaderForegroundProperty);
        }

        /// <summary>
        /// Marks one byte, in both the hex and the text column.
        /// </summary>
        public void SetHighlightedIndex(long index)
        {
            _highlighted = index;
            InvalidateVisual();
        }

        public override void Render(DrawingContext context)
        {
            // Without a BinaryFile nothing is drawn, not even the header.
            if (DataContext is not Models.BinaryFile file)
                return;

            // Falls back to the default font family when Fonts.Monospace is not found. The column
            // arithmetic below assumes every character has the same width.
            var typeface = new Typeface(this.FindResource("Fonts.Monospace") as FontFamily ?? FontFamily.Default);
            FormattedText Format(string text, IBrush brush) => new(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, 12, brush);

            // Eight offset digits and two spaces, then three characters a byte and a space.
            var charWidth = Format("0", Foreground).WidthIncludingTrailingWhitespace;
            // With 7-pixel characters, for example, the hex column starts at 70 and the text
            // column at 70 + 343 = 413.
            var hexX = charWidth * 10;
            var textX = hexX + charWidth * 49;

            context.DrawText(Format("00 01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F", HeaderForeground), new Point(hexX, 4));
            context.DrawText(Format("0123456789ABCDEF", HeaderForeground), new Point(textX, 4));

            var hex = new StringBuilder();
            var text = new StringBuilder();
            // Each row covers the 16 bytes that follow its start. Rows stop at the file's end or
            // once y reaches the control's height, so a height of 100 draws rows at y 24, 42, 60,
            // 78 and 96.
            for (long row = Offset, y = 24; row < file.Size && y < Bounds.Height; row += 16, y += 18)
            {
                hex.Clear();
                text.Clear();
                // The last row may be short; a 20-byte file viewed from offset 16 shows only 4
                // bytes.
                for (var i = row; i < Math.Min(row + 16, file.Size); i++)
                {
                    var b = file.Data[i];
                    hex.Append(b.ToString("X2")).Append(' ');
                    // Only the printable ASCII range 0x20 to 0x7E is shown as itself, and every
                    // other byte, tab included, shows as '.'.
                    text.Append(b >= 0x20 && b < 0x7F ? (char)b : '.');
                }

                if (_highlighted >= row && _highlighted < row + 16)
                {
                    var pen = new Pen(HeaderForeground);
                    // The column is the byte's distance from the row start. In the hex column each
                    // byte takes three characters, so byte 5 is boxed 15 characters in, one pixel
                    // wider on each side than its two digits.
                    var column = _highlighted - row;
                    context.DrawRectangle(null, pen, new Rect(hexX + column * 3 * charWidth - 1, y, charWidth * 2 + 2, 18));
                    context.DrawRectangle(null, pen, new Rect(textX + column * charWidth, y, charWidth, 18));
                }

                // Offsets are upper-case hex padded to eight digits, drawn one pixel below the row
                // top like the other columns.
                context.DrawText(Format(row.ToString("X8"), HeaderForeground), new Point(0, y + 1));
                context.DrawText(Format(hex.ToString(), Foreground), new Point(hexX, y + 1));
                context.DrawText(Format(text.ToString(), Foreground), new Point(textX, y + 1));
            }
        }

        /// <summary>
        /// -1 matches no row, so nothing is outlined until SetHighlightedIndex gives a real index.
        /// </summary>
        private long _highlighted = -1;
    }
}
