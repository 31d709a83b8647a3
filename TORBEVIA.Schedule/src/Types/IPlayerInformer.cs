using System.Runtime.Serialization;
using System.Text;

namespace TORBEVIA.Schedule.Types
{
	/// <summary>
	/// Extension methods for comparing IPlayerStatus values.
	/// </summary>
	public static class IPlayerStatusExtender
	{
		/// <summary>
		/// Проверка идентичности состояния
		/// </summary>
		/// <param name="me"></param>
		/// <param name="other"></param>
		/// <returns></returns>
		public static bool IsSameState(this IPlayerStatus me, IPlayerStatus other)
		{
			// Every state and enable flag must match; add any new IPlayerStatus flag here or its
			// changes will be treated as no change.
			return
				me.AutoLoad == other.AutoLoad &&
				me.AutoNext == other.AutoNext &&
				me.AutoTime == other.AutoTime &&
				me.CommNonstop == other.CommNonstop &&
				me.IsAutoLoadEnabled == other.IsAutoLoadEnabled &&
				me.IsAutoNextEnabled == other.IsAutoNextEnabled &&
				me.IsAutoTimeEnabled == other.IsAutoTimeEnabled &&
				me.IsCommNonstopEnabled == other.IsCommNonstopEnabled &&
				me.IsLockRemoteEnabled == other.IsLockRemoteEnabled &&
				me.LockRemote == other.LockRemote &&
				me.Mode == other.Mode &&
				me.Paused == other.Paused &&
				me.Playing == other.Playing;
		}
	}

	/// <summary>
	/// Представляет состояние диспешера плеера
	/// </summary>
	[DataContract(Namespace="http://solrovan.ru")]
	public class PlayerStatus : IPlayerStatus
	{
		/// <summary>
		/// Режим работы плеера
		/// </summary>
		[DataMember]
		public PlayerMode Mode { get; set; }

		/// <summary>
		/// Признак воспроизведения
		/// </summary>
		[DataMember]
		public bool Playing { get; set; }

		/// <summary>
		/// Признак паузы
		/// </summary>
		[DataMember]
		public bool Paused { get; set; }

		/// <summary>
		/// Признак автоматического запуска воспроизведения элемента
		/// по кнопке Play
		/// </summary>
		[DataMember]
		public bool AutoTime { get; set; }

		/// <summary>
		/// Признак активации автоматического запуска воспроизведения
		/// элемента по кнопке Play
		/// </summary>
		[DataMember]
		public bool IsAutoTimeEnabled { get; set; }

		/// <summary>
		/// Следующее воспроизведения в блоке
		/// </summary>
		[DataMember]
		public bool AutoNext { get; set; }

		/// <summary>
		/// Активация следующего воспроизведения в блоке
		/// </summary>
		[DataMember]
		public bool IsAutoNextEnabled { get; set; }

		/// <summary>
		/// Автозагрузка
		/// </summary>
		[DataMember]
		public bool AutoLoad { get; set; }

		/// <summary>
		/// Активация авто-загрузки
		/// </summary>
		[DataMember]
		public bool IsAutoLoadEnabled { get; set; }

		/// <summary>
		/// Блокировка удаленной панели
		/// </summary>
		[DataMember]
		public bool LockRemote { get; set; }

		/// <summary>
		/// Активация кнопки блокировки удаленной панели
		/// </summary>
		[DataMember]
		public bool IsLockRemoteEnabled { get; set; }

		/// <summary>
		/// Нонстоп
		/// </summary>
		[DataMember]
		public bool CommNonstop{ get; set; }

		/// <summary>
		/// Активация Нонстопа
		/// </summary>
		[DataMember]
		public bool IsCommNonstopEnabled { get; set; }

		/// <summary>
		/// Defaults match a manual, idle player with auto-load on, remote panel locked and most
		/// toggles available.
		/// </summary>
		public PlayerStatus()
		{
			Mode = PlayerMode.Manual;
			Playing = false;
			Paused = false;
			AutoTime = false;
			IsAutoTimeEnabled = false;
			AutoNext = false;
			// AutoNext starts off but can be switched on.
			IsAutoNextEnabled = true;
			AutoLoad = true;
			IsAutoLoadEnabled = true;
			// The remote panel starts locked.
			LockRemote = true;
			IsLockRemoteEnabled = true;
			CommNonstop = false;
			IsCommNonstopEnabled = true;
		}
		
		public override string ToString()
		{
			// Reflection lists every public instance property, so new properties show up in the
			// output automatically.
			var props = this.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
			StringBuilder sb = new StringBuilder();
			foreach (var pinfo in props)
			{
				// Each entry ends with ", ", so the string keeps a trailing separator.
				sb.AppendFormat("{0}:{1}, ", pinfo.Name, pinfo.GetValue(this));
			}
			var ret = sb.ToString();
			sb.Clear();
			return ret;
		}
	}
}
