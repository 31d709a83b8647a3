/*
 * Declares the player's remote surface. It has a status query contract and a one-way command
 * contract, plus a callback contract that adds status changes to the schedule callbacks. Local
 * interfaces cover player items, status flags and change notifications. Commands return nothing,
 * so a caller learns their effect from PlayerStatusChanged or a later GetStatus rather than from a
 * reply.
 */
using System.ServiceModel;
using System.Collections.Generic;
using System.Runtime.Serialization;

using TORBEVIA.Media;

namespace TORBEVIA.Schedule.Types
{
	/// <summary>
	/// No Namespace is given here, so this contract uses the WCF default namespace, unlike the
	/// callback and command contracts.
	/// </summary>
	[ServiceContract]
	public interface IPlayerData
	{
		[OperationContract]
		PlayerStatus GetStatus();

		[OperationContract]
		IMediaScheduleInfo GetSchedule();

		/// <summary>
		/// Without OperationContract this method is not part of the service contract, so remote
		/// clients cannot call it; only in-process callers see it.
		/// </summary>
		IMediaScheduleIntervalInfo GetScheduleInterval();
	}

	[ServiceContract(Namespace = "http://solrovan.ru")]
	public interface IPlayerCallback : IWcfScheduleCallback
	{
		[OperationContract(IsOneWay = true)]
		void PlayerStatusChanged(PlayerStatus status);
	}

	[ServiceContract(Namespace = "http://solrovan.ru")]
	public interface IPlayerCmd
	{
		[OperationContract(IsOneWay = true)]
		void Play();

		[OperationContract(IsOneWay = true)]
		void PlayItem(string id);

		[OperationContract(IsOneWay = true)]
		void SetNext(string id);

		[OperationContract(IsOneWay = true)]
		void Stop();

		[OperationContract(IsOneWay = true)]
		void Pause();

		[OperationContract(IsOneWay = true)]
		void SetMode(PlayerMode mode);

		[OperationContract(IsOneWay = true)]
		void SetAutoTime(bool on);

		[OperationContract(IsOneWay = true)]
		void SetAutoNext(bool on);

		[OperationContract(IsOneWay = true)]
		void SetAutoLoad(bool on);

		[OperationContract(IsOneWay = true)]
		void SetLockRemote(bool on);

		[OperationContract(IsOneWay = true)]
		void SetCommNonstop(bool on);

		[OperationContract(IsOneWay = true)]
		void SetStopAfter(string id, bool value);
	}

	public interface IPlayerInfo
	{
		IEnumerable<PlayerItemInfo> PlayerItems { get; }
		void AddItem(PlayerItemInfo itemInfo);
	}

	public interface IPlayerItemInfo
	{
		// scheduleItem.Block.ID
		string BlockId { get; }
		// scheduleItem.InBlockID
		uint ScheduleItemId { get; }
		// playerItem.PlaybackPos
		MediaTime PlaybackPos { get; }
		// playerItem.Playing
		bool Playing { get; }
		// Статус элемента
		EPlayerItemStatus ItemStatus { get; }
		// Время старта блока
		System.DateTime BlockStartTime { get; }
	}

	public interface IPlayerStatus
	{
		/// <summary>
		/// Each switch appears twice, as the flag itself and an Is...Enabled companion, for
		/// AutoTime, AutoNext, AutoLoad, LockRemote and CommNonstop.
		/// </summary>
		PlayerMode Mode { get; set; }
		bool Playing { get; set; }
		bool Paused { get; set; }
		bool AutoTime { get; set; }
		bool IsAutoTimeEnabled { get; set; }
		bool AutoNext { get; set; }
		bool IsAutoNextEnabled { get; set; }
		bool AutoLoad { get; set; }
		bool IsAutoLoadEnabled { get; set; }
		bool LockRemote { get; set; }
		bool IsLockRemoteEnabled { get; set; }
		bool CommNonstop { get; set; }
		bool IsCommNonstopEnabled { get; set; }
	}

	// Уведомления об изменениях расписания
	// Прокси регистрирует в контейнере объект который наследует этот интерфейс и реализует методы
	public interface IPlayerScheduleChangedNotify
	{
		event System.EventHandler<ScheduleChangedEventArgs> ScheduleIntervalChangedEvent;
		event System.EventHandler<RuntimeCalculatable> CalculatableItemsChangedEvent;
		event System.EventHandler<MediaScheduleState> MediaScheduleStateEvent;
	}

	// Уведомление об изменении состояния плеера
	// Прокси регистрирует в контейнере объект который наследует этот интерфейс и реализует методы
	public interface IPlayerStatusNotify
	{
		event System.EventHandler StatusChanged;
	}

	// Состояние плеера
	[DataContractAttribute]
  public enum PlayerMode
  {
		/// <summary>
		/// With DataContract on the enum, only members marked EnumMember are serializable, so a new
		/// mode needs the attribute too. Values are implicit: Manual is 0, Live is 1 and Auto is 2.
		/// </summary>
		[System.Runtime.Serialization.EnumMember]
		Manual,

    [System.Runtime.Serialization.EnumMember]
    Live,

    [System.Runtime.Serialization.EnumMember]
    Auto
	}
}
