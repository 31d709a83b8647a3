/*
 * Picks the DataTemplate for a filter item by testing its runtime type in a fixed order. The
 * template is then looked up by resource key from the container's resources. Items that are not
 * FilterBase<T> get null. Date and time-to-date filters use a two-value template when Between is
 * selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MdbHistoryBrowser.Views.Filters
{
    public class FilterDataTemplateSelector<T> : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate dataTemplate = null;

            // Returning null for non-filter items leaves template choice to WPF's default.
            if (!(item is ViewModels.Filters.FilterBase<T>))
                return dataTemplate;

            // If the container is not a FrameworkElement, element is null and the helper throws
            // ArgumentNullException.
            var element = container as FrameworkElement;

            // Tests run top to bottom and the first match wins. An item matching several types,
            // such as TextFilterWithData and TextFilterBase, gets the earlier template.
            if (item is ViewModels.Filters.TextFilterWithData<T>)
            {
                dataTemplate = GetDataTemplateFromString(element, "TextFilterWithDataInstance");
            }
            else if (item is ViewModels.Filters.TextFilterBase<T>)
            {
                dataTemplate = GetDataTemplateFromString(element, "TextFilterInstance");
            }
            else if (item is ViewModels.Filters.DateFilter<T>)
            {
                var filter = (ViewModels.Filters.DateFilter<T>)item;
                // Between needs two date inputs. Every other operator uses the single-value
                // template.
                switch (filter.SelectedItem.Value)
                {
                    case TORBEVIA.ExpressionFilter.DataFilterEnum.Between:
                        dataTemplate = GetDataTemplateFromString(element, "DoubleDateFilterInstance");
                        break;
                    default:
                        dataTemplate = GetDataTemplateFromString(element, "DateFilterInstance");
                        break;
                }
            }
            else if (item is ViewModels.Filters.TimeToDateFilter<T>)
            {
                var filter = (ViewModels.Filters.TimeToDateFilter<T>)item;
                switch (filter.SelectedItem.Value)
                {
                    case TORBEVIA.ExpressionFilter.DataFilterEnum.Between:
                        dataTemplate = GetDataTemplateFromString(element, "DoubleTimeToDateFilterInstance");
                        break;
                    default:
                        dataTemplate = GetDataTemplateFromString(element, "TimeToDateFilterInstance");
                        break;
                }
            }
            else if (item is ViewModels.Filters.IntFilter<T>)
            {
                dataTemplate = GetDataTemplateFromString(element, "IntegerFilterInstance");
            }
            else if (item is ViewModels.Filters.ComboBoxFilterBase<T>)
            {
                dataTemplate = GetDataTemplateFromString(element, "ComboboxFilterInstance");
            }
            else
            {
                // FilterBase types not listed above fall back to EmptyDataTemplate.
                dataTemplate = GetDataTemplateFromString(element, "EmptyDataTemplate");
            }

            return dataTemplate;
        }

        private static DataTemplate GetDataTemplateFromString(FrameworkElement element, string resourceKey)
        {
            if (element == null || string.IsNullOrEmpty(resourceKey))
                throw new ArgumentNullException();

            // FindResource searches the element, its ancestors and the application resources, and
            // it throws if the key is not found. A resource that is not a DataTemplate becomes
            // null and raises InvalidCastException.
            DataTemplate dataTemplate = element.FindResource(resourceKey) as DataTemplate;
            if (dataTemplate == null)
                throw new InvalidCastException();

            return dataTemplate;
        }
    }
}
