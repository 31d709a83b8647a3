namespace RichTextModules.Behaviors
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Interactivity;
    using System.Windows.Media.TextFormatting;
    using System.Timers;
    using System.Windows.Threading;
    using System.Collections.Generic;
    using Adorners;

    /// <summary>
    /// Behavior-base class for advanced Text-handling (Spell-Check or TextSearch)
    /// </summary>
    public abstract class TextSearchBehaviorBase : Behavior<TextBoxBase>
    {
        private readonly Timer _timerDelay = new Timer(100d);

        /// <summary>
        /// DependencyProperty for setting the ScrollViewer to (re-)adorn
        /// </summary>
        public static readonly DependencyProperty ScrollProperty = DependencyProperty.RegisterAttached("Scroll", typeof(ScrollViewer), typeof(TextSearchBehaviorBase));

        /// <summary>
        /// Type of the adorner to use for rendering
        /// </summary>
        protected abstract Type TAdorner { get; }

        /// <summary>
        /// Gets a List of Segments for the active text (null if there is NO Text or on some other failure)
        /// </summary>
        protected abstract List<Rect> GetTextSegments();

        /// <summary>
        /// Current Text inside the AssociatedObject (or NULL if anything failed)
        /// </summary>
        protected virtual string CurrentText
        {
            get
            {
                var richTextBox = AssociatedObject as RichTextBox;
                if (richTextBox != null)
                {
                    var textRange = new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd);
                    return textRange.Text;
                }

                if (AssociatedObject is TextBox)
                {
                    return ((TextBox)AssociatedObject).Text;
                }

                return null;
            }
        }

        /// <summary>
        /// Related Child-Adorner handling the rendering
        /// </summary>
        protected AdornerHighlightBase AdornerObject { get; private set; }

        /// <summary>
        /// The ScrollViewer to (re-)adorn
        /// </summary>
        public ScrollViewer Scroll
        {
            get { return (ScrollViewer)GetValue(ScrollProperty); }
            set { SetValue(ScrollProperty, value); }
        }

        /// <summary>
        /// Updates the Text-Location and Adorner
        /// </summary>
        public void UpdateRects()
        {
            _timerDelay.Enabled = false;
            _timerDelay.Enabled = true;
        }

        /// <summary>
        /// Search all occurances of the given 'text' and returns a list of matches Generates a List of TextRect - Find position of Text in contained glyphs in the given textbox
        /// </summary>
        protected List<Rect> FindTextRects(string text, ref List<GlyphRunVisual> glyphs, bool strongTextSearch)
        {
            if (glyphs == null)
            {
                return null;
            }

            List<Rect> lstRects = new List<Rect>();

            char[] textChars = text.ToCharArray();
            List<GlyphRunVisual> glyphVisuals = glyphs;

            List<char> richTextContent = new List<char>();

            foreach (GlyphRunVisual vis in glyphVisuals)
            {
                richTextContent.AddRange(vis.GlyphRun.Characters);
            }

            List<int> lstIndices = Helpers.SearchAlgorhytmHelper.AllInputsIndexOf(textChars, richTextContent.ToArray(), strongTextSearch);

            foreach (int index in lstIndices)
            {
                Rect beginRect = CalculateCharRectByIndex(index, glyphVisuals);
                Rect endRect = CalculateCharRectByIndex(index + text.Length - 1, glyphVisuals);

                AnalyzeBoundsOfTextRect(beginRect, endRect, ref lstRects);
            }

            return lstRects;
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            _timerDelay.Elapsed += TimerDelayOnElapsed;

            AssociatedObject.Loaded += AssociatedObjectOnLoaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Loaded -= AssociatedObjectOnLoaded;
            AssociatedObject.TextChanged -= AssociatedObjectOnTextChanged;
            if (Scroll != null)
            {
                Scroll.SizeChanged -= ScrollOnSizeChanged;
            }

            _timerDelay.Enabled = false;
            _timerDelay.Elapsed -= TimerDelayOnElapsed;
        }

        private void AssociatedObjectOnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            AssociatedObject.TextChanged -= AssociatedObjectOnTextChanged;
            AssociatedObject.TextChanged += AssociatedObjectOnTextChanged;

            if (Scroll != null)
            {
                Scroll.SizeChanged -= ScrollOnSizeChanged;
                Scroll.SizeChanged += ScrollOnSizeChanged;

                var aal = AdornerLayer.GetAdornerLayer(Scroll);
                if (AdornerObject != null)
                {
                    aal.Remove(AdornerObject);
                }
                AdornerObject = Activator.CreateInstance(TAdorner, Scroll) as AdornerHighlightBase;
                aal.Add(AdornerObject);

                UpdateRects();
            }
        }

        private void ScrollOnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            UpdateRects();
        }

        private void AssociatedObjectOnTextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateRects();
        }

        private void TimerDelayOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            _timerDelay.Enabled = false;

#if DEBUG
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();
#endif

            Application.Current.Dispatcher.Invoke(() =>
            {
                List<Rect> segments = GetTextSegments();
                if (segments != null && AdornerObject != null)
                {
                    AdornerObject.RedrawSegments(segments);
                }
                else if (AdornerObject != null)
                {
                    AdornerObject.RedrawSegments(new List<Rect>());
                }
            }, DispatcherPriority.Render);

#if DEBUG
            sw.Stop();
#endif
        }

        private int GetLineNumber(TextPointer tp)
        {
            int ropSkipped;
            tp.GetLineStartPosition(-Int32.MaxValue, out ropSkipped);

            return -ropSkipped;
        }

        private TextPointer GetLineEndPosition(TextPointer tp)
        {
            TextPointer tpr = tp.GetLineStartPosition(1);
            return (tpr != null ? tpr : tp.DocumentEnd).GetInsertionPosition(LogicalDirection.Backward);
        }

        private void AnalyzeBoundsOfTextRect(Rect beginRect, Rect endRect, ref List<Rect> lstRects)
        {
            Rect rectCombined = new Rect(beginRect.TopLeft, endRect.BottomRight);

            if (endRect.Bottom - beginRect.Bottom < 7.0d)
            {
                lstRects.Add(rectCombined);

                return;
            }

            List<Rect> rectsRange = new List<Rect>();

            Application.Current.Dispatcher.Invoke(() =>
            {
                RichTextBox richTextBox = AssociatedObject as RichTextBox;
                if (richTextBox != null)
                {
                    TextPointer tpStart = richTextBox.GetPositionFromPoint(beginRect.TopLeft, true);
                    TextPointer tpEnd = richTextBox.GetPositionFromPoint(endRect.BottomRight, true);

                    if (tpStart == null || tpEnd == null)
                    {
                        return;
                    }

                    int lineStart = GetLineNumber(tpStart);
                    int lineEnd = GetLineNumber(tpEnd);

                    TextPointer tpLineEnd = GetLineEndPosition(tpStart);
                    Rect tpLineEndRect = tpLineEnd.GetCharacterRect(LogicalDirection.Backward);

                    Rect rectEndFirstTextRow = new Rect(beginRect.TopLeft, tpLineEndRect.BottomRight);

                    Rect rectBeginEndTextRow = Rect.Empty;

                    rectsRange.Add(rectEndFirstTextRow);

                    TextPointer tpLine1 = null;
                    tpLine1 = tpEnd.GetLineStartPosition(0);

                    if (tpLine1 != null)
                    {
                        tpLineEndRect = tpLine1.GetCharacterRect(LogicalDirection.Forward);
                        rectBeginEndTextRow = new Rect(new Point(tpLineEndRect.Left, endRect.Top),
                            endRect.BottomRight);

                        rectsRange.Add(rectBeginEndTextRow);
                    }

                    if (lineStart + 1 < (lineEnd - 1))
                    {
                        tpLine1 = tpStart.GetLineStartPosition(0);

                        Rect rectStartFirstTextRow = Rect.Empty;
                        if (tpLine1 != null)
                        {
                            rectStartFirstTextRow = tpLine1.GetCharacterRect(LogicalDirection.Forward);
                        }

                        rectsRange.Add(new Rect(rectStartFirstTextRow.BottomLeft,
                            new Point(rectEndFirstTextRow.BottomRight.X, rectBeginEndTextRow.TopRight.Y)));
                    }
                }
            }, DispatcherPriority.Render);

            lstRects.AddRange(rectsRange);
        }

        private Rect CalculateCharRectByIndex(int pos, IEnumerable<GlyphRunVisual> glArr)
        {
            int cnt = 0;
            List<GlyphRunVisual> glPreProcess = new List<GlyphRunVisual>();

            foreach (GlyphRunVisual glVisual in glArr)
            {
                glPreProcess.Add(glVisual);

                if (pos - cnt <= glVisual.GlyphRun.Characters.Count - 1)
                {
                    CharacterHit ch = new CharacterHit(pos - cnt, 0);
                    double horizontalDistance = glVisual.GlyphRun.GetDistanceFromCaretCharacterHit(ch);
                    Point pointPosition = new Point();
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        pointPosition = glVisual.Visual.PointToScreen(glVisual.Bounds.TopLeft);
                        pointPosition = AssociatedObject.PointFromScreen(pointPosition);
                    }, DispatcherPriority.Render);
                    double horizontalPosition = pointPosition.X + horizontalDistance;
                    double verticalPosition = pointPosition.Y;

                    int glyphIndex = glVisual.GlyphRun.ClusterMap != null ? glVisual.GlyphRun.ClusterMap[pos - cnt] : pos - cnt;
                    double width = glVisual.GlyphRun.AdvanceWidths[glyphIndex];
                    double height = glVisual.Bounds.Height;

                    if (double.IsNegativeInfinity(height) || double.IsNegativeInfinity(width) ||
                        double.IsNegativeInfinity(verticalPosition) || double.IsNegativeInfinity(horizontalPosition))
                    {
                        return new Rect();
                    }

                    Rect rect = new Rect(horizontalPosition, verticalPosition, width, height);
                    if (AssociatedObject.LayoutTransform != null)
                    {
                        rect = AssociatedObject.LayoutTransform.TransformBounds(rect);
                    }

                    return rect;
                }
                else
                {
                    cnt += glVisual.GlyphRun.Characters.Count;
                }
            }

            return new Rect();
        }
    }
}
