/*
 * Parameterless handler that signals a device driver has connected.
 */
namespace Solrovan.ManCamSystem.Objects.Driver
{
    public delegate void DeviceDriverConnected();
}
