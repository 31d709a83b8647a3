/*
 * Data contract for this service's settings. It adds no members, so the ServiceSettings URI comes
 * from the base class.
 */
using Configurator;
using D3Services;
using D3Services.Services;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Settings.Service
{
    [DataContract(Namespace = "http://vendor.example")]
    public class SettingsSettings : CreatureSettingsBase
    {
    }
}
