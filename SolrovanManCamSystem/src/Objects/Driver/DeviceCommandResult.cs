namespace Solrovan.ManCamSystem.Objects.Driver
{
	/// <summary>
	/// результат выполнения команды
	/// </summary>
	public enum DeviceCommandResult
	{
		/// <summary>
		/// Outcome reported with a DeviceCommand in the callback. Undefined is the default.
		/// </summary>
		Undefined = 0,
		DeviceDisabled = 1,
		CommandNotFound = 2,
		CommandComplete = 3
	}
}
