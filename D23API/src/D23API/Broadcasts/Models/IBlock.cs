/*
 * Read-only block contract that adds a name, an integer type, a start time and a duration to
 * IBaseModel.
 */
using System;
using System.ComponentModel;

using D23API.Base;

namespace D23API.Broadcasts.Models
{
    public interface IBlock : IBaseModel, INotifyPropertyChanged
    {
        string Name { get; }
        int Type { get; }
        TimeSpan TimeStart { get; }
        TimeSpan Duration { get; }
    }
}
