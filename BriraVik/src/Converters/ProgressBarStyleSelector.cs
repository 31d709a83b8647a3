/*
 * Supplies three WPF value converters for bindings. One picks one of two externally assigned
 * styles from a progress bar style enum, one maps a header view enum to Visible or Collapsed, and
 * one looks up vector icons by string key in a named icon dictionary found by walking the
 * application's merged resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace BriraVik.Converters  {

    public class ProgressBarStyleSelector : System.Windows.Data.IValueConverter  {
      
        public Style StandartStyle {
            get; set;
        }

        public Style VerticalLineStyle
        {
            get; set;
        }

        #region IValueConverter implementation

        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            // The as-cast yields null for null or for any value that is not a boxed
            // ProgressBarStyle, so such input falls through to StandartStyle instead of throwing.
            if (value as ProgressBarStyle? == ProgressBarStyle.VerticalLine)
                return VerticalLineStyle;

            return StandartStyle;
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture) => null;

        #endregion
    }


    public class StandartHeaderVisibilityConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            // This direct cast throws InvalidCastException for a non-null value of another type;
            // null becomes an empty nullable, compares unequal and gives Collapsed.
            var val = (AnimationWork.JinglesHeaderView?)value;
            return (val == AnimationWork.JinglesHeaderView.StandartView ? Visibility.Visible : Visibility.Collapsed);
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture) => null;
        #endregion
    }

    public class NjmVectorIconConverter : System.Windows.Data.IValueConverter
    {
        private static Controls.VectorIcons.IconsResourceDictionary _iconsDict;

        /// <summary>
        /// Resolved on first access and cached in the static field. While no match exists the field
        /// stays null, so every access repeats the search, and Application.Current must be non-null
        /// when this runs.
        /// </summary>
        public static Controls.VectorIcons.IconsResourceDictionary IconsDict {
            get {
                if (_iconsDict == null) {
                    _iconsDict = EnumerateDictionaries(Application.Current.Resources)
                        ?.FirstOrDefault(dic => dic is Controls.VectorIcons.IconsResourceDictionary &&
                        ((Controls.VectorIcons.IconsResourceDictionary)dic).Name == "NjmIconsKey") as Controls.VectorIcons.IconsResourceDictionary;
                }

                return _iconsDict;
            }
        }

        #region IValueConverter impl

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var val = value as string;
            if (IconsDict != null && !string.IsNullOrEmpty(val))
                return IconsDict[val];

            // UnsetValue makes the binding fall back to its FallbackValue or the property default.
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion

        /// <summary>
        /// Depth-first walk that yields only leaf dictionaries, so a dictionary with merged
        /// children is never yielded itself. For main merging A and B, where A merges A1 and A2,
        /// the order is A1, A2, B.
        /// </summary>
        public static IEnumerable<ResourceDictionary> EnumerateDictionaries(ResourceDictionary dicMain) {
            if (dicMain.MergedDictionaries.Count > 0)
                foreach (ResourceDictionary dic1 in dicMain.MergedDictionaries)
                foreach (ResourceDictionary dic in EnumerateDictionaries(dic1))
                    yield return dic;
            else
                yield return dicMain;
        }
    }
}
