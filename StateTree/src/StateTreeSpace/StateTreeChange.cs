/*
 * Gives state tree nodes a subscriber list and event delivery. The protected On* helpers build a
 * NotificationItem and pass it to Notify. Notify queues the item while this node is paused, hands
 * it on when this node has no subscribers, and otherwise calls the matching method on each
 * subscriber. Pauses nest through a counter; each ResumeNotification lifts one, and when the count
 * reaches zero the queued items are replayed through Notify.
 */
using D3API.Common.Generic;
using System;
using System.Collections;
using System.Threading;

namespace StateTree.StateTreeSpace
{
    /// <summary>
    /// Базовый класс для обработки типовых событий StateTree
    /// </summary>
    public abstract class StateTreeChange : IStateTreeChange, IEnumerable
    {
        /// <summary>
        /// Count of outstanding pauses, read and changed only through Interlocked; notifications
        /// are delivered only while it is zero.
        /// </summary>
        private long PauseNotificationCounter = 0;

        /// <summary>
        /// Событие этого узла, на которое подписались
        /// </summary>
        private ThreadSafeList<IStateTreeSubscriber> SubscribersList = new ThreadSafeList<IStateTreeSubscriber>();

        /// <summary>
        /// Items held back while paused; replaced by a fresh list as a whole when they are
        /// replayed.
        /// </summary>
        private ThreadSafeList<NotificationItem> PausedNotificationItems = new ThreadSafeList<NotificationItem>();
        public StateTreeChange() { }

        #region IStateTreeChange Members

        /// <summary>
        /// Подписка на события узла
        /// </summary>
        /// <param name="subscriber">Экземпляр подписчика</param>
        public virtual void Attach(IStateTreeSubscriber subscriber)
        {
            // A subscriber already in the list is not added again.
            if (SubscribersList.Contains(subscriber))
                return;
            SubscribersList.Add(subscriber);
        }

        /// <summary>
        /// Отписка от событий узла
        /// </summary>
        /// <param name="subscriber">Экземпляр подписчика</param>
        public virtual void Detach(IStateTreeSubscriber subscriber)
        {
            SubscribersList.Remove(subscriber);
        }

        /// <summary>
        /// Приостановка оповещения о диагностике - временное отключение оповещения о создании/удалении узлов или изменении состояния узлов
        /// </summary>
        public virtual void PauseNotification()
        {
            // Pausing is ignored without subscribers, so a later Resume only counts down pauses
            // that were actually recorded.
            if (!CanPaused())
                return;
            Interlocked.Increment(ref PauseNotificationCounter);
        }

        /// <summary>
        /// Возобновление оповещения о диагностике
        /// </summary>
        public virtual void ResumeNotification()
        {
            // Proceeds if there are subscribers or a pause is active; a resume with the counter
            // already at zero does nothing, so a resume without a matching pause changes nothing.
            if (!CanPaused() && !IsPaused())
                return;

            if (Interlocked.Read(ref PauseNotificationCounter) == 0)
                return;
            Interlocked.Decrement(ref PauseNotificationCounter);

            // Runs after every decrement but replays only once the last pause is lifted, e.g. two
            // pauses need two resumes before anything is sent.
            NotifyAllPausedNotificationItems();
        }

        /// <summary>
        /// Проверка включенного режима оповещения
        /// </summary>
        /// <returns>Да - включен</returns>
        public virtual bool IsPaused()
        {
            return Interlocked.Read(ref PauseNotificationCounter) > 0;
        }

        /// <summary>
        /// Приостановка возможна, если есть подписчики
        /// </summary>
        /// <returns>Приостановка возможна</returns>
        private bool CanPaused()
        {
            //Приостановка возможна, если есть подписчик на данный узел
            return SubscribersList.Count > 0;
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Перечислитель подписчиков
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return SubscribersList.GetEnumerator();
        }
        #endregion

        #region Notify Methods
        /// <summary>
        /// Оповещение всех подписчиков события
        /// </summary>
        /// <param name="subscribeNode">Узел, за которым следим</param>
        public void Notify(NotificationItem notifyItem, IStateTreeNode subscribeNode)
        {
            if (notifyItem == null)
                return;

            if (IsPaused())
            {
                AddPausedNotificationItem(notifyItem);
                return;
            }

            // A node without subscribers forwards the item to subscribeNode, which must be a
            // StateTreeChange or the cast throws, and passes that node's parent as the next hop.
            // Forwarding stops at a node that has subscribers or is paused; when the next hop is
            // null the loop below runs over an empty list and the item is dropped.
            if (SubscribersList.Count == 0 && subscribeNode != null)
            {
                StateTreeChange treeNode = (StateTreeChange)subscribeNode;
                treeNode.Notify(notifyItem, subscribeNode.ParentNode);
                return;
            }

            foreach (IStateTreeSubscriber subscriber in SubscribersList)
            {
                switch (notifyItem.EventType)
                {
                    case NotifyEventType.Create:
                        subscriber.OnCreate(notifyItem.TreeNode);
                        break;

                    case NotifyEventType.Rename:
                        // Rename relies on OldValue being set; OnRename stores the old name there.
                        subscriber.OnRename(notifyItem.OldValue.ToString(), notifyItem.TreeNode);
                        break;

                    case NotifyEventType.Delete:
                        subscriber.OnDelete(notifyItem.TreeNode);
                        break;

                    case NotifyEventType.ValueChanged:
                        subscriber.OnValueChanged(notifyItem.OldValue, notifyItem.TreeNode);
                        break;

                    case NotifyEventType.ObjectChange:
                        subscriber.OnObjectChanged(notifyItem.TreeNode);
                        break;
                }
            }
        }

        private void AddPausedNotificationItem(NotificationItem notifyItem)
        {
            // An entry counts as already queued only if it is the same instance with the same
            // event type; the On* helpers create a new instance per event, so each of their items
            // is queued.
            var findedExistsItem = PausedNotificationItems.Find((delegateItem) =>
            {
                return notifyItem.EventType == delegateItem.EventType ? (object)notifyItem == (object)delegateItem : false;
            });

            if (findedExistsItem == null)
            {
                PausedNotificationItems.Add(notifyItem);
                return;
            }

            // For a repeated Rename or ValueChanged the queued entry takes the new item's
            // TreeNode; other types leave it as it is.
            switch (notifyItem.EventType)
            {
                case NotifyEventType.Rename:
                case NotifyEventType.ValueChanged:
                    findedExistsItem.TreeNode = notifyItem.TreeNode;
                    break;
                default:
                    break;
            }
        }

        private void NotifyAllPausedNotificationItems()
        {
            if (IsPaused())
                return;

            // The exchange detaches the queued batch in one step, so AddPausedNotificationItem
            // calls made meanwhile go to the fresh list.
            ThreadSafeList<NotificationItem> replayItems = Interlocked.Exchange(ref PausedNotificationItems, new ThreadSafeList<NotificationItem>());
            foreach (NotificationItem pausedNotificationItem in replayItems)
            {
                // Each item goes back through Notify with its own TreeNode as the next hop, so if
                // this node has lost its subscribers meanwhile, the item is forwarded from that
                // node upward.
                Notify(pausedNotificationItem, pausedNotificationItem.TreeNode);
            }
            // The replayed batch is cleared after the loop; items added during replay stay queued
            // for the next resume.
            replayItems.Clear();
        }

        #endregion

        /// <summary>
        /// Delivery starts on this node, with treeNode as the next hop if this node has no
        /// subscribers; the other On* helpers follow the same pattern.
        /// </summary>
        protected void OnCreate(IStateTreeNode treeNode)
        {
            NotificationItem notifyItem = new NotificationItem();
            notifyItem.EventType = NotifyEventType.Create;
            notifyItem.TreeNode = treeNode;
            Notify(notifyItem, treeNode);
        }

        protected void OnRename(string oldNodeName, IStateTreeNode treeNode)
        {
            NotificationItem notifyItem = new NotificationItem();
            notifyItem.EventType = NotifyEventType.Rename;
            notifyItem.OldValue = oldNodeName;
            notifyItem.TreeNode = treeNode;
            Notify(notifyItem, treeNode);
        }

        protected void OnDelete(IStateTreeNode treeNode)
        {
            NotificationItem notifyItem = new NotificationItem();
            notifyItem.EventType = NotifyEventType.Delete;
            notifyItem.TreeNode = treeNode;
            Notify(notifyItem, treeNode);
        }

        protected void OnValueChanged(object oldValue, IStateTreeNode treeNode)
        {
            NotificationItem notifyItem = new NotificationItem();
            notifyItem.EventType = NotifyEventType.ValueChanged;
            notifyItem.OldValue = oldValue;
            notifyItem.TreeNode = treeNode;
            Notify(notifyItem, treeNode);
        }

        protected void OnObjectChanged(IStateTreeNode treeNode)
        {
            NotificationItem notifyItem = new NotificationItem();
            notifyItem.EventType = NotifyEventType.ObjectChange;
            notifyItem.TreeNode = treeNode;
            Notify(notifyItem, treeNode);
        }

        /// <summary>
        /// Типы событий класса
        /// </summary>
        public enum NotifyEventType
        {
            /// <summary>
            /// Создание узла
            /// </summary>
            Create,

            /// <summary>
            /// Переименование узла
            /// </summary>
            Rename,

            /// <summary>
            /// Удаление узла
            /// </summary>
            Delete,

            /// <summary>
            /// Изменение значения
            /// </summary>
            ValueChanged,

            /// <summary>
            /// Изменение состояние объекта
            /// </summary>
            ObjectChange
        }

        /// <summary>
        /// OldValue is filled only by the Rename and ValueChanged helpers; TreeNode is also where
        /// forwarding starts on replay.
        /// </summary>
        public class NotificationItem
        {
            public NotifyEventType EventType;
            public IStateTreeNode TreeNode;
            public object OldValue;
        }
    }
}
