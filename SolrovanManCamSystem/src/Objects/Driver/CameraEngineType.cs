namespace Solrovan.ManCamSystem.Objects.Driver
{
	/// <summary>
	/// перечень двигателей на камере
	/// </summary>
	public enum CameraEngineType
	{
		/// <summary>
		/// The numeric values go over the wire in WCF calls, so driver and client must agree on
		/// them. The *Value members read current values rather than driving a motor.
		/// </summary>
		Pan = 0,            //горизонталь
		Tilt = 1,           //вертикаль
		Zoom = 2,           //зум
		Focus = 3,          //фокус
		StateMode = 4,      //авто/ручной
		Iris = 5,           //iris
		Shutter = 6,        //shutter
		Gain = 7,           //gain
		Power = 8,          //питание
		ZoomSpeed = 9,      //скорость зума
		ZoomValue = 10,     //текущее значение зума
		FocusSpeed = 11,    //скорость фокуса
		FocusValue = 12,    //текущее значение фокуса
		IrisValue = 13,     //текущее значение диафрагмы
		ApertureValue = 14, //текущее значение экспозиции
		WhiteBalance = 15,  //текущее значение баланса белого
		ShutterValue = 16,  //текущее значение выдержки
		GainValue = 17,     //текущее значение усиления
		WhiteBalanceValue = 18,//значение баланса белого
		ColorTempValue = 19	//цветовая температура
	}
}
