/*
 * Draws a text cell with a small image at its left. The image is chosen by reading an integer id
 * from another cell of the same row, named by the column's ImageIdDataSource, and finding the
 * matching ImageViewPair. A missing id, or any exception while drawing, falls back to the plain
 * text-cell painting.
 */
using System;
using System.Windows.Forms; 
using System.Drawing;
using Solrovan;
using System.Drawing.Drawing2D;

namespace storm.controls
{
    public class DataGridViewImagedCell : DataGridViewTextBoxCell
    {   
        public DataGridViewImagedCell()
        {
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            try
            {
                // Painting with an empty formatted value draws only background and borders, so the
                // text can be placed after the image.
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, "", errorText, cellStyle, advancedBorderStyle, paintParts);
                // The image slot is 13 px wide, inset 4 px from the left and top.
                RectangleF imageCoords = new RectangleF(cellBounds.X + 4, cellBounds.Y+4, 13, cellBounds.Height-8);
                var owningCol = (DataGridViewImagedColumn) OwningColumn;
                int imageId = -1;
                try
                {
                    if (owningCol.ImageIdDataSource != null)
                    {
                        var cell = DataGridView.Rows[rowIndex].Cells[owningCol.ImageIdDataSource];
                        if (cell != null && cell.Value != null)
                            imageId = (int) cell.Value;
                    }
                }
                catch (Exception e)
                {
                    FentetorException.AssertAndLog("Mediaplanner. DataGridViewImagedCell exception.", e);
                    base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                    return;
                }

                if (imageId == -1)
                {
                    base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                    return;
                }

                ImageViewPair viewPair = owningCol.ImagePairs.Find(delegate(ImageViewPair pair)
                                                                       {
                                                                           return pair.ImageId == imageId;
                                                                       });
                if(viewPair!=null)
                    graphics.DrawImage(viewPair.Image, imageCoords.X, imageCoords.Y + (cellBounds.Height + 4)/2 - 13);
              
                Font f = owningCol.InheritedStyle.Font;
                string text = formattedValue.ToString();
                SizeF strSize = graphics.MeasureString(text, f);
                // Text starts 21 px from the left, past the image slot, and is centered
                // vertically.
                PointF stringCenter = new PointF(Convert.ToSingle(21), (cellBounds.Height - strSize.Height) / 2);
                Color textColor = owningCol.InheritedStyle.ForeColor;
                if ((cellState & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected)
                    textColor = owningCol.InheritedStyle.SelectionForeColor;
                using (SolidBrush drawBrush = new SolidBrush(textColor))
                {
                    // Text wider than the remaining space is clipped to cellBounds.Width - 21.
                    RectangleF drawingTextRect = new RectangleF(cellBounds.X + stringCenter.X, cellBounds.Y + stringCenter.Y, stringCenter.X + strSize.Width > cellBounds.Width ? cellBounds.Width - stringCenter.X : strSize.Width, strSize.Height);
                    graphics.DrawString(text, f, drawBrush, drawingTextRect);
                }
                GraphicsPath imagePath = new GraphicsPath();
                imagePath.AddRectangle(imageCoords);
                // An id with no matching pair draws a light gray outline where the image would go.
                if (viewPair == null)
                {
                    Pen pen = new Pen(Color.LightGray);
                    graphics.DrawPath(pen, imagePath);
                    pen.Dispose();
                }
                imagePath.Dispose();

            }
            catch (Exception e)
            {
                FentetorException.AssertAndLog("Mediaplanner. DataGridViewImagedCell exception.", e);
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            }
           
        }
    }

    

}
