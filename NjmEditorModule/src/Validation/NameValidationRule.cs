/*
 * Requires a name that is not null, empty or whitespace, under both WPF binding validation and
 * DataAnnotations validation. For WPF, Validate gets either the edited string or a DataGrid row's
 * BindingGroup, from which the base class reads the current target value of the binding whose path
 * is PropertyPath. The IValidatableObject path reads the new value from an
 * IEditorPropertyValidationContext and reports a resource message on failure.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using Contracts.Settings;

namespace NjmEditorModule.Validation
{
    internal abstract class BaseDatagridRowValidationRule : ValidationRule
    {
        /// <summary>
        /// Picks the first expression in the group whose Binding path text equals prop_name exactly
        /// and reads the value now on its target property, which can differ from the source value;
        /// returns null when no binding matches.
        /// </summary>
        protected object TryGetValueFromTarget(BindingGroup b_group, string prop_name)
        {
            BindingExpressionBase prop_binding_expression = b_group.BindingExpressions.FirstOrDefault(c =>
                c.ParentBindingBase is Binding &&
                ((Binding)c.ParentBindingBase).Path.Path == prop_name);

            if (prop_binding_expression != null)
                return prop_binding_expression.Target.GetValue(prop_binding_expression.TargetProperty);

            return null;
        }
    }

    internal class NameValidationRule : BaseDatagridRowValidationRule, IValidatableObject
    {
        public string PropertyPath { get; set; }

        public override System.Windows.Controls.ValidationResult Validate(object value, CultureInfo culture_info)
        {
            // A string is checked directly; anything else is treated as a BindingGroup, and a
            // non-string target value turns into null through the cast below and fails.
            object raw_value = value is string ? (string)value : TryGetValueFromTarget(value as BindingGroup, PropertyPath);

            if (!IsValidName(raw_value as string))
            {
                return new System.Windows.Controls.ValidationResult(false, "This value can't be empty.");
            }
            return System.Windows.Controls.ValidationResult.ValidResult;
        }

        /// <summary>
        /// For example "A" passes, while null, "" and "   " fail.
        /// </summary>
        public static bool IsValidName(string name)
        {
            return !string.IsNullOrWhiteSpace(name);
        }

        #region IValidatableObject Members

        public IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> Validate(ValidationContext validation_context)
        {
            var property_validation_context = validation_context.ObjectInstance as IEditorPropertyValidationContext;
            // Null, not an empty sequence, stands for no errors here, so callers must accept a
            // null result.
            if (property_validation_context == null)
                return null;

            string new_name = property_validation_context.ValueNew as string;

            if (!IsValidName(new_name))
            {
                return new[] { new System.ComponentModel.DataAnnotations.ValidationResult(Properties.Resources.textIncorrectName) };
            }

            return null;
        }
        #endregion
    }
}
