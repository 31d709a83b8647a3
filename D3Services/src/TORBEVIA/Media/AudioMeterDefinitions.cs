/*
 * Declares WCF contracts for audio meters: a session-required service that lists meters and
 * accepts one-way subscribe and unsubscribe calls by ID, and a callback contract through which the
 * service pushes meter list changes and meter values back to the client.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ServiceModel;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.Media
{
    [ServiceContract(Namespace = "http://solrovan.ru")]
    public interface IAudioMeterCallback
    {
        /// <summary>
        /// Known types let the serializer carry the concrete provider classes behind the
        /// interface-typed info parameter.
        /// </summary>
        [ServiceKnownType(typeof(TORBEVIA.AudioMeterManager.LocalMeterProvider))]
        [ServiceKnownType(typeof(TORBEVIA.AudioMeterManager.RemoteMeterProvider))]
        [OperationContract (IsOneWay = true)]
        void ListChanged (IAudioMeterInfo Info, bool removed);
        [ServiceKnownType(typeof(AudioMeterValue))]
        [OperationContract(IsOneWay = true)]
        void MeterValue (string meter_id, IAudioMeterValue value);
    }

    [ServiceContract(Namespace = "http://solrovan.ru",
    CallbackContract = typeof(IAudioMeterCallback),
    SessionMode = SessionMode.Required)]
    public interface IAudioMeterService : D3Services.Base.Interfaces.IServiceBase
    {
        [ServiceKnownType(typeof(TORBEVIA.AudioMeterManager.LocalMeterProvider))]
        [ServiceKnownType(typeof(TORBEVIA.AudioMeterManager.RemoteMeterProvider))]
        [OperationContract(IsOneWay = false)]
        IEnumerable<IAudioMeterInfo> GetMeters();
        /// <summary>
        /// One-way, so the caller gets no reply or fault back from subscribing.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void SubscribeMeter(string ID);
        [OperationContract(IsOneWay = true)]
        void UnsubscribeMeter(string ID);
    }
}
