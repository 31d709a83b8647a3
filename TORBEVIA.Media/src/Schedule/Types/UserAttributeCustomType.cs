/*
 * Data-contract enum of user attribute custom types backed by uint, with explicit values 0, 0xFE
 * (254), 0xFF (255) and 256.
 */
namespace TORBEVIA.Schedule.Types
{
	using System.Runtime.Serialization;

    [DataContract(Namespace = "http://mediavendor.example")]
    public enum UserAttributeCustomType : uint
    {
        [EnumMember]
        TVTYPE_NOCUSTOM = 0,
        [EnumMember]
        TVTYPE_CUSTOM_DATETIME = 0xFE,
        [EnumMember]
        TVTYPE_CUSTOM_BOOL = 0xFF,
        [EnumMember]
        TVTYPE_CUSTOM_HYPERLINK = 256
    }
}
