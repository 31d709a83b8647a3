/*
 * In-memory debug log for tests that keeps only Error entries, storing the theme as Type and the
 * local time of writing.
 */
using System;
using System.Collections.Generic;

namespace CommonUtils.DebugLog
{
	public class TestSimpleDebugLog : ISimpleDebugLogManager
	{
		public List<SmallErrorMessage> ErrorMessages { get; } = new List<SmallErrorMessage>();


		public void Write(string message, DebugLogItemType type = DebugLogItemType.Console, string theme = "")
		{
			if (type == DebugLogItemType.Console)
			{
				return;
			}

			ErrorMessages.Add(new SmallErrorMessage { Type = theme, Message = message, Date = DateTime.Now });
		}


		public List<SmallErrorMessage> GetMessages()
		{
			// Returns the live list, not a copy, so a later ClearMessages also empties a list
			// taken earlier.
			return ErrorMessages;
		}


		public void ClearMessages()
		{
			ErrorMessages.Clear();
		}
	}
}
