/*
 * Buffers log entries in a queue and writes them out, oldest first, through DebugLog.DoDbgLog.
 * Entries are written when the queue reaches the size given to the constructor, or whenever Flush
 * is called directly. Append and Flush both lock on the queue object.
 */
using System;
using System.Collections.Generic;

namespace D3API.Common
{
    public class InLog
    {
        public struct Item
        {
            public string ID;
            public string SubID;
            public string Data;
            public Solrovan.Sys.EVT_LOG_TYPE EventLogType;
        }

        private int _MaxBufferSize;
        private Queue<Item> _Buffer;

        public InLog(int max_buffer_size)
        {
            // A size of zero or less is rejected. The size is also the queue's initial capacity.
            if (max_buffer_size <= 0) throw new System.Exception("Buffer size must be greater 0");
            _MaxBufferSize = max_buffer_size;
            _Buffer = new Queue<Item>(_MaxBufferSize);
        }

        public void Append(string id, string sub_id, string data, Solrovan.Sys.EVT_LOG_TYPE event_log_type)
        {
            lock (_Buffer)
            {
                _Buffer.Enqueue(new Item
                {
                    ID = id,
                    SubID = sub_id,
                    Data = data,
                    EventLogType = event_log_type
                });
            }
            // With a size of 3, the third Append writes all three entries and leaves the queue
            // empty.
            if (_Buffer.Count >= _MaxBufferSize)
                Flush();
        }

        public void Flush()
        {
            lock (_Buffer)
            {
                while (_Buffer.Count > 0)
                {
                    Item item = _Buffer.Dequeue();
                    Solrovan.Sys.DebugLog.DoDbgLog(item.ID, item.SubID, item.Data, item.EventLogType);
                }
            }
        }
    }
}
