/*
 * Maps a boxed int nesting level to a WPF Thickness that has only a left margin of 19 units per
 * level, so level 2 indents by 38; converting back throws.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using MatrixConfigurator.ViewModel;

namespace MatrixConfigurator.Converter
{
  public class LevelToIndentConverter : IValueConverter
  {
    public object Convert(object o, Type type, object parameter, CultureInfo culture)
    {
      return new Thickness((int)o * c_IndentSize, 0, 0, 0);
    }

    public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }

    private const double c_IndentSize = 19.0;
  }
}
