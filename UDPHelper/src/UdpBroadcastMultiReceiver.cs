/*
 * Fans one set of calls out to several UdpBroadcastReceiver instances, one per endpoint given to
 * the constructor, so a caller can start, stop and subscribe to many listening addresses as one.
 * The endpoint sequence is read once at construction; Start, Stop and both subscription methods
 * then walk the same list in order.
 */
using System.Collections.Generic;
using System.Net;
using TORBEVIA.Core;

namespace UDPHelper
{
    public class UdpBroadcastMultiReceiver
    {
        private List<UdpBroadcastReceiver> Receivers = new List<UdpBroadcastReceiver>();

        public UdpBroadcastMultiReceiver(IDebugLog dbg_log, IEnumerable<IPEndPoint> end_points)
        {
            foreach (IPEndPoint end_point in end_points)
            {
                Receivers.Add(new UdpBroadcastReceiver(dbg_log, end_point));
            }
        }

        public void Start()
        {
            foreach (var receiver in Receivers)
            {
                receiver.Start();
            }
        }

        public void Stop()
        {
            foreach (var receiver in Receivers)
            {
                receiver.Stop();
            }
        }

        /// <summary>
        /// The same delegate is added to every receiver, so it runs on each receiver's own thread
        /// and must tell the sources apart by its arguments.
        /// </summary>
        public void Subscribe(DelDataReceived del)
        {
            foreach (var receiver in Receivers)
            {
                receiver.DataReceived += del;
            }
        }

        public void UnSubscribe(DelDataReceived del)
        {
            foreach (var receiver in Receivers)
            {
                receiver.DataReceived -= del;
            }
        }
    }
}
