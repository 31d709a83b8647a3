/*
 * Plain mutable rectangle given by its top-left corner and its size.
 */
using System.Windows;

namespace BriraVik.NewDesign.Buttons.Views.Support
{
    public class Area
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public Area(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Midpoint of the rectangle: X 10, Width 20, Y 0 and Height 6 give (20, 3).
        /// </summary>
        public Point GetCenterPoint()
        {
            return new Point(X + Width/2, Y + Height/2);
        }
    }
}
