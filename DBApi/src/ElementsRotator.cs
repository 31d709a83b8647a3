/*
 * Keeps the rows linking items to one category in a queue ordered by SCH_ORDER, so that items can
 * be handed out in rotation. Load fills the queue from the database, and Schedule takes the front
 * element, gives it the next order number and puts it at the back. BringToTop, BringToBottom and
 * Shuffle change order numbers and then rebuild the queue in sorted order. Order numbers change
 * only in memory until Save writes every queued row back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;


namespace DBApi
{
    public class ElementsRotator {
        private DBApi _dbApi;
        /// <summary>
        /// Queue front is the next element Schedule returns; every rebuild keeps it sorted by
        /// SCH_ORDER (null counted as 0), then CreationTime.
        /// </summary>
        private readonly Queue<PH_TO_ATTRVALS> _elements = new Queue<PH_TO_ATTRVALS>(32);
        private IDebugLogStream _debugStream;

        public ElementsRotator(IDBApi dbApi, IDebugLogStream debugStream) {
            // The cast throws InvalidCastException if the passed IDBApi is not a DBApi.
            _dbApi = (DBApi)dbApi;
            _debugStream = debugStream;
        }

        public void Load(int categoryId) {
            // Rows with a null SCH_ORDER sort as 0, so they come before any row with a positive
            // order, and ties go to the oldest row first.
            var items = _dbApi.GetPhToAttrvals(categoryId)
                .OrderBy(x => x.SCH_ORDER ?? 0)
                .ThenBy(x => x.CreationTime);
            FillElements(items);
        }

        /// <summary>
        /// Returns null when the queue is empty, otherwise the item linked to the front element.
        /// </summary>
        public IDataBaseItem Schedule() {
            if (_elements.Count == 0)
                return null;
            var element = _elements.Dequeue();
            var item = _dbApi.GetItem(element.ph_id);
            // The order is computed after Dequeue, so it is one above the remaining maximum; for
            // orders 1,2,3 the front element gets 4, and a lone element gets 1.
            element.SCH_ORDER = GetNextOrder();
            _elements.Enqueue(element);
            return item;
        }

        public int BringToTop(uint phId) {
            // Max+1 sorts the element to the back of the queue, so Schedule reaches it last.
            var order = GetNextOrder();
            return Bring(phId, order);
        }

        public int BringToBottom(uint phId) {
            // Min-1 sorts the element to the front, so the next Schedule returns it.
            var order = GetMinOrder();
            return Bring(phId, order);
        }

        public void Shuffle() {
            // New orders start above the current maximum: with orders 1..3 the elements get 4, 5
            // and 6 in random sequence.
            var currentMinScheduleOrder = GetNextOrder();
            var random = new Random();
            var unsortedItems = _elements.ToList();
            var unsortedCount = unsortedItems.Count();
            while (unsortedCount > 0) {
                int index = random.Next(0, unsortedCount);
                unsortedItems[index].SCH_ORDER = currentMinScheduleOrder;
                unsortedItems.RemoveAt(index);
                unsortedCount = unsortedItems.Count();
                currentMinScheduleOrder++;
            } 
            // Re-sorting rebuilds the queue in the new random order.
            FillElementByScheduleOrder();
        }

        /// <summary>
        /// Returns -1 when no queued element has this ph_id; otherwise returns the order it
        /// assigned.
        /// </summary>
        private int Bring(uint phId, int order) {
            var element = _elements.FirstOrDefault(x => x.ph_id == phId);
            if (element == null) {
                return -1;
            }
            element.SCH_ORDER = order;
            FillElementByScheduleOrder();
            return order;
        }

        public bool Save() {
            try
            {
                // Writes all queued rows, including those whose order did not change.
                _dbApi.UpdatePhToAttrvals(_elements);
                return true;
            } catch (Exception e) {
                _debugStream.Write(LogLevelEnum.Error, string.Format("Can not save roation information: {0}", e.Message), "Save");
                return false;
            }
        }
        
        private int GetMinOrder() {
            var minScheduleOrder = _elements.Min(x => x.SCH_ORDER);
            // Min over int? skips nulls and gives null for an empty queue or all-null orders,
            // which yields 0.
            return minScheduleOrder == null ? 0 : minScheduleOrder.Value - 1;
        }
        
        private int GetNextOrder() {
            var maxScheduleOrder = _elements.Max(x => x.SCH_ORDER);
            // Gives 1 when the queue is empty or every order is null.
            return maxScheduleOrder == null ? 1 : maxScheduleOrder.Value + 1;
        }

        private void FillElements(IEnumerable<PH_TO_ATTRVALS> items) {
            _elements.Clear();
            foreach (var element in items) {
                _elements.Enqueue(element);
            }
        }

        private void FillElementByScheduleOrder() {
            var items = _elements
                .OrderBy(x => x.SCH_ORDER ?? 0)
                .ThenBy(x => x.CreationTime)
                .ToList();
            FillElements(items);
        }
    }
}
