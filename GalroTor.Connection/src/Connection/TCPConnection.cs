using System;
using Solrovan.Events;
using Solrovan.Sys;

namespace GalroTor.Connection
{
    /// <summary>
    /// Delegate for responces of the sending messages to servers.
    /// </summary>
    /// <param name="resultItems"></param>
    public delegate void GetContainerHandler(string[] resultItems);

    /// <summary>
    /// Contract for a byte-level TCP client with host and port set before Connect.
    /// </summary>
    public interface ITCPConnection
    {
        bool Connect();
        void Disconnect();
        bool SendEvent(byte[] to);

        System.Net.Sockets.Socket Client { get; }

        string Host { get; set; }
        int Port { get; set; }
        bool IsConnected { get; }
    }
}
