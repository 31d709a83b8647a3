/*
 * Exposes a parameterless Start and Stop pair for controlling a host.
 */
namespace D3Services
{
    public interface IServiceHostControl
    {
        void Start();
        void Stop();
    }
}
