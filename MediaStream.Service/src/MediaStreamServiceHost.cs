/*
 * Hosts a single MediaStreamContract instance at the given address and exposes IStreamService
 * through one endpoint.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using D3Services.Base;
using MediaStreamBase;

namespace MediaStream.Service
{
  internal class MediaStreamServiceHost : ServiceHost
  {
    public MediaStreamServiceHost(string url) : base(new MediaStreamContract(), new Uri(url))
    {
      // Streamed transfer lets large media bodies pass without buffering whole messages.
      var b = ChannelsFactoryHelper.CreateDefaultBinding(TransferMode.Streamed);

      AddServiceEndpoint(typeof(IStreamService), b, MediaStreamServiceHostControl.SERVICE);
    }
  }
}
