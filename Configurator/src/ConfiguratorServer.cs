using System;
using System.ServiceModel;

namespace Configurator
{
	//это обертка для ServiceHost

	public class ConfiguratorServer : IDisposable {

		ServiceHost Host;
        ComponentConfiguratorService Service;

		private Boolean _isDisposed;

		public ConfiguratorServer(string address, int port, string endpoint_name, ICreatureContainer container) {
			Service = new ComponentConfiguratorService(container);
			Host = new ServiceHost(Service, new Uri("net.tcp://" + address + ":" + port));
			NetTcpBinding binding = new NetTcpBinding();
            // TimeSpan(1, 0, 0) is one hour: a session with no incoming message for that long is
            // dropped.
            binding.ReceiveTimeout = new TimeSpan(1, 0, 0);
            var ep = Host.AddServiceEndpoint(typeof(IComponentConfiguratorService), binding, endpoint_name);

            foreach (var od in ep.Contract.Operations)
            {
                // GetKnownTypes is queried again for each operation, and every settings type is
                // added to every operation.
                foreach (var t in container.GetKnownTypes()) {
                    od.KnownTypes.Add(t);
                }
            }
		}

		public void Open() {
            try
            {
                Host.Open();
            }
            catch (Exception ex)
            {
                // Open failures are asserted and rethrown; Close failures are only asserted.
                TORBEVIA.Diagnostics.Debug.Assert(false, ex.Message);
                throw;
            }
		}
        public void Close()
        {
            try
            {
                Host.Close();
            }
            catch (Exception ex)
            {
                TORBEVIA.Diagnostics.Debug.Assert(false, ex.Message);
            }
        }

		public void Dispose() {

            if (_isDisposed)
                return;

            // The flag is set before closing, so a second call, including one from the finalizer,
            // returns early even if Close threw.
            _isDisposed = true;

            try
            {
                Host.Close();
                Service.Dispose();
            }
            catch (Exception ex)
            {
                TORBEVIA.Diagnostics.Debug.Assert(false, ex.Message);
            }

            GC.SuppressFinalize(this);
		}

		~ConfiguratorServer() {
            if (!_isDisposed)
                Dispose();

            // This assertion is reached only when Dispose was never called, because Dispose
            // suppresses finalization.
            TORBEVIA.Diagnostics.Debug.Assert(false, "ConfiguratorServer was not disposed");
		}

	}
}
