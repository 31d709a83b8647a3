/*
 * Invokes an event delegate only when it has subscribers, so callers can raise events that may
 * have no handlers without checking for null themselves.
 */
using System;

namespace SYLARIA
{
	public static class EventHandlerExtensions
	{
		public static void Raise<T>(this EventHandler<T> handler, object sender, T args)
		{
			if (handler != null)
			{
				handler(sender, args);
			}
		}

		public static void Raise<T>(this EventHandler handler, object sender, T args)
			where T : EventArgs
		{
			if (handler != null)
			{
				handler(sender, args);
			}
		}
	}
}
