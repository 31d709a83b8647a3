using System;
using System.ServiceModel;
using Solrovan.ManCamSystem.Objects.Driver.Panasonic;
using Solrovan.ManCamSystem.Objects.Driver.ViscaJvc;

namespace Solrovan.ManCamSystem.Objects.Driver
{
    /// <summary>
    /// A duplex contract, so the binding must support callbacks. ServiceKnownType lets an ICamera
    /// return value be serialized as a Camera.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IDeviceDriverCallback))]
    [ServiceKnownType(typeof(Camera))]
    public interface IDeviceDriver : IDeviceDriverPreset, IDisposable
	{
		/// <summary>
		/// A request-reply call: the caller blocks until the driver returns.
		/// </summary>
		[OperationContract]
        ICamera[] GetDevices();

		/// <summary>
		/// One-way calls return without waiting and report no fault to the caller. Their outcome
		/// arrives through the callback.
		/// </summary>
		[OperationContract(IsOneWay = true)]
		/// <summary>
		/// запрос на обновление списка камеры
		/// </summary>
		void RefreshDevicesList();

		[OperationContract]
        ICamera GetActiveCamera();

        [OperationContract]
		/// <summary>
		/// запросить состояние питания камеры
		/// </summary>
		State GetPowerState();

        [OperationContract(IsOneWay = true)]
		/// <summary>
		/// установить состояния питания камеры
		/// </summary>
		/// <param name="power"></param>
		void SetPower( State power );

        [OperationContract(IsOneWay = true)]
		void SetActiveCamera( ICamera device );

        [OperationContract(IsOneWay = true)]
        /// <summary>
        /// устанавливает новые значения скоростей перемещения и зума
        /// </summary>
        /// <param name="engineType">Имя редактируемого двигателя</param>
        /// <param name="speed">Значение скорости</param>
		void SetSpeed(CameraEngineType engineType, int speed);

        /// <summary>
        /// Reads the state of one motor from the driver.
        /// </summary>
        [OperationContract]
		/// <summary>
		/// запрос состояния двигателя
		/// </summary>
		/// <param name="engineType">имя двигателя</param>
		/// <returns>состояние двигателя</returns>
		EngineValue GetEngineValue( CameraEngineType engineType );

        /// <summary>
        /// Returns the value from the driver's cache rather than querying the device.
        /// </summary>
        [OperationContract]
		/// <summary>
		/// запрос значения из кеша, для некоторых двигателей
		/// </summary>
		/// <param name="engineType">имя двигателя</param>
		/// <returns>настройка из кеша</returns>
		string GetCustomValue( CameraEngineType engineType );

        [OperationContract(IsOneWay = true)]
		/// <summary>
		/// запрос на изменение состояния зума
		/// </summary>
		/// <param name="zoomType">в кторую сторону зумить</param>
		void Zoom( CameraZoomType zoomType );

        [OperationContract(IsOneWay = true)]
		/// <summary>
        /// перемещение камеры
		/// </summary>
		/// <param name="moveType">направление перемещения</param>
		void MoveDevice( CameraMoveType moveType );

        [OperationContract(IsOneWay = true)]
		/// <summary>
		/// установить режим работы: авто/ручной
		/// </summary>
		/// <param name="stateMode">режим работы</param>
		void SetStateMode( StateMode stateMode );

        [OperationContract]
		/// <summary>
		/// запросить режим работы
		/// </summary>
        StateMode GetStateMode();

        [OperationContract(IsOneWay = true)]
        /// <summary>
		/// установить состояние диафрагмы
		/// </summary>
        void SetIris(CameraIrisType irisType);

        [OperationContract]
		/// <summary>
		/// запрос состояния диафрагмы
		/// </summary>
        CameraIrisType GetIris();

        [OperationContract(IsOneWay = true)]
        /// <summary>
		/// установить состояние выдержки
		/// </summary>
        void SetShutter(CameraShutterType shutterType);

        [OperationContract]
		/// <summary>
		/// запрос состояния выдержки
		/// </summary>
        CameraShutterType GetShutter();

        [OperationContract(IsOneWay = true)]
        /// <summary>
        /// установить состояние усиления
        /// </summary>
        void SetGain(CameraGainType gainType);

        [OperationContract]
        /// <summary>
        /// запрос состояния усиления
        /// </summary>
        CameraGainType GetGain();

        [OperationContract(IsOneWay = true)]
        /// <summary>
		/// установить состояние фокуса
		/// </summary>
        void SetFocus(CameraFocusType focusType);

        [OperationContract]
		/// <summary>
		/// запрос состояния фокуса
		/// </summary>
        CameraFocusType GetFocus();

        [OperationContract(IsOneWay = true)]
		/// <summary>
		/// установить баланс белого
		/// </summary>
		/// <param name="wbType">баланс белого</param>
		void SetWhiteBalance( CameraWhiteBalanceType wbType );

        [OperationContract]
		/// <summary>
		/// запрос баланса белого
		/// </summary>
        CameraWhiteBalanceType GetWhiteBalance();

        [OperationContract(IsOneWay = true)]
		/// <summary>
		/// запрос состояния
		/// </summary>
		void CheckState();

        [OperationContract(IsOneWay = true)]
		/// <summary>
        /// позволяет сбросить все состояния камер
		/// </summary>
		void ResetCamerasState();

        /// <summary>
        /// Registers this client's callback channel. Results of one-way commands reach only
        /// subscribed clients.
        /// </summary>
        [OperationContract(IsOneWay = true)]
		/// <summary>
		/// подписакться на сообщения от драйвера
		/// </summary>
		void CallbackSubscribe();

        [OperationContract(IsOneWay = true)]
		/// <summary>
		/// отписаться от получения сообщений
		/// </summary>
		void CallbackUnsubscribe();

        /// <summary>
        /// Not one-way, so the caller waits until caching has been set up. ReleaseStateCache works
        /// the same way.
        /// </summary>
        [OperationContract]
        /// <summary>
        /// команда на включение кэширования состояния камер
        /// </summary>
        void PrepareStateCache();

        [OperationContract]
        /// <summary>
        /// команда на остановку процесса кэширования состояния камер
        /// </summary>
        void ReleaseStateCache();
    }

    /// <summary>
    /// The preset methods pass IDevicePreset, so every concrete preset type must be listed here. An
    /// unlisted type cannot be deserialized.
    /// </summary>
    [ServiceKnownType(typeof(ViscaPreset))]
    [ServiceKnownType(typeof(PanasonicPreset))]
    [ServiceKnownType(typeof(ViscaJvcPreset))]
    [ServiceKnownType(typeof(PrecissionControllerPreset))]
    [ServiceContract(CallbackContract = typeof(IDeviceDriverCallback))]
    public interface IDeviceDriverPreset
    {
        /// <summary>
        /// Largest number of presets the driver can hold.
        /// </summary>
        [OperationContract]
        int GetMaxAvailablePresets();

        [OperationContract]
        IDevicePreset[] GetDevicePresets();

        /// <summary>
        /// Returns all presets, while GetDevicePresets may return a subset.
        /// </summary>
        [OperationContract]
        IDevicePreset[] GetAllDevicePresets();

        [OperationContract(IsOneWay = true)]
        void SelectPreset(IDevicePreset preset);

        [OperationContract(IsOneWay = true)]
        void SelectPresetById(string presetId);

        [OperationContract(IsOneWay = true)]
        void SavePreset(IDevicePreset preset);

        [OperationContract(IsOneWay = true)]
        void RemovePreset(IDevicePreset preset);

        [OperationContract(IsOneWay = true)]
        void RefreshPresetList();

        [OperationContract(IsOneWay = true)]
        void ClearAllPresets();
    }
}
