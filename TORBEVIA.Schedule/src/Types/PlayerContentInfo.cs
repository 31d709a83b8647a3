/*
 * Event argument types that carry a connection flag or a player status to event handlers.
 */
namespace TORBEVIA.Schedule.Types
{
    using System;

    public class ConnectedEventArgs : EventArgs
    {
        public bool Value { get; set; }

        public ConnectedEventArgs(bool value)
        {
            this.Value = value;
        }
    }

    public class StatusChangedEventArgs : EventArgs
    {
        public PlayerStatus Status { get; set; }

        public StatusChangedEventArgs(PlayerStatus status)
        {
            this.Status = status;
        }
    }
}
