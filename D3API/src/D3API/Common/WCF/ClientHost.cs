/*
 * Builds a WCF client proxy. The address is joined onto the URI, the binding is created by
 * reflection and optionally configured by the caller, and then a plain or a duplex channel factory
 * is chosen depending on whether an InstanceContext is given.
 */
using System;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.IO;

namespace D3API.Common.WCF {
    public class ClientHost {

        public static TContract CreateChannel<TContract, TBinding>(string uri, string address, InstanceContext instanceContext, Action<TBinding> set_binding_method = null)
        {
            if (!string.IsNullOrEmpty(address))
                uri = Path.Combine(uri, address).Replace("\\", "/");

            EndpointAddress epa = new EndpointAddress(uri);
            // TBinding needs a public parameterless constructor, or Activator throws.
            TBinding new_binding = (TBinding) Activator.CreateInstance(typeof(TBinding));
            if (set_binding_method != null) set_binding_method(new_binding);
            Binding binding = new_binding as Binding;

            if (instanceContext == null)
                return new ChannelFactory<TContract>(binding, epa).CreateChannel();
            else
                return new DuplexChannelFactory<TContract>(instanceContext, binding, epa).CreateChannel();
        }

    }

}
