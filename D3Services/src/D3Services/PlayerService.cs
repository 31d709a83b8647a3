using System;
using System.ServiceModel;
using System.Runtime.Serialization;
using EventSystem;
using D3Services.Base.Interfaces;
using D3Services.Base;

using TORBEVIA.Schedule.Types;
using TORBEVIA.Core;
using D3Services.Services;

namespace D3Services
{
	/// <summary>
	/// Класс сервиса Плеера
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
	public class PlayerService : ServiceBase<IPlayerCallback>, IPlayerService
	{
		/// <summary>
		/// Ключ сервиса
		/// </summary>
		public const string Key = "PlayerService";
		
		/// <summary>
		/// Ссылка на коннтроллер плеера
		/// </summary>
		private IPlayer player;
		/// <summary>
		/// Kept for the lifetime of the service; the Axia settings are read through it only in the
		/// constructor.
		/// </summary>
		private SettingsManager settingsManager = null;
		
		/// <summary>
		/// These keys locate the persisted Axia listener settings. AxiaSettingsPropKey must match
		/// AxiaListenerSettings.SettingsProp.
		/// </summary>
		private const string AxiaSettingsContainerKey = "AxiaSettings";
		private const string AxiaSettingsContainerDescription = "Axia settings";
		private const string AxiaSettingsPropKey = "AxiaSettingsProp";
		private AxiaListener axiaListener;
		
		/// <summary>
		/// Конструктор класса
		/// </summary>
		/// <param name="player">Ссылка на коннтроллер плеера</param>
		public PlayerService(IPlayer player, IDebugLog dbgLog, SettingsManager setManager):base(dbgLog)
		{
			// The listener must exist before Init runs, because Init starts it.
			settingsManager = setManager;
			var container = setManager.GetContainer(AxiaSettingsContainerKey, AxiaSettingsContainerDescription);
			var axiaSettings = container.GetValue<AxiaListenerSettings>(AxiaSettingsPropKey);
			
			// On first run there are no stored settings. The defaults are written back so that
			// they appear in the settings store and can be edited there.
			if (axiaSettings == null)
			{
				axiaSettings = AxiaListenerSettings.DefaultSettings;
				container.SetValue(AxiaSettingsPropKey, axiaSettings);
			}
			
			axiaListener = new AxiaListener(axiaSettings);
			axiaListener.OnBitStateChange += OnAxiaListenerBitStateChange;
			
			Init(player);
		}
		
		 /// <summary>
		 /// The events are subscribed before the listener starts, so status changes caused by GPO
		 /// input are also reported to clients.
		 /// </summary>
		 private void Init(IPlayer player)
		 {
		 	this.player = player;
		 	Player.StatusChanged += OnStatusChanged;
		 	Player.ScheduleIntervalChangedEvent += OnScheduleIntervalChanged;
		 	axiaListener.Start();
		 }
		 
		 /// <summary>
		 /// The handlers are detached and the listener is stopped before base disposal, so no
		 /// callbacks reach channels that are being torn down.
		 /// </summary>
		 public override void Dispose()
		 {
		 	if (_isDisposed)
		 		return;
		 	
		 	Player.StatusChanged -= OnStatusChanged;
		 	Player.ScheduleIntervalChangedEvent -= OnScheduleIntervalChanged;
		 	axiaListener.OnBitStateChange -= OnAxiaListenerBitStateChange;
		 	axiaListener.Stop();
		 	axiaListener.Dispose();
		 	base.Dispose();
		 }
		 
		 /// <summary>
		 /// A LOW bit stops the player and a HIGH bit starts it. NONE is ignored.
		 /// </summary>
		 private void OnAxiaListenerBitStateChange(GPOBitState state)
		 {
		 	switch (state)
		 	{
		 		case GPOBitState.LOW:
		 			Stop();
		 			break;
		 		case GPOBitState.HIGH:
		 			Play();
		 			break;
		 	}
		 }
		 
		/// <summary>
		/// Метод обработки события из плеера
		/// </summary>
		/// <param name="sender">Генератор события</param>
		/// <param name="args">Параметры события</param>
		public void OnStatusChanged(object sender, EventArgs args)
		{
	    	// The status is read again at send time rather than taken from the event arguments.
	    	_channelManager.SendEventToChannels(
				    	        elem => elem.Callback.PlayerStatusChanged(Player.GetStatus()));
		}
		
		public void OnScheduleIntervalChanged(object sender, ScheduleChangedEventArgs args )
		{
			var interval = Player.GetScheduleInterval();
			// When no interval is current, clients receive an empty id instead of null.
			string intervalId = interval != null ? interval.Id : "";
			_channelManager.SendEventToChannels(
					        elem => elem.Callback.SendScheduleIntervalChanged(intervalId, args.Dif));
		}
		
		#region IPlayerCmd implementation
		/// <summary>
		/// Проигрывание
		/// </summary>
		public void Play()
		{
			Player.Play();
		}
		
		/// <summary>
		/// Проигрывание заданного материала
		/// </summary>
		/// <param name="id">Идентификатор материала</param>
		public void PlayItem(string id)
		{
			Player.PlayItem(id);
		}
		
		/// <summary>
		/// Установка материала, который следует за текущим
		/// </summary>
		/// <param name="id">Идентификатор материала</param>
		public void SetNext(string id)
		{
			Player.SetNext(id);
		}
		
		/// <summary>
		/// Останов
		/// </summary>
		public void Stop()
		{
			Player.Stop();
		}
		
		/// <summary>
		/// Пауза
		/// </summary>
		public void Pause()
		{
			Player.Pause();
		}
		
		/// <summary>
		/// Установка режима плеера
		/// </summary>
		/// <param name="mode">Код режима</param>
		public void SetMode(PlayerMode mode)
		{
			Player.SetMode(mode);
		}
		
		/// <summary>
		/// Установка/сброс режима плеера 
		/// Следить за точным соответствием расписанию
		/// </summary>
		/// <param name="on">Режим установлен?</param>
		public void SetAutoTime(bool on)
		{
			Player.SetAutoTime(on);
		}
		
		/// <summary>
		/// Установка/сброс режима плеера 
		/// Проигрывать следующий по расписанию материал
		/// </summary>
		/// <param name="on">Режим установлен?</param>
		public void SetAutoNext(bool on)
		{
			Player.SetAutoNext(on);
		}
		
		/// <summary>
		/// Установка/сброс режима плеера 
		/// Подготавливать следующий по расписанию материал
		/// </summary>
		/// <param name="on">Режим установлен?</param>
		public void SetAutoLoad(bool on)
		{
			Player.SetAutoLoad(on);
		}

		/// <summary>
		/// Установка/сброс режима плеера 
		/// Блокировать удалённое управление
		/// </summary>
		/// <param name="on">Режим установлен?</param>
		public void SetLockRemote(bool on)
		{
			Player.SetLockRemote(on);
		}
		
		/// <summary>
		/// Установка/сброс режима плеера 
		/// Быстрая отработка команд управления
		/// </summary>
		/// <param name="on">Режим установлен?</param>
		public void SetCommNonstop(bool on)
		{
			Player.SetCommNonstop(on);
		}
		
		/// <summary>
		/// Установка/сброс режима плеера 
		/// Остановка проигрывания после проигрывания заданного материала
		/// </summary>
		/// <param name="id">Идентификатор материала</param>
		/// <param name="value">Остановка установлена?</param>
		public void SetStopAfter(String id, bool value)
		{
			Player.SetStopAfter(id, value);
		}
		#endregion
			
		#region IPlayerData implementation
		/// <summary>
		/// Получение состояния плеера
		/// </summary>
		/// <returns>Код состояния</returns>
		public PlayerStatus GetStatus()
		{
			return Player.GetStatus();			
		}
		
		private IPlayer Player
		{
			get { return player; }	
		}
	    
	    /// <summary>
	    /// Получение Интервала 
	    /// </summary>
	    /// <returns></returns>
	    public IMediaScheduleIntervalInfo GetScheduleInterval()
	    {
	    	return Player.GetScheduleInterval();
	    }
	    
	    /// <summary>
	    /// Получение области расписания
	    /// </summary>
	    /// <returns></returns>
	    public IMediaScheduleInfo GetSchedule()
	    {
	    	return Player.GetSchedule();
	    }
	    #endregion
	}

	/// <summary>
	/// Serialized into the settings store, so renaming members breaks values that are already
	/// stored.
	/// </summary>
	[DataContract(Namespace = "http://broadcast.example")]
	public class AxiaListenerSettings
	{
		public AxiaListenerSettings()
		{
		}
		
		public const string SettingsProp = "AxiaSettingsProp";
		
		/// <summary>
		/// One shared instance. The PlayerService constructor stores this same object, so changing
		/// it also changes the defaults.
		/// </summary>
		private static AxiaListenerSettings defaultSettings;

		static AxiaListenerSettings()
		{
			defaultSettings = new AxiaListenerSettings()
			{
				Enabled = false,
				Host = "127.0.0.1",
				Port = 93,
				ListenGPO = 10,
				ListenPin = 5
			};
		}
		
		public static AxiaListenerSettings DefaultSettings { get { return defaultSettings; } }
		
		[DataMember]
		public bool Enabled { get; set; }
		
		[DataMember]
		public string Host { get; set; }
		
		[DataMember]
		public int Port { get; set; }
		
		[DataMember]
		public int ListenGPO { get; set; }
		
		[DataMember]
		public int ListenPin { get; set; }
	}

	public class AxiaListener:IDisposable
	{
		private GPOBitState listenBitState;
		private AxiaListenerSettings axiaSettings;
		private IEventDrivenTcp tcpClient;
		public event BitStateChange OnBitStateChange;
		
		/// <summary>
		/// Actually not event driven tcp client should be here, 
		/// but as implementing it requires much additional work, 
		/// we choose not so thin code solution in one thread.
		/// </summary>
		public AxiaListener(AxiaListenerSettings settings)
		{
		     	// The TCP client is created only when Enabled is true at construction. Start, Stop
		     	// and Dispose check Enabled again, so Enabled must not change after construction.
		     	axiaSettings = settings;
		     	if (!axiaSettings.Enabled) return;
		     	tcpClient = new ReconnectableTcpClient2(System.Net.IPAddress.Parse(axiaSettings.Host), axiaSettings.Port, true);
			tcpClient.ConnectionStatusChanged += TcpConnectionStatusChanged;
			tcpClient.DataReceived += TcpDataReceived;
		}
		
		/// <summary>
		/// Начать слушать уращдение
		/// </summary>
		public void Start()
		{
			if (!axiaSettings.Enabled) return;
			tcpClient.Connect();
		}
		
		/// <summary>
		/// Прекращение прослушки уращдения
		/// </summary>
		public void Stop()
		{
			if (!axiaSettings.Enabled) return;
			tcpClient.Disconnect();
		}
		
		private void Login()
		{
			byte[] loginBytes = System.Text.Encoding.UTF8.GetBytes("LOGIN\r\n");
			tcpClient.Send(loginBytes);
		}
		
		private void SendCommandAdd()
		{
			byte[] addCommandBytes = System.Text.Encoding.UTF8.GetBytes("ADD GPO\r\n");
			tcpClient.Send(addCommandBytes);
		}
		
		void TcpConnectionStatusChanged(IEventDrivenTcp sender_driven_tcp, ConnectionStatus status)
		{
			switch(status)
			{
					// Login and subscription are sent again after every connect, so a reconnect
					// restores the GPO feed.
					case ConnectionStatus.Connected:
						Login();
						SendCommandAdd();
						break;
			}
		}
		
		private void TcpDataReceived(IEventDrivenTcp sender,
		                             byte[] data,
		                             int bytes_count)
		{
			string string_message = System.Text.Encoding.UTF8.GetString(data);
			CheckResponse(string_message);
		}
		
		private GPOBitState GetBitState(char bit)
		{
			switch(bit)
			{
					case 'h':
						return GPOBitState.HIGH;
					case 'l':
						return GPOBitState.LOW;
					default:
						return GPOBitState.NONE;
			}
		}
		
		/// <summary>
		/// Worked example: ListenGPO 10 and ListenPin 5 on "GPO 10 hhhhH\r". The code takes the
		/// segment up to '\r' and uses its third token "hhhhH". Index 4 gives 'H', which maps to
		/// HIGH.
		/// </summary>
		private void CheckResponse(string response)
		{
			if (String.IsNullOrEmpty(response)) return;
			
			int indexStartGpoState = response.IndexOf(String.Format("GPO {0}",axiaSettings.ListenGPO));
			
			if (indexStartGpoState == -1) return;
			int indexEnd = response.IndexOf('\r', indexStartGpoState);
			if (indexEnd == -1) return;
			
			string gpoResult = response.Substring(indexStartGpoState, indexEnd - indexStartGpoState);
			var splittedResult = gpoResult.Split(' ');
			if (splittedResult.Length < 3) return;
			
			string bitsResult = splittedResult[2];
			
			// ListenPin is 1-based. A zero or out-of-range pin makes every response ignored.
			int listenpinPos = axiaSettings.ListenPin - 1;
			
			if (listenpinPos < 0 || listenpinPos >= bitsResult.Length) return;
			
			char bit = bitsResult[listenpinPos];
			// Only an uppercase bit may raise the event. Lowercase readings still update the
			// stored state.
			bool isUpper = char.IsUpper(bit);
			
			GPOBitState currentBitState = GetBitState(char.ToLower(bit));
			
			// The first readable response only sets the baseline, so no play or stop fires on
			// connect. An unknown character resets the state to NONE, and the next reading becomes
			// the baseline again.
			if (listenBitState == GPOBitState.NONE)
			{
				listenBitState = currentBitState;
				return;
			}
			
			if (isUpper && listenBitState != currentBitState && this.OnBitStateChange != null)
			{
				OnBitStateChange(currentBitState);
			} 
			
			listenBitState = currentBitState;
		}
		
		public void Dispose()
		{
			if (!axiaSettings.Enabled) return;
			tcpClient.ConnectionStatusChanged -= TcpConnectionStatusChanged;
			tcpClient.DataReceived -= TcpDataReceived;
			tcpClient.Dispose();
		}
	}
}
