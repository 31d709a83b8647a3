/*
 * Splits a stream of received bytes into VISCA reply packets and tags each finished packet with a
 * command state. Aggregate can be called again and again with chunks, and its state carries across
 * calls, so a packet split over two chunks is joined. A packet opens on the start byte given to
 * the constructor and closes on 0xFF. Bytes between packets are dropped. The query methods search
 * every packet kept since the last Clear, and Clear empties the list and resets the state.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrovan.ManCamSystem.Objects.Driver
{
    public class VISCAReceivePacketAggregator
    {

        /// <summary>
        /// None waits for the start byte; Read appends each byte to the newest packet.
        /// </summary>
        private enum ProcessAggregateState : int
        {
            None,
            Read
        }

        private byte _startReceivePacketByte;

        /// <summary>
        /// Grows with each packet until Clear is called, so the queries see all replies since then.
        /// </summary>
        private List<VISCAReceivePacket> _aggregatePacks = new List<VISCAReceivePacket>();

        private ProcessAggregateState _aggregateState;

        public VISCAReceivePacketAggregator(byte start_byte)
        {
            _startReceivePacketByte = start_byte;
        }

        public void Aggregate(byte[] bytes)
        {
            foreach (byte b in bytes)
            {
                switch (_aggregateState)
                {
                    case ProcessAggregateState.None:

                        if (b == _startReceivePacketByte)
                        {
                            _aggregateState = ProcessAggregateState.Read;

                            _aggregatePacks.Add(new VISCAReceivePacket());

                            _aggregatePacks[_aggregatePacks.Count - 1].AddByte(b);
                        }


                        break;
                    case ProcessAggregateState.Read:

                        VISCAReceivePacket lastPacket = _aggregatePacks[_aggregatePacks.Count - 1];
                        lastPacket.AddByte(b);

                        // The terminator is appended before this check, so it is part of the
                        // packet.
                        if (b == 0xff)
                        {
                            _aggregateState = ProcessAggregateState.None;

                            // The upper nibble of the second byte picks the reply type; for
                            // example, 0x41 & 0xF0 gives 0x40. Values outside these cases leave
                            // CommandState unchanged.
                            VISCAReceivePacketState recieve_m = (VISCAReceivePacketState)((byte)(lastPacket.Packet[1] & 0xf0));

                            switch (recieve_m)
                            {
                                case VISCAReceivePacketState.ACCEPTED:
                                    _aggregatePacks[_aggregatePacks.Count - 1].CommandState = VISCACommandState.Accepted;
                                    break;
                                case VISCAReceivePacketState.COMPLETED:
                                    _aggregatePacks[_aggregatePacks.Count - 1].CommandState = VISCACommandState.Completed;
                                    break;
                                case VISCAReceivePacketState.ERROR:
                                    _aggregatePacks[_aggregatePacks.Count - 1].CommandState = VISCACommandState.Error;
                                    break;
                            }
                        }

                        break;
                }
            }
        }

        public void Clear()
        {
            _aggregatePacks.Clear();

            _aggregateState = ProcessAggregateState.None;
        }

        public VISCAReceivePacket GetLastCompleted()
        {
            // Returns the default value when no packet has completed.
            return _aggregatePacks.LastOrDefault(x => x.CommandState == VISCACommandState.Completed);
        }

        public VISCAReceivePacket GetLastError()
        {
            return _aggregatePacks.LastOrDefault(x => x.CommandState == VISCACommandState.Error);
        }

        public bool IsErrorOrComplete()
        {
            // True if any packet kept since the last Clear matches, not only the newest one.
            return _aggregatePacks.Any(x => x.CommandState == VISCACommandState.Completed || x.CommandState == VISCACommandState.Error);
        }
    }
}
