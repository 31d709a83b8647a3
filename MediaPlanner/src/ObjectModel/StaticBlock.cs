using System;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The seconds of every block of a network that are taken by spots placed outside the planner
    /// (service lines, station's own spots), counted as occupied.
    /// </summary>
    [Serializable]
    public class StaticBlock
    {
        public StaticBlock() { }

        public StaticBlock(Network network)
        {
            NetworkId = network.Id;
            NetworkName = network.Name;
        }

        public int NetworkId { get; set; }

        public string NetworkName { get; set; }

        public int StaticOffsetValue { get; set; }
    }
}
