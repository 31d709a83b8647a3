/*
 * JSON record for one log entry; opt-in mode serializes only the marked properties, here type,
 * date and message.
 */
using System;
using Newtonsoft.Json;

namespace CommonUtils.DebugLog
{
	[JsonObject(MemberSerialization.OptIn)]
	public class SmallErrorMessage
	{
		[JsonProperty]
		public string Type { get; set; }


		[JsonProperty]
		public DateTime Date { get; set; }


		[JsonProperty]
		public string Message { get; set; }
	}
}
