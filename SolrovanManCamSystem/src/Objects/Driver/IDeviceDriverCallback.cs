/*
 * Duplex callback contract for driver results. It is one-way, so the service does not wait for the
 * client to reply.
 */
using System.ServiceModel;

namespace Solrovan.ManCamSystem.Objects.Driver
{
    public interface IDeviceDriverCallback
	{
        [OperationContract(IsOneWay = true)]
		void Receive( DeviceCommand devCmd, DeviceCommandResult cmdResult );
	}
}
