/*
 * Declares the contract for a TCP client that reports its activity through events rather than
 * return values. Status changes, incoming data and disposal each raise a delegate that passes the
 * client itself as sender.
 */
using System;

using System.Net.Sockets;

namespace EventSystem
{
    public delegate void ClientDispose(IEventDrivenTcp sender);

    /// <summary>
    /// Apart from the connecting states, these values tell disconnects apart by who ended them, and
    /// failures by the operation that timed out.
    /// </summary>
    public enum ConnectionStatus
    {
        NeverConnected,
        Connecting,
        Connected,
        AutoReconnecting,
        Disconnected,
        DisconnectedByUser,
        DisconnectedByHost,
        ConnectFailTimeout,
        ReceiveFailTimeout,
        SendFailTimeout,
        SendFailNotConnected,
        Error,
    }

    public delegate void ConnectionStatusChanged(IEventDrivenTcp sender, ConnectionStatus status);

    public delegate void DataReceived(IEventDrivenTcp sender, byte[] data, int bytes_count);

    public interface IEventDrivenTcp : IDisposable
    {
        object SyncLock { get; }
        TcpClient Client { get; }
        void Send(byte[] prepare_event_to_post);
        void Connect();
        void Disconnect();
        void ConnectServer();

        event ConnectionStatusChanged ConnectionStatusChanged;
        event DataReceived DataReceived;
        event ClientDispose ClientDisposed;
    }
}
