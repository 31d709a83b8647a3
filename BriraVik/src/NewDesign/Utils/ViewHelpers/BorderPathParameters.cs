/*
 * Groups a figure format, path size, corner rounding and two optional offsets, and compares two
 * such sets field by field.
 */
using NJM.Model;

namespace BriraVik.NewDesign.Utils.ViewHelpers
{
    public class BorderPathParameters
    {
        public NJM.Model.Figures Format { get; set; }
        public int PathWidth { get; set; }
        public int PathHeight { get; set; }
        public int CornerRound { get; set; }
        public int PathXParam { get; set; }
        public int PathYParam { get; set; }

        /// <summary>
        /// The last two parameters default to 0 when omitted.
        /// </summary>
        public BorderPathParameters(Figures format, int path_width, int path_height, int corner_round, int path_x_param = 0, int path_y_param = 0)
        {
            Format = format;
            PathWidth = path_width;
            PathHeight = path_height;
            CornerRound = corner_round;
            PathXParam = path_x_param;
            PathYParam = path_y_param;
        }

        /// <summary>
        /// Compares all six properties by value; item must not be null, since its members are read
        /// without a check.
        /// </summary>
        public bool Equal(BorderPathParameters item)
        {
            bool result = item.Format == Format &&
                item.PathWidth == PathWidth && item.PathHeight == PathHeight && 
                item.CornerRound == CornerRound && item.PathXParam == PathXParam && item.PathYParam == PathYParam;
            return result;
        }

    }
}
