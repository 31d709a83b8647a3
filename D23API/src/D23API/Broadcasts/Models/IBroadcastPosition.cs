/*
 * Contract that places a broadcast at a start time for a duration; all three properties are
 * settable.
 */
using D23API.Base;
using System;
using System.ComponentModel;

namespace D23API.Broadcasts.Models
{
    public interface IBroadcastPosition : IBaseModel, INotifyPropertyChanged
    {
        IBroadcast Broadcast { get; set; }

        TimeSpan TimeStart { get; set; }

        TimeSpan Duration { get; set; }
    }
}
