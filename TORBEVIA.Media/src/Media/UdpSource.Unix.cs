/*
 * Receives UDP datagrams on one endpoint, or on a main and a reserve endpoint. WaitAndGetNextEvent
 * polls all sockets with Socket.Select and reports the outcome as an EventCode: a datagram
 * arriving, a Stopwatch deadline passing, a close request or an exception. Close sets a volatile
 * flag from another thread; the receiving loop sees it on its next pass and closes the sockets,
 * while Close sleeps until every socket reports closed. CheckCompleteClose closes them directly on
 * the calling thread.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using TORBEVIA;
using TORBEVIA.Media;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    class UdpSource
    {
        IDebugLogStream _debugStream;
        DebugLogOption _debugLogUdpEventsOption;
        
        public enum EventCode { DatagramIn = 1, Timeout = 2, Invalid = 3, Fatal = 4, Closed = 5 }

        /// <summary>
        /// Создаем ресивера на конкретный порт на данном интерфейсе.
        /// </summary>
        public UdpSource(IDebugLogStream dbgs, IPEndPoint ipep, IPEndPoint ipepReserve = null)
        {
            _debugStream = dbgs;
            _debugLogUdpEventsOption = dbgs.Parent.GetOption("IntercomUdpEvents");
            _closeSocketFlag = false;

            int ar_length = (ipepReserve != null) ? 2 : 1;
            _receiveSockets = new UDPHelper.UdpReceiveSocket[ar_length];
            _receiveSockets[0] = new UDPHelper.UdpReceiveSocket(ipep, _debugStream);
            if (ipepReserve != null)
            {
                _receiveSockets[1] = new UDPHelper.UdpReceiveSocket(ipepReserve, _debugStream);
            }
        }
        
        /// <summary>
        /// True while at least one socket is still open.
        /// </summary>
        bool CheckAvailableConnection()
        {
            for (int i = 0; i < _receiveSockets.Length; i++)
                if (!_receiveSockets[i].IsClosed)
                    return true;

            return false;
        }

        /// <summary>
        /// Wait and GetNextEvent
        /// </summary>
        public EventCode WaitAndGetNextEvent(long tmout_threshold, out int length, byte[] incomingDatagramBytes)
        {
            // length stays 0 for every result except DatagramIn.
            length = 0;
            EventCode ec = EventCode.Closed;

            if (!CheckAvailableConnection())
                return ec;
            
            try
            {
                while (!DoCheckSocketClose())
                {
                    // Select removes sockets that are not readable from the list, so it is
                    // refilled on every pass.
                    _receiveSocketsForSelect.Clear();
                    for (int i = 0; i < _receiveSockets.Length; i++)
                    {
                        _receiveSocketsForSelect.Add(_receiveSockets[i].Client);
                    }
                    // Waits at most 1000 microseconds, so the close flag and the deadline are
                    // checked about every millisecond.
                    Socket.Select(_receiveSocketsForSelect, null, null, 1000);
                    if (_receiveSocketsForSelect.Count > 0)
                    {
                        // Only the first readable socket is read; another ready socket is read on
                        // a later call.
                        length = ((Socket)_receiveSocketsForSelect[0]).Receive(incomingDatagramBytes);
                        ec = EventCode.DatagramIn;
                        break;
                    }   // else get another packet
                    // The deadline is in Stopwatch ticks; 0 means wait without limit.
                    if (tmout_threshold != 0 && tmout_threshold <= Stopwatch.GetTimestamp())  // get out very quickly if connection lost...
                    {
                        ec = EventCode.Timeout;
                        break;
                    }
                }

            }
            catch (Exception exc)
            {
                SocketException sock_error = exc as SocketException;
                // Interrupted or aborted socket calls report Closed without logging; any other
                // exception is logged and reported as Fatal.
                bool wsa_interrupted_10004_or_wsaOperation_aborted_995 =
                    sock_error != null
                      && ((sock_error.SocketErrorCode == SocketError.Interrupted)
                        || (sock_error.SocketErrorCode == SocketError.OperationAborted));

                ec = EventCode.Closed;
                if (!wsa_interrupted_10004_or_wsaOperation_aborted_995)
                {
                    ec = EventCode.Fatal;
                    _debugStream.WriteException(exc, null, "WaitAndGetNextEvent");
                }
            }

            return ec;
        }


        /// <summary>
        /// Close
        /// </summary>
        public void Close()
        {
            // Sockets are closed by DoCheckSocketClose on the thread inside WaitAndGetNextEvent;
            // Close checks every millisecond until none is open.
            if (CheckAvailableConnection())
                _closeSocketFlag = true;

            while (CheckAvailableConnection())
                Thread.Sleep(1);
        }

        /// <summary>
        /// DoCheckSocketClose
        /// </summary>
        bool DoCheckSocketClose()
        {
            if (!_closeSocketFlag)
                return false;

            // Closes every socket once the flag is set; returning true ends the receive loop.
            for (int i = 0; i < _receiveSockets.Length; i++)
            {
                _receiveSockets[i].Close();
            }
            return true;
        }

        /// <summary>
        /// volatile so that the receiving thread sees a flag set by Close on another thread.
        /// </summary>
        volatile bool _closeSocketFlag;
        private UDPHelper.UdpReceiveSocket[] _receiveSockets;
        private ArrayList _receiveSocketsForSelect = new ArrayList();

        public void CheckCompleteClose() 
        {
            _closeSocketFlag = true;
            DoCheckSocketClose();
        }
    }
}
