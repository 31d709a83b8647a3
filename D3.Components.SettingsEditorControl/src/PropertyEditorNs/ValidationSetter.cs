/*
 * Attaches validation rules to an existing binding on a FrameworkElement through two attached
 * properties. ValidatedDependencyProperty names the target property whose binding gets the rules.
 * Setting ValidationRulesContainer subscribes to the element's Initialized event. When that event
 * fires, the binding on the named property is read, cleared, copied without its own rules and set
 * again, and the container's rules are added to the copy. The named property must be set before
 * that handler runs, or an exception is thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TORBEVIA.Components.SettingsEditorControl.PropertyEditorNs
{
    public static class ValidationSetter
    {
        #region ValidatedDependencyProperty

        /// <summary>
        /// Holds a DependencyProperty object itself, not a value. FeOnInitialized reads it to find
        /// which binding to rebuild.
        /// </summary>
        public static readonly DependencyProperty ValidatedDependencyPropertyProperty =
            DependencyProperty.RegisterAttached("ValidatedDependencyProperty",
                typeof(DependencyProperty),
                typeof(ValidationSetter),
                new PropertyMetadata(null));

        public static void SetValidatedDependencyProperty(UIElement element, DependencyProperty value)
        {
            element.SetValue(ValidatedDependencyPropertyProperty, value);
        }

        public static DependencyProperty GetValidatedDependencyProperty(UIElement element)
        {
            return (DependencyProperty)element.GetValue(ValidatedDependencyPropertyProperty);
        }

        #endregion

        #region ValidationRulesContainerProperty

        /// <summary>
        /// Declared as object, but only an EditorViewModel.SimpleDependencyContainer is used; any
        /// other value makes FeOnInitialized return without adding rules.
        /// </summary>
        public static readonly DependencyProperty ValidationRulesContainerProperty = DependencyProperty.RegisterAttached("ValidationRulesContainer",
                typeof(object),
                typeof(ValidationSetter),
                new PropertyMetadata(null, PropertyChangedCallback));

        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var fe = dependencyObject as FrameworkElement;
            if (fe == null)
            {
                throw new NotSupportedException(
                    "Свойство ValidationRulesContainerProperty можно установить только на FrameworkElement");
            }

            // The rebuild is deferred to Initialized, which is raised once the element's
            // initialization ends and its set properties, including the binding, are in place. It
            // takes effect only if Initialized is raised after this subscription.
            fe.Initialized += FeOnInitialized;

        }

        private static void FeOnInitialized(object sender, EventArgs eventArgs)
        {
            var fe = sender as FrameworkElement;
            if (fe == null)
                throw new ArgumentNullException("FrameworkElement не может быть NULL");

            // Unsubscribes first, so that each subscription runs the rebuild once.
            fe.Initialized -= FeOnInitialized;

            var dp = fe.GetValue(ValidatedDependencyPropertyProperty) as DependencyProperty;
            if (dp == null)
                throw new ArgumentNullException("Перед установкой контейнера с правилами валидации необходимо установить свойство ValidatedDependencyPropertyProperty, для которого устанавливается биндинг с этими правилами.");


            Binding binding;
            // binding comes back null when the property carries no plain Binding, and the rules
            // step is then skipped.
            CloneBindingFor(fe, dp, out binding);
            if (binding == null)
                return;

            var container = fe.GetValue(ValidationRulesContainerProperty) as EditorViewModel.SimpleDependencyContainer;

            if (container == null)
                return;

            if (container._validationRules != null)
            {
                foreach (var t in container._validationRules)
                {
                    // Rules are added to the copy already set on the element. The original
                    // binding's own rules are not carried over, because CloneBindingFor copies
                    // with copyValidationRules set to false.
                    binding.ValidationRules.Add(t);
                }
            }
        }

        public static void SetValidationRulesContainer(UIElement element, object value)
        {
            element.SetValue(ValidationRulesContainerProperty, value);
        }

        public static object GetValidationRulesContainer(UIElement element)
        {
            return element.GetValue(ValidationRulesContainerProperty);
        }

        #endregion

        private static void CloneBindingFor(FrameworkElement fe, DependencyProperty dp, out Binding binding)
        {
            // Reads the current Binding, removes it from the element, makes a copy without rules
            // and sets that copy back. The caller receives the live copy so it can extend it.
            binding = BindingOperations.GetBinding(fe, dp);

            BindingOperations.ClearBinding(fe, dp);

            binding = CloneBinding(binding, false);

            var peProperty = fe.DataContext as Contracts.Settings.IPropertyEdit;
            // Applies only to a nullable IPropertyEdit with a string target that has no
            // TargetNullValue of its own, UnsetValue being the default. In that case a null source
            // shows as "", and clearing the text writes null back to the source.
            if (binding != null && peProperty != null && peProperty.IsNullable && dp.PropertyType == typeof(string) && binding.TargetNullValue == DependencyProperty.UnsetValue)
                binding.TargetNullValue = "";

            if (binding != null)
                BindingOperations.SetBinding(fe, dp, binding);
        }

        /// <summary>
        /// Создает копию биндинга.
        /// </summary>
        /// <param name="oldBinding"> Старый биндинг, который необходимо клонировать.</param>
        public static Binding CloneBinding(Binding oldBinding, bool copyValidationRules)
        {
            if (oldBinding == null)
                return null;

            // Copies the settings one property at a time into a new, unused Binding. The copy can
            // therefore be changed and set on an element even when the original is already in use
            // and can no longer be modified.
            Binding newBinding = new Binding
            {
                AsyncState = oldBinding.AsyncState,
                BindingGroupName = oldBinding.BindingGroupName,
                BindsDirectlyToSource = oldBinding.BindsDirectlyToSource,
                Converter = oldBinding.Converter,
                ConverterCulture = oldBinding.ConverterCulture,
                ConverterParameter = oldBinding.ConverterParameter,
                Delay = oldBinding.Delay,
                ElementName = oldBinding.ElementName,
                FallbackValue = oldBinding.FallbackValue,

                IsAsync = oldBinding.IsAsync,
                Mode = oldBinding.Mode,
                NotifyOnSourceUpdated = oldBinding.NotifyOnSourceUpdated,
                NotifyOnTargetUpdated = oldBinding.NotifyOnTargetUpdated,
                NotifyOnValidationError = oldBinding.NotifyOnValidationError,
                Path = oldBinding.Path,
                StringFormat = oldBinding.StringFormat,
                TargetNullValue = oldBinding.TargetNullValue,
                UpdateSourceExceptionFilter = oldBinding.UpdateSourceExceptionFilter,
                UpdateSourceTrigger = oldBinding.UpdateSourceTrigger,
                ValidatesOnDataErrors = oldBinding.ValidatesOnDataErrors,
                ValidatesOnExceptions = oldBinding.ValidatesOnExceptions,
                ValidatesOnNotifyDataErrors = oldBinding.ValidatesOnNotifyDataErrors,

                XPath = oldBinding.XPath

            };

            if (oldBinding.RelativeSource != null)
                newBinding.RelativeSource = oldBinding.RelativeSource;

            //You can only set Source or RelativeSource
            if (oldBinding.Source != null)
                newBinding.Source = oldBinding.Source;

            // When false, the copy starts with no validation rules; when true, the same rule
            // instances are shared with the original.
            if (copyValidationRules)
            {
                foreach (var t in oldBinding.ValidationRules)
                {
                    newBinding.ValidationRules.Add(t);
                }
            }
            return newBinding;
        }
    }
}
