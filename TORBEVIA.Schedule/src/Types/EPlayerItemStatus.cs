/*
 * Player item statuses pinned to values 0 to 4; each member is marked EnumMember for data-contract
 * serialization.
 */
using System.Runtime.Serialization;


namespace TORBEVIA.Schedule.Types
{
    [DataContract]
    public enum EPlayerItemStatus
    {
        [EnumMember]
        Ready = 0,
        [EnumMember]
        Next = 1,
        [EnumMember]
        Playing = 2,
        [EnumMember]
        Done = 3,
        [EnumMember]
        Skipped = 4
    }
}
