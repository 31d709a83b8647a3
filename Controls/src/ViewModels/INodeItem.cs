/*
 * Tree node contract with child Items, a Parent link and expanded and selected state. Values are
 * reached either through the string indexer or through column models. Both property changes and
 * collection changes are published.
 */
using System.Collections.Specialized;
using System.ComponentModel;

namespace Controls.ViewModels
{
    public interface INodeItem : IBaseNodeItem, INotifyPropertyChanged, INotifyCollectionChanged
    {
        object this[string name] { get; set; }

        bool IsExpanded { get; set; }
        bool Selected { get; set; }

        ISpanColumns SpanColumns { get; }
        bool IsEntireRow { get; }
        string EntireRowColumnName { get; }
        bool IsNotSelectedEntireRow { get; }

        object Tag { get; }

        INodeItem Parent { get; }

        bool HasChild { get; }
        bool IsVisibleExpander { get; }

        bool ContainsInnerProperty(string name);
        bool ContainsProperty(IListViewColumnModel columnModel);

        /// <summary>
        /// Column-based access sits next to the string indexer, and ContainsProperty tests the
        /// column form.
        /// </summary>
        object GetValue(IListViewColumnModel columnModel);
        bool SetValue(IListViewColumnModel columnModel, object value);
    }
}
