using System.ComponentModel;
using Solrovan.Events;
using Solrovan;
using MatrixTypes;

namespace MatrixTypes
{
    /// <summary>
    /// The numbers are stored as integers in the configuration "Type" value, so they must not be
    /// renumbered. The matrix configurator (003) stores the description ("in"/"out") as a device
    /// pin's type and in its id.
    /// </summary>
    public enum InputType
    {
        [Description("in")]
        Input = 0,
        [Description("out")]
        Output = 1,
        Undefined = 2
    }

    #region Application Interfaces Definitions

    public interface ICustomItem
    {
        string Id { get; set; }
        string UserName { get; set; }
    }

    #endregion

    #region Solrovan Multi Load Event Interface Definitions

    /// <summary>
    /// Fills an object from a configuration container; MatrixPin.Load implements it.
    /// </summary>
    public interface IDefaultItemLoadEvent
    {
        void Load(IValueContainer container);
    }

    #endregion

    #region Solrovan Load Event Interface Definitions

    public interface IDefaultItemLoadEvent2
    {
        void Load(IEvent evt);
    }

    #endregion

    #region Solrovan Multi Save Event Interface Definitions

    public interface IDefaultItemSaveEvent
    {
        void Save(IValueContainer container);
    }

    #endregion

    #region Solrovan Save Event Interface Definitions

    public interface IDefaultItemSaveEvent2
    {
        IValueContainer Save(IValueContainer container);
    }

    #endregion

    #region Solrovan Multi Delete Event Interface Definitions

    public interface IDefaultItemRemoveEvent
    {
        void Remove(IEvent evt);
    }

    #endregion

    #region Solrovan Delete Event Interface Definitions

    public interface IDefaultItemRemoveEvent2
    {
        void Remove(IValueContainer container);
    }

    #endregion

    #region Solrovan Item Event Interface Definitions

    /// <summary>
    /// An item that is loaded from, removed through and saved into events (IDefaultItemLoadEvent,
    /// IDefaultItemRemoveEvent, IDefaultItemSaveEvent).
    /// </summary>
    public interface IDefaultItemEvent : IDefaultItemLoadEvent, IDefaultItemRemoveEvent, IDefaultItemSaveEvent
    {
    }

    /// <summary>
    /// An item that is loaded from a container, removed from one and saved as a new node of one
    /// (IDefaultItemLoadEvent, IDefaultItemRemoveEvent2, IDefaultItemSaveEvent2).
    /// </summary>
    public interface IDefaultItemEvent2 : IDefaultItemLoadEvent, IDefaultItemRemoveEvent2, IDefaultItemSaveEvent2
    {
    }

    #endregion

}
