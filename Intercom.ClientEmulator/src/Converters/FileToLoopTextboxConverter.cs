/*
 * Value converter that returns true only when the bound string is exactly "File", the name of one
 * of the fixed capture entries; null, empty or any other value gives false, and converting back is
 * not supported.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Intercom.ClientEmulator.Converters
{
    /// <summary>
    /// Конвертер: возвращает true, если выбран источник "File".
    /// </summary>
    public class FileToLoopTextboxConverter : IValueConverter
    {
        #region Methods

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            string device = value as string;
            if (!string.IsNullOrEmpty(device) && device == "File")
            {
                return true;
            }
            return false;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
