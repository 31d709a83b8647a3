namespace Solrovan.ManCamSystem.Objects.Driver
{
    /// <summary>
    /// An outgoing VISCA message: the builders of VISCAPacketHelper write its body from index 1;
    /// Prepare adds the header of the camera's address and the terminator.
    /// </summary>
    public class VISCAPacket
    {
        public VISCAPacket()
        {
            Bytes = new byte[32];
        }

        public byte[] Bytes { get; private set; }

        /// <summary>The bytes written so far (the header slot included).</summary>
        public int Length { get; set; }

        /// <summary>The command code the reply is matched against.</summary>
        public byte Command { get; set; }

        /// <summary>
        /// Header 0x80 | camera address at index 0, 0xFF after the body: the packet is ready to go.
        /// </summary>
        public void Prepare(VISCACamera camera)
        {
            Bytes[0] = (byte)(0x80 | (camera.address & 0x07));
            Bytes[Length] = (byte)VISCA_FORMATTING.VISCA_TERMINATOR;
            Length = Length + 1;
        }
    }

    /// <summary>
    /// A camera on a VISCA line, by its address (1-7).
    /// </summary>
    public class VISCACamera
    {
        public int address;

        /// <summary>
        /// The first byte of the camera's replies: (address + 8) &lt;&lt; 4, 0x90 for camera 1.
        /// </summary>
        public int GetStartPackReceiveByte()
        {
            return ((address & 0x07) + 8) << 4;
        }
    }

    /// <summary>
    /// The reply type in the high nibble of a reply's second byte.
    /// </summary>
    public enum VISCAReceivePacketState : byte
    {
        ACCEPTED = 0x40,
        COMPLETED = 0x50,
        ERROR = 0x60
    }

    /// <summary>
    /// Command codes and values of the VISCA camera and pan-tilter commands.
    /// </summary>
    public class VISCA_COMMANDS
    {
        public static byte VISCA_POWER = 0x00;

        public static byte VISCA_ZOOM = 0x07;
        public static byte VISCA_ZOOM_STOP = 0x00;
        public static byte VISCA_ZOOM_TELE = 0x02;
        public static byte VISCA_ZOOM_WIDE = 0x03;
        public static byte VISCA_ZOOM_TELE_SPEED = 0x20;
        public static byte VISCA_ZOOM_WIDE_SPEED = 0x30;
        public static byte VISCA_ZOOM_VALUE = 0x47;

        public static byte VISCA_FOCUS = 0x08;
        public static byte VISCA_FOCUS_STOP = 0x00;
        public static byte VISCA_FOCUS_FAR = 0x02;
        public static byte VISCA_FOCUS_NEAR = 0x03;
        public static byte VISCA_FOCUS_FAR_SPEED = 0x20;
        public static byte VISCA_FOCUS_NEAR_SPEED = 0x30;
        public static byte VISCA_FOCUS_VALUE = 0x48;
        public static byte VISCA_FOCUS_AUTO = 0x38;
        public static byte VISCA_FOCUS_AUTO_ON = 0x02;
        public static byte VISCA_FOCUS_AUTO_OFF = 0x03;
        public static byte VISCA_FOCUS_MODE = 0x10;

        public static byte VISCA_WB = 0x35;
        public static byte VISCA_WB_AUTO = 0x00;
        public static byte VISCA_WB_COLOR_TEMP = 0x20;

        public static byte VISCA_GAIN = 0x0C;
        public static byte VISCA_GAIN_VALUE = 0x4C;
        public static byte VISCA_SHUTTER = 0x0A;
        public static byte VISCA_SHUTTER_VALUE = 0x4A;
        public static byte VISCA_IRIS = 0x0B;
        public static byte VISCA_IRIS_VALUE = 0x4B;
        public static byte VISCA_APERTURE = 0x02;
        public static byte VISCA_APERTURE_VALUE = 0x42;
        public static byte VISCA_AUTO_EXP = 0x39;
        public static byte VISCA_AUTO_EXP_FULL_AUTO = 0x00;
        public static byte VISCA_AUTO_EXP_MANUAL = 0x03;

        public static byte VISCA_PT_DRIVE = 0x01;
        public static byte VISCA_PT_DRIVE_HORIZ_LEFT = 0x01;
        public static byte VISCA_PT_DRIVE_HORIZ_RIGHT = 0x02;
        public static byte VISCA_PT_DRIVE_HORIZ_STOP = 0x03;
        public static byte VISCA_PT_DRIVE_VERT_UP = 0x01;
        public static byte VISCA_PT_DRIVE_VERT_DOWN = 0x02;
        public static byte VISCA_PT_DRIVE_VERT_STOP = 0x03;
        public static byte VISCA_PT_ABSOLUTE_POSITION = 0x02;
        public static byte VISCA_PT_HOME = 0x04;
        public static byte VISCA_PT_MAXSPEED_INQ = 0x11;
        public static byte VISCA_PT_POSITION_INQ = 0x12;
    }
}
