using System;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// A named region preset of a network.
    /// </summary>
    [Serializable]
    public class RegionItem : ICloneable
    {
        public RegionItem(int networkId, string name)
        {
            NetworkId = networkId;
            Name = name;
        }

        public int NetworkId { get; set; }

        public string Name { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
