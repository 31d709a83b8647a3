/*
 * Builds the grid cell that shows one advertising spot (a phonogram reference), plus a background
 * element that fills its area with a single brush. The constructor either makes a bordered empty
 * cell or stores the editor, row and color-conflict collections and calls SetCell, which stores
 * the spot text and runs UpdateCellView. UpdateCellView picks the font and colors from the media
 * plan status, attribute colors, row conflicts and lock state. It then adds left-hand marker icons
 * and right-hand conflict icons, fits the title into the remaining width and computes
 * CalculatedHeight. When several attribute colors compete, the choice is settled through
 * color-conflict records that the caller passes in and that every cell built with them shares.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DevAge.Drawing;
using DevAge.Drawing.VisualElements;

using SourceGrid;
using SourceGrid.Cells.Views;

using System.Linq;
using SourceGrid.Cells;
using MediaPlanner.ObjectModel;

using MediaPlanner.ObjectModel.GridCells;
using System.Text.RegularExpressions;

using MediaPlanner.Forms;
namespace MediaPlanner.ObjectModel.GridCells
{
    public class VerticalGridCell : SourceGrid.Cells.Cell
    {
        /// <summary>
        /// Pixel height the content needs, set by UpdateCellView as 3 + title font height + 3 +
        /// attribute block height; it stays 0 for an empty cell.
        /// </summary>
        public int CalculatedHeight;

        /// <summary>
        /// Row index used by GetGridBlockConflicts to find the horizontal cell of the same row.
        /// </summary>
        private readonly int row;
        private readonly int column;
        private readonly ReferenceSet<Phonogram>.ReferenceItem spotRef;
        private readonly IAdvertisingScheduleEditor scheduleEditor;

        private readonly IEnumerable<UserAttributeSetting> attributeSettings;
        /// <summary>
        /// Captured once in the constructor, so UpdateCellView reads position attributes for this
        /// schedule and not the one the editor has at redraw time.
        /// </summary>
        private Schedule currentSchedule;

        /// <summary>
        /// All known color choices; AddColorConflict replaces and adds records here in place, so
        /// every cell given the same collection sees the same choices.
        /// </summary>
        ICollection<ColorConflict> colorConflicts;
        /// <summary>
        /// Choices already applied in the current pass; ResolveColorConflict checks these first and
        /// copies matching records from colorConflicts into this collection.
        /// </summary>
        ICollection<ColorConflict> currentColorConflicts;

        public VerticalGridCell(IAdvertisingScheduleEditor editor, ReferenceSet<Phonogram>.ReferenceItem phRef, int row, int column,
            IEnumerable<UserAttributeSetting> attributeSettings, ICollection<ColorConflict> currentColorConflicts, ICollection<ColorConflict> colorConflicts)
        {
            // An empty slot gets only a thin light gray border and the CellState.Empty tag. Every
            // other field stays unset, so UpdateCellView and GetGridBlockConflicts return early
            // for it.
            if (phRef == null)
            {
                Tag = CellState.Empty;
                MultiImages emptyView = new MultiImages();
                emptyView.Border = new DevAge.Drawing.RectangleBorder(new DevAge.Drawing.BorderLine(System.Drawing.Color.LightGray, 0.1f, System.Drawing.Drawing2D.DashStyle.Solid, 0f));
                View = emptyView;
                return;
            }

            this.row = row;
            this.column = column;
            this.attributeSettings = attributeSettings;
            this.currentColorConflicts = currentColorConflicts;
            this.colorConflicts = colorConflicts;

            scheduleEditor = editor;
            spotRef = phRef;
            currentSchedule = scheduleEditor.GetCurrentSchedule();
            SetCell();
        }

        public ReferenceSet<Phonogram>.ReferenceItem Spot
        {
            get { return spotRef; }
        }

        /// <summary>
        /// Returns the conflict set of the HorizontalGridCell on the same row, or null for an empty
        /// cell or when that row has no such cell. When the content checker flags the spot's
        /// DDB_ID, a ContentConflict keyed by the phonogram's hash code is attached to the row's
        /// set before that set is returned.
        /// </summary>
        public GridBlockConflicts GetGridBlockConflicts()
        {
            if (scheduleEditor == null)
            {
                return null;
            }

            ICell hCell = scheduleEditor.GetHorizontalCell(row);
            if (hCell == null)
            {
                return null;
            }
            else if (!(hCell is HorizontalGridCell))
            {
                return null;
            }

            HorizontalGridCell hgCell = (HorizontalGridCell)hCell;
            AdvertisingGridContentChecker checker = scheduleEditor.GetContentChecker();
            if (spotRef != null && checker.ConflictExists(spotRef.Value.DDB_ID))
            {
                GridBlockConflicts gridBlockConflicts = hgCell.GetGridBlockConflicts();
                gridBlockConflicts.AttachConflict(new ConflictBlock(spotRef.Value.GetHashCode(), Conflicts.ContentConflict));
            }
            return hgCell.GetGridBlockConflicts();
        }

        /// <summary>
        /// Stores the raw spot text as Value and the reference as Tag; UpdateCellView then replaces
        /// Value with the formatted and possibly shortened title.
        /// </summary>
        private void SetCell()
        {
            string content = (spotRef != null) ? spotRef.Value.Text : "";
            this.Value = content;
            Tag = spotRef;
            UpdateCellView();
        }

        /// <summary>
        /// Draws a 13x13 swatch with a one-pixel gray (192,192,192) frame around a fill of the
        /// given color. UpdateCellView moves 15 pixels per icon, which leaves a 2-pixel gap between
        /// icons.
        /// </summary>
        System.Drawing.Image CreateImage(Color color)
        {
            int rectSize = 13;
            Bitmap img = new Bitmap(rectSize, rectSize);
            for (int y = 0; y < rectSize; y++)
            {
                for (int x = 0; x < rectSize; x++)
                {
                    if (y == 0 || y == rectSize - 1 || x == 0 || x == rectSize - 1)
                    {
                        //border
                        img.SetPixel(y, x, Color.FromArgb(192, 192, 192));
                        continue;
                    }
                    img.SetPixel(y, x, color);
                }
            }
            return img;
        }

        /// <summary>
        /// Paints a one-pixel white frame onto the bitmap itself and returns the same instance. It
        /// walks img.Height along both axes, so the image must be square.
        /// </summary>
        Bitmap CreateImageWithRect(Bitmap img)
        {
            for (int i = 0; i < img.Height; i++)
            {
                Color color = Color.FromArgb(255, 255, 255);
                img.SetPixel(i, 0, color);
                img.SetPixel(0, i, color);
                img.SetPixel(i, img.Height - 1, color);
                img.SetPixel(img.Height - 1, i, color);
            }
            return img;
        }

        /// <summary>
        /// Rebuilds the whole view from scratch on each call. It does nothing for an empty cell or
        /// when the editor returns no planner control.
        /// </summary>
        public void UpdateCellView()
        {
            if (spotRef == null)
            {
                return;
            }

            MultiImages mi = new MultiImages();
            mi.TextAlignment = DevAge.Drawing.ContentAlignment.TopLeft;

            // With no current schedule, -1 is the key used to look up the spot's per-schedule
            // position attributes.
            int scheduelId = (currentSchedule != null) ? currentSchedule.Id : -1;
            PositionAttribute positions = spotRef[scheduelId];

            bool? bold = positions.Bonus;

            var scheduleGrid = scheduleEditor.GetMediaPlannerControl();
            if(scheduleGrid == null)
            {
                return;
            }

            Font font = null;

            // At most one status style matches. When none does, font stays null and the 8 pt
            // sans-serif default below is used; a true Bonus flag makes either font bold.
            if (spotRef.Value.MediaPlan.Status == MediaPlanStatus.ToAir)
            {
                mi.ForeColor = scheduleGrid.Settings.OnAirMpStyle.Color;
                font = scheduleGrid.Settings.OnAirMpStyle.GetRealFont();
            }

            if (spotRef.Value.MediaPlan.Status == MediaPlanStatus.Approved)
            {
                mi.ForeColor = scheduleGrid.Settings.ApprovedMpStyle.Color;
                font = scheduleGrid.Settings.ApprovedMpStyle.GetRealFont();
            }

            if (spotRef.Value.MediaPlan.Status == MediaPlanStatus.Reserved)
            {
                mi.ForeColor = scheduleGrid.Settings.ReservedMpStyle.Color;
                font = scheduleGrid.Settings.ReservedMpStyle.GetRealFont();
            }

            if (spotRef.Value.MediaPlan.Status == MediaPlanStatus.Blocked)
            {
                mi.ForeColor = scheduleGrid.Settings.BlockedMpStyle.Color;
                font = scheduleGrid.Settings.BlockedMpStyle.GetRealFont();

            }

            if (font == null)
            {
                font = new Font(FontFamily.GenericSansSerif, 8.0f, (bold.HasValue && bold.Value) ? FontStyle.Bold : FontStyle.Regular);
            }
            else if (bold.HasValue && bold.Value)
            {
                font = new Font(font, FontStyle.Bold);
            }


            Color highlight = System.Drawing.Color.FromArgb(180, 26, 26);
            Color defaultCellColor = scheduleGrid.Settings.DefaultEmptyCellColor;

            // Collects every colored value of each attribute the spot carries; 16777215 decodes
            // through CreateDrawingColorFromDbColor to (255,255,255) and is skipped. One color is
            // used directly, several go to ResolveColorConflict, and none keeps the default
            // background.
            if (scheduleGrid.Settings.BackgroundColorFromAttribute && spotRef != null)
            {
                var values = new List<Tuple<int, Color>>();

                foreach (PhonogramAttributeValue value in spotRef.Value.Attributes.Values)
                {
                    foreach (PhonogramAttributeValue attributeValue in value.Attribute.Values)
                    {
                        if (attributeValue.Color != 16777215)
                        {
                            values.Add(new Tuple<int, Color>(attributeValue.Id, CreateDrawingColorFromDbColor(attributeValue.Color)));
                        }
                    }
                }

                if (values.Count == 1)
                {
                    mi.BackColor = values[0].Item2;
                }
                else if (values.Count != 0)
                {
                    mi.BackColor = ResolveColorConflict(values);
                }
            }

            // Conflicts are keyed by the phonogram's hash code, and later checks override earlier
            // ones. The four suitability conflicts make the cell white on the highlight color, and
            // any conflict at all adds a 1-pixel highlight border.
            GridBlockConflicts conflicts = GetGridBlockConflicts();
            if (conflicts != null)
            {
                if ((conflicts.ConflictExists(spotRef.Value.GetHashCode(), Conflicts.PhonogramAndOutput)))
                {
                    mi.ForeColor = highlight;
                }


                if ((conflicts.ConflictExists(spotRef.Value.GetHashCode(), Conflicts.ContentConflict)))
                {
                    mi.ForeColor = highlight;
                }

                if ((conflicts.ConflictExists(spotRef.Value.GetHashCode(), Conflicts.ActiveMediaplanWithOffBlackFormat)
                    || conflicts.ConflictExists(spotRef.Value.GetHashCode(), Conflicts.PhonogramIsnotSuidable)
                    || conflicts.ConflictExists(spotRef.Value.GetHashCode(), Conflicts.ActiveMediaplanIsnotSuidable)
                    || conflicts.ConflictExists(spotRef.Value.GetHashCode(), Conflicts.CanNotUseOpenedMediaplanForIntegrationSpot)))
                {
                    mi.ForeColor = System.Drawing.Color.White;
                    mi.BackColor = highlight;
                }

                if (conflicts.ConflictExists())
                {
                    mi.Border = new DevAge.Drawing.RectangleBorder(new BorderLine(highlight, 1));
                }


            }

            // Repeats the content check apart from the row conflict set, so a flagged spot turns
            // white on highlight even when its row has no horizontal cell.
            AdvertisingGridContentChecker checker = scheduleEditor.GetContentChecker();
            if (scheduleGrid != null)
            {
                if (checker.ConflictExists(spotRef.Value.DDB_ID))
                {
                    mi.ForeColor = System.Drawing.Color.White;
                    mi.BackColor = highlight;
                }
            }

            // Applied after the conflict colors, so a locked media plan shows the read-only style
            // even over a conflict highlight.
            if (scheduleEditor.IsObjectLocked(spotRef.Value.MediaPlan.Id))
            {
                font = scheduleGrid.Settings.MpReadOnlyStyle.GetRealFont();
                mi.BackColor = scheduleGrid.Settings.MpReadOnlyStyle.Color;
            }

            // Taken after the lock override; it decides whether the conflict icons get a white
            // frame so they stay visible on the highlight background.
            bool backHighlighted = (mi.BackColor == highlight);

            // Left-side offset that grows by 15 per icon and becomes the title's left anchor. For
            // example, the payment swatch plus the MultiLocal and bonus icons give imageX = 45.
            int imageX = 0;

            MediaPlan mdp = spotRef.Value.MediaPlan;
            if (mdp != null)
            {
                mi.SubImages.Add(new DevAge.Drawing.VisualElements.Image(CreateImage(mdp.Payment.Color)));
                mi.SubImages[mi.SubImages.Count - 1].AnchorArea = new AnchorArea(imageX, float.NaN, float.NaN, float.NaN, false, false);
                imageX += 15;
            }


            if (mdp != null)
            {
                if (mdp.PlanType == MediaPlanType.MultiLocal)
                {
                    mi.SubImages.Add(new DevAge.Drawing.VisualElements.Image(Properties.Resources.A));
                    mi.SubImages[mi.SubImages.Count - 1].AnchorArea = new AnchorArea(imageX, float.NaN, float.NaN, float.NaN, false, false);
                    imageX += 15;
                }
            }

            if (bold.HasValue && bold.Value)
            {
                mi.SubImages.Add(new DevAge.Drawing.VisualElements.Image(Properties.Resources.B));
                mi.SubImages[mi.SubImages.Count - 1].AnchorArea = new AnchorArea(imageX, float.NaN, float.NaN, float.NaN, false, false);
                imageX += 15;
            }

            // Only the five listed placements add a marker; any other value adds nothing and
            // leaves imageX unchanged.
            switch (positions.Placement)
            {
                case TrailerPlacementMethod.Unbound:
                    mi.SubImages.Add(new DevAge.Drawing.VisualElements.Image(Properties.Resources.C_0));
                    mi.SubImages[mi.SubImages.Count - 1].AnchorArea = new AnchorArea(imageX, float.NaN, float.NaN, float.NaN, false, false);
                    imageX += 15;
                    break;
                case TrailerPlacementMethod.FirstInBlock:
                    mi.SubImages.Add(new DevAge.Drawing.VisualElements.Image(Properties.Resources.C_1));
                    mi.SubImages[mi.SubImages.Count - 1].AnchorArea = new AnchorArea(imageX, float.NaN, float.NaN, float.NaN, false, false);
                    imageX += 15;
                    break;
                case TrailerPlacementMethod.SecondInBlock:
                    mi.SubImages.Add(new DevAge.Drawing.VisualElements.Image(Properties.Resources.C_2));
                    mi.SubImages[mi.SubImages.Count - 1].AnchorArea = new AnchorArea(imageX, float.NaN, float.NaN, float.NaN, false, false);
                    imageX += 15;
                    break;
                case TrailerPlacementMethod.ThirdInBlock:
                    mi.SubImages.Add(new DevAge.Drawing.VisualElements.Image(Properties.Resources.C_3));
                    mi.SubImages[mi.SubImages.Count - 1].AnchorArea = new AnchorArea(imageX, float.NaN, float.NaN, float.NaN, false, false);
                    imageX += 15;
                    break;
                case TrailerPlacementMethod.LastInBlock:
                    mi.SubImages.Add(new DevAge.Drawing.VisualElements.Image(Properties.Resources.C_4));
                    mi.SubImages[mi.SubImages.Count - 1].AnchorArea = new AnchorArea(imageX, float.NaN, float.NaN, float.NaN, false, false);
                    imageX += 15;
                    break;
                default: break;
            }

            // Right-side offset: conflict icons are anchored from the right edge at 0, 15 and 30,
            // in the order Wharehouse, Timetable, Rating.
            int conflictIconX = 0;
            if (conflicts != null && conflicts.ConflictExists(spotRef.Value.GetHashCode(), Conflicts.Wharehouse))
            {
                System.Drawing.Image icon = GridBlockConflictIcon.GetIcon(Conflicts.Wharehouse);
                mi.SubImages.Add(new DevAge.Drawing.VisualElements.Image(backHighlighted ? CreateImageWithRect((Bitmap)icon) : icon));
                mi.SubImages[mi.SubImages.Count - 1].AnchorArea = new AnchorArea(float.NaN, float.NaN, conflictIconX, float.NaN, false, false);
                conflictIconX += 15;
            }

            if (conflicts != null && conflicts.ConflictExists(spotRef.Value.GetHashCode(), Conflicts.Timetable))
            {
                System.Drawing.Image icon = GridBlockConflictIcon.GetIcon(Conflicts.Timetable);
                mi.SubImages.Add(new DevAge.Drawing.VisualElements.Image(backHighlighted ? CreateImageWithRect((Bitmap)icon) : icon));
                mi.SubImages[mi.SubImages.Count - 1].AnchorArea = new AnchorArea(float.NaN, float.NaN, conflictIconX, float.NaN, false, false);
                conflictIconX += 15;
            }

            if (conflicts != null && conflicts.ConflictExists(spotRef.Value.GetHashCode(), Conflicts.Rating))
            {
                System.Drawing.Image icon = GridBlockConflictIcon.GetIcon(Conflicts.Rating);
                mi.SubImages.Add(new DevAge.Drawing.VisualElements.Image(backHighlighted ? CreateImageWithRect((Bitmap)icon) : icon));
                mi.SubImages[mi.SubImages.Count - 1].AnchorArea = new AnchorArea(float.NaN, float.NaN, conflictIconX, float.NaN, false, false);
                conflictIconX += 15;
            }

            int width = scheduleGrid.Settings.AdvertisingVerticalGridCellWidth;

            string text = "";
            if (spotRef != null)
            {
                // Title format is the phonogram text, followed by the duration and the seconds
                // suffix in parentheses.
                text = string.Format("{0} ({1}{2})", spotRef.Value.Text, spotRef.Value.Duration, Properties.Resources.Str_SecondsIdentifier);
            }

            Size size = System.Windows.Forms.TextRenderer.MeasureText(text, font);

            // Width left for the title. For example, cell width 200 with imageX 45 and one
            // conflict icon leaves 140 px; if the ellipsis part measures 40 px, the text prefix
            // must fit into 100 px, and the duration is still shown.
            int stepTextWidth = scheduleGrid.Settings.AdvertisingVerticalGridCellWidth - imageX - conflictIconX;
            if (size.Width > stepTextWidth)
            {
                string ellipsis = string.Format("... ({0}{1})", spotRef.Value.Duration, Properties.Resources.Str_SecondsIdentifier);

                Size ellipsisSize = System.Windows.Forms.TextRenderer.MeasureText(ellipsis, font);
                text = GetTextForWidth(font, spotRef.Value.Text, stepTextWidth - ellipsisSize.Width);
                text += ellipsis;
            }

            mi.ElementText.AnchorArea = new AnchorArea(imageX, float.NaN, float.NaN, float.NaN, false, false);
            mi.Font = font;

            // Replaces the conflict border set earlier with a thin white one whenever the
            // background ended up as the highlight color.
            if (mi.BackColor == highlight)
            {
                mi.Border = new DevAge.Drawing.RectangleBorder(new BorderLine(System.Drawing.Color.White, 0.5f));
            }


            // One line per attribute whose user setting shows it on the advertising grid, written
            // as "Name: v1, v2" and listing all values of that attribute.
            List<string> attributeText = new List<string>();
            StringBuilder attibutesText = new StringBuilder();
            foreach (PhonogramAttributeValue attributeValue in spotRef.Value.Attributes.Values)
            {
                if (IsAttributeSelected(attributeValue.Attribute.Id))
                {
                    attibutesText.Clear();
                    attibutesText.Append(attributeValue.Attribute.Name);
                    attibutesText.Append(": ");
                    for (int i = 0; i < attributeValue.Attribute.Values.Count; i++)
                    {
                        attibutesText.Append(attributeValue.Attribute.Values[i].Text);
                        if (i != attributeValue.Attribute.Values.Count - 1)
                        {
                            attibutesText.Append(", ");
                        }
                    }
                    attributeText.Add(attibutesText.ToString());
                }
            }

            int attributeTextHeight = 0;

            if (attributeText.Count > 0)
            {
                attibutesText.Clear();

                // Lines are sorted with the default string comparer, then joined with newlines.
                attributeText.Sort();
                for (int i = 0; i < attributeText.Count; i++)
                {
                    attibutesText.Append(attributeText[i]);
                    if (i != attributeText.Count - 1)
                    {
                        attibutesText.Append("\n");
                    }
                }

                string text2draw = attibutesText.ToString();

                DevAge.Drawing.VisualElements.TextRenderer text2 = new DevAge.Drawing.VisualElements.TextRenderer(text2draw)
                {
                    TextFormatFlags = TextFormatFlags.WordEllipsis
                };

                // Placed below the title, font.Height + 8 pixels from the top.
                text2.AnchorArea = new AnchorArea(float.NaN, font.Height + 8, float.NaN, float.NaN, false, false);

                mi.SubImages.Add(text2);
                Regex r = new Regex("\n");
                // The number of newline matches is the line count minus one. Height is the line
                // count times the renderer's font height, plus 8.
                attributeTextHeight = (r.Matches(text2draw).Count + 1) * text2.Font.Height + 8;
            }

            // Example: a font height of 13 and two attribute lines of height 13 give 3 + 13 + 3 +
            // (2 × 13 + 8) = 53.
            CalculatedHeight = 3 + font.Height + 3 + attributeTextHeight;

            View = mi;
            View.Font = font;

            Value = text;
        }

        /// <summary>
        /// Picks one color for several competing attribute values. A match in currentColorConflicts
        /// wins; otherwise a match in colorConflicts is used and copied into currentColorConflicts.
        /// Otherwise the first color is chosen and recorded through AddColorConflict, so later
        /// cells with the same value set get the same color.
        /// </summary>
        Color ResolveColorConflict(IEnumerable<Tuple<int, Color>> colors)
        {
            Color result = Color.White;

            if (colors != null || colors.Count() != 0)
            {
                var ids = colors.Select(a => a.Item1);

                ColorConflict conflict = FindColorConflict(ids, currentColorConflicts);
                if (conflict != null)
                {
                    result = colors.First(a => a.Item1 == conflict.SelectedAttributeValue).Item2;
                }
                else
                {
                    conflict = FindColorConflict(ids, colorConflicts);
                    if (conflict != null)
                    {
                        currentColorConflicts.Add(conflict);
                        result = colors.First(a => a.Item1 == conflict.SelectedAttributeValue).Item2;
                    }
                    else
                    {
                        Tuple<int, Color> first = colors.First();
                        AddColorConflict(ids, first.Item1);
                        result = first.Item2;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first record whose value set equals attributeValues (same count, every id
        /// present) and whose selected value is among them, or null. Example: ids {4, 7} match a
        /// record {7, 4} that selects 7, but not a record {4, 7, 9}.
        /// </summary>
        ColorConflict FindColorConflict(IEnumerable<int> attributeValues, IEnumerable<ColorConflict> conflicts)
        {
            foreach (ColorConflict conflict in conflicts)
            {
                if (conflict.AttributeValues.Count() == attributeValues.Count())
                {
                    bool allContains = true;
                    foreach (int val in attributeValues)
                    {
                        if (!conflict.AttributeValues.Contains(val))
                        {
                            allContains = false;
                            break;
                        }
                    }

                    if (allContains && attributeValues.Contains(conflict.SelectedAttributeValue))
                    {
                        return conflict;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Drops every record with the same value set that contains selected from both collections,
        /// then adds the new record to both. The caller's collections are changed in place.
        /// </summary>
        void AddColorConflict(IEnumerable<int> attributeValues, int selected)
        {
            List<ColorConflict> conflictsForRemove = new List<ColorConflict>();

            foreach (ColorConflict conflict in colorConflicts)
            {
                if (conflict.AttributeValues.Count() == attributeValues.Count())
                {
                    bool allContains = true;
                    foreach (int val in conflict.AttributeValues)
                    {
                        if (!attributeValues.Contains(val))
                        {
                            allContains = false;
                            break;
                        }
                    }

                    if (allContains && conflict.AttributeValues.Contains(selected))
                    {
                        conflictsForRemove.Add(conflict);
                    }
                }
            }

            foreach (var conflict in conflictsForRemove)
            {
                colorConflicts.Remove(conflict);
                if (currentColorConflicts.Contains(conflict))
                {
                    currentColorConflicts.Remove(conflict);
                }
            }

            ColorConflict newConflict = new ColorConflict() { AttributeValues = attributeValues, SelectedAttributeValue = selected };
            colorConflicts.Add(newConflict);
            currentColorConflicts.Add(newConflict);
        }

        /// <summary>
        /// Returns false when there are no settings or none for this id. Two settings with the same
        /// AttributeId make SingleOrDefault throw.
        /// </summary>
        bool IsAttributeSelected(int id)
        {
            if (attributeSettings == null)
            {
                return false;
            }

            UserAttributeSetting attributeSetting = attributeSettings.SingleOrDefault(a => a.AttributeId == id);
            if (attributeSetting == null)
            {
                return false;
            }

            return attributeSetting.AdvertisingGridShowing;
        }

        /// <summary>
        /// Unpacks an int color with red in the lowest byte, then green, then blue; higher bits are
        /// ignored. Example: 0x123456 gives R 0x56, G 0x34, B 0x12.
        /// </summary>
        public static Color CreateDrawingColorFromDbColor(int value)
        {
            int r = value & 0xFF;
            int g = (value >> 8) & 0xFF;
            int b = (value >> 16) & 0xFF;

            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Measures each prefix from the full string down to the empty one and returns the longest
        /// that fits maxWidth, or an empty string. This costs one text measurement per dropped
        /// character.
        /// </summary>
        string GetTextForWidth(Font font, string text, int maxWidth)
        {
            for (int trim = text.Length; trim >= 0; --trim)
            {
                string trimmedText = text.Substring(0, trim);
                int width = System.Windows.Forms.TextRenderer.MeasureText(trimmedText, font).Width;
                if (width <= maxWidth)
                {
                    return trimmedText;
                }
            }
            return string.Empty;
        }


    }

    /// <summary>
    /// Background that fills its whole draw area with the brush handed to the constructor.
    /// </summary>
    public class LinearBackground : BackgroundSolid
    {
        Brush currentBrush;

        public LinearBackground(Brush brush)
        {
            currentBrush = brush;
        }

        protected override void OnDraw(GraphicsCache graphics, RectangleF area)
        {
            // Areas less than one pixel wide or high are not drawn.
            if (area.Width < 1 || area.Height < 1)
            {
                return;
            }

            graphics.Graphics.FillRectangle(currentBrush, area);
        }
    }
}
