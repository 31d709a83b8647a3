/*
 * Exposes the connection state, a blocking variant of that check, and connect and disconnect
 * notifications.
 */
using System;

namespace D3Services.Base.Interfaces
{
    public interface IServiceClient
    {
        bool IsConnected { get; }

        bool IsConnectedLock { get; }

        event EventHandler Connected;

        event EventHandler Disconnected;
    }
}
