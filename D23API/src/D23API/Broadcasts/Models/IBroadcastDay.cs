/*
 * Contract for a dated broadcast day that exposes collections of its broadcast positions and its
 * blocks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using D23API.Base;

namespace D23API.Broadcasts.Models
{
    public interface IBroadcastDay : IBaseModel, INotifyPropertyChanged
    {
        DateTime Date { get; }

        ICollection<IBroadcastPosition> Positions { get; }
        ICollection<IBlock> Blocks { get; }
    }
}
