/*
 * Chooses a data template from the item's view model type. Each of three view model types maps to
 * a fixed resource key, which is looked up from the container element's resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MediaSystemDemo.ViewModels;

namespace MediaSystemDemo.Views
{
    internal class SelectorViewByViewModel : DataTemplateSelector
    {
        // Constants
        private const String PLAY_BACK_VIEW = "PlayBackViewInstance";
        private const String FORMAT_CONVERSION_VIEW = "FormatConversionViewInstance";
        private const String WAVE_RECORDING_VIEW = "WaveRecordingViewInstance";

        public override DataTemplate SelectTemplate(Object item, DependencyObject container)
        {
            DataTemplate dataTemplate = null;
            // If the container isn't a FrameworkElement this is null, and
            // GetDataTemplateFromString then throws for any matched item.
            var frameworkElement = container as FrameworkElement;

            if (item is PlayBackViewModel)
            {
                dataTemplate = GetDataTemplateFromString(frameworkElement, PLAY_BACK_VIEW);
            }
            else if (item is FormatConversionViewModel)
            {
                dataTemplate = GetDataTemplateFromString(frameworkElement, FORMAT_CONVERSION_VIEW);
            }
            else if (item is WaveRecordingViewModel)
            {
                dataTemplate = GetDataTemplateFromString(frameworkElement, WAVE_RECORDING_VIEW);
            }

            // Any other item type, including a null item, gets a null template.
            return dataTemplate;
        }

        private static DataTemplate GetDataTemplateFromString(FrameworkElement element, String resourceKey)
        {
            if (element == null || String.IsNullOrEmpty(resourceKey))
            {
                throw new ArgumentNullException();
            }
            // FindResource searches upward from the element and throws if the key isn't found; a
            // resource of another type becomes null through the as cast.
            var dataTemplate = element.FindResource(resourceKey) as DataTemplate;

            if (dataTemplate == null)
            {
                throw new InvalidCastException();
            }

            return dataTemplate;
        }
    }
}
