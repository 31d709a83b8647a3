namespace Solrovan.ManCamSystem.Objects.Driver
{
	/// <summary>
	/// выполнение команды закончено
	/// </summary>
	/// <param name="devCmd">команда</param>
	/// <param name="cmdResult">результат выполениния</param>
	public delegate void DeviceDriverCallBackEvent( DeviceCommand devCmd, DeviceCommandResult cmdResult );
}
