/*
 * Maps the NjmDockEnum side values to the WPF Dock enumeration, for example for DockPanel.Dock
 * bindings.
 */
namespace BriraVik.NewDesign.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Controls;
    using System.Windows.Data;

    using BriraVik.AnimationWork;

    public class NjmDockToWpfDockConverter : IValueConverter
    {
        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            // Input that is not an NjmDockEnum returns null.
            if (!(value is NjmDockEnum))
            {
                return null;
            }

            var njmDock = (NjmDockEnum)value;

            switch (njmDock)
            {
                case NjmDockEnum.Left:
                    return Dock.Left;
                case NjmDockEnum.Top:
                    return Dock.Top;
                case NjmDockEnum.Right:
                    return Dock.Right;
                case NjmDockEnum.Bottom:
                    return Dock.Bottom;
            }
            // Any value not matched by the four cases above, such as a cast integer outside them,
            // falls back to Dock.Bottom.
            return Dock.Bottom;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
