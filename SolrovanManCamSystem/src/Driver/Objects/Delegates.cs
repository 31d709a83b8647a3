/*
 * Driver-side callbacks for error text and for raw received byte buffers.
 */
namespace Solrovan.ManCamSystem.Driver.Objects
{
    public delegate void ErrorMessage(string msg);
    public delegate void ReceiveData(byte[] data);
}
