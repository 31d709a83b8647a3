/*
 * Walks a RichTextBox's FlowDocument one word at a time between two symbol offsets and returns the
 * words a caller's predicate accepts, each with a rectangle shifted by the given scroll offsets.
 * SetSegment turns two points into the start cursor and end offset. Both offsets start at zero, so
 * IsEndPosition reads true until SetSegment has set them. Each GetNextWord call reads symbols from
 * the cursor until a separator and then moves the cursor one past that stop, so calling it
 * repeatedly until IsEndPosition steps through the whole segment. Layout lookups are marshalled
 * through the application dispatcher.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace TractSpellChecker.SearchEngine
{
    /// <summary>
    /// Движок, который последовательно возвращает TextSearchResult
    /// </summary>
    internal class TextSearchEngine : ITextSearchEngine
    {
        public FlowDocument Document { get; private set; }
        public RichTextBox RichTb { get; private set; }

        /// <summary>
        /// Symbol offset from ContentStart where the next GetNextWord scan begins; each call moves
        /// it forward.
        /// </summary>
        private int _lastOffsetDoc;
        /// <summary>
        /// Symbol offset that closes the segment; it is -1 when the end point mapped to no
        /// position.
        /// </summary>
        private int _offsetEnd;

        public bool IsEndPosition
        {
            // Becomes true once the cursor reaches or passes the end, e.g. with an end of 40 and a
            // cursor of 41; an end of -1 makes it true at once.
            get { return _lastOffsetDoc >= _offsetEnd; }
        }

        private object _syncObj = new Object();

        public TextSearchEngine(RichTextBox rtb)
        {
            if (rtb == null)
            {
                throw new ArgumentNullException("RichTextBox не может быть null");
            }

            RichTb = rtb;
            // The document is captured once here; if the control is given another Document later,
            // this property still holds the earlier one.
            Document = rtb.Document;
        }

        public void SetSegment(Point startPoint, Point endPoint)
        {
            _lastOffsetDoc = CalculateOffset(startPoint, RichTb);
            _offsetEnd = CalculateOffset(endPoint, RichTb);
        }

        /// <summary>
        /// Вычисляет позицию в документе по координатам point
        /// </summary>
        public static int CalculateOffset(Point p, RichTextBox rtb)
        {
            // Stays -1 when rtb is null or the point maps to no text position.
            var offs = -1;
            
            // WPF elements must be touched on their owning thread, so the lookup runs through a
            // blocking Dispatcher.Invoke; offs is written inside the lambda and read after it
            // returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (rtb != null)
                {
                    // With snapToText true, the nearest text position is returned even when the
                    // point lies between characters.
                    var tp = rtb.GetPositionFromPoint(p, true);
                    if (tp != null)
                    {
                        offs = rtb.Document.ContentStart.GetOffsetToPosition(tp);
                    }
                }
            });

            return offs;
        }

        /// <summary>
        /// Метод набирает очередное слово и проверяет его предикатом
        /// </summary>
        public TextSearchResult GetNextWord(Predicate<string> textPredicate, double horizontalScrollOffset, double verticalScrollOffset)
        {
            // The whole scan runs inside a DbgLock scope on _syncObj, which is disposed when the
            // block ends.
            using (new TORBEVIA.Core.DbgLock(_syncObj))
            {
                // The word start stays fixed at the cursor, so leading separators are not skipped:
                // a cursor on a space yields an empty word and moves on by one symbol.
                var offset = _lastOffsetDoc;

                var sb = new StringBuilder();
                var offsetWordStart = offset;
                var offsetWordEnd = offset;
                // Reads one symbol per step: letters and digits extend the word, a '\0' at an
                // insertion position marks a non-text symbol to jump over, and anything else ends
                // the word.
                for (;;)
                {
                    var tp = Document.ContentStart.GetPositionAtOffset(offset);

                    // An offset past the document end gives null, which ends the word at the last
                    // letter appended.
                    if (tp == null) break;

                    var c = new char[1];
                    tp.GetTextInRun(LogicalDirection.Forward, c, 0, 1);
                    if (Char.IsLetterOrDigit(c[0]))
                    {
                        sb.Append(c[0]);
                        // The end is kept one past the last letter, e.g. "cat" starting at offset
                        // 10 leaves offsetWordEnd at 13.
                        offsetWordEnd = offset + 1;
                    }
                    else if (c[0] == '\0' && tp.IsAtInsertionPosition)
                    {
                        // Jumps over tag symbols to the next place a caret can stand; the -1
                        // offsets the increment below so the loop lands exactly on it. A jump into
                        // another paragraph ends the word being collected.
                        var nextTp = tp.GetNextInsertionPosition(LogicalDirection.Forward);
                        // A word is cut here only once it has letters; before that, the jump
                        // carries on into the next paragraph so a word can begin there.
                        if (sb.Length > 0 && nextTp != null && nextTp.Paragraph != tp.Paragraph)
                        {
                            offsetWordEnd = offset;
                            break;
                        }
                        tp = nextTp;
                        if (tp != null)
                        {
                            offset = Document.ContentStart.GetOffsetToPosition(tp) - 1;
                        }
                    }
                    else
                    {
                        // A separator, or a non-text symbol where no caret can stand, ends the
                        // word, and offsetWordEnd then points at that stop symbol.
                        offsetWordEnd = offset;
                        break;
                    }

                    offset ++;
                }

                var resStr = sb.ToString();
                // Rejected text still uses up the scanned range: the cursor moves one past the
                // stop symbol and null is returned.
                if (!textPredicate(resStr))
                {
                    _lastOffsetDoc = ++ offset;             
                    return null;
                }

                var rectStart = new Rect();
                var rectEnd = new Rect();

                var tpStart = Document.ContentStart.GetPositionAtOffset(offsetWordStart);
                var tpEnd = Document.ContentStart.GetPositionAtOffset(offsetWordEnd);
                // Character rectangles are layout queries, so they also go through the dispatcher;
                // a null position leaves an empty Rect.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (tpStart != null)
                    {
                        rectStart = tpStart.GetCharacterRect(LogicalDirection.Forward);
                    }

                    if (tpEnd != null)
                    {
                        rectEnd = tpEnd.GetCharacterRect(LogicalDirection.Forward);
                    }
                });

                // The caller's scroll offsets are added to both corners, e.g. a top of Y 20 with a
                // vertical offset of 300 becomes 320.
                var selStart = new Point(rectStart.TopLeft.X + horizontalScrollOffset, rectStart.TopLeft.Y + verticalScrollOffset);
                var selEnd = new Point(rectEnd.BottomRight.X + horizontalScrollOffset, rectEnd.BottomRight.Y + verticalScrollOffset);

                var textRect = new Rect(selStart, selEnd);

                // The cursor resumes one past the stop symbol, so the separator after the word is
                // not scanned again.
                _lastOffsetDoc = ++offset;
                return new TextSearchResult(sb, textRect);
            }
        }
    }

    /// <summary>
    /// Регионы текста
    /// </summary>
    class TextSearchResult
    {
        /// <summary>
        /// Расширенные свойства найденного текста
        /// </summary>
        public Rect TextRect { get; private set; }

        /// <summary>
        /// Результирующий StringBuilder
        /// </summary>
        public StringBuilder ResultText { get; private set; }

        /// <summary>
        /// Найденная строка
        /// </summary>
        public string ResultTextString
        {
            // Gives an empty string when no builder was passed.
            get { return ResultText == null ? String.Empty : ResultText.ToString(); }
        }

        public TextSearchResult(StringBuilder sb, Rect rect)
        {
            // The builder is stored as passed; GetNextWord makes a fresh one for each call.
            ResultText = sb;
            TextRect = rect;
        }
    }
}
