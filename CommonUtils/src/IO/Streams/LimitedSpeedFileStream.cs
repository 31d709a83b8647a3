/*
 * FileStream that throttles reads and writes against one budget shared by every instance in the
 * process: at most 200000 bytes per 250 ms window. Before each Write and each read chunk,
 * WaitIfNeeded blocks until the bytes fit in the current window, starting a new window once the
 * old one expires. Reads run in 1024-byte pieces, and a single Write may not exceed the window
 * budget.
 */
using System;
using System.IO;
using System.Threading;

namespace CommonUtils.IO.Streams
{
	public class LimitedSpeedFileStream : FileStream
	{
		/// <summary>
		/// Static, so all streams share it; 200000 bytes per 250 ms is about 800000 bytes per
		/// second.
		/// </summary>
		private static volatile int _bytesPerWindow = 200000;
		private static readonly long _windowSize = TimeSpan.FromMilliseconds(250).Ticks;
		/// <summary>
		/// Tick at which the current window ends; threads replace it by compare-exchange.
		/// </summary>
		private static long _timeLimitEnd = DateTime.Now.Ticks;
		private static int _currentBytes;
		private long? _byteToEnd;


		public LimitedSpeedFileStream(string path, FileMode mode) : base(path, mode)
		{
		}


		public LimitedSpeedFileStream(string path, FileMode mode, FileAccess file_access) : base(path, mode, file_access, FileShare.ReadWrite)
		{
		}


		public override void Write(byte[] array, int offset, int count)
		{
			// A write larger than the budget could never fit in a window and would wait forever,
			// so it is rejected.
			if (count > _bytesPerWindow)
			{
				throw new ArgumentOutOfRangeException();
			}

			WaitIfNeeded(count);
			base.Write(array, offset, count);
		}


		public override int Read(byte[] array, int offset, int count)
		{
			long offset_temp = offset;
			// The length remaining after the current position is captured on the first Read and
			// reduced after each call. Writes do not change it.
			_byteToEnd = _byteToEnd ?? Length - Position;
			if (_byteToEnd > int.MaxValue)
			{
				throw new IOException("IO.IO_FileTooLong2GB");
			}

			// count 0 means read everything that remains.
			if (count == 0)
			{
				count = (int)_byteToEnd.Value;
			}

			int n = 0;
			// Clamps the request to the remaining bytes and to the array size. For example, 2500
			// bytes left and count 4096 give remaining 2500, read in pieces of 1024, 1024 and 452.
			int remaining = Math.Min(Math.Max(Math.Min((int)_byteToEnd.Value, count), 0),
				array.Length - offset);
			while (remaining > 0)
			{
				int chunk = Math.Min(1 * 1024, remaining);
				WaitIfNeeded(chunk);
				int bytesRead = base.Read(array, (int)offset_temp, chunk);
				n += bytesRead;
				// A zero read before the requested amount means the file holds less than the
				// captured length, so it throws instead of returning short.
				if (bytesRead == 0)
				{
					throw new EndOfStreamException("IO.EOF_ReadBeyondEOF");
				}

				offset_temp += bytesRead;
				remaining -= bytesRead;
			}

			_byteToEnd = _byteToEnd - n;
			return n;
		}


		private static void WaitIfNeeded(int bytes_count)
		{
			while (true)
			{
				// The snapshot lets only the thread whose swap succeeds reset the byte count for
				// the new window.
				var end = _timeLimitEnd;
				if (DateTime.Now.Ticks >= _timeLimitEnd)
				{
					var new_value = DateTime.Now.Ticks + _windowSize;
					if (Interlocked.CompareExchange(ref _timeLimitEnd, new_value, end) == end)
					{
						_currentBytes = 0;
					}
				}

				var new_bytes = _currentBytes + bytes_count;
				if (new_bytes > _bytesPerWindow)
				{
					// Over budget: sleep and re-check until the window expires and the count
					// resets.
					Thread.Sleep(100);
				}
				else
				{
					var old_value = _currentBytes;
					// Retries when another thread changed the count between reading it and the
					// swap.
					if (Interlocked.CompareExchange(ref _currentBytes, new_bytes, old_value) == old_value)
					{
						break;
					}
				}
			}
		}
	}
}
