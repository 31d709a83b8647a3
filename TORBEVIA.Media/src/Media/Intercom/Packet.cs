/*
 * Builds and reads fixed-size RTP packets: a 12-byte header with no CSRC entries, followed by 640
 * bytes of payload. The constructor writes the two fixed header bytes and the default SSRC. The
 * properties read and write sequence number, timestamp and SSRC in place in Data, in big-endian
 * order.
 */
using NetHelpers.Unix;

namespace TORBEVIA.Media.Intercom
{
	/// <summary>
	///     https://ru.wikipedia.org/wiki/Real-time_Transport_Protocol
	/// </summary>
	public class Packet
	{
		/// <summary>
		/// False means multi-byte header fields are stored big-endian, the network byte order RTP
		/// uses.
		/// </summary>
		private const bool IS_LITTLE_ENDIAN = false;

		public const uint SSRC_DEF = 0x0000FFFF;

		/// <summary>
		/// 0x80 sets version 2 in the top two bits; with padding, extension and CSRC count all
		/// zero, the first header byte stays 0x80.
		/// </summary>
		public const byte VERSION = 0x80; //10*
		public const byte PADDING = 0x00; //**0*            
		public const byte EXTENSION = 0x00; //***0            
		public const byte CSRC_COUNT = 0x00; //****0000
		public const byte HEAD = VERSION | PADDING | EXTENSION | CSRC_COUNT;

		public const byte MARKER = 0x00; //0*******
		public const byte PAYLOAD_TYPE_PCM16LE_MONO_16KHZ = 0x60; //*1100000 96
		public const byte PAYLOAD_TYPE_OFFSET = 1; //Marker + PayloadType
		public const byte PAYLOAD_TYPE_MASK = 0x7F; //01111111

		public const byte HEAD_2 = MARKER | PAYLOAD_TYPE_PCM16LE_MONO_16KHZ;

		public const int SEQUENCE_NUMBER_OFFSET = 2;

		public const int TIMESTAMP_OFFSET = 4; //10 мс = 320 замеров = mic или ref данные
		public const int SSRC_OFFSET = 8;

		public const int CSRC_OFFSET = 12;

		public const int DATA_OFFSET = 12;
		public const int DATA_SIZE = 640;

		/// <summary>
		/// 12 header bytes plus 640 payload bytes gives 652; DATA_SIZE matches NUM_SAMPLES of two
		/// bytes each.
		/// </summary>
		public const int BUFFER_SIZE = 12 + DATA_SIZE;

		public const int NUM_SAMPLES = 320;

		public byte[] Data;

		public Packet()
		{
			Data = new byte[BUFFER_SIZE];
			Data[0] = HEAD;
			Data[1] = HEAD_2;
			SSRC = SSRC_DEF;
		}

		/// <summary>
		/// Returns 0 unless the top four bits are exactly 0x80, that is version 2 with padding and
		/// extension clear; otherwise 12 plus four bytes per CSRC. For b[0] = 0x82 the result is
		/// 20, for 0x90 it is 0, and an empty array throws.
		/// </summary>
		public static int CheckGetRtpHeaderLength(byte[] b)
		{
			var cscrc_count = b[0] & 0x0F;
			var head = (b[0] & 0xF0);
			if (0x80 != head)
			{
				return 0;
			}

			return cscrc_count*4 + 12;
		}

		public ushort SequenceNumber
		{
			get { return GetSequenceNumber(Data); }
			set { BitConverterEx.SetBytes(value, IS_LITTLE_ENDIAN, Data, SEQUENCE_NUMBER_OFFSET); }
		}

		public static ushort GetSequenceNumber(byte[] data)
		{
			return BitConverterEx.ToUInt16(data, SEQUENCE_NUMBER_OFFSET, IS_LITTLE_ENDIAN);
		}
        public uint Timestamp {
            get {
                return GetTimestamp(Data);
            }
            set {
                BitConverterEx.SetBytes(value, IS_LITTLE_ENDIAN, Data, TIMESTAMP_OFFSET);
            }
        }
        public static uint GetTimestamp(byte[] data)
        {
            return BitConverterEx.ToUInt32(data, TIMESTAMP_OFFSET, IS_LITTLE_ENDIAN);
        }

		public uint SSRC
		{
			get { return BitConverterEx.ToUInt32(Data, SSRC_OFFSET, IS_LITTLE_ENDIAN); }
			set { BitConverterEx.SetBytes(value, IS_LITTLE_ENDIAN, Data, SSRC_OFFSET); }
		}
	}
}
