/*
 * Holds licence service settings and adds nothing to its base. It is serialized as a data contract
 * under the given namespace.
 */
using Configurator;
using D3Services;
using D3Services.Services;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Licence.Service {
    [DataContract(Namespace = "http://solrovan.ru")]
    public class LicenceSettings : CreatureSettingsBase {
		public LicenceSettings() {
		}
    }
}
