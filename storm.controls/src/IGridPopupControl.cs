/*
 * Defines a disposable popup shown over a grid that sizes itself, is filled from a header cell or
 * updated from a value list, and raises Hidden or Applied.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace storm.controls
{
    public interface IGridPopupControl : IDisposable
    {
        Size GetPreferredSize(Size proposedSize);
        void Clear();
        void Update(DataGridViewEx grid, string prop, IList<object> values, Dictionary<object, string> valueMap, bool hasBlanks, bool all);
        void Fill(DataGridViewEx grid, DataGridViewHeaderCellEx cell);
        Control Control { get; }
        event EventHandler Hidden;
        event EventHandler Applied;
    }
}
