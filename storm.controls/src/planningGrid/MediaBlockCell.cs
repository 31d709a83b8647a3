/*
 * Draws one media-block cell of the planning grid and answers its width and click queries.
 * DrawCell paints in layers: a fill chosen by the block's fill type, an optional hatch for the
 * highlight position, an optional filling-progress bar, then either the comma-separated trailer
 * identifiers or a seconds figure, and last the grid lines, a conflict outline and a cross.
 * GetCellWidth measures the same text the way DrawCell lays it out. It caches trailer widths per
 * TrailerArray and seconds widths per number, and DrawCell uses its result to center the trailer
 * text. Brushes and pens are built lazily from the configurable colors. Whenever a color setter
 * receives a new value, OnStyleChanged disposes them and clears them, so the next paint rebuilds
 * them. A click that matches a configured AddTrailer binding adds the current TrailerIndex to the
 * media plan unless ViewOnly is set.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Wintellect.PowerCollections;

#endregion

namespace storm.controls.planningGrid
{
    internal class MediaBlockCell : ICellClass
    {
        /// <summary>
        /// Raised by OnStyleChanged after the cached brushes and pens have been disposed and
        /// cleared.
        /// </summary>
        public event EventHandler StyleChanged;

        /// <summary>
        /// Maps a seconds number to the pixel width of its decimal text in the grid's default font;
        /// the constructor passes 512 to the base cache.
        /// </summary>
        private class SecondsWidthCache : CacheBase<int, int>
        {
            /// <summary>
            /// Gives GetValue access to the owning cell's grid and its font cache.
            /// </summary>
            private readonly MediaBlockCell owner;
            /// <summary>
            /// Must be assigned before the cache is indexed, because GetValue measures with it;
            /// GetCellWidth sets it on every seconds-mode call.
            /// </summary>
            public Graphics Graphics;

            public SecondsWidthCache(MediaBlockCell owner)
                : base(512)
            {
                this.owner = owner;
            }

            /// <summary>
            /// Measures key.ToString() and truncates to int; e.g. key 120 measures the text "120".
            /// </summary>
            protected override int GetValue(int key)
            {
                var font = owner.grid.fonts[VirtualFont.GetDefaultFont()];
                return (int)Graphics.MeasureString(key.ToString(), font).Width;
            }

            /// <summary>
            /// The cached values are plain ints, so nothing has to be released when an entry leaves
            /// the cache.
            /// </summary>
            protected override void DestroyValue(int value)
            {
            }
        }

        /// <summary>
        /// Disposes every cached style brush and pen, then nulls the fields, so each lazy getter
        /// builds a new object from the current color on the next paint. The three progress brushes
        /// use fixed colors and are not part of this reset. Subscribers are notified last, after
        /// the old objects are gone.
        /// </summary>
        protected virtual void OnStyleChanged(EventArgs e)
        {
            if (fullBrush != null)
                fullBrush.Dispose();
            if (partialBrush != null)
                partialBrush.Dispose();
            if (weekendBrush != null)
                weekendBrush.Dispose();
            if (closedDayBrush != null)
                closedDayBrush.Dispose();
            if (noneBrush != null)
                noneBrush.Dispose();
            if (failBrush != null)
                failBrush.Dispose();
            if (emptyBrush != null)
                emptyBrush.Dispose();
            if (fullPen != null)
                fullPen.Dispose();
            if (conflictPen != null)
                conflictPen.Dispose();
            if (commaBrush != null)
                commaBrush.Dispose();
            if (defaultOccupiedBrush != null)
                defaultOccupiedBrush.Dispose();
            if (firstOccupiedBrush != null)
                firstOccupiedBrush.Dispose();
            if (secondOccupiedBrush != null)
                secondOccupiedBrush.Dispose();
            if (thirdOccupiedBrush != null)
                thirdOccupiedBrush.Dispose();
            if (lastOccupiedBrush != null)
                lastOccupiedBrush.Dispose();

            fullBrush = null;
            partialBrush = null;
            weekendBrush = null;
            closedDayBrush = null;
            noneBrush = null;
            failBrush = null;
            emptyBrush = null;
            fullPen = null;
            conflictPen = null;
            commaBrush = null;
            defaultOccupiedBrush = null;
            firstOccupiedBrush = null;
            secondOccupiedBrush = null;
            thirdOccupiedBrush = null;
            lastOccupiedBrush = null;

            if (StyleChanged != null)
                StyleChanged(this, e);
        }

        /// <summary>
        /// Fallback colors per version index, read through First. Entry 0 is Transparent, which
        /// DrawCell turns into the window text color. The float Second values are not read in this
        /// class.
        /// </summary>
        private static Pair<Color, float>[] defaultVersionColors =
            new[]
                {
                    new Pair<Color, float>(Color.Transparent, 0),
                    new Pair<Color, float>(Color.Red, 0.66f),
                    new Pair<Color, float>(Color.Green, 0.66f),
                    new Pair<Color, float>(Color.Blue, 0.66f),
                    new Pair<Color, float>(Color.Cyan, 0.66f)
                };

        /// <summary>
        /// Supplies the font and brush caches and the styled fonts and colors used for trailer
        /// text.
        /// </summary>
        private readonly PlanningGrid grid;
        /// <summary>
        /// Each brush or pen field is null until its getter first runs; null means it is rebuilt
        /// from the current color on next use.
        /// </summary>
        private SolidBrush fullBrush;
        private SolidBrush partialBrush;
        private SolidBrush weekendBrush;
        private SolidBrush closedDayBrush;
        private SolidBrush noneBrush;
        private SolidBrush failBrush;
        private SolidBrush emptyBrush;
        private SolidBrush commaBrush;
        private SolidBrush progressBrushLow; 
        private SolidBrush progressBrushMedium;
        private SolidBrush progressBrushHigh;

        private HatchBrush defaultOccupiedBrush;
        private HatchBrush firstOccupiedBrush;
        private HatchBrush secondOccupiedBrush;
        private HatchBrush thirdOccupiedBrush;
        private HatchBrush lastOccupiedBrush;

        private Pen fullPen;
        private Pen conflictPen;

        /// <summary>
        /// Transparent in these color fields means not configured; the matching getters then fall
        /// back to a built-in color instead.
        /// </summary>
        private Color fullColor = Color.Transparent;
        private Color partialColor = Color.Transparent;
        private Color weekendColor = Color.Transparent;
        private Color closedDayColor = Color.Transparent;
        private Color noneColor = Color.Transparent;
        private Color fullPenColor = Color.Transparent;
        private Color conflictColor = Color.Transparent;
        private Color emptyColor = Color.Transparent;
        private Color commaColor = Color.Transparent;

        private Color defaultOccupiedColor = Color.Transparent;
        private Color firstOccupiedColor = Color.Transparent;
        private Color secondOccupiedColor = Color.Transparent;
        private Color thirdOccupiedColor = Color.Transparent;
        private Color lastOccupiedColor = Color.Transparent;

        /// <summary>
        /// User-set colors per version index; GetVersionColor(int) and SetVersionColor pad it with
        /// Transparent entries up to the requested index.
        /// </summary>
        private List<Color> versionColors = new List<Color>();
        /// <summary>
        /// Shared by measuring and drawing. DrawCell switches Alignment between Near for trailer
        /// pieces and Center for seconds text on each call. NoClip lets text extend past its layout
        /// rectangle.
        /// </summary>
        private StringFormat format = new StringFormat(StringFormat.GenericTypographic);
        /// <summary>
        /// One-entry shortcut in front of widthCache: the trailer array measured most recently,
        /// with its width in lastSize.
        /// </summary>
        private TrailerArray lastTrailers;
        private int lastSize;
        /// <summary>
        /// Measured trailer-text widths keyed by TrailerArray, so lookups rely on its Equals and
        /// GetHashCode; entries are added here and never removed.
        /// </summary>
        private Dictionary<TrailerArray, int> widthCache = new Dictionary<TrailerArray, int>();

        private SecondsWidthCache secondsWidthCache;

        /// <summary>
        /// Passed to AddTrailer when a click bound to AddTrailer lands on a cell.
        /// </summary>
        public int TrailerIndex;

        /// <summary>
        /// When true, add-trailer clicks only show the read-only message and change nothing.
        /// </summary>
        public bool ViewOnly;

        /// <summary>
        /// Sets up the shared format: centered both ways, a single line, no font fallback and no
        /// trimming.
        /// </summary>
        public MediaBlockCell(PlanningGrid grid)
        {
            this.grid = grid;
            format.Alignment = StringAlignment.Center;
            format.FormatFlags = StringFormatFlags.NoFontFallback | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.None;

            secondsWidthCache = new SecondsWidthCache(this);
        }

        /// <summary>
        /// Joins the trailer Ids shifted by one with commas; e.g. Ids 0 and 2 give "1,3", and no
        /// trailers give an empty string.
        /// </summary>
        private string GetText(object data)
        {
            var media = (MediaBlockInfo)data;
            var arr = new string[media.Trailers.Count];
            for (int i = 0; i < arr.Length; i++)
                arr[i] = (media.Trailers[i].Id + 1).ToString();

            return string.Join(",", arr);
        }

        /// <summary>
        /// The layers are painted in a fixed order and each later layer overlays the earlier ones,
        /// so reordering the steps changes what stays visible.
        /// </summary>
        public void DrawCell(Graphics graphics, object data, Size size)
        {
            // Alpha, out of 255, used for the three NoRelease fills.
            var transparency = 100;

            var media = (MediaBlockInfo)data;
            // Clearing to the window color first gives translucent fills, such as the default
            // 64-alpha blue, a fixed backdrop.
            graphics.Clear(SystemColors.Window);
            var rect = new Rectangle(Point.Empty, size);
            switch (media.FillType)
            {
                case MediaBlockFillType.Full:
                    graphics.FillRectangle(FullBrush, rect);
                    break;

                case MediaBlockFillType.Partial:
                    graphics.FillRectangle(PartialBrush, rect);
                    break;

                case MediaBlockFillType.NoBlock:
                    graphics.FillRectangle(NoneBrush, rect);
                    break;

                case MediaBlockFillType.FailBlock:
                    graphics.FillRectangle(FailBrush, rect);
                    break;

                case MediaBlockFillType.Weekend:
                    graphics.FillRectangle(WeekendBrush, rect);
                    break;

                case MediaBlockFillType.FullNoRelease:

                    // Each NoRelease case builds a brush per paint. With no empty-cell color
                    // configured the fill is fully transparent; otherwise it uses the full,
                    // partial or disabled color at alpha 100. E.g. fullColor Blue with an empty
                    // color set gives a 100-alpha blue fill.
                    Brush fullNoReleaseBrush = null;

                    if (emptyColor == Color.Transparent)
                        fullNoReleaseBrush = new SolidBrush(Color.Transparent);
                    else
                        fullNoReleaseBrush = new SolidBrush(Color.FromArgb(transparency, fullColor));

                    graphics.FillRectangle(fullNoReleaseBrush, rect);
                    break;

                case MediaBlockFillType.PartialNoRelease:

                    Brush partialNoReleaseBrush = null;

                    if (emptyColor == Color.Transparent)
                        partialNoReleaseBrush = new SolidBrush(Color.Transparent);
                    else
                        partialNoReleaseBrush = new SolidBrush(Color.FromArgb(transparency, partialColor));

                    graphics.FillRectangle(partialNoReleaseBrush, rect);
                    break;

                case MediaBlockFillType.NoBlockNoRelease:

                    Brush noneNoReleaseBrush = null;

                    if (emptyColor == Color.Transparent)
                        noneNoReleaseBrush = new SolidBrush(Color.Transparent);
                    else
                        noneNoReleaseBrush = new SolidBrush(Color.FromArgb(transparency, noneColor));

                    graphics.FillRectangle(noneNoReleaseBrush, rect);
                    break;

                case MediaBlockFillType.Closed:
                    graphics.FillRectangle(ClosedDayBrush, rect);
                    break;

                // Any other fill type, including values not listed above, uses the empty-cell
                // brush.
                default:
                    graphics.FillRectangle(EmptyBrush, rect);
                    break;
            }

            // Positions 0 to 4 lay a hatch over the fill; any other value draws no hatch.
            switch (media.HighLightPlacementPosition)
            {
                case 0:
                    graphics.FillRectangle(DefaultOccupiedBrush, rect);
                    break;

                case 1:
                    graphics.FillRectangle(FirstOccupiedBrush, rect);
                    break;

                case 2:
                    graphics.FillRectangle(SecondOccupiedBrush, rect);
                    break;

                case 3:
                    graphics.FillRectangle(ThirdOccupiedBrush, rect);
                    break;

                case 4:
                    graphics.FillRectangle(LastOccupiedBrush, rect);
                    break;
            }

            #region DrawFillingProgress

            if (media.FillingProgressEnabled)
            {
                // Integer percent of occupied seconds over the total; e.g. 30 occupied and 90 free
                // give 3000 / 120 = 25. A zero total yields 0 instead of dividing by zero.
                var seconds = media.FreeSeconds + media.OccupiedSeconds;
                var progress = seconds != 0 ? (media.OccupiedSeconds * 100 / seconds) : 0;

                // Clamping to 0..100 keeps a negative count or overbooking from sizing the bar
                // beyond the cell.
                if (progress < 0)
                {
                    progress = 0;
                }
                else if (progress > 100)
                {
                    progress = 100;
                }

                Brush progressBrush;

                // Below 50 is green, 50 to 79 orange, and 80 and above red; e.g. 25 picks
                // ForestGreen.
                if (progress >= 0 && progress < 50)
                {
                    progressBrush = ProgressBrushLow;
                }
                else if (progress >= 50 && progress < 80)
                {
                    progressBrush = ProgressBrushMedium;
                }
                else
                {
                    progressBrush = ProgressBrushHigh;
                }

                // At 100 percent the bar spans Width - 1 pixels; e.g. width 40 and progress 75
                // give 39 * 75 / 100 = 29. Cells narrower than 5 pixels get a zero-width bar.
                var progressValue = rect.Width >= 5 ? ((rect.Width - 1) * progress) / 100 : 0;

                // Bar height is FillingProgressScale percent of the cell height, with at least 2
                // pixels; e.g. height 20 and scale 25 give 5. Cells lower than 5 pixels get height
                // 0.
                var height = rect.Height >= 5 ?  Math.Max(2, (int) (rect.Height * media.FillingProgressScale / 100F)): 0;

                // Anchored to the bottom, one pixel above the bottom grid line drawn later; with
                // cell height 20 and bar height 5 the bar's top is at y = 14.
                var progressRect = new Rectangle(rect.X, rect.Y + rect.Height - 1 - height, progressValue, height);

                graphics.FillRectangle(progressBrush, progressRect);
            }

            #endregion

            // One pixel narrower and lower, so the right and bottom grid lines drawn at Width and
            // Height fall inside the cell.
            var drawRect = new Rectangle(Point.Empty, size);
            drawRect.Width -= 1;
            drawRect.Height -= 1;
            // Uses the same width GetCellWidth reports, so the text block is centered
            // horizontally; e.g. cell width 50 and text width 30 give a left edge of (49 - 30) / 2
            // = 9.
            var textWidth = GetCellWidth(graphics, data);
            var textRect = new Rectangle((drawRect.Width - textWidth) / 2, 0, textWidth, drawRect.Height);
            var textLeft = (float)textRect.Left;

            var first = true;
            var font = grid.fonts[VirtualFont.GetDefaultFont()];

            // Trailer mode draws each identifier and each comma separately and advances textLeft
            // by each scaled width, so every trailer can carry its own font and color.
            if (media.OccupationType == BlockOccupationType.MediaPlanSpots || media.OccupationType == BlockOccupationType.OnlyCurrentSpots)
            {
                // Near alignment makes each piece start exactly at textLeft within its measured
                // rectangle.
                format.Alignment = StringAlignment.Near;
                var comma = graphics.MeasureString(",", font, Size.Empty, format);
                var commaWidth = comma.Width;
                // Scale is a percentage; e.g. a 4-pixel comma at Scale 80 advances 3.2 pixels.
                // GetCellWidth applies the same factor to its summed width, so the centering
                // matches.
                commaWidth = commaWidth * media.Scale / 100;

                foreach (var trailer in media.Trailers)
                {
                    // A separator is drawn before every trailer except the first.
                    if (!first)
                    {
                        var commaLoc = new RectangleF(textLeft, textRect.Top, commaWidth, textRect.Height);
                        graphics.DrawString(",", font, CommaBrush, commaLoc, format);
                        textLeft += commaWidth;
                    }

                    first = false;
                    // The trailer's style font is joined onto the default font and then looked up
                    // in grid.fonts.
                    var trailerFont = VirtualFont.GetDefaultFont().Join(FontOfTrailer(trailer));
                    var textColor = ColorOfTrailer(trailer);

                    // Transparent means no color is configured, which includes the version 0
                    // default; the text falls back to the window text color.
                    if (textColor == Color.Transparent)
                        textColor = SystemColors.WindowText;

                    var drawFont = grid.fonts[trailerFont];
                    Brush brush = grid.brushes[textColor];
                    var textWidthLocal = graphics.MeasureString(trailer.GetIdentifier(), drawFont, Size.Empty, format).Width;
                    textWidthLocal = textWidthLocal * media.Scale / 100;
                    var textLoc = new RectangleF(textLeft, textRect.Top, textWidthLocal, textRect.Height);
                    graphics.DrawString(trailer.GetIdentifier(), drawFont, brush, textLoc, format);
                    textLeft += textWidthLocal;
                }
            }
            else
            {
                // Seconds mode centers one text over the whole cell rectangle.
                format.Alignment = StringAlignment.Center; 
                // OccupiedSeconds shows occupied plus run time; every other type shows free minus
                // run time, so a run time larger than the free time gives a negative figure.
                var seconds = media.OccupationType == BlockOccupationType.OccupiedSeconds ? (media.OccupiedSeconds + media.RunTime) : (media.FreeSeconds - media.RunTime);
                var text = seconds.ToString();

                // With booked seconds the cell reads "unbooked / booked" instead of a single
                // number.
                if (media.OccupationType == BlockOccupationType.OccupiedSeconds && media.BookedOccupiedSeconds > 0)
                    text = GetDrawTextForBooking(seconds, media.BookedOccupiedSeconds);

                // Cells with current media plan spots take the font and color of the
                // MediaPlanTrailerInTimeState style; other cells use the default font and the
                // comma brush.
                if (media.HasCurrentMediaPlanSpots)
                {
                    var trailerFont = VirtualFont.GetDefaultFont().Join(grid.GetStyledFont(PlanningGridStyleSettings.MediaPlanTrailerInTimeState));
                    var textColor = grid.GetStyledColor(PlanningGridStyleSettings.MediaPlanTrailerInTimeState);

                    if (textColor == Color.Transparent)
                        textColor = SystemColors.WindowText;

                    var drawFont = grid.fonts[trailerFont];

                    Brush brush = grid.brushes[textColor];

                    graphics.DrawString(text, drawFont, brush, new RectangleF(Point.Empty, size), format);
                }
                else
                    graphics.DrawString(text, font, CommaBrush, new RectangleF(Point.Empty, size), format);
            }

            // Right and bottom grid lines, drawn on the inset edges.
            graphics.DrawLine(SystemPens.ControlDark, new Point(drawRect.Width, 0), new Point(drawRect.Width, drawRect.Height));
            graphics.DrawLine(SystemPens.ControlDark, new Point(0, drawRect.Height), new Point(drawRect.Width, drawRect.Height));

            if (media.Conflicted)
            {
                // The conflict outline is left out only for OnlyCurrentSpots cells that hold no
                // trailers.
                if (media.OccupationType != BlockOccupationType.OnlyCurrentSpots || media.Trailers.Count > 0)
                    graphics.DrawRectangle(ConflictPen, 0, 0, size.Width - 2, size.Height - 2);
            }

            // Blocks outside the broadcast filter are crossed out corner to corner.
            if (media.OutOfBroadcastFilter)
            {
                graphics.DrawLine(SystemPens.ControlDark, new Point(0, 0), new Point(size.Width - 2, size.Height - 2));
                graphics.DrawLine(SystemPens.ControlDark, new Point(0, size.Height - 2), new Point(size.Width - 2, 0));
            }
        }

        /// <summary>
        /// E.g. seconds 90 with 30 booked gives "60 / 30".
        /// </summary>
        private string GetDrawTextForBooking(int seconds, int bookingSeconds)
        {
            return string.Format("{0} / {1}", seconds - bookingSeconds, bookingSeconds);
        }

        /// <summary>
        /// Maps release state to a style: null gives UnknownTrailer, true gives ReleasedTrailer and
        /// false gives NotReleasedTrailer.
        /// </summary>
        private PlanningGridStyleSettings SettingOfTrailer(TrailerInfo trailer)
        {
            var setting = PlanningGridStyleSettings.UnknownTrailer;
            if (trailer.Released != null)
                setting = trailer.Released.Value ? PlanningGridStyleSettings.ReleasedTrailer : PlanningGridStyleSettings.NotReleasedTrailer;
            return setting;
        }

        /// <summary>
        /// Versioned trailers ignore release state and use the default font, joined with the
        /// BonusTrailer style when Bonus is set. Unversioned trailers take the font of their
        /// release-state style.
        /// </summary>
        private VirtualFont FontOfTrailer(TrailerInfo trailer)
        {
            var font = VirtualFont.Default;

            if (trailer.Version != null)
            {
                if (trailer.Bonus)
                {
                    font = font.Join(grid.GetStyledFont(PlanningGridStyleSettings.BonusTrailer));
                }

                return font;
            }

            return grid.GetStyledFont(SettingOfTrailer(trailer));
        }

        /// <summary>
        /// Versioned trailers take their version color; others take the color of their
        /// release-state style, which may be Transparent.
        /// </summary>
        private Color ColorOfTrailer(TrailerInfo trailer)
        {
            if (trailer.Version != null)
                return GetVersionColor(trailer);
            return grid.GetStyledColor(SettingOfTrailer(trailer));
        }

        /// <summary>
        /// Returns the pixel width of the text DrawCell will draw for this data, without padding.
        /// </summary>
        private int GetCellWidth(Graphics graphics, object data)
        {
            var media = (MediaBlockInfo)data;

            if (media.OccupationType == BlockOccupationType.MediaPlanSpots || media.OccupationType == BlockOccupationType.OnlyCurrentSpots)
            {
                var trailers = new TrailerArray(media.Trailers);
                // No trailers means no text and zero width; the caches are left untouched.
                if (trailers.Count == 0)
                    return 0;
                if (trailers == lastTrailers)
                    return lastSize;

                // Mirrors the DrawCell layout: a comma width between trailers plus each identifier
                // in its own trailer font, summed, then scaled by Scale percent and truncated.
                // E.g. widths 10 and 12 with a 4-pixel comma at Scale 100 give 26.
                if (!widthCache.ContainsKey(trailers))
                {
                    var width = 0F;
                    var first = true;
                    var font = grid.fonts[VirtualFont.GetDefaultFont()];
                    var comma = graphics.MeasureString(",", font, Size.Empty, format);
                    var commaWidth = comma.Width;

                    foreach (var trailer in trailers)
                    {
                        if (!first)
                            width += commaWidth;
                        first = false;
                        var trailerFont = VirtualFont.GetDefaultFont().Join(FontOfTrailer(trailer));
                        var drawFont = grid.fonts[trailerFont];
                        width += graphics.MeasureString(trailer.GetIdentifier(), drawFont, Size.Empty, format).Width;
                    }
                    width = width * media.Scale / 100;

                    widthCache.Add(trailers, (int)width);
                }
                // Both the miss path and the hit path refresh the one-entry shortcut.
                lastSize = widthCache[trailers];
                lastTrailers = trailers;
                return lastSize;
            }

            // Seconds mode measures through secondsWidthCache, which needs the current Graphics
            // assigned first.
            secondsWidthCache.Graphics = graphics;
            var seconds = media.OccupationType == BlockOccupationType.OccupiedSeconds ? (media.OccupiedSeconds + media.RunTime) : (media.FreeSeconds - media.RunTime);
            if (media.OccupationType == BlockOccupationType.OccupiedSeconds && media.BookedOccupiedSeconds > 0)
            {
                var text = GetDrawTextForBooking(seconds, media.BookedOccupiedSeconds);
                // The cache is keyed by an int, so the booking text is replaced by a number with
                // the same character count; e.g. "60 / 30" has 7 characters and is measured as
                // 1000000.
                seconds = (int)Math.Pow(10, text.Length - 1);
            }
            
            return (secondsWidthCache[seconds]);
        }

        /// <summary>
        /// Adds 5 pixels of padding to the text width.
        /// </summary>
        public int GetPreferredWidth(Graphics graphics, object data)
        {
            return GetCellWidth(graphics, data) + 5;
        }

        /// <summary>
        /// Indexes the grid mappings with the row shifted by 3 and the column shifted by 2 and adds
        /// TrailerIndex there. The source must be an IMediaCellSource, or the cast throws.
        /// </summary>
        private void TryAddTrailer(ICellSource source, int row, int column, object data)
        {
            if (ViewOnly)
            {
                MessageBox.Show(Resources.Str_GridReadOnly);
                return;
            }

            var gridSource = (IMediaCellSource)source;

            var dataSource = gridSource.MediaPlan;
            dataSource.AddTrailer(gridSource.Grid.RowMapping[row - 3], gridSource.Grid.ColumnMapping[column - 2], TrailerIndex);
        }

        /// <summary>
        /// The first binding whose ClickInfo equals the click decides the result. The click is
        /// reported as handled even if that binding's action is not AddTrailer. No match returns
        /// false.
        /// </summary>
        public bool HandleMouseClick(ICellSource source, int row, int column, object data, MouseClickInfo clickInfo)
        {
            var grid = ((PlanningGrid.PlanningGridCellSource)source).Grid;
            foreach (var binding in grid.ClickActionBindingsInternal)
                if (binding.ClickInfo == clickInfo)
                {
                    if (binding.ClickAction == PlanningGridClickActions.AddTrailer)
                        TryAddTrailer(source, row, column, data);

                    return true;
                }

            return false;
        }

        /// <summary>
        /// Every media-block cell can be selected.
        /// </summary>
        public bool Selectable
        {
            get
            {
                return true;
            }
        }

        public Color FullCellColor
        {
            get
            {
                return fullColor;

            }
            set
            {

                // An equal value returns early, so reassigning the same color neither disposes the
                // brushes nor raises StyleChanged; the other color setters follow the same
                // pattern.
                if (fullColor == value)
                    return;
                fullColor = value;
                OnStyleChanged(EventArgs.Empty);
            }
        }

        private Brush FullBrush
        {
            get
            {

                // Built once per style reset; Transparent falls back to a 64-alpha blue.
                if (fullBrush == null)
                {
                    if (fullColor == Color.Transparent)
                        fullBrush = new SolidBrush(Color.FromArgb(64, Color.Blue));
                    else
                        fullBrush = new SolidBrush(fullColor);
                }

                return fullBrush;
            }
        }

        public Color PartialCellColor
        {
            get
            {
                return partialColor;
            }
            set
            {
                if (partialColor == value)
                    return;
                partialColor = value;
                OnStyleChanged(EventArgs.Empty);
            }
        }

        private Brush PartialBrush
        {
            get
            {

                if (partialBrush == null)
                {
                    // Transparent falls back to a 64-alpha green.
                    if (partialColor == Color.Transparent)
                        partialBrush = new SolidBrush(Color.FromArgb(64, Color.Green));
                    else
                        partialBrush = new SolidBrush(partialColor);
                }

                return partialBrush;
            }
        }

        public Color WeekendCellColor
        {
            get
            {
                return weekendColor;
            }
            set
            {
                if (weekendColor == value)
                    return;
                weekendColor = value;
                OnStyleChanged(EventArgs.Empty);
            }
        }

        private Brush WeekendBrush
        {
            get
            {
                if (weekendBrush == null)
                {
                    // Transparent falls back to a 25-alpha green.
                    if (weekendColor == Color.Transparent)
                        weekendBrush = new SolidBrush(Color.FromArgb(25, Color.Green));
                    else
                        weekendBrush = new SolidBrush(weekendColor);
                }

                return weekendBrush;
            }
        }

        public Color ClosedDayCellColor
        {
            get
            {
                return closedDayColor;
            }
            set
            {
                if (closedDayColor == value)
                    return;
                closedDayColor = value;
                OnStyleChanged(EventArgs.Empty);
            }
        }

        private Brush ClosedDayBrush
        {
            get
            {
                if (closedDayBrush == null)
                {
                    // Transparent falls back to an opaque light gray, (200, 200, 200).
                    if (closedDayColor == Color.Transparent)
                        closedDayBrush = new SolidBrush(Color.FromArgb(200, 200, 200));
                    else
                        closedDayBrush = new SolidBrush(closedDayColor);
                }

                return closedDayBrush;
            }
        }

        public Color DisabledCellColor
        {
            get
            {
                return noneColor;

            }
            set
            {
                if (noneColor == value)
                    return;
                noneColor = value;
                OnStyleChanged(EventArgs.Empty);
            }
        }

        private Brush NoneBrush
        {
            get
            {
                if (noneBrush == null)
                {
                    // Transparent falls back to a 32-alpha black.
                    if (noneColor == Color.Transparent)
                        noneBrush = new SolidBrush(Color.FromArgb(32, Color.Black));
                    else
                        noneBrush = new SolidBrush(noneColor);
                }

                return noneBrush;
            }
        }

        private Brush FailBrush
        {
            get
            {
                // Always red, with no color setter; OnStyleChanged still disposes it, and it is
                // rebuilt unchanged.
                if (failBrush == null)
                    failBrush = new SolidBrush(Color.Red);

                return failBrush;
            }
        }

        public Color EmptyCellColor
        {
            get
            {
                return emptyColor;

            }
            set
            {
                if (emptyColor == value)
                    return;
                emptyColor = value;
                OnStyleChanged(EventArgs.Empty);
            }
        }

        private Brush EmptyBrush
        {
            get
            {
                if (emptyBrush == null)
                {
                    // Transparent stays transparent, so empty cells show the window color laid
                    // down by Clear.
                    if (emptyColor == Color.Transparent)
                        emptyBrush = new SolidBrush(Color.Transparent);
                    else
                        emptyBrush = new SolidBrush(emptyColor);
                }

                return emptyBrush;
            }
        }

        public Color FullCellOutlineColor
        {
            get
            {
                return fullPenColor;

            }
            set
            {
                if (fullPenColor == value)
                    return;
                fullPenColor = value;
                OnStyleChanged(EventArgs.Empty);
            }
        }

        private Pen FullPen
        {
            get
            {
                if (fullPen == null)
                {
                    // Transparent falls back to a 1-pixel black pen.
                    if (fullPenColor == Color.Transparent)
                        fullPen = new Pen(Color.Black, 1);
                    else
                        fullPen = new Pen(fullPenColor);
                }

                return fullPen;
            }
        }

        public Color ConflictColor
        {
            get
            {
                return conflictColor; 
            }
            set
            {
                if (conflictColor == value)
                    return;
                conflictColor = value;
                OnStyleChanged(EventArgs.Empty);
            }
        }

        private Pen ConflictPen
        {
            get
            {
                if (conflictPen == null)
                {
                    // Transparent falls back to a 1-pixel red pen, drawn as the conflict outline.
                    if (conflictColor == Color.Transparent)
                        conflictPen = new Pen(Color.Red, 1);
                    else
                        conflictPen = new Pen(conflictColor);
                }

                return conflictPen;
            }
        }

        public Color CommaColor
        {
            get
            {
                return commaColor;
            }
            set
            {
                if (commaColor == value)
                    return;
                commaColor = value;
                OnStyleChanged(EventArgs.Empty);
            }
        }

        private Brush CommaBrush
        {
            get
            {
                if (commaBrush == null)
                {
                    // Transparent falls back to the window text color; this brush also draws plain
                    // seconds text.
                    if (commaColor == Color.Transparent)
                        commaBrush = new SolidBrush(SystemColors.WindowText);
                    else
                        commaBrush = new SolidBrush(commaColor);
                }

                return commaBrush;
            }
        }

        /// <summary>
        /// Blends each channel, weighting a by alpha and b by 1 - alpha, and returns an opaque
        /// color; e.g. Red and White at 0.66 give (255, 86, 86). Alpha must lie in 0..1 to keep
        /// each channel within the 0..255 range FromArgb accepts.
        /// </summary>
        private static Color MixColors(Color a, Color b, float alpha)
        {
            return Color.FromArgb((int)(((float)a.R) * alpha + ((float)b.R) * (1 - alpha)), (int)(((float)a.G) * alpha + ((float)b.G) * (1 - alpha)), (int)(((float)a.B) * alpha + ((float)b.B) * (1 - alpha)));
        }

        /// <summary>
        /// Pads versionColors up to the index, then returns the stored color or, when that is
        /// Transparent, the default table's color. Because the default table has five entries,
        /// version must be below 5 whenever the stored entry is Transparent.
        /// </summary>
        public Color GetVersionColor (int version)
        {
            while (version >= versionColors.Count)
                versionColors.Add (Color.Transparent);
            var color = versionColors[version];
            if (color == Color.Transparent)
                color = defaultVersionColors[version].First;
            return  color;
        }

        /// <summary>
        /// Pads the list the same way, so any non-negative index can be set; an unchanged value
        /// returns without resetting the brushes.
        /// </summary>
        public void SetVersionColor (int version, Color value)
        {
            while (version >= versionColors.Count)
                versionColors.Add (Color.Transparent);
            if (versionColors[version] == value)
                return;
            versionColors[version] = value;
            OnStyleChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Reads without padding, and Version must be non-null, which ColorOfTrailer checks. A
        /// version beyond versionColors keeps WindowText, so the default table is used only when
        /// versionColors holds a Transparent entry at that index. E.g. version 1 with an empty list
        /// gives WindowText; after GetVersionColor(1) has padded the list, it gives Red.
        /// </summary>
        internal Color GetVersionColor(TrailerInfo trailer)
        {
            var color = SystemColors.WindowText;
            if (trailer.Version.Value < versionColors.Count)
                color = versionColors[trailer.Version.Value];
            if (color == Color.Transparent)
                if (trailer.Version.Value < defaultVersionColors.Length)
                    color = defaultVersionColors[trailer.Version.Value].First;

            // For bonus trailers, a configured BonusTrailer color overrides the version color.
            if (trailer.Bonus)
            {
                var bonusColor = grid.GetStyledColor(PlanningGridStyleSettings.BonusTrailer);

                if (bonusColor != Color.Transparent)
                    color = bonusColor;
            }
            return color;
        }

        public Color DefaultOccupiedColor
        {
            get
            {
                return defaultOccupiedColor;

            }
            set
            {
                if (defaultOccupiedColor == value)
                    return;
                defaultOccupiedColor = value;
                OnStyleChanged(EventArgs.Empty);
            }
        }

        private HatchBrush DefaultOccupiedBrush
        {
            get
            {
                if (defaultOccupiedBrush == null)
                {
                    // Diagonal hatch of 64-alpha window text over the configured background. The
                    // background is Transparent by default, so the fill underneath shows between
                    // the lines. The other four occupied brushes differ only in their background
                    // color.
                    defaultOccupiedBrush = new HatchBrush(HatchStyle.BackwardDiagonal, Color.FromArgb(64, SystemColors.WindowText), defaultOccupiedColor);
                }

                return defaultOccupiedBrush;
            }
        }

        public Color FirstOccupiedColor
        {
            get
            {
                return firstOccupiedColor;
            }
            set
            {
                if (firstOccupiedColor == value)
                    return;
                firstOccupiedColor = value;
                OnStyleChanged(EventArgs.Empty);
            }
        }

        private HatchBrush FirstOccupiedBrush
        {
            get
            {
                if (firstOccupiedBrush == null)
                {
                    firstOccupiedBrush = new HatchBrush(HatchStyle.BackwardDiagonal, Color.FromArgb(64, SystemColors.WindowText), firstOccupiedColor);
                }

                return firstOccupiedBrush;
            }
        }

        public Color SecondOccupiedColor
        {
            get
            {
                return secondOccupiedColor;
            }
            set
            {
                if (secondOccupiedColor == value)
                    return;
                secondOccupiedColor = value;
                OnStyleChanged(EventArgs.Empty);
            }
        }

        private HatchBrush SecondOccupiedBrush
        {
            get
            {
                if (secondOccupiedBrush == null)
                {
                    secondOccupiedBrush = new HatchBrush(HatchStyle.BackwardDiagonal, Color.FromArgb(64, SystemColors.WindowText), secondOccupiedColor);
                }

                return secondOccupiedBrush;
            }
        }

        public Color ThirdOccupiedColor
        {
            get
            {
                return thirdOccupiedColor;
            }
            set
            {
                if (thirdOccupiedColor == value)
                    return;
                thirdOccupiedColor = value;
                OnStyleChanged(EventArgs.Empty);
            }
        }

        private HatchBrush ThirdOccupiedBrush
        {
            get
            {
                if (thirdOccupiedBrush == null)
                {
                    thirdOccupiedBrush = new HatchBrush(HatchStyle.BackwardDiagonal, Color.FromArgb(64, SystemColors.WindowText), thirdOccupiedColor);
                }

                return thirdOccupiedBrush;
            }
        }

        public Color LastOccupiedColor
        {
            get
            {
                return lastOccupiedColor;
            }
            set
            {
                if (lastOccupiedColor == value)
                    return;
                lastOccupiedColor = value;
                OnStyleChanged(EventArgs.Empty);
            }
        }

        private HatchBrush LastOccupiedBrush
        {
            get
            {
                if (lastOccupiedBrush == null)
                {
                    lastOccupiedBrush = new HatchBrush(HatchStyle.BackwardDiagonal, Color.FromArgb(64, SystemColors.WindowText), lastOccupiedColor);
                }

                return lastOccupiedBrush;
            }
        }
        

        /// <summary>
        /// The progress brushes have fixed colors and are created once; OnStyleChanged does not
        /// reset them.
        /// </summary>
        private Brush ProgressBrushLow
        {
            get
            {
                if (progressBrushLow == null)
                    progressBrushLow = new SolidBrush(Color.ForestGreen);

                return progressBrushLow;
            }
        }

        private Brush ProgressBrushMedium
        {
            get
            {
                if (progressBrushMedium == null)
                    progressBrushMedium = new SolidBrush(Color.Orange);

                return progressBrushMedium;
            }
        }

        private Brush ProgressBrushHigh
        {
            get
            {
                if (progressBrushHigh == null)
                    progressBrushHigh = new SolidBrush(Color.Red);

                return progressBrushHigh;
            }
        }

        /// <summary>
        /// Releases the shared StringFormat created in the field initializer.
        /// </summary>
        public void Dispose()
        {
            format.Dispose();
        }
    }
}
