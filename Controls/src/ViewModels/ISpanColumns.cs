/*
 * A named group of column names, exposed as Name plus ColumnNames.
 */
using System.Collections.Generic;

namespace Controls.ViewModels
{
    public interface ISpanColumns
    {
        IEnumerable<string> ColumnNames { get; }
        string Name { get; }
    }
}
