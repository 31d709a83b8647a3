using System.Collections.Generic;

namespace UDPHelper
{
    /// <summary>
    /// Decides per outgoing packet whether to simulate loss, duplication or delay.
    /// </summary>
    public class UdpCorruptor : IUdpCorruptor
    {
        public int RegularCorruptionPeriod = 0; // if = 0, regular corruption is OFF, if 10 - every 10-th packet will be corrupted
        public CorruptionType RegularCorruptionType = CorruptionType.Drop;

        public List<int> DropMessages; // explicit numbers of messages to be dropped, in ascending order
        public int DropMessagesFrom = 0; // droping all messages comeing after this number and including this number. For flooding simulation

        private int _msgCounter = 0;
        public CorruptionType CanSend(byte[] packet)
        {
            // Packets are numbered from 0, so with a period of 10 packets 0, 10, 20 are hit.
            var msgCounter = _msgCounter++;
            // Only the head of DropMessages is checked, so the list must be ascending; a number
            // already passed blocks every later entry.
            if (DropMessages != null && DropMessages.Count > 0 && DropMessages[0] == msgCounter)
            {
                DropMessages.RemoveAt(0);
                return CorruptionType.Drop;
            }
            if (RegularCorruptionPeriod != 0 && msgCounter % RegularCorruptionPeriod == 0)
            {
                return RegularCorruptionType;
            }
            // DropMessagesFrom of 0 disables the flood rule, so dropping from packet 0 cannot be
            // expressed.
            if (DropMessagesFrom != 0 && msgCounter >= DropMessagesFrom)
            {
                return CorruptionType.Drop;
            }
            return CorruptionType.Off;
        }
    }
}
