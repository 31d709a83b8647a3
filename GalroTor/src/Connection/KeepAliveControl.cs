using System;
using System.Net.Sockets;

namespace GalroTor.Connection
{
	public static class KeepAliveControl
	{
		private const int BytesPerLong = 4; // 32 / 8
		private const int BitsPerByte = 8;

		public static bool Set(this Socket socket, ulong time, ulong interval)
		{
			try
			{
				// resulting structure
				var keepAlive = new[] {
				time == 0 || interval == 0 ? 0UL : 1UL,
				time, interval
			};
				// create bytes buffer
				var inValue = new byte[3 * BytesPerLong]; // 4 * 3
														  // convert values to bytes
				for (var i = 0; i < keepAlive.Length; i++)
				{
					inValue[i * 4 + 3] = (byte)(keepAlive[i] >> ((BytesPerLong - 1) * BitsPerByte) & 0xff);
					inValue[i * 4 + 2] = (byte)(keepAlive[i] >> ((BytesPerLong - 2) * BitsPerByte) & 0xff);
					inValue[i * 4 + 1] = (byte)(keepAlive[i] >> ((BytesPerLong - 3) * BitsPerByte) & 0xff);
					inValue[i * 4 + 0] = (byte)(keepAlive[i] >> ((BytesPerLong - 4) * BitsPerByte) & 0xff);
				}
				// create result bytes buffer
				var outValue = BitConverter.GetBytes(0);
				// configure keep-alive
				socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
				// write SIO_VALS to Socket IOControl
				socket.IOControl(IOControlCode.KeepAliveValues, inValue, outValue);
			}
			catch (SocketException e)
			{
				Console.WriteLine("Failed to set keep-alive: {0} {1}", e.ErrorCode, e);
				return false;
			}

			return true;
		}
	}
}
