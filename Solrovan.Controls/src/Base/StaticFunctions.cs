using System.Drawing;

namespace Solrovan.Base
{
    public static class StaticFunctions
    {
        /// <summary>
        /// Black text on light colours and white text on dark ones, by the colour's perceived
        /// brightness (ITU-R BT.601 weights): for example Yellow gives Black, Navy gives White.
        /// </summary>
        public static Color ForeColorByBackColor(this Color back_color)
        {
            int brightness = (back_color.R * 299 + back_color.G * 587 + back_color.B * 114) / 1000;
            return brightness < 128 ? Color.White : Color.Black;
        }
    }
}
