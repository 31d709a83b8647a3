/*
 * Serializable settings for the database service, carrying only the base settings members.
 */
using System.Runtime.Serialization;
using D3Services.Services;

namespace DB.Service
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class DBSettings : CreatureSettingsBase
    {
    }
}
