/*
 * Self-hosts LicenceService over TCP with security mode None, at the relative address
 * LicenceService under the given base URI.
 */
using System;
using System.ServiceModel;
using TORBEVIA.Licence.Base.Interfaces;

namespace Licence.Service {
    internal class LicenceServiceHost : ServiceHost {
        public LicenceServiceHost(string uri) :
            base(typeof(LicenceService), new Uri(uri)) {
			AddServiceEndpoint(typeof(ILicenceService), new NetTcpBinding(SecurityMode.None), "LicenceService");
		}
    }
}
