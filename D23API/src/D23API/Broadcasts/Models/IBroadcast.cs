/*
 * Broadcast contract that adds a settable name and an optional integer color to IBaseModel.
 */
using System.ComponentModel;
using D23API.Base;

namespace D23API.Broadcasts.Models
{
    public interface IBroadcast : IBaseModel, INotifyPropertyChanged
    {
        string Name { get; set; }
        int? Color { get; set; }
    }
}
