/*
 * Builds unsecured net.tcp bindings and uses them to create client channel factories and opened
 * service hosts. Each binding has a one-hour receive timeout and message, buffer and reader quotas
 * raised to two billion. Every factory and host created here goes through CreateDefaultBinding, so
 * clients and servers share the same limits. Only the transfer mode differs from call to call.
 */
using System;
using System.ServiceModel;

namespace D3Services.Base
{
    public static class ChannelsFactoryHelper
    {
        /// <summary>
        /// Two billion is below int.MaxValue (2,147,483,647), so the value fits both the int and
        /// the long quota properties.
        /// </summary>
        private const int MAX_SIZE = 2000000000;

        /// <summary>
        /// Each call returns a new binding instance, so changing one caller's binding does not
        /// affect any other.
        /// </summary>
        public static NetTcpBinding CreateDefaultBinding(TransferMode transfer_mode)
        {
            NetTcpBinding nettcpBinding = new NetTcpBinding(SecurityMode.None)
            {
                ReceiveTimeout = new TimeSpan(1, 0, 0),
                MaxBufferSize = MAX_SIZE,
                MaxBufferPoolSize = MAX_SIZE,
                MaxReceivedMessageSize = MAX_SIZE,
                TransferMode = transfer_mode
            };
            nettcpBinding.ReaderQuotas.MaxArrayLength = nettcpBinding.ReaderQuotas.MaxArrayLength = nettcpBinding.ReaderQuotas.MaxDepth = nettcpBinding.ReaderQuotas.MaxNameTableCharCount = nettcpBinding.ReaderQuotas.MaxBytesPerRead = nettcpBinding.ReaderQuotas.MaxStringContentLength = MAX_SIZE;
            return nettcpBinding;
        }

        public static ChannelFactory<T> CreateFactory<T>(string uri, TransferMode transfer_mode)
        {
            // A null or empty uri yields null instead of a factory, so callers must check the
            // result before using it.
            return string.IsNullOrEmpty(uri) ? null : new ChannelFactory<T>(CreateDefaultBinding(transfer_mode), new EndpointAddress(uri));
        }

        public static ServiceHost CreateHost<T>(T contract, Type interface_t, Uri address, string name, TransferMode transfer_mode)
        {
            NetTcpBinding b = CreateDefaultBinding(transfer_mode);
            ServiceHost serviceHost = new ServiceHost(contract, address);
            serviceHost.AddServiceEndpoint(interface_t, b, name);
            // The host is already open when it is returned, and the caller is responsible for
            // closing it.
            serviceHost.Open();
            return serviceHost;
        }

        /// <summary>
        /// Builds the base address from a string; an invalid url makes the Uri constructor throw
        /// before any host exists.
        /// </summary>
        public static ServiceHost CreateHost<T>(string url, TransferMode transfer_mode, T contract, Type contract_type, string name)
        {
            NetTcpBinding b = CreateDefaultBinding(transfer_mode);
            ServiceHost serviceHost = new ServiceHost(contract, new Uri(url));
            serviceHost.AddServiceEndpoint(contract_type, b, name);
            serviceHost.Open();
            return serviceHost;
        }
    }
}
