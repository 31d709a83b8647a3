/*
 * Checks that the value typed into a property editor converts to the property's declared type. The
 * validated object must be an IEditorPropertyValidationContext with a parent item. Otherwise, and
 * whenever the new value is null, no errors are returned.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using Contracts.Settings;

#endregion

namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs.AdditionalClasses
{
	/// <summary>
	/// Валидатор, проверяющий возможность преобразования текстового представления значения определенного свойства.
	/// </summary>
	internal class DefaultValueConvertValidator : IValidatableObject
	{
		public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			var results = new List<ValidationResult>();
			var epCtx = validationContext.ObjectInstance as IEditorPropertyValidationContext;

			if (epCtx != null && epCtx.EditorPropertyContainer.ParentItem != null)
			{
				try
				{
					var v = epCtx.EditorPropertyContainer.ParentItem.PropertyType;
					// A nullable type is checked against its underlying type. For int?, the text
					// "12" converts to int and passes, while "abc" throws and produces the error.
					var type = Nullable.GetUnderlyingType(v) ?? v;
					// The converted value is discarded; only whether ChangeType throws matters.
					// Any exception counts, and the invariant culture fixes the decimal separator
					// as '.'.
					if (epCtx.ValueNew != null)
					{
						// ReSharper disable once UnusedVariable
						var val = Convert.ChangeType(epCtx.ValueNew, type, CultureInfo.InvariantCulture);
					}
				}
				catch
				{
					results.Add(new ValidationResult("Для данного типа данных значение некорректно."));
				}
			}

			return results;
		}
	}
}
