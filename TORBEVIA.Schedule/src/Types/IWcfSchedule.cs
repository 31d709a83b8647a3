/*
 * Defines the WCF contracts for browsing schedules over a duplex session. A client opens, moves
 * and checks schedule intervals, fetches media blocks and commits edit operations. Most of these
 * calls take an interval id rather than a schedule id. The server pushes interval changes, air
 * times, calculated items, operation and interval states and list changes back through the one-way
 * callback contract.
 */
using System.Collections.Generic;
using System.ServiceModel;

using TORBEVIA.Service;
using TORBEVIA.Schedule.TypesFactory;


namespace TORBEVIA.Schedule.Types
{
  /// <summary>
  /// CallbackContract makes this contract duplex, so the service can call IWcfScheduleCallback on
  /// the client. SessionMode.Required demands a binding that supports sessions.
  /// </summary>
  [ServiceContract(Namespace = "http://solrovan.ru", CallbackContract = typeof(IWcfScheduleCallback),
    SessionMode = SessionMode.Required)]
  public interface IWcfScheduleBrowserBase : IWcfSchedule
  {
    [OperationContract]
    MediaScheduleIntervalInfo OpenScheduleInterval(string scheduleId, System.DateTime from, System.DateTime to);

    [OperationContract]
    IEnumerable<MediaScheduleInfo> GetSchedulesInfo();

    [OperationContract]
    // Сменить участок загруженного расписания
    MediaScheduleIntervalInfo ChangeInterval(string intervalId, System.DateTime from, System.DateTime to);

    [OperationContract]
    bool CheckInterval(string intervalId);

    [OperationContract]
    void SetMediaScheduleItemAirTime(string scheduleId, MediaScheduleItemAirTime airTimeItem);
  }

  /// <summary>
  /// The base contract sets no callback or session mode of its own; those come from
  /// IWcfScheduleBrowserBase when used through it.
  /// </summary>
  [ServiceContract(Namespace = "http://solrovan.ru")]
  public interface IWcfSchedule
  {
    /// <summary>
    /// The custom serializer attribute is given true and 2000000 on the operations that carry
    /// blocks, edit operations and schedule diffs; the two state callbacks use 65536 instead.
    /// </summary>
    [OperationContract]
    [CustomDataContractSerializer(true, 2000000)]
    MediaBlock GetMediaBlock(string intervalId, MediaBlockInfo info);

    [OperationContract]
    // Закрыть участок расписания
    void CloseScheduleInterval(string scheduleIntervalId);

    [OperationContract] 
    [CustomDataContractSerializer(true, 2000000)] 
    void CommitOperation(string intervalId, IEditOperationWcf operation);
  }

  [ServiceContract(Namespace = "http://solrovan.ru")]
  public interface IWcfScheduleCallback
  {
    /// <summary>
    /// Every callback is one-way: the service sends it without waiting for the client, so a failure
    /// in the client's handler is not reported back to the sender.
    /// </summary>
    [OperationContract(IsOneWay = true)]
    [CustomDataContractSerializer(true, 2000000)]
    void SendScheduleIntervalChanged(string scheduleIntervalId, IMediaScheduleDif dif);

    [OperationContract(IsOneWay = true)]
    [CustomDataContractSerializer(true, 2000000)]
    void SendScheduleAirTimeChanged(string scheduleIntervalId, MediaScheduleAirTimeDif dif);

    [OperationContract(IsOneWay = true)]
    [CustomDataContractSerializer(true, 2000000)]
    void SendScheduleRuntimeCalculatableChanged(string scheduleIntervalId, RuntimeCalculatable dif);

    [OperationContract(IsOneWay = true)]
    [CustomDataContractSerializer(true, 2000000)]
    void SendCalculatedItems(string scheduleIntervalId, RuntimeCalculatable dif);

    [OperationContract(IsOneWay = true)]
    [CustomDataContractSerializer(true, 65536)] 
    void SendEditOperationState(EditOperationState state);

    [OperationContract(IsOneWay = true)]
    [CustomDataContractSerializer(true, 65536)] 
    void SendScheduleIntervalState(string scheduleIntervalId, MediaScheduleState state);

    [OperationContract(IsOneWay = true)]
    void SendScheduleListChanged();
  }
}
