/*
 * Chooses a row or column count for the button grid from the dock side named by the bound value.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using BriraVik.AnimationWork;

    public class UserButtonsUniformGridConverter : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            // Wrong value or parameter types return 0.
            if (!(value is NjmDockEnum) || !(parameter is string))
            {
                return 0;
            }

            var id = (string)parameter;
            var dock = (NjmDockEnum)value;

            // For Top and Bottom, "columns" gives null and "rows" gives 1. For Left and Right it
            // is the reverse.
            if ((id == "columns") && ((dock == NjmDockEnum.Top) || (dock == NjmDockEnum.Bottom)))
            {
                return null;
            }

            if ((id == "rows") && ((dock == NjmDockEnum.Left) || (dock == NjmDockEnum.Right)))
            {
                return null;
            }

            // Any other parameter text, or a dock side not listed above, gives 1.
            return 1;
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
