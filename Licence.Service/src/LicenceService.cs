/*
 * Exposes licence operations as a WCF service whose calls pass straight through to a shared
 * LicenceManager obtained through MEF composition. One service instance serves every client and
 * may handle calls concurrently, so the manager is what must cope with parallel access. When any
 * client channel disconnects, the manager's licences are cleared after the base class has handled
 * the disconnect.
 */
using TORBEVIA.Licence;
using TORBEVIA.Licence.Base.Interfaces;
using D3Services;
using D3Services.Services;
using D3Services.Base.Interfaces;
using System;
using System.ComponentModel.Composition;
using System.ServiceModel;

namespace Licence.Service {
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class LicenceService : ServiceBase<ILicenceCallback>, ILicenceService, IServiceBase {

        private readonly TORBEVIA.Core.IDebugLogStream _debugLogStream;

        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        private TORBEVIA.Core.LicenceManager LicenceManager { get; set; }

        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        private TORBEVIA.Core.IDebugLog DebugLog { get; set; }

        public LicenceService() :
            base() {

            // Fills the Import properties from the application container. This must run before
            // DebugLog is read below, because the constructor chain does not set property imports.
            AttributedModelServices.SatisfyImportsOnce(
                 Configurator.AppComposer.Current.Container, this);

            // Only DebugLog is checked here. A missing LicenceManager would instead surface on the
            // first call or disconnect.
            if (DebugLog == null)
                throw new ArgumentNullException();

            _debugLogStream     = DebugLog.GetStream(GetType().Name);

            _channelManager     = new ServiceChannelManager<ILicenceCallback>(DebugLog);
        }

        protected override void OnChannelDisconnected(ServiceChannel<ILicenceCallback> channel) {
            base.OnChannelDisconnected(channel);

            LicenceManager.ClearLicences();
        }

		/// <summary>
		/// Each operation returns exactly what the manager gives for the token.
		/// </summary>
		public TORBEVIA.Core.LicenceInfo GetLicenceInfo(string licence_token) {
			return LicenceManager.GetLicenceInfo(licence_token);
		}

		public bool Increment(string licence_token) {
			return LicenceManager.Increment(licence_token);
		}

		public bool Decrement(string licence_token) {
			return LicenceManager.Decrement(licence_token);
		}
	}
}
