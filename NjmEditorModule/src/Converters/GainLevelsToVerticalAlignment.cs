/*
 * Places a gain marker vertically. The parameter picks one of three levels from a GainLevels
 * array: "L" picks index 0, "M" index 1 and "R" index 2. The constructor's dictionary maps Low to
 * Bottom, Medium to Center and High to Top.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using NJM.Model;

namespace NjmEditorModule.Converters
{
    public class GainLevelsToVerticalAlignment : IValueConverter
    {
        private readonly Dictionary<GainLevels, VerticalAlignment> _dicAlignments;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var arrGainLevels = value as GainLevels[];
            var param = parameter as string;

            // A non-array value, an array shorter than three or an empty parameter gives
            // UnsetValue, so the binding falls back to its fallback or default value.
            if (arrGainLevels == null || arrGainLevels.Length < 3 || string.IsNullOrEmpty(param))
            {
                return DependencyProperty.UnsetValue;
            }

            switch (param)
            {
                case "L":
                    // Example: for {High, Low, Medium} with "L", element 0 is High, which gives
                    // Top. A level missing from the dictionary throws KeyNotFoundException.
                    return _dicAlignments[arrGainLevels[0]];

                case "M":
                    return _dicAlignments[arrGainLevels[1]];

                case "R":
                    return _dicAlignments[arrGainLevels[2]];
            }
            // Any other parameter, including lowercase "l", also gives UnsetValue.
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public GainLevelsToVerticalAlignment()
        {
            _dicAlignments = new Dictionary<GainLevels, VerticalAlignment>
            {
                {GainLevels.Low, VerticalAlignment.Bottom},
                {GainLevels.Medium, VerticalAlignment.Center},
                {GainLevels.High, VerticalAlignment.Top}
            };
        }
    }
}
