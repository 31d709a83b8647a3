/*
 * Writes a message to the debug log, tagged with an entry kind and a theme.
 */
namespace CommonUtils.DebugLog
{
	public interface ISimpleDebugLogWriter
	{
		void Write(string message, DebugLogItemType type = DebugLogItemType.Console, string theme = "");
	}
}
