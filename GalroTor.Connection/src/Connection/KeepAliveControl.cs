/*
 * Turns on TCP keep-alive for a socket with a given idle time and probe interval, through the
 * keep-alive IOControl, whose input is three 32-bit little-endian values: an on/off flag, the time
 * and the interval, in milliseconds.
 */
using System;
using System.Net.Sockets;

namespace GalroTor.Connection
{
    public static class KeepAliveControl
    {
        const int BytesPerLong = 4; // 32 / 8
        const int BitsPerByte = 8;

        public static bool Set(this Socket socket, ulong time, ulong interval)
        {
            try
            {
                // If either value is zero, the flag is off; only the low 32 bits of each value are
                // written.
                ulong[] array =
                {
                    time == 0 || interval == 0 ? 0UL : 1UL,
                    time,
                    interval
                };


                byte[] enableKeepAlive = new byte[array.Length * BytesPerLong];

                for (int i = 0; i < array.Length; i++)
                {
                    // Example: time 5000, which is 0x1388, is written as bytes 88 13 00 00.
                    enableKeepAlive[i * BytesPerLong + 3] = (byte)(array[i] >> ((BytesPerLong - 1) * BitsPerByte) & 0xff);
                    enableKeepAlive[i * BytesPerLong + 2] = (byte)(array[i] >> ((BytesPerLong - 2) * BitsPerByte) & 0xff);
                    enableKeepAlive[i * BytesPerLong + 1] = (byte)(array[i] >> ((BytesPerLong - 3) * BitsPerByte) & 0xff);
                    enableKeepAlive[i * BytesPerLong + 0] = (byte)(array[i] >> ((BytesPerLong - 4) * BitsPerByte) & 0xff);
                }

                byte[] out_value = BitConverter.GetBytes((int)0);

                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);

                socket.IOControl(IOControlCode.KeepAliveValues, enableKeepAlive, out_value);
            }

            catch (SocketException e)
            {
                Console.WriteLine("Failed to set keep-alive: {0} {1}", e.ErrorCode, e);
                // Only socket errors are caught; they are printed and reported as false.
                return false;
            }

            return true;
        }
    }
}
