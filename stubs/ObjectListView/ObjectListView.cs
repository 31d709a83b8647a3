// Stand-in for Jesse Johnston's ObjectListView<T> (not served by a package registry): a bindable view of a
// list that sorts by a "Property [ASC|DESC], ..." string and filters by "Path == \"text\"" or "Path != \"text\"".
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace JesseJohnston
{
    public class ObjectListView<T> : BindingList<T>
    {
        private readonly List<T> all;
        private string filter;
        private string sort;
        private bool refreshing;

        public ObjectListView(IList<T> list)
        {
            all = new List<T>(list ?? new List<T>());
            Refresh();
        }

        public string Filter
        {
            get { return filter; }
            set { filter = string.IsNullOrEmpty(value) ? null : value; Refresh(); }
        }

        public string Sort
        {
            get { return sort; }
            set { sort = string.IsNullOrEmpty(value) ? null : value; Refresh(); }
        }

        /// <summary>The index in the view of the first item that matches, or -1.</summary>
        public int Find(Predicate<T> match)
        {
            for (int i = 0; i < Count; i++)
                if (match(this[i]))
                    return i;
            return -1;
        }

        protected override void InsertItem(int index, T item)
        {
            if (!refreshing)
                all.Add(item);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            if (!refreshing)
                all.Remove(this[index]);
            base.RemoveItem(index);
        }

        private void Refresh()
        {
            IEnumerable<T> items = all;
            if (filter != null)
            {
                Match m = Regex.Match(filter, "^\\s*([\\w.]+)\\s*(==|!=)\\s*\"(.*)\"\\s*$");
                if (!m.Success)
                    throw new ArgumentException("Unsupported filter: " + filter);
                string path = m.Groups[1].Value, text = m.Groups[3].Value;
                bool equal = m.Groups[2].Value == "==";
                items = items.Where(x => (Convert.ToString(GetValue(x, path)) == text) == equal);
            }
            if (sort != null)
            {
                IOrderedEnumerable<T> ordered = null;
                foreach (string part in sort.Split(','))
                {
                    string[] words = part.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    string path = words[0];
                    bool desc = words.Length > 1 && words[1].Equals("DESC", StringComparison.OrdinalIgnoreCase);
                    Func<T, object> key = x => GetValue(x, path);
                    ordered = ordered == null
                        ? (desc ? items.OrderByDescending(key, Comparer<object>.Default) : items.OrderBy(key, Comparer<object>.Default))
                        : (desc ? ordered.ThenByDescending(key, Comparer<object>.Default) : ordered.ThenBy(key, Comparer<object>.Default));
                }
                items = ordered;
            }
            List<T> view = items.ToList();
            refreshing = true;
            RaiseListChangedEvents = false;
            try
            {
                ClearItems();
                foreach (T item in view)
                    Add(item);
            }
            finally
            {
                refreshing = false;
                RaiseListChangedEvents = true;
            }
            ResetBindings();
        }

        private static object GetValue(object item, string path)
        {
            foreach (string name in path.Split('.'))
            {
                if (item == null)
                    return null;
                item = TypeDescriptor.GetProperties(item)[name]?.GetValue(item);
            }
            return item;
        }
    }
}
