/*
 * Picks a template for an IListViewColumnModel by trying a template registered under the column's
 * Name, then one registered under its DataType, then DefaultTemplate.
 */
namespace Controls.Selectors
{
    using Controls.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    public class ListViewDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate
        {
            get;
            set;
        }

        public Dictionary<string, DataTemplate> Names
        {
            get;
            set;
        }

        public Dictionary<Type, DataTemplate> Types
        {
            get;
            set;
        }

        public ListViewDataTemplateSelector()
        {
            Names = new Dictionary<string, DataTemplate>();
            Types = new Dictionary<Type, DataTemplate>();
            DefaultTemplate = null;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Any item that is not an IListViewColumnModel throws, so this selector suits only
            // collections of column models.
            var column = item as IListViewColumnModel;
            if (column == null)
            {
                throw new Exception("ListViewDataTemplateSelector item is not IListViewColumnModel");
            }
            var name = column.Name;
            DataTemplate tmpl;
            // A name match wins even when a type template also exists; both lookups are exact
            // dictionary keys, so a subclass of a registered type does not match its base type's
            // entry.
            if (Names.TryGetValue(name, out tmpl))
            {
                return tmpl;
            }
            var type = column.DataType;
            if (Types.TryGetValue(type, out tmpl))
            {
                return tmpl;
            }
            // DefaultTemplate starts as null, so unless it is set, unmatched columns get a null
            // template.
            return DefaultTemplate;
        }
    }
}
