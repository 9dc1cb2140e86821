/*
 * Shows blame output as a read-only text editor. Setting BlameData joins each entry's content into
 * the document, and a private margin draws each visible line's short SHA, author and time beside
 * it. The margin reads BlameData by document line number, so line N of the text maps to
 * BlameData[N-1]. It redraws whenever the text view's visual lines change. A click on a SHA
 * navigates through the Blame view model, and hovering runs a git query off the UI thread to fill
 * the editor's tooltip with the full commit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media;

using AvaloniaEdit;
using AvaloniaEdit.Document;
using AvaloniaEdit.Editing;
using AvaloniaEdit.Rendering;

namespace TalvaLio.Views
{
    /// <summary>
    /// A read-only editor of the blamed lines, with a margin naming each line's commit.
    /// </summary>
    public class BlameTextEditor : TextEditor
    {
        public static readonly StyledProperty<string> FileProperty =
            AvaloniaProperty.Register<BlameTextEditor, string>(nameof(File));

        /// <summary>
        /// The blamed file's path, as the window shows it.
        /// </summary>
        public string File
        {
            get => GetValue(FileProperty);
            set => SetValue(FileProperty, value);
        }

        public static readonly StyledProperty<List<Models.BlameLine>> BlameDataProperty =
            AvaloniaProperty.Register<BlameTextEditor, List<Models.BlameLine>>(nameof(BlameData));

        public List<Models.BlameLine> BlameData
        {
            get => GetValue(BlameDataProperty);
            set => SetValue(BlameDataProperty, value);
        }

        public static readonly StyledProperty<int> TabWidthProperty =
            AvaloniaProperty.Register<BlameTextEditor, int>(nameof(TabWidth), 4);

        public int TabWidth
        {
            get => GetValue(TabWidthProperty);
            set => SetValue(TabWidthProperty, value);
        }

        /// <summary>
        /// Using TextEditor as the style key lets this subclass pick up the theme's TextEditor
        /// template and styles.
        /// </summary>
        protected override Type StyleKeyOverride => typeof(TextEditor);

        public BlameTextEditor() : base(new TextArea(), new TextDocument())
        {
            IsReadOnly = true;
            // The margin keeps the editor so it can read BlameData, the font and the DataContext
            // while rendering and handling the pointer.
            TextArea.LeftMargins.Add(new BlameMargin(this));
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == BlameDataProperty)
                Text = BlameData == null ? string.Empty : string.Join('\n', BlameData.Select(x => x.Content));
            else if (change.Property == TabWidthProperty)
                Options.IndentationSize = TabWidth;
        }

        /// <summary>
        /// Draws short SHA, author and date beside each visible line. Clicking a SHA blames at
        /// that commit; hovering a line shows its commit in the editor's tooltip.
        /// </summary>
        private class BlameMargin : AbstractMargin
        {
            public BlameMargin(BlameTextEditor editor)
            {
                _editor = editor;
                Margin = new Thickness(4, 0, 12, 0);
            }

            public override void Render(DrawingContext context)
            {
                // A background makes the whole margin take the pointer.
                context.FillRectangle(Brushes.Transparent, new Rect(Bounds.Size));
                var data = _editor.BlameData;
                // Line positions come from the visual lines, so nothing is drawn until they are
                // valid.
                if (data == null || TextView is not { VisualLinesValid: true } view)
                    return;

                foreach (var line in view.VisualLines)
                {
                    var index = line.FirstDocumentLine.LineNumber - 1;
                    if (index >= data.Count)
                        continue;

                    var blame = data[index];
                    // Names longer than 16 characters become their first 15 plus an ellipsis, so
                    // the padded field stays 16 wide: a 20-character name shows 15 characters and
                    // '…'.
                    var author = blame.Author.Length > 16 ? blame.Author.Substring(0, 15) + "…" : blame.Author;
                    var text = Format($"{blame.SHA.Substring(0, 10)}  {author,-16}  {blame.Time}");
                    // Only the first 10 characters, the SHA, are coloured, which marks the part
                    // that a click acts on.
                    text.SetForegroundBrush(Brushes.DarkOrange, 0, 10);
                    // Each entry is drawn at its line's visual top minus the scroll offset, so the
                    // margin scrolls in step with the text.
                    context.DrawText(text, new Point(0, line.VisualTop - view.VerticalOffset));
                }
            }

            /// <summary>
            /// The width is 40 times the width of '0', so it matches the drawn text only when every
            /// character is as wide as '0'. A height of 0 leaves the height to the layout.
            /// </summary>
            protected override Size MeasureOverride(Size availableSize)
            {
                // SHA, author and date take 10 + 2 + 16 + 2 + 10 characters.
                return new Size(Format("0").WidthIncludingTrailingWhitespace * 40, 0);
            }

            protected override void OnTextViewChanged(TextView oldTextView, TextView newTextView)
            {
                // Moving the handler from the old view to the new one keeps a single subscription,
                // so the margin repaints when whichever view it is attached to scrolls or re-lays
                // out.
                if (oldTextView != null)
                    oldTextView.VisualLinesChanged -= OnVisualLinesChanged;
                if (newTextView != null)
                    newTextView.VisualLinesChanged += OnVisualLinesChanged;
                base.OnTextViewChanged(oldTextView, newTextView);
            }

            protected override void OnPointerPressed(PointerPressedEventArgs e)
            {
                base.OnPointerPressed(e);
                var point = e.GetPosition(this);
                // Only a press inside the drawn width of the 10-character SHA counts, and a press
                // on the author or time is left unhandled. The task that NavigateToCommit returns
                // is discarded, not awaited.
                if (LineAt(point.Y) is { } line &&
                    point.X < Format(line.SHA.Substring(0, 10)).Width &&
                    _editor.DataContext is ViewModels.Blame blame)
                {
                    _ = blame.NavigateToCommit(line.SHA);
                    e.Handled = true;
                }
            }

            protected override async void OnPointerMoved(PointerEventArgs e)
            {
                base.OnPointerMoved(e);
                var sha = LineAt(e.GetPosition(this).Y)?.SHA;
                // Moving between lines of the same commit does nothing, so one git query serves a
                // whole run of lines.
                if (sha == _hovered)
                    return;

                _hovered = sha;
                // The old tooltip is cleared at once, before the new query, so it never shows
                // beside another commit's lines.
                ToolTip.SetTip(_editor, null);
                if (sha == null || _editor.DataContext is not ViewModels.Blame blame)
                    return;

                var repo = blame.Repo;
                // The git query runs on the thread pool to keep the UI responsive, and the await
                // resumes on the UI thread before the tooltip is set.
                var commit = await Task.Run(() => new Commands.QuerySingleCommit(repo, sha).Result());
                // The pointer may have moved on while git ran.
                if (commit != null && _hovered == sha)
                    ToolTip.SetTip(_editor, $"{commit.SHA}\n{commit.Author} <{commit.AuthorEmail}>  {commit.AuthorTimeStr}\n\n{commit.Message}");
            }

            protected override void OnPointerExited(PointerEventArgs e)
            {
                base.OnPointerExited(e);
                // Clearing _hovered lets the pointer return to the same line and fetch the tooltip
                // again.
                _hovered = null;
                ToolTip.SetTip(_editor, null);
            }

            private void OnVisualLinesChanged(object sender, EventArgs e)
            {
                InvalidateVisual();
            }

            private Models.BlameLine LineAt(double y)
            {
                // Below the last line, the view would still answer the last line.
                var view = TextView;
                var data = _editor.BlameData;
                // y is relative to the margin, so the scroll offset is added to get a document
                // position before the line is looked up.
                var line = view != null && y + view.VerticalOffset < view.DocumentHeight ? view.GetDocumentLineByVisualTop(y + view.VerticalOffset) : null;
                // Returns null when there is no view, no data, or the line lies past the end of
                // BlameData; callers treat null as no commit.
                return line != null && data != null && line.LineNumber <= data.Count ? data[line.LineNumber - 1] : null;
            }

            private FormattedText Format(string text)
            {
                // Uses the editor's font family, size and foreground, so measured widths line up
                // with the text drawn beside it.
                return new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(_editor.FontFamily), _editor.FontSize, _editor.Foreground);
            }

            private readonly BlameTextEditor _editor;
            /// <summary>
            /// SHA under the pointer, or null; used both to skip repeated queries and to drop
            /// results that come back after the pointer has moved on.
            /// </summary>
            private string _hovered;
        }
    }
}
