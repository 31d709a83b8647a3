/*
 * Supplies the property editor for numeric settings. The factory reports which numeric types it
 * handles and hands out the "EditorSelector" resource from its own dictionary, and the selector
 * returns its one configured template. Text box handlers commit typed text to the source on
 * Return, Escape or focus loss. DoubleToStringConverter turns values into text and parses text
 * back into a double, taking either a dot or a comma as the decimal separator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Contracts.Settings;

namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.Editors
{
    [Export(typeof(IPropertyEditorFactory))]
    public partial class DoubleFloatEditor : ResourceDictionary, IPropertyEditorFactory
    {
        /// <summary>
        /// EditorIds publishes this id, but CreateEditor does not check the requested id against
        /// it.
        /// </summary>
        private readonly HashSet<String> _editorIds = new HashSet<string>() { "DoubleFloatEditor" };

        /// <summary>
        /// CanEditType matches exact types only, so nullable forms such as int? and types such as
        /// short or ulong are not claimed.
        /// </summary>
        private readonly HashSet<Type> _types = new HashSet<Type>()
        {
            typeof (double),
            typeof (float),
            typeof (decimal),
            typeof (uint),
            typeof (int),
            typeof (long),
            typeof (byte),
        };

        public DoubleFloatEditor()
        {
            InitializeComponent();
        }

        #region Implementation of IPropertyEditorFactory

        public bool CanEditType(Type t)
        {
            return _types.Contains(t);
        }

        public int Priority
        {
            get { return 10; }
        }

        public object CreateEditor(string editorId, object parameter)
        {
            // Both arguments are ignored. The result is whatever the dictionary holds under
            // "EditorSelector", or null when that key is absent.
            if (this.Contains("EditorSelector"))
                return (this["EditorSelector"]);
            return null;
        }

        public IEnumerable<string> EditorIds
        {
            get { return _editorIds; }
        }

        #endregion

        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Return and Escape both commit the current text; any other key leaves the text to be
            // committed on focus loss.
            if (e.Key == Key.Escape || e.Key == Key.Return)
            {
                UpdateSource(sender);
            }
        }

        private void UIElement_OnLostFocus(object sender, RoutedEventArgs e)
        {
            UpdateSource(sender);
        }

        private void UpdateSource(object sender)
        {
            // Pushes the current text through the binding, and so through its converter, to the
            // source; a TextBox with no Text binding is left alone.
            var be = BindingOperations.GetBindingExpression((TextBox) sender, TextBox.TextProperty);

            if (be != null)
                be.UpdateSource();
        }
    }

    public class DoubleFloatEditorTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ColorEditorTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return ColorEditorTemplate;
        }
    }

    public class DoubleToStringConverter : IValueConverter
    {
        #region Реализация IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double res;

            string tt = value as string;
            if (!String.IsNullOrEmpty(tt))
            {
                // Both separators become the invariant "." before parsing. "3,14" and "3.14" both
                // give 3.14, while "1,234.5" becomes "1.234.5" and does not parse.
                tt = tt.Replace(".", CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator).
                        Replace(",", CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
            }
            
            if (double.TryParse(tt, 
                                System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, 
                                out res))
                return res;
            // UnsetValue tells the binding that no value was produced, so the source keeps its
            // previous value.
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
