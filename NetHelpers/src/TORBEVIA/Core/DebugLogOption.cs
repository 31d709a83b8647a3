using System.Runtime.Serialization;

namespace TORBEVIA.Core
{
    /// <summary>
    /// A switch of the debug log, e.g. whether a protocol's data is logged; saved by DebugLogOptionManager.
    /// </summary>
    [DataContract]
    public class DebugLogOption
    {
        public DebugLogOption(string optionId, string optionName, bool isActive, int verbosity = 0)
        {
            OptionId = optionId;
            OptionName = optionName;
            IsActive = isActive;
            Verbosity = verbosity;
        }

        [DataMember]
        public string OptionId { get; set; }

        [DataMember]
        public string OptionName { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public int Verbosity { get; set; }
    }
}
