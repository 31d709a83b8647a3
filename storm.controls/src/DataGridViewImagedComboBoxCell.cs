/*
 * Paints a combo box grid cell as a small image followed by its display text. The cell value is
 * converted to an integer id and looked up in the owning column's ImagePairs list. The base cell
 * is painted first with empty text, and the image and text are then drawn over it. If the row
 * index is negative, the value is null or can't be converted, or any exception is thrown, the
 * standard combo box painting is used instead. The owning column must be a
 * DataGridViewImagedComboBox; otherwise the cast throws and the cell falls back to standard
 * painting.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Solrovan;

namespace storm.controls
{
    public class DataGridViewImagedComboBoxCell : DataGridViewComboBoxCell
    {
        // Constructor
        public DataGridViewImagedComboBoxCell()
            : base()
        {
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds,
           int rowIndex, DataGridViewElementStates cellState, object value,
               object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
               DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Any failure below, including the column cast, lands in the outer catch and repaints
            // the cell in the standard way.
            try
            {
                //draw base cell
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, "",
                    errorText, cellStyle, advancedBorderStyle, paintParts);

                // Caps the text width so text ends 25 pixels before the cell's right edge; a
                // 100-pixel-wide cell gives 75.
                int cell_width = cellBounds.Width - 25;

                //draw image
                RectangleF rect = new RectangleF(cellBounds.X + 4, cellBounds.Y + 4, 13, cellBounds.Height - 8);

                // The image list lives on the column, so every cell in that column shares one set
                // of images.
                DataGridViewImagedComboBox column = (DataGridViewImagedComboBox)OwningColumn;
                //get image id
                int imageId = -1;
                try
                {
                    // Header rows (negative index) and null values keep the -1 sentinel, so they
                    // take the standard path below.
                    if (rowIndex >= 0 && value != null)
                    {
                        imageId = System.Convert.ToInt32(value);
                    }
                }
                catch (Exception excImgComBox)
                {
                    FentetorException.AssertAndLog("Mediaplanner. DataGridViewImagedComboBoxCell exception.", excImgComBox);
                    //no id or error - draw as usual
                    base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue,
                               errorText, cellStyle, advancedBorderStyle, paintParts);
                    return;
                }
                // A real value of -1 is treated the same as no id.
                if (imageId == -1)
                {
                    //no id - draw as usual
                    base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue,
                               errorText, cellStyle, advancedBorderStyle, paintParts);
                    return;
                }

                //find image
                ImageViewPair viewPair = column.ImagePairs.Find(delegate(ImageViewPair viewPair2) { return viewPair2.ImageId == imageId; });

                // If no pair matches the id, no image is drawn, and only the gray outline further
                // down marks the image slot.
                if (viewPair != null)
                {
                    // The result uses integer division. For a 22-pixel-high cell, rect.Y is Y+4
                    // and (22+4)/2-13 is 0, so the image top sits 4 pixels below the cell top.
                    graphics.DrawImage(viewPair.Image,
                                       rect.X,
                                       rect.Y + (cellBounds.Height + 4) / 2 - 13F);
                }
                //calc text position
                Font font = column.InheritedStyle.Font;
                // The base paint above was given empty text, so the formatted value is drawn only
                // here, next to the image.
                string txt = formattedValue.ToString();

                SizeF fontSize = graphics.MeasureString(txt, font);
                // The text starts 21 pixels from the cell's left edge and is centred vertically. A
                // 22-pixel cell with 14-pixel text gives Y = 4.
                PointF textPos = new PointF(Convert.ToSingle(31 - 10), (cellBounds.Height - fontSize.Height) / 2F);

                Color color;
                color = column.InheritedStyle.ForeColor;
                // Selected cells use the column's selection colour, so the text stays readable on
                // the selection background.
                if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
                {
                    color = column.InheritedStyle.SelectionForeColor;
                }
                using (Brush textBrush = new SolidBrush(color))
                {
                    // The width is clamped to cell_width minus 21. With a 100-pixel cell and
                    // 70-pixel text, 21+70 exceeds 75, so the width becomes 54.
                    RectangleF dRect = new RectangleF(cellBounds.X + textPos.X,
                                                      cellBounds.Y + textPos.Y,
                                                      textPos.X + fontSize.Width > cell_width ? cell_width - textPos.X : fontSize.Width,
                                                      fontSize.Height);
                    graphics.DrawString(txt, font, textBrush, dRect);
                }

                GraphicsPath path = new GraphicsPath();
                path.AddRectangle(rect);

                // The outline frames the empty image slot only when no matching image was found.
                if (viewPair == null)
                {
                    Pen pen = new Pen(Color.LightGray);
                    graphics.DrawPath(pen, path);
                    pen.Dispose();
                }
                path.Dispose();

            }
            catch (Exception e)
            {
                FentetorException.AssertAndLog("Mediaplanner. DataGridViewImagedComboBoxCell exception.", e);
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue,
                           errorText, cellStyle, advancedBorderStyle, paintParts);
            }
        }
    }
}
