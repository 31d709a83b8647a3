/*
 * Declares data-access contracts: a provider returns disposable services by type and raises
 * ProvidersUpdate, each service reports its connection state and database type, and an edit logger
 * receives old and current objects with operation details.
 */
namespace Contracts
{
    using System;

    public interface IMdbProvider
    {
        /// <summary>
        /// The constraint limits lookups to IMdbService types, so every service obtained here is
        /// IDisposable.
        /// </summary>
        T GetDbService<T>() where T : IMdbService;
        event EventHandler ProvidersUpdate;
    }

    public interface IMdbService : IDisposable
    {
        bool IsConnected { get; }
        Type MyDbType { get; }
        string EntityConnectionString { get; set; }
    }

    public interface IEditOperationInfo
    {
        string Title { get; }
        string Reason { get; }
        string Comment { get; }
        string ComputerName { get; }
        string WindowsUserName { get; }
        string SolrovanUserName { get; }
        DateTime EventTime { get; }
    }

    public interface IEditLogger : IDisposable
    {
        void WriteLog(object oldObject, object currentObject, IEditOperationInfo info, string fileName);
    }
}
