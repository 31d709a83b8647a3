/*
 * Parameterless handler that signals a device has disconnected.
 */
namespace Solrovan.ManCamSystem.Objects.Driver
{
    public delegate void DeviceDisconnectedEventHandler();
}
