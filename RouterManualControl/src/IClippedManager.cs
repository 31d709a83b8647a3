/*
 * A narrower manager contract than ICustomItemManager: loading and single-item save only, with no
 * batch save or execute.
 */
using MatrixTypes;

namespace RouterManualControl
{
    public interface IClippedManager : ICustomItemEntity, IReplyEvent
    {
        void LoadItems();
        void TrySaveItem(ICustomItem item);

        event CustomItemEvent OnTryLoadItems;
        event UpdateCustomEvent OnTrySaveItem;
    }
}
