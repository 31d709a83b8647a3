/*
 * Holds default, ascending and descending header templates that can be assigned from markup;
 * SelectTemplate passes each request straight to the base DataTemplateSelector.
 */
namespace Controls.Selectors
{
    using Controls.ViewModels;
    using System.Windows;
    using System.Windows.Controls;

    public class ListViewSortedHeaderTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate
        {
            get;
            set;
        }

        public DataTemplate AscendingTemplate
        {
            get;
            set;
        }

        public DataTemplate DescendingTemplate
        {
            get;
            set;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return base.SelectTemplate(item, container);
        }
    }
}
