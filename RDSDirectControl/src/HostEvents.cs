/*
 * Names the event type and argument key for a host-connected notification.
 */
using System;

namespace RDSDirectControl
{
	internal static class HostEvents
	{
		public static class Connected
		{
			public const string Type = "HOST_CONNECTED";
			public const string ArgHost = "HOST_NAME";
		}

	}
}
