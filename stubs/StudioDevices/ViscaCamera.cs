// Part of the studio device stand-ins (see Program.cs): a PTZ camera that speaks VISCA over TCP, as
// 067's ViscaCameraDriver reaches one through its TCP explorer. It answers commands addressed to its
// camera address with an acknowledge and, a moment later, a completion; it keeps the positions and
// modes that the commands set and answers the inquiries about them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace StudioDevices
{
    public class ViscaCamera : TcpDevice
    {
        readonly object _lock = new object();
        readonly List<string> _commands = new List<string>();

        public ViscaCamera(int port, int address = 1) : base(port)
        {
            Address = address;
            FocusAuto = true;
            ExposureAuto = true;
        }

        public int Address { get; private set; }
        public int Pan { get; private set; }
        public int Tilt { get; private set; }
        public int Zoom { get; private set; }
        public int Focus { get; private set; }
        public bool FocusAuto { get; private set; }
        public bool ExposureAuto { get; private set; }
        public int Iris { get; private set; }
        public int Shutter { get; private set; }
        public int Gain { get; private set; }
        public int WhiteBalanceMode { get; private set; }

        /// <summary>The packets received, in hex ("81 01 06 02 ... FF").</summary>
        public string[] Commands
        {
            get { lock (_lock) return _commands.ToArray(); }
        }

        protected override void Talk(NetworkStream stream)
        {
            var packet = new List<byte>();
            var buffer = new byte[256];
            int read;
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                for (int i = 0; i < read; i++)
                {
                    packet.Add(buffer[i]);
                    if (buffer[i] != 0xFF)
                        continue;
                    Answer(stream, packet.ToArray());
                    packet.Clear();
                }
        }

        void Answer(NetworkStream stream, byte[] p)
        {
            // Header 8x, x the camera address; packets for other cameras are not answered.
            if (p.Length < 3 || (p[0] & 0xF0) != 0x80 || (p[0] & 0x07) != Address)
                return;
            lock (_lock)
                _commands.Add(BitConverter.ToString(p).Replace("-", " "));
            byte head = (byte)((Address + 8) << 4);
            if (p[1] == 0x01)
            {
                bool known;
                lock (_lock)
                    known = Apply(p);
                if (!known)
                {
                    Write(stream, head, 0x61, 0x02);
                    return;
                }
                Write(stream, head, 0x41);
                // The camera completes a command after it has moved.
                Thread.Sleep(20);
                Write(stream, head, 0x51);
            }
            else if (p[1] == 0x09)
            {
                Thread.Sleep(5);
                byte[] data;
                lock (_lock)
                    data = Inquiry(p);
                Write(stream, new[] { head, (byte)0x50 }.Concat(data).ToArray());
            }
            else
                Write(stream, head, 0x60, 0x02);
        }

        static int Nibbles(byte[] p, int from)
        {
            return ((p[from] & 0x0F) << 12) | ((p[from + 1] & 0x0F) << 8) | ((p[from + 2] & 0x0F) << 4) | (p[from + 3] & 0x0F);
        }

        static byte[] ToNibbles(int value)
        {
            return new[] { (byte)((value >> 12) & 0x0F), (byte)((value >> 8) & 0x0F), (byte)((value >> 4) & 0x0F), (byte)(value & 0x0F) };
        }

        /// <summary>Sets what the command sets; false for a command the camera does not know.</summary>
        bool Apply(byte[] p)
        {
            if (p.Length >= 15 && p[2] == 0x06 && p[3] == 0x02)
            {
                Pan = (short)Nibbles(p, 6);
                Tilt = (short)Nibbles(p, 10);
                return true;
            }
            if (p.Length < 5)
                return false;
            if (p[2] == 0x06)
                return true;                                    // pan-tilt drive, home, reset
            if (p[2] != 0x04)
                return p[2] == 0x00;                            // interface commands
            switch (p[3])
            {
                case 0x47: if (p.Length >= 9) Zoom = Nibbles(p, 4); return true;
                case 0x48: if (p.Length >= 9) Focus = Nibbles(p, 4); return true;
                case 0x38: FocusAuto = p[4] == 0x02; return true;
                case 0x39: ExposureAuto = p[4] == 0x00; return true;
                case 0x4B: if (p.Length >= 9) Iris = Nibbles(p, 4); return true;
                case 0x4A: if (p.Length >= 9) Shutter = Nibbles(p, 4); return true;
                case 0x4C: if (p.Length >= 9) Gain = Nibbles(p, 4); return true;
                case 0x35: WhiteBalanceMode = p[4]; return true;
                default: return true;                           // zoom, focus, iris, shutter, gain drives, power
            }
        }

        byte[] Inquiry(byte[] p)
        {
            if (p.Length >= 5 && p[2] == 0x06 && p[3] == 0x12)
                return ToNibbles(Pan).Concat(ToNibbles(Tilt)).Concat(new byte[] { 0xFF }).ToArray();
            if (p.Length >= 5 && p[2] == 0x06 && p[3] == 0x11)
                return new byte[] { 0x18, 0x14, 0xFF };       // the pan and tilt maximum speeds
            if (p.Length >= 5 && p[2] == 0x04)
                switch (p[3])
                {
                    case 0x47: return ToNibbles(Zoom).Concat(new byte[] { 0xFF }).ToArray();
                    case 0x48: return ToNibbles(Focus).Concat(new byte[] { 0xFF }).ToArray();
                    case 0x4B: return ToNibbles(Iris).Concat(new byte[] { 0xFF }).ToArray();
                    case 0x4A: return ToNibbles(Shutter).Concat(new byte[] { 0xFF }).ToArray();
                    case 0x4C: return ToNibbles(Gain).Concat(new byte[] { 0xFF }).ToArray();
                    case 0x38: return new byte[] { (byte)(FocusAuto ? 0x02 : 0x03), 0xFF };
                    case 0x39: return new byte[] { (byte)(ExposureAuto ? 0x00 : 0x03), 0xFF };
                    case 0x35: return new byte[] { (byte)WhiteBalanceMode, 0xFF };
                    case 0x00: return new byte[] { 0x02, 0xFF };  // power on
                }
            return new byte[] { 0x00, 0x00, 0x00, 0x00, 0xFF };
        }

        static void Write(NetworkStream stream, params byte[] reply)
        {
            if (reply[reply.Length - 1] != 0xFF)
                reply = reply.Concat(new byte[] { 0xFF }).ToArray();
            lock (stream)
                stream.Write(reply, 0, reply.Length);
        }
    }
}
