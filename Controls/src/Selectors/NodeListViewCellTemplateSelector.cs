/*
 * Base for cell template selectors that choose between a plain template and an expander template
 * for each CellView, and gives subclasses GetValue to read a named value from the row's source.
 */
namespace Controls.Selectors
{
    using Controls.Helpers;
    using Controls.ViewModels;
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public abstract class NodeListViewCellTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Set on the first SelectTemplate call, so the templates are looked up in resources only
        /// once per selector instance.
        /// </summary>
        private bool _IsInit;

        public DataTemplate DefaultTemplate
        {
            get;
            set;
        }

        public DataTemplate ExpanderTemplate
        {
            get;
            set;
        }

        protected T GetValue<T>(CellView item, string name)
        {
            var v = item.Owner.Source[name];
            // A null value gives default(T); otherwise the direct cast throws InvalidCastException
            // when the stored type differs, e.g. a boxed int read as long.
            return v == null ? default(T) : (T)v;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (!_IsInit)
            {
                // The templates come from the enclosing ListView's resources under these two keys
                // and overwrite any values assigned to the properties beforehand.
                _IsInit = true;
                var wnd = container.FindVisualParent<ListView>();
                DefaultTemplate = (DataTemplate)wnd.FindResource("DefaultCellViewKey");
                ExpanderTemplate = (DataTemplate)wnd.FindResource("ExpanderCellViewKey");
            }
            var cell = item as CellView;
            if (cell == null)
            {
                throw new Exception("NodeListViewCellTemplateSelector item is not CellView");
            }
            var column = cell.ColumnModel;
            if (column == null)
            {
                throw new Exception("NodeListViewCellTemplateSelector ColumnModel in CellView is null");
            }
            // The expander template is used only when the column allows an expander and the owning
            // row currently shows it.
            if (column.HasExpander && cell.Owner.IsVisibleExpander)
            {
                return ExpanderTemplate;
            }
            return DefaultTemplate;
        }
    }
}
