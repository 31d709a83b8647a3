/*
 * Column description with a fixed Name plus an editable caption, data type, width, visibility and
 * expander flag.
 */
using System;

namespace Controls.ViewModels
{
    public interface IListViewColumnModel
    {
        string Name { get; }
        string DisplayName { get; set; }
        Type DataType { get; set; }
        int Width { get; set; }
        bool IsVisible { get; set; }
        bool HasExpander { get; set; }
    }
}
