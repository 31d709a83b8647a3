/*
 * Item event contract that adds Execute, taking a Solrovan.Events IEvent.
 */
using Solrovan.Events;
using MatrixTypes;

namespace RouterManualControl
{
    public interface ISpecifyItemEvent : IDefaultItemEvent, IDefaultItemLoadEvent, IDefaultItemRemoveEvent, IDefaultItemSaveEvent
    {
        void Execute(IEvent evt);
    }
}
