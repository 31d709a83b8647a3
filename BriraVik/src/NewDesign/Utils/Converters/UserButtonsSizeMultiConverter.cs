/*
 * Passes a bound size through for one axis and zeroes it for the other, depending on which side
 * the buttons are docked to.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using BriraVik.AnimationWork;

    internal class UserButtonsSizeMultiConverter : IMultiValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object[] values, Type target_type, object parameter, CultureInfo culture)
        {
            // Expects the size and then the dock side, with "width" or "height" as the parameter.
            // Wrong input returns the int 0.
            if ((values.Length != 2) || !(values[0] is double) || !(values[1] is NjmDockEnum) || !(parameter is string))
            {
                return 0;
            }

            var id = (string)parameter;
            var size = (double)values[0];
            var dock = (NjmDockEnum)values[1];

            // Example: docked Top with size 80, "width" gives 0.0. Docked Left, "width" gives 80
            // and "height" gives 0.0.
            if ((id == "width") && ((dock == NjmDockEnum.Top) || (dock == NjmDockEnum.Bottom)))
            {
                return 0.0;
            }

            if ((id == "height") && ((dock == NjmDockEnum.Left) || (dock == NjmDockEnum.Right)))
            {
                return 0.0;
            }

            // Any other parameter text returns the size unchanged.
            return size;
        }

        public object[] ConvertBack(object value, Type[] target_types, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
