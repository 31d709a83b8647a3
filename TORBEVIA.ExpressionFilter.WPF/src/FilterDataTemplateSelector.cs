/*
 * Picks the WPF DataTemplate for a filter view model by its runtime type, looking the template up
 * by resource key from the container element. Date and time-to-date filters switch to a two-value
 * template when their selected operator is Between. Other filter view models fall back to the
 * "EmptyDataTemplate" resource, and items that aren't filter view models get a null template.
 */
using System.Windows;
using System.Windows.Controls;
using TORBEVIA.ExpressionFilter.WPF.ViewModels;

namespace TORBEVIA.ExpressionFilter.WPF
{
    /// <summary>
    /// T is the filtered item type and must match the view models' T. A FilterBaseViewModel of
    /// another item type fails the cast below and gets null.
    /// </summary>
    public class FilterDataTemplateSelector<T> : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate dataTemplate = null;

            FilterBaseViewModel<T> objectViewModel = item as FilterBaseViewModel<T>;
            if (objectViewModel == null)
            {
                return dataTemplate;
            }

            // A container that isn't a FrameworkElement leaves element null, and
            // GetDataTemplateFromString then throws ArgumentNullException for every filter view
            // model.
            FrameworkElement element = container as FrameworkElement;

            #region Objects demonstration
           
            if (objectViewModel is TextFilterViewModel<T>)
            {
                dataTemplate = GetDataTemplateFromString(element, "TextFilterInstance");
            }
            else if(objectViewModel is DateFilterViewModel<T>)
            {
                var currentDateFilter = objectViewModel as DateFilterViewModel<T>;
                // The template follows the operator chosen when selection runs: Between needs two
                // date inputs, and any other value needs one.
                switch(currentDateFilter.SelectedItem.Value)
                {
                    case DataFilterEnum.Between:
                    {
                        dataTemplate = GetDataTemplateFromString(element, "DoubleDateFilterInstance");
                        break;
                    }

                    default:
                    {
                        dataTemplate = GetDataTemplateFromString(element, "DateFilterInstance");
                        break;
                    }
                }
            }
            else if(objectViewModel is TimeToDateFilterViewModel<T>)
            {
                var currentTimestampFilter = objectViewModel as TimeToDateFilterViewModel<T>;
                switch (currentTimestampFilter.SelectedItem.Value)
                {
                    case DataFilterEnum.Between:
                        {
                            dataTemplate = GetDataTemplateFromString(element, "DoubleTimeToDateFilterInstance");
                            break;
                        }

                    default:
                        {
                            dataTemplate = GetDataTemplateFromString(element, "TimeToDateFilterInstance");
                            break;
                        }
                }
            }
            else if(objectViewModel is IntFilterViewModel<T>)
            {
                dataTemplate = GetDataTemplateFromString(element, "IntegerFilterInstance");
            }
            else if(objectViewModel is ComboBoxFilterBaseViewModel<T>)
            {
                dataTemplate = GetDataTemplateFromString(element, "ComboboxFilterInstance");
            }
            #endregion

            else
            {
                dataTemplate = GetDataTemplateFromString(element, "EmptyDataTemplate");
            }
           

            return dataTemplate;
        }

        /// <summary>
        /// FindResource searches the element's resource scope and throws if the key isn't found at
        /// all. A key that exists but holds something other than a DataTemplate throws
        /// InvalidCastException here rather than returning null.
        /// </summary>
        protected static DataTemplate GetDataTemplateFromString(FrameworkElement element, string resourceKey)
        {
            if (element == null || string.IsNullOrEmpty(resourceKey))
            {
                throw new System.ArgumentNullException();
            }

            DataTemplate dataTemplate;
            if((dataTemplate = element.FindResource(resourceKey) as DataTemplate) == null)
            {
                throw new System.InvalidCastException();
            }

            return dataTemplate;
        }
    }
}
