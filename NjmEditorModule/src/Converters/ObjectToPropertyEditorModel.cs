/*
 * Builds a property-editor view model for a bound page or button through the static helpers on
 * NjmEditorViewModel. It returns null when there is no value, no layout helper or no property
 * layout for the value. For a page, the name validation rule is attached to its Name item before
 * the editor is generated. The editor is made read-only when the page has a MasterId, or for a
 * button, when the page passed as converter parameter has one.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using NJM.Model;
using Contracts.Settings;
using NjmEditorModule.Validation;
using NjmEditorModule.ViewModels;

namespace NjmEditorModule.Converters
{
    public class ObjectToPropertyEditorModel : IValueConverter
    {
        /// <summary>
        /// This one rule instance is shared by every page editor that this converter builds.
        /// </summary>
        private readonly NameValidationRule _nameValidationRule = new NameValidationRule();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || NjmEditorViewModel.PropertyLayoutHelper == null)
            {
                return null;
            }
            var properyLayout = NjmEditorViewModel.PropertyLayoutHelper.TryBuildPropertyLayout(value);
            if (properyLayout == null)
            {
                return null;
            }
            // The rule is added to the property layout before GenerateViewModel, so the generated
            // editor includes it; a layout without a Name item is left unchanged.
            if (value is IPage)
            {
                var es =
                    properyLayout.GetPropertyEditItem("Name");
                es?.ValidationRules.Add(_nameValidationRule);
            }

            // This step also needs PropertyEditorWpfHelper to be set; only PropertyLayoutHelper is
            // tested above.
            var editor = NjmEditorViewModel.PropertyEditorWpfHelper.GenerateViewModel(properyLayout, null);

            if (value is IPage)
            {
                var page = value as IPage;
                if (page.MasterId != null)
                {
                    editor.IsReadonly = true;
                }
            }
            else if (value is IButton || value is BriraVik.Model2.EditableButton)
            {
                // For buttons, the owning page comes through the converter parameter; a null or
                // non-page parameter leaves the editor editable.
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

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
