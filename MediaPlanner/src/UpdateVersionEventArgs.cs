/*
 * Event arguments that carry a from-version and a to-version as public fields, both set by the
 * constructor.
 */
using System;
using MediaPlanner.ObjectModel;

namespace MediaPlanner
{
	public class UpdateVersionEventArgs: EventArgs
	{
		public int fromVersion;
		public int toVersion;

		public UpdateVersionEventArgs( int fromVersion, int toVersion )
		{
			this.fromVersion = fromVersion;
			this.toVersion = toVersion;
		}
	}
}
