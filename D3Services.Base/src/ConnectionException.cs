/*
 * Exception for connection failures that records whether a connection existed; the parameterless
 * form reports a database connection that is not set, with IsConnected false.
 */
using System;

namespace D3Services.Base
{
    [Serializable]
    public class ConnectionException : Exception
    {
        public bool IsConnected = false;

        public ConnectionException(string message, bool isConnected) : base(message)
        {
            IsConnected = isConnected;
        }

        public ConnectionException(string message) : this(message, false)
        {
        }

        public ConnectionException() : this("Connection with Database is not set")
        {
        }
    }
}
