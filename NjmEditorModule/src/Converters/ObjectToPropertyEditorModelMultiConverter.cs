/*
 * Works as the multi-binding form of the property-editor builder. values[0] is the object, and a
 * true bool in values[1] suppresses the editor by returning null. Any count of values other than
 * two also returns null. After that it takes the same steps as ObjectToPropertyEditorModel: layout
 * lookup, name validation for pages, editor generation and read-only marking for pages with a
 * MasterId. ConvertBack returns null instead of throwing.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using NJM.Model;
using Contracts.Settings;
using NjmEditorModule.Validation;
using NjmEditorModule.ViewModels;
using BriraVik.Model2;

namespace NjmEditorModule.Converters
{
    public class ObjectToPropertyEditorModelMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// This rule instance is separate from the single-value converter's, and it is shared by
        /// all pages this converter handles.
        /// </summary>
        private readonly NameValidationRule _nameValidationRule = new NameValidationRule();

        public object Convert(object[] values, Type target_type, object parameter, CultureInfo culture)
        {
            if (values.Length != 2)
            {
                return null;
            }

            // A non-bool second value, such as UnsetValue while the binding is still resolving, is
            // treated as false, so the editor is built.
            if (values[1] is bool && (bool)values[1])
            {
                return null;
            }

            var value = values[0];

            if (value == null || NjmEditorViewModel.PropertyLayoutHelper == null)
            {
                return null;
            }

            var properyLayout = NjmEditorViewModel.PropertyLayoutHelper.TryBuildPropertyLayout(value);

            if (properyLayout == null)
            {
                return null;
            }

            if (value is IPage)
            {
                var es = properyLayout.GetPropertyEditItem("Name");

                es?.ValidationRules.Add(_nameValidationRule);
            }

            var editor = NjmEditorViewModel.PropertyEditorWpfHelper.GenerateViewModel(properyLayout, null);

            if (value is IPage)
            {
                var page = value as IPage;

                if (page.MasterId != null)
                {
                    editor.IsReadonly = true;
                }
            }
            else if (value is IButton || value is EditableButton)
            {
                // The page here is the converter parameter, not a bound value, so it does not
                // change while the binding lives; a non-page parameter leaves buttons editable.
                var button = parameter as IPage;

                if (button != null)
                {
                    if (button.MasterId != null)
                    {
                        editor.IsReadonly = true;
                    }
                }
            }

            return editor;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
