using System.Windows.Forms;
using System;

namespace MediaPlanner
{
	// Provides a cursor that looks an hourglass
	public class HourGlassCursor : IDisposable
	{
		/// <summary>
		/// The count is shared by all instances, so nested busy sections keep the wait cursor until
		/// the outermost one is disposed.
		/// </summary>
		private static int usageCount;
		private bool disposed;

		/// <summary>
		/// Creates the cursor
		/// </summary>
		public HourGlassCursor()
		{
			usageCount++;
			// create the cursor
			Cursor.Current = Cursors.WaitCursor;
		}

        /// <summary>
        /// Restores the original cursor
        /// </summary>
		public void Dispose()
		{
			// if disposed avoid a further call
			if (disposed)
			{
				return;
			}

			usageCount--;
			// The default cursor comes back only when the last live instance is disposed.
			if (usageCount == 0)
			{
				// Set Cursor to default
				Cursor.Current = Cursors.Default;
			}

			disposed = true;
		}
	}
}
