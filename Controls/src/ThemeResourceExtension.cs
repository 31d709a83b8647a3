/*
 * XAML markup extension that turns a resource name into a one-way binding to the property of that
 * name on ThemeManager.Default. The target therefore follows that property instead of taking a
 * fixed value.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Controls
{
    public class ThemeResourceExtension : MarkupExtension
    {
        private string _resourceName;

        public ThemeResourceExtension(string resourceName)
        {
            _resourceName = resourceName;
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            Binding binding;
            object final;

            binding = new Binding();
            binding.Source = ThemeManager.Default;
            binding.Path = new PropertyPath(_resourceName);
            binding.Mode = BindingMode.OneWay;
            final = binding.ProvideValue(serviceProvider);
            return final;
        }
    }
}
