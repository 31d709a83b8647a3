/*
 * Fixed-size circular byte queue guarded by one lock: Write copies in at _writePos, Read, ReadLine
 * and Peek copy out from _readPos, and both pointers wrap at the end of _buffer. _unreadBytesCount
 * tells an empty buffer from a full one, since both leave the pointers equal. When a write needs
 * more room than is free, the oldest bytes are overwritten and BufferOverflow fires; every write
 * that stores bytes fires DataIndication.
 */
using System;

namespace SYLARIA
{
	public class RingBuffer
	{
		#region -Public Constructor-
		/// <summary>
		/// size must be positive, because it is both the storage length and the divisor in the
		/// pointer wrap and in Level.
		/// </summary>
		public RingBuffer(int size)
		{
			_size = size;
			_buffer = new byte[_size];
		}
		#endregion

		#region -Public Write Methods-
		public void Write(byte[] data)
		{
			Write(data, 0, data.Length);
		}

		public void Write(byte[] data, int offset, int length)
		{
			if (length == 0)
			{
				return;
			}
			if (length > _size)
			{
				throw new ArgumentOutOfRangeException("data", "data length exceeds ring buffer size");
			}
			if (length + offset > data.Length)
			{
				throw new ArgumentOutOfRangeException("data", "data length and offset exceed data size");
			}

			lock (_lock)
			{
				// fits regular?
				if (length <= _size - _writePos)
				{
					Array.Copy(data, offset, _buffer, _writePos, length);
					_writePos += length;
				}
				else
				{
					// wrap needed
					int bytesAtEnd = _size - _writePos;
					// With size 8, _writePos 6 and length 5, 2 bytes go to indexes 6 and 7, 3 go
					// to indexes 0 to 2, and _writePos becomes 3.
					int bytesAtBegining = length - bytesAtEnd;
					Array.Copy(data, offset, _buffer, _writePos, bytesAtEnd);
					Array.Copy(data, offset + bytesAtEnd, _buffer, 0, bytesAtBegining);
					_writePos = bytesAtBegining;
				}

				// wrap write pointer if needed
				_writePos %= _size;

				// buffer overflow
				if (_unreadBytesCount + length > _size)
				{
					// The oldest data was overwritten, so reading restarts at the oldest surviving
					// byte, which sits where writing continues, and the buffer counts as full.
					_readPos = _writePos;
					_unreadBytesCount = _size;
					RaiseBufferOverflow();
				}
				else
				{
					// The count is the pointer distance, wrapped: _readPos 6 and _writePos 2 in
					// size 8 give -4 + 8 = 4; equal pointers after a non-empty write mean exactly
					// full, hence <= 0.
					_unreadBytesCount = _writePos - _readPos;
					if (_unreadBytesCount <= 0)
					{
						_unreadBytesCount += _size;
					}
				}

				// Both events run on the writing thread while _lock is held, so a handler may call
				// Read, but other threads wait until it returns.
				RaiseDataIndication();
			}
		}
		#endregion

		#region -Public Read Methods-
		public int Read(ref byte[] buffer)
		{
			return Read(ref buffer, 0, buffer.Length);
		}

		public int Read(ref byte[] buffer, int pos, int maxLength)
		{
			lock (_lock)
			{
				// trim length to unread bytes count
				int length = _unreadBytesCount;

				if (maxLength < length)
				{
					length = maxLength;
				}

				// anything to read?
				if (length == 0)
				{
					return 0;
				}

				// large enough buffer?
				if (length > buffer.Length - pos)
				{
					throw new ArgumentOutOfRangeException("maxLength", "data length exceeds available buffer size");
				}

				// contiguous block?
				if (length <= _size - _readPos)
				{
					Array.Copy(_buffer, _readPos, buffer, pos, length);
					_readPos += length;
				}
				else
				{
					// wrap needed
					int bytesAtEnd = _size - _readPos;
					int bytesAtBegining = length - bytesAtEnd;
					Array.Copy(_buffer, _readPos, buffer, pos, bytesAtEnd);
					Array.Copy(_buffer, 0, buffer, pos + bytesAtEnd, bytesAtBegining);
					_readPos = bytesAtBegining;
				}

				// consume bytes
				_unreadBytesCount -= length;

				// wrap read pointer, if needed
				_readPos %= _size;

				// done
				return length;
			}
		}

		public string ReadLine()
		{
			lock (_lock)
			{
				int pos = _readPos;

				// Scans the unread bytes for a newline without consuming them, then removes the
				// line and its terminator with Read, which takes the lock again on the same
				// thread. With no newline nothing is consumed, and the empty result looks the same
				// as an empty line.
				for (int i = 1; i <= _unreadBytesCount; i++)
				{
					if (pos >= _size)
					{
						pos = 0;
					}

					if (_buffer[pos] == Newline)
					{
						var lineBytes = new byte[i];

						Read(ref lineBytes);

						return System.Text.Encoding.Default.GetString(lineBytes).TrimEnd(LineSeparators);
					}

					pos++;
				}
			}

			return string.Empty;
		}
		#endregion

		#region -Public Properties-
		public int Size
		{
			get
			{
				return _size;
			}
		}

		public int UnreadBytesCount
		{
			get
			{
				lock (_lock)
				{
					return _unreadBytesCount;
				}
			}
		}

		public double Level
		{
			get
			{
				lock (_lock)
				{
					// Fill percentage, so 3 unread bytes in a 12-byte buffer give 25.0.
					return (_unreadBytesCount * 100.0) / _size;
				}
			}
		}
		#endregion

		#region -Public Events-
		public event EventHandler DataIndication;
		public event EventHandler BufferOverflow;

		protected void RaiseDataIndication()
		{
			if (DataIndication != null)
			{
				DataIndication(this, EventArgs.Empty);
			}
		}

		protected void RaiseBufferOverflow()
		{
			if (BufferOverflow != null)
			{
				BufferOverflow(this, EventArgs.Empty);
			}
		}
		#endregion

		public bool Contains(byte[] search)
		{
			var buffer = new byte[_size];

			Peek(ref buffer);

			return ByteArray.Find(search, buffer) > -1;
		}

		public void Clear()
		{
			lock (_lock)
			{
				for (int i = 0; i < _size; i++)
				{
					_buffer[i] = 0;
				}

				_readPos = _writePos = _unreadBytesCount = 0;
			}
		}

		/// <summary>
		/// Copies like Read from _readPos but leaves _readPos and the count as they are, so the
		/// data stays queued.
		/// </summary>
		protected int Peek(ref byte[] buffer)
		{
			lock (_lock)
			{
				// trim length to unread bytes count
				int length = _unreadBytesCount;

				if (buffer.Length < length)
				{
					length = buffer.Length;
				}

				// anything to read?
				if (length == 0)
				{
					return 0;
				}

				// large enough buffer?
				if (length > buffer.Length)
				{
					throw new ArgumentOutOfRangeException("maxLength", "data length exceeds available buffer size");
				}

				// contiguous block?
				if (length <= _size - _readPos)
				{
					Array.Copy(_buffer, _readPos, buffer, 0, length);
				}
				else
				{
					// wrap needed
					int bytesAtEnd = _size - _readPos;
					int bytesAtBegining = length - bytesAtEnd;
					Array.Copy(_buffer, _readPos, buffer, 0, bytesAtEnd);
					Array.Copy(_buffer, 0, buffer, bytesAtEnd, bytesAtBegining);
				}

				return length;
			}
		}

		protected int _size;
		protected byte[] _buffer;
		protected int _readPos;
		protected int _writePos;
		protected int _unreadBytesCount;
		protected object _lock = new object();

		private static readonly char[] LineSeparators = new char[] { '\r', '\n' };
		private static readonly byte Newline = Convert.ToByte('\n');
	}
}
