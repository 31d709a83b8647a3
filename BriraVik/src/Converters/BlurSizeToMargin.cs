/*
 * Turns a shape kind, a signed blur size and an element's width and height into a negative margin,
 * so a blurred element can spread past its layout box. Convert checks the four bound values and
 * hands them to CalcThickness, which picks a formula per shape.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using NJM.Model;

namespace BriraVik.Converters {
    public class BlurSizeToMargin : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Width and height must also be doubles; otherwise an empty margin is returned.
            if(values.Length<4 || ! (values[0] is Figures) || ! (values[1] is double)
                || ! (values[2] is double) || ! (values[3] is double))
                return new Thickness();

            double width = (double)values[2];
            double heigh = (double)values[3];
            return CalcThickness((double)values[1], 
                (Figures) values[0], width, heigh);
        }

        /// <summary>
        /// value is the blur size, a the width and b the height. Only the magnitude of value is
        /// used, so -8 and 8 give the same margin.
        /// </summary>
        private Thickness CalcThickness(double value, Figures fig, double a, double b)
        {
	        double t = Math.Abs(value);
	        double left =0, top =0, right=0, bottom=0;

            double sqrt = Math.Sqrt(a*a+b*b);
            // The blur is first scaled to the height for the side margins, then to the width (prop
            // = t/a) for the vertical ones.
            double prop = t/b;
            double catetOne, catetTwo;

            switch(fig)
            {
                // Example with a=3, b=4, t=8: the diagonal is 5 and prop is 2, so right = -(10+6)
                // = -16 and left = -8; then prop = 8/3, top = -(13.33+10.67) = -24 and bottom =
                // -8.
                case Figures.Rhomb: //rhomb
                    catetOne = sqrt * prop;
                    catetTwo = a*prop;
                    left = t*(-1);
                    right = (catetOne + catetTwo)*(-1);

                    prop = t/a;
                    catetOne = sqrt * prop;
                    catetTwo = b*prop;
                    top = (catetOne + catetTwo)*(-1);
                    bottom = t*(-1);

                    // A zero width or height makes prop infinite, or NaN when t is also zero, so
                    // such input falls back to an empty margin.
                    if(Double.IsInfinity(left+top+right+bottom) || Double.IsNaN(left+top+right+bottom))
                        return new Thickness();
                    return  new Thickness(left, top, right, bottom);
                // Same numbers as the rhomb, but the large side margin goes on the left and the
                // plain -t on the right.
                case Figures.Circle: //ellipse
                    catetOne = sqrt * prop;
                    catetTwo = a*prop;
                    right = t*(-1);
                    left = (catetOne + catetTwo)*(-1);

                    prop = t/a;
                    catetOne = sqrt * prop;
                    catetTwo = b*prop;
                    top = (catetOne + catetTwo)*(-1);
                    bottom = t*(-1);

                    if(Double.IsInfinity(left+top+right+bottom) || Double.IsNaN(left+top+right+bottom))
                        return new Thickness();
                    return  new Thickness(left, top, right, bottom);
                default:
		            // Other shapes get the same margin on all sides, negated when t is at most 80.
		            // Above 80 it is held at -80.
		            if (t <= 80)
			            t *= -1;
		            else
			            t = -80;

		            bottom = (right = (top = (left = t)));

                    return new Thickness(left, top, right, bottom);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
