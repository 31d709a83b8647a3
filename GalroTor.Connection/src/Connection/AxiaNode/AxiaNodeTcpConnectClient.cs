/*
 * Speaks a CRLF line protocol over the event-bus client it extends. Commands go out as bare words
 * through Send, and each incoming chunk is decoded as ASCII, split into lines and routed. A chunk
 * starting with BEGIN opens a block, gathered in container until a chunk whose last line starts
 * with END, and the whole block then goes to ReceiveContainer. A chunk starting with DST goes to
 * ReceiveContainer at once, and other lines go to ReceiveLines. The base wait event is held from
 * BEGIN to END, so Send waits, up to 5 seconds, while a block is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using D3API;
using D3API.Common;

using GalroTor.Connection;
using Solrovan;
using Solrovan.Events;

namespace GalroTor.Connection.AxiaNode
{
    public class AxiaNodeTcpConnectClient : GalroTor.Connection.Plugins.TcpConnectClient
    {
        List<string> container = new List<string>();


        public event GetContainerHandler ReceiveContainer;
        public event GetContainerHandler ReceiveLines;
        public event GetContainerHandler ToLog;
        
        public AxiaNodeTcpConnectClient(string uniqueID, string LogEventID, string address) : base(uniqueID, LogEventID, address) { }

        /// <summary>
        /// Each command is sent as its UTF-8 bytes with no line ending; false comes from Send, for
        /// instance when an open block keeps the wait event for 5 seconds.
        /// </summary>
        public bool CmdLogin()
        {
             return Send(Encoding.UTF8.GetBytes("LOGIN"));
        }

        public bool CmdDST()
        {
            return Send(Encoding.UTF8.GetBytes("DST"));
        }

        public bool CmdSRC()
        {
            return Send(Encoding.UTF8.GetBytes("SRC"));
        }

        public bool CmdMTR()
        {
            return Send(Encoding.UTF8.GetBytes("MTR"));
        }

        public bool CmdMTRICH()
        {
            return Send(Encoding.UTF8.GetBytes("MTR ICH"));
        }

        public bool CmdMTROCH()
        {
            return Send(Encoding.UTF8.GetBytes("MTR OCH"));
        }

        protected override void OnReceive(byte[] receive)
        {
            var txt = Encoding.ASCII.GetString(receive);
            var arr = txt.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            if (ToLog != null)
                ToLog(arr);

            // Example: chunks BEGIN CRLF A CRLF, then B CRLF END CRLF, leave container as BEGIN,
            // A, B, END, and ReceiveContainer is raised once, after the second chunk.
            if (begining)
            {
                bool beend = arr.Last().StartsWith("END");
                if (beend)
                    begining = false;

                string[] end;
                lock (container)
                {
                    container.AddRange(arr);

                    if (!begining)
                        end = container.ToArray();
                    else
                        end = null;
                }
                if (!begining)
                { 
                    // Set before listeners run, so a handler can call Send without waiting.
                    _WaitEvent.Set();
                    OnReceiveContainer(end);
                }

                return;
            }
            
            if (txt.StartsWith("BEGIN"))
            {
                // Taking the auto-reset event holds off Send for the whole block; if it isn't free
                // within 5 seconds, it is set again, the container is cleared and this chunk is
                // dropped with no block opened.
                if (!_WaitEvent.WaitOne(5000)) 
                {
                    _WaitEvent.Set();
                    container.Clear();
                    return;
                }

                begining = true;
                lock (container)
                {
                    container.Clear();
                    container.AddRange(arr);
                }

                // A block that starts and ends in one chunk is delivered straight from that
                // chunk's lines, and the wait event is freed.
                if (arr.Last().StartsWith("END"))
                {
                    begining = false;
                    _WaitEvent.Set();
                    OnReceiveContainer(arr);
                }

                return;
            }


            if (arr.Length > 0 && arr[0].StartsWith("DST"))
            {
                OnReceiveContainer(arr);
                return;
            }

            OnReceiveLines(arr);
        }

        private volatile bool begining = false;

        protected virtual void OnReceiveLines(string[] items)
        {
            if (ReceiveLines != null)
                ReceiveLines(items);
        }

        protected virtual void OnReceiveContainer(string[] items)
        {
            if (ReceiveContainer != null)
                ReceiveContainer(items);
        }


        protected override void OnConnectedState(bool state)
        {
            base.OnConnectedState(state);
        }

        protected override void OnError(string message)
        {
            base.OnError(message);
        }
    }

}
