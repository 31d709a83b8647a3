/*
 * Contracts for the settings push: the service calls SetSettings one-way with a serialized
 * container, and ISettingsClient exposes the result as SettingsUpdate carrying the deserialized
 * SettingsContainer.
 */
using System;
using System.ServiceModel;
using TORBEVIA.Core;
using D3Services.Base;

namespace TORBEVIA.Settings.Base.Interfaces
{
    public class SettingsUpdateEventArgs : EventArgs
    {
        public SettingsContainer Container { get; set; }
    }

    [ServiceContract(Namespace = "http://solrovan.ru")]
    public interface ISettingsCallback
    {
        [OperationContract(IsOneWay = true)]
        void SetSettings(string settings_container);
    }

    public interface ISettingsClient : D3Services.Base.Interfaces.IServiceClient
    {
        event EventHandler<SettingsUpdateEventArgs> SettingsUpdate;
    }
}
