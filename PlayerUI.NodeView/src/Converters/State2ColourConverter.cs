/*
 * Picks a brush for a player item's status so rows can be coloured by state; the three brushes are
 * plain settable properties, and any left unset makes Convert return null for that case.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Xaml;

using TORBEVIA.Schedule.Types;

namespace PlayerUI.NodeView.Converters
{
    /// <summary>
    /// Playing items get PlayingBrush and Next items get NextBrush. Any other value, a
    /// non-status value or an undefined number gets DefaultBrush.
    /// </summary>
    [ValueConversion(typeof(EPlayerItemStatus), typeof(Brush))]
    class State2ColourConverter : IValueConverter
    {
        public Brush DefaultBrush { get; set; }
        public Brush PlayingBrush { get; set; }
        public Brush NextBrush { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var val = value;
            if (!(val is EPlayerItemStatus))
                return DefaultBrush;

            // Catches numbers cast to the enum that match no member, such as
            // (EPlayerItemStatus)99, which pass the type check above.
            if (!Enum.IsDefined(typeof(EPlayerItemStatus), val))
                return DefaultBrush;

            switch ((EPlayerItemStatus)val)
            {
                case EPlayerItemStatus.Playing:
                    return PlayingBrush;
                case EPlayerItemStatus.Next:
                    return NextBrush;
                default:
                    return DefaultBrush;
            }
        }

        /// <summary>
        /// Throws, so bindings that use this converter have to be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
