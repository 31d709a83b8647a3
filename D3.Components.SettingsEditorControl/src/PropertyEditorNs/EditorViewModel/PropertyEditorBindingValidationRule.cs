/*
 * Adapts data-annotation validators to WPF binding validation. Each rule wraps one
 * IValidatableObject and the property container it belongs to. On each edit, Validate packs the
 * container and the raw proposed value into an EditorPropertyValidationContext. It then passes
 * that context as the object of a ValidationContext to the validator and joins any returned error
 * messages into one WPF ValidationResult.
 */
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Text;
using System.Windows.Controls;
using Contracts.Settings;
using ValidationResult = System.Windows.Controls.ValidationResult;

namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.EditorViewModel
{
    public class PropertyEditorBindingValidationRule : ValidationRule
    {
        private readonly IValidatableObject _validatableObject;
        private readonly IEditorPropertyContainer _editorPropertyContainer;

        public PropertyEditorBindingValidationRule(IValidatableObject validatableObject, IEditorPropertyContainer container)
        {
            _validatableObject = validatableObject;
            this._editorPropertyContainer = container;
            // RawProposedValue runs the rule before the binding converts the value, so the
            // validator sees the input as typed (for a TextBox, a string).
            ValidationStep = ValidationStep.RawProposedValue;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // With no validator or a null value, validation is skipped and the value counts as
            // valid.
            if (_validatableObject!=null&&value!=null)
            {
                var context = new EditorPropertyValidationContext(_editorPropertyContainer,value);
                var result = _validatableObject.Validate(new ValidationContext(context));
                if (result!=null)
                {
                    var sb = new StringBuilder();
                    foreach (var validationResult in result)
                    {
                        sb.AppendLine(validationResult.ErrorMessage);
                    }
                    // Valid only if nothing was appended. Any result, even one whose ErrorMessage
                    // is null, adds a line break, so it marks the value invalid.
                    return new ValidationResult(sb.Length == 0, sb.ToString());
                }
            }
            return new ValidationResult(true, null);
        }        
    }
    /// <summary>
    /// Carries what a validator needs: the container being edited and the not yet committed new
    /// value.
    /// </summary>
    class EditorPropertyValidationContext:IEditorPropertyValidationContext
    {


        public EditorPropertyValidationContext(IEditorPropertyContainer container, object valueNew)
        {
            EditorPropertyContainer = container;
            ValueNew = valueNew;
        }
        public IEditorPropertyContainer EditorPropertyContainer { get; private set; }

        public object ValueNew { get; private set; }
    }
}
