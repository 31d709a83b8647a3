/*
 * Separates error entries from console output when writing to the debug log.
 */
namespace CommonUtils.DebugLog
{
	public enum DebugLogItemType
	{
		Error, Console
	}
}
