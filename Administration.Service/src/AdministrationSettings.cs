/*
 * Settings type for the administration service host, adding no members to its serializable base.
 */
using System.Runtime.Serialization;
using TORBEVIA.Administration.Base;
using TORBEVIA.Administration.Base.Interfaces;
using D3Services.Services;

namespace Administration.Service
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class AdministrationSettings : CreatureSettingsBase
    {
    }
}
