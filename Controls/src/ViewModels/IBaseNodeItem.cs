/*
 * Base contract for any object that exposes child INodeItem entries through Items.
 */
using Controls.Collections;

namespace Controls.ViewModels
{
    public interface IBaseNodeItem
    {
        ObservableRangeCollection<INodeItem> Items { get; }
    }
}
