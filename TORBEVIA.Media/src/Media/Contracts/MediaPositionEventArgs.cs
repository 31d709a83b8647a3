/*
 * Event data carrying one media position, stored as given without checks.
 */
using System;

namespace TORBEVIA.Media.Contracts
{
	public class MediaPositionEventArgs : EventArgs
	{
		public readonly MediaTime Position;

		public MediaPositionEventArgs(MediaTime position)
		{
			Position = position;
		}
	}
}
