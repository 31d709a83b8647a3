using System.Runtime.Serialization;

namespace D3Services
{
    /// <summary>
    /// Service item actions
    /// </summary>
    [DataContract(Namespace = "http://solrovan.ru")]
    public enum ServiceAction
    {
        /// <summary>
        /// Add element
        /// </summary>
        [EnumMember] Add = 1,

        /// <summary>
        /// Modify element
        /// </summary>
        [EnumMember] Edit = 2,

        /// <summary>
        /// Delete element
        /// </summary>
        [EnumMember] Delete = 3
    }
}
