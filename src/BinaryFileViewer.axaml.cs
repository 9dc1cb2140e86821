/*
 * Code-behind for a window that shows a binary file as hex rows of 16 bytes, each 18 pixels high.
 * Opening posts the view model's load to the UI thread, and closing calls its cleanup. A scroll
 * bar inside the content grid is sized from the file length and panel height, and its value is
 * turned into a byte offset for the HexViewer. Wheel input and typed hex addresses both move that
 * same scroll bar, and an address also highlights its byte.
 */
using System;

using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.VisualTree;

using TalvaLio.ViewModels;

namespace TalvaLio.Views
{
    public partial class BinaryFileViewer : ChromelessWindow
    {
        public BinaryFileViewer()
        {
            CloseOnESC = true;
            InitializeComponent();
        }

        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            // Posting defers the load until after the open handling returns, so the window appears
            // before the awaited load runs.
            Avalonia.Threading.Dispatcher.UIThread.Post(async () =>
            {
                if (DataContext is ViewModels.BinaryFileViewer viewer)
                    await viewer.LoadAsync();
            });
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            if (DataContext is ViewModels.BinaryFileViewer viewer)
                viewer.Cleanup();
        }

        private void OnContentPointerWheelChanged(object sender, PointerWheelEventArgs e)
        {
            if (sender is not Grid content)
                return;

            var vs = content.FindDescendantOfType<ScrollBar>();
            if (vs is not { IsVisible: true })
                return;

            // A Delta.Y of 1 moves one 18-pixel row, and a positive delta (wheel up) lowers Value.
            vs.Value -= e.Delta.Y * 18;
        }

        private void OnContentSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender is not Grid content ||
                content.DataContext is not Models.BinaryFile bf)
                return;

            var vs = content.FindDescendantOfType<ScrollBar>();
            if (vs == null)
                return;

            var compactHeight = content.Bounds.Height - 24;
            // Total row height minus visible height; for a 100-byte file, ceil(6.25) = 7 rows
            // gives 126 px, so with compactHeight 100 the maximum is 26.
            var maxHeight = Math.Ceiling(bf.Size * 1.0 / 16) * 18 - compactHeight;

            if (maxHeight <= 0)
            {
                vs.IsVisible = false;
            }
            else
            {
                vs.IsVisible = true;
                vs.ViewportSize = compactHeight;
                vs.Maximum = maxHeight;
            }
        }

        private void OnScrollBarValueChanged(object sender, RangeBaseValueChangedEventArgs e)
        {
            if (sender is not ScrollBar vs)
                return;

            var hexViewer = this.FindDescendantOfType<HexViewer>();
            if (hexViewer != null)
                hexViewer.Offset = (long)(Math.Ceiling(vs.Value / 18) * 16);
        }

        private void OnGotoAddressTextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is BinaryFileAddressTextBox tb &&
                DataContext is ViewModels.BinaryFileViewer viewer &&
                viewer.Content is Models.BinaryFile file)
            {
                var addr = tb.Text;
                if (string.IsNullOrEmpty(addr))
                    return;

                long index = 0;
                try
                {
                    // Invalid or overflowing hex makes Convert throw, leaving index 0 so the first
                    // byte is targeted.
                    index = Convert.ToInt64(addr, 16);
                }
                catch
                {
                    // Ignore
                }

                if (index < 0 || index >= file.Size)
                    return;

                var vs = ContentPanel.FindDescendantOfType<ScrollBar>();
                if (vs is { IsVisible: true })
                {
                    var row = Math.Floor(index * 1.0 / 16);
                    // Centres the target row; address 0x50 is row 5, position 90 minus half the
                    // viewport, clamped at 0 below.
                    var pos = row * 18 - vs.ViewportSize * 0.5;
                    vs.Value = Math.Max(0, pos);
                }

                var hexViewer = this.FindDescendantOfType<HexViewer>();
                // Highlighting still happens when the scroll bar is hidden because the file fits.
                hexViewer?.SetHighlightedIndex(index);
            }
        }
    }
}
