using System;
using System.Collections.Generic;

namespace SYLARIA
{
    /// <summary>
    /// Event arguments for MessagePump MessageReceived event
    /// </summary>
    /// <typeparam name="T">Type of the message</typeparam>
    public class MessagePumpEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Message which has tio be stored to event object</param>
        public MessagePumpEventArgs(T message)
        {
            _message = message;
        }

        /// <summary>
        /// Gets stored message
        /// </summary>
        public T Message
        {
            get
            {
                return _message;
            }
        }

        /// <summary>
        /// Stored message
        /// </summary>
        protected T _message;
    }

    /// <summary>
    /// Processes messages which are added into one single queue
    /// The method is being called on different thread but is waiting
    /// for every message to be accepted by UI threads (so that it does not get stuck)
    /// </summary>
    /// <typeparam name="T">Message to be sent through message pump</typeparam>
    public class MessagePump<T>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MessagePump()
        {
            // Bind thread event with method
            _workThread.Process += new EventHandler(_workThread_Process);
        }

        /// <summary>
        /// Starts message pump
        /// </summary>
        public void Start()
        {
            _workThread.Start();
        }

        /// <summary>
        /// Stops message pump
        /// </summary>
        public void Stop()
        {
            _workThread.Stop(false);
        }

        /// <summary>
        /// Enques message
        /// </summary>
        /// <param name="message">Message which has to be enqueued</param>
        public void EnqueueMessage(T message)
        {
            // Enqueue message for processing
            lock (_messageQueueLock)
            {
                // The queue is accessed only under _messageQueueLock, because messages are added
                // and removed on different threads.
                _messageQueue.Enqueue(message);
            }

            // Process message
            _workThread.Work();
        }

        /// <summary>
        /// Raises when new message is received by store queue
        /// </summary>
        public event EventHandler<MessagePumpEventArgs<T>> MessageReceived;

        /// <summary>
        /// Raises new message received event
        /// </summary>
        /// <param name="message">Message which has to be sent</param>
        private void RaiseMessageReceived(T message)
        {
            if (MessageReceived != null)
            {
                // Messages are delivered in the order they were enqueued, one handler call each.
                MessageReceived(this, new MessagePumpEventArgs<T>(message));
            }
        }

        /// <summary>
        /// Process message - called on worker thread
        /// </summary>
        /// <param name="sender">Object which sent message</param>
        /// <param name="e">Message process event arguments</param>
        private void _workThread_Process(object sender, EventArgs e)
        {
            // Run until we don't have anything in queue anymore
            for (; ; )
            {
                // Dequeue message
                T message = default(T);
                // The lock is held only while dequeuing. Handlers run outside it, so other threads
                // can keep enqueuing during delivery.
                lock (_messageQueueLock)
                {
                    if (_messageQueue.Count == 0)
                    {
                        // The loop ends only on an empty queue, so messages added during delivery
                        // are handled in the same pass.
                        break;
                    }
                    else
                    {
                        message = _messageQueue.Dequeue();
                    }
                }

                // Process message
                RaiseMessageReceived(message);
            }
        }

        /// <summary>
        /// Work thread which passes UI notifications
        /// </summary>
        private WorkThread _workThread = new WorkThread();

        /// <summary>
        /// Message queue lock
        /// </summary>
        private object _messageQueueLock = new object();

        /// <summary>
        /// Message queue
        /// </summary>
        private Queue<T> _messageQueue = new Queue<T>();
    }
}
