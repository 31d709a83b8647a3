/*
 * Describes one received RTP datagram: receive tick, header and payload byte counts, sequence
 * number, timestamp and an attached MediaSample. The constructor measures the header.
 * MakeFormatFromPacket yields a format only for payload type 96, as 16 kHz mono 16-bit
 * little-endian PCM. CheckPacketMatchesFormat accepts a packet only if it fits that format and the
 * expected sample count, then sets NumSamples and advances the sequence number and timestamp.
 * InvalidDatagram, the default value, marks the absence of a datagram.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Hr = System.Int32;
using TimeBase = System.Int64;
using TORBEVIA.Media.Intercom;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    [StructLayout(LayoutKind.Auto)]
    struct MediaSampleDatagram : IDisposable
    {
        /// <summary>
        /// ValidDatagram compares against this default by value, so any instance whose fields all
        /// equal the defaults counts as invalid.
        /// </summary>
        public static MediaSampleDatagram InvalidDatagram = new MediaSampleDatagram();

        public MediaSample MediaSample;

        bool _isDisposed;

        public TimeBase PacketTick { get; private set; }

        public UInt32 NumHeaderBytes { get; private set; }

        public UInt32 NumDataBytes { get; private set; }

        public uint NumSamples { get; private set; }

        public TimeBase SeqNumber { get; private set; }

        public TimeBase TimeStamp { get; private set; }

        public bool Valid
        {
            get { return ValidDatagram && MediaSample.IsValid(); }
        }
        public bool ValidDatagram
        {
            get { return !InvalidDatagram.Equals(this); }
        }

        /// <summary>
        /// seq and tim carry the previous packet's values, with -1 as sequence meaning none yet;
        /// ExtractSeqAndTimestamp extends them from the packet.
        /// </summary>
        public MediaSampleDatagram(byte[] m, TimeBase seq, TimeBase tim, Int32 length)
        {
            this = new MediaSampleDatagram();
            PacketTick = Stopwatch.GetTimestamp();
            SeqNumber = seq;
            TimeStamp = tim;
            NumHeaderBytes = 0;
            NumDataBytes = 0;
            NumSamples = 0; // not calced yet
            Int32 count_header_length = Packet.CheckGetRtpHeaderLength(m);
            // Header length is checked against the buffer size, but the payload size uses length,
            // the bytes actually received; if the header does not fit, both counts stay 0.
            if (count_header_length < m.Length)
            {
                NumHeaderBytes = (UInt32)count_header_length;
                NumDataBytes = (UInt32)(length - count_header_length);
                // NumSamples calced later on match format
            }
        }

        /// <summary>
        /// Create Audio format from package.
        /// </summary>
        public static AudioFormat MakeFormatFromPacket(byte[] incoming_datagram_bytes, int length)
        {
            // 12 bytes is the fixed RTP header size; anything shorter has no payload type to read.
            if (incoming_datagram_bytes == null || length < 12)
            {
                return null;
            }

            const UInt32 wma_pt = 96;
            // Low 7 bits of the second byte, dropping the marker bit.
            int payload_type = incoming_datagram_bytes[1] & 0x7f;
            uint channels;
            uint bits_per_sample;
            string encoding;
            uint sampling_freq;

            Int32 PayloadType = payload_type;
            if (PayloadType != wma_pt)
            {
                // now we only find PayloadType 96
                return null;
            }

            bits_per_sample = 16;
            channels = 1;
            encoding = "pcm.fixed.le";
            sampling_freq = 16000;

            return new AudioFormat(sampling_freq, channels, encoding, bits_per_sample, (ulong)(bits_per_sample * channels * sampling_freq));
        }


        public bool CheckPacketMatchesFormat(byte[] incoming_datagram_bytes, int length, AudioFormat af, uint packet_sample_size)
        {
            if (af == null)
            {
                return false;
            }

            if (incoming_datagram_bytes == null || length < 12)
            {
                return false;
            }

            const Int32 wma_pt = 96;
            int payload_type = incoming_datagram_bytes[1] & 0x7F;
            uint channels = af.Channels;
            uint bits_per_sample = af.BitsPerSample;
            uint sampling_freq = AudioFormatHelper.SampleFrequency(af);
            string encoding = af.Encoding;

            bool ret = false;
            switch (payload_type)
            {
                case wma_pt:
                    // Only payload type 96 can pass, and only with exactly the format
                    // MakeFormatFromPacket builds.
                    ret = (bits_per_sample == 16 && channels == 1 && encoding == "pcm.fixed.le" && sampling_freq == 16000);
                    break;
            }

            if (ret)
            {
                // For PCM the sample count is payload bytes over the block size; for example, 640
                // bytes with 2-byte blocks give 320.
                uint sample_size = AudioFormatHelper.IsPcmFormat(af)
                    ? NumDataBytes / AudioFormatHelper.BlockAlign(af) // pcm
                    : AudioFormatHelper.FormatBlockingSize(af) // wma
                    ;

                // On a mismatch, NumSamples, the sequence number and the timestamp keep their
                // previous values.
                if (sample_size != packet_sample_size)
                {
                    ret = false;
                }
                else
                {
                    NumSamples = sample_size;
                    ExtractSeqAndTimestamp(incoming_datagram_bytes);
                }
            }
            return ret;
        }

        /// <summary>
        /// Вытаскиваем порядковый номер. 
        /// Проверяем чтобы не был случайно перепутан порядок пакетов. 
        /// Т.е. если число равно предыдущему или оно на единицу больше, но на самом деле на единицу меньше - то разворачиваем назад.
        /// </summary>
        private void ExtractSeqAndTimestamp(byte[] incoming_datagram_bytes)
        {
            // -1 marks no earlier packet, so the first values are taken as they are.
            if (SeqNumber == -1)
            {
                SeqNumber = Packet.GetSequenceNumber(incoming_datagram_bytes);
                TimeStamp = Packet.GetTimestamp(incoming_datagram_bytes);
                return;
            }

            // The difference is taken in 16 bits, so wrap-around reads as a small step: previous
            // 65535 and new 0 give (short)0 − (short)−1 = 1, and SeqNumber becomes 65536, a
            // counter that keeps growing past the 16-bit range.
            Int16 short_diff = (Int16)((Int16)Packet.GetSequenceNumber(incoming_datagram_bytes) - (Int16)SeqNumber); // correct roll over after 65535
            SeqNumber += short_diff;

            // Same idea in 32 bits for the timestamp, so a step across 0xffffffff adds a small
            // positive difference.
            Int32 int_diff = (Int32)Packet.GetTimestamp(incoming_datagram_bytes) - (Int32)TimeStamp; // correct roll over after 0xffffffff
            TimeStamp += int_diff;
            return;
        }

        #region IDisposable
        public void Dispose()
        {
            if (_isDisposed) { return; }
            _isDisposed = true;

            if (MediaSample.IsValid())
            {
                MediaSample.Dispose();
            }
        }
        #endregion
    }
}
