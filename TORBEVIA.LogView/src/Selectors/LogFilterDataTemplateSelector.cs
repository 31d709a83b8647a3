/*
 * Picks the template for a filter view model. An EventsFilterViewModel gets the
 * "EventsFilterInstance" template looked up from the container; every other item goes to the base
 * selector.
 */
using System.Windows;
using System.Windows.Controls;
using TORBEVIA.ExpressionFilter.WPF;
using TORBEVIA.ExpressionFilter.WPF.ViewModels;
using TORBEVIA.LogView.Models;
using TORBEVIA.LogView.ViewModels;

namespace TORBEVIA.LogView.Selectors
{
    public class LogFilterDataTemplateSelector : FilterDataTemplateSelector<LogItem>
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate result = null;
            // The as-cast gives null for other types, and the is-test is false for null, so those
            // items reach the base selector.
            var filterViewModel = item as FilterBaseViewModel<LogItem>;
            if (filterViewModel is EventsFilterViewModel)
            {
                result = GetDataTemplateFromString((FrameworkElement)container, "EventsFilterInstance");
            }
            else
            {
                result = base.SelectTemplate(item, container);
            }
            return result;
        }
    }
}
