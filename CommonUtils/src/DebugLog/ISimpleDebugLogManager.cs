/*
 * Debug log writer that also returns its collected messages and clears them.
 */
using System.Collections.Generic;

namespace CommonUtils.DebugLog
{
	public interface ISimpleDebugLogManager : ISimpleDebugLogWriter
	{
		List<SmallErrorMessage> GetMessages();
		void ClearMessages();
	}
}
