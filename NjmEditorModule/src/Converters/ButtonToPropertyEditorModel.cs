/*
 * Returns no property editor while the bound item is playing, and otherwise delegates to its own
 * ObjectToPropertyEditorModel. The object passed on is values[0], and values[1] is passed as that
 * converter's parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace NjmEditorModule.Converters
{
    public class ButtonToPropertyEditorModel : IMultiValueConverter
    {
        private ObjectToPropertyEditorModel _converter = new ObjectToPropertyEditorModel();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a third value that is a true bool suppresses the editor; a missing or non-bool
            // third value counts as not playing.
            if (values.Length == 3 && values[2] is bool)
            {
                var isPlaying = (bool)values[2];
                if (isPlaying)
                {
                    return null;
                }
            }

            return _converter.Convert(values[0], targetType, values[1], culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
