/*
 * A binding converter that maps a DialogIcon value to one of the image objects held in its
 * properties, which are assigned where the converter is declared. It works one way only, and
 * ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Controls.DialogsNs
{
    public class DialogIconConverter : IValueConverter
    {
        public object Exclamation_32 { get; set; }
        public object Question_32 { get; set; }
        public object Information_32 { get; set; }
        public object Next_32 { get; set; }
        public object Previous_32 { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast gives null for null or non-DialogIcon input, which falls through to the
            // final null. Next and Previous also yield null.
            Common.DialogIcon? icon = value as Common.DialogIcon?;
            switch (icon)
            {
                case Common.DialogIcon.Exclamation:
                    return Exclamation_32;
                case Common.DialogIcon.Information:
                    return Information_32;
                case Common.DialogIcon.Next:
                    return null;
                case Common.DialogIcon.Previous:
                    return null;
                case Common.DialogIcon.Question:
                    return Question_32;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
