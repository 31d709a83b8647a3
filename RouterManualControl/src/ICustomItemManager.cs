/*
 * Item manager that is itself an item entity and a reply receiver; each request method, LoadItems,
 * TrySaveItem, TrySaveItems and ExecuteItem, sits beside an event whose parameter matches it, one
 * item or a list.
 */
using MatrixTypes;
using System.Collections.Generic;

namespace RouterManualControl
{
    public interface ICustomItemManager : ICustomItemEntity, IReplyEvent
    {
        void LoadItems();
        void TrySaveItem(ICustomItem item);
        void TrySaveItems(List<ICustomItem> items);
        void ExecuteItem(ICustomItem item);

        event CustomItemEvent OnTryLoadItems;
        event UpdateCustomEvent OnTrySaveItem;
        event UpdateCustomEvents OnTrySaveItems;
        event ExecuteCustomItem OnExecute;
    }
}
