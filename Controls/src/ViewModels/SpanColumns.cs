/*
 * Holds a name fixed at construction and a settable list of column names, exposed through
 * ISpanColumns.
 */
using System.Collections.Generic;

namespace Controls.ViewModels
{
    public class SpanColumns : ISpanColumns
    {
        private string _Name;

        public SpanColumns(string name)
        {
            _Name = name;
        }

        public IEnumerable<string> ColumnNames { get; set; }

        public string Name
        {
            get { return _Name; }
        }
    }
}
