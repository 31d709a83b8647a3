/*
 * Chooses the template for a filter list cell by its CellView column name. The Field, Condition
 * and Value columns get the three settable templates; any other column falls back to the base
 * selector.
 */
using System.Windows;
using Controls.Selectors;
using Controls.ViewModels;
using TORBEVIA.ExpressionFilter.WPF.ViewModels;

namespace TORBEVIA.LogView.Selectors
{
    public class FilterCellTemplateSelector : NodeListViewCellTemplateSelector
    {
        public DataTemplate FieldTemplate
        {
            get; set;
        }

        public DataTemplate ConditionTemplate
        {
            get; set;
        }

        public DataTemplate ValueTemplate
        {
            get; set;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The direct cast throws when the item is not a CellView.
            CellView cellView = (CellView)item;
            switch (cellView.ColumnName)
            {
                case "Field":
                    return FieldTemplate;
                case "Condition":
                    return ConditionTemplate;
                case "Value":
                    return ValueTemplate;
                default:
                    return base.SelectTemplate(item, container);
            }
        }
    }
}
