namespace Solrovan.ManCamSystem.Objects.Driver
{
	/// <summary>
	/// перечень команд
	/// </summary>
	public enum DeviceCommand
	{
		/// <summary>
		/// These are reported back to the caller through IDeviceDriverCallback.Receive together
		/// with a DeviceCommandResult. The numbers cross the service boundary, so do not renumber
		/// them.
		/// </summary>
		Undefined = 0,
		Power = 1,		//команда на включение
		Move = 2,		//команда на перемещение
		Zoom = 3,		//команда на зум
		StateMode = 4,	//команда на упревление режимом работы: Authomatic/Manual
		Iris = 5,		//команда управления диафрагмой (Iris)
		Shutter = 6,	//команда управления выдержкой (Shutter)
		Gain = 7,		//команда управления усилением
		Focus = 8,		//команда фокуса
		WhiteBalance = 9,//баланс белого
		BLC = 10,       //компенсацию задней засветки
		SetCamera = 11,	//выбор активной камеры
		SetPreset = 12,	//запрос позиции камеры
		StorePreset = 13,//сохраняет позицию камеры
		InCtlA = 14,	//IN_CTL=A	A-Start/Stop или Start для DV
		InCtlB = 15,	//IN_CTL=B	B-Pause
		PanSpeed = 16,	//установка скорости селектора
		TiltSpeed = 17,	//установка скорости тилта
		ZoomSpeed = 18,	//установка скорости зума
		FocusSpeed = 19,//установка скорости для фокуса
        Home = 20,      //домашняя позиция
		/// <summary>
		/// Requests to refresh the camera list and the preset list.
		/// </summary>
		RefreshCameraList = 21, //запрос на обновление списка камер
		RefreshPresetsList = 22 //запрос на обновление списка слотов с камерами
	}
}
