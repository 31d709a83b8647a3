/*
 * Shrinks a font until its line height fits a pixel limit, and also exposes a default limit of 20.
 */
using System.Drawing;

namespace RouterManualControl
{
    public class FontChecker
    {
        private FontChecker() { }

        const int maxPostTextSize = 20;

        public static int MaxPixelSize
        {
            get { return maxPostTextSize; }
        }

        /// <summary>
        /// Returns the prototype unchanged if its Height already fits. Otherwise it recurses on a
        /// copy one size unit smaller that keeps the family, style, unit and character set. For
        /// example, with a limit of 20, sizes drop one step at a time until Height is 20 or less.
        /// </summary>
        public static Font GetFontWithCheckForSize(Font prototype, int maxPixelSize)
        {
            if (prototype.Height <= maxPixelSize)
                return prototype;

            Font copyFont = new Font(
                    prototype.FontFamily, prototype.Size - 1, prototype.Style, prototype.Unit, prototype.GdiCharSet, prototype.GdiVerticalFont);

            return GetFontWithCheckForSize(copyFont, maxPixelSize);
        }
    }
}
