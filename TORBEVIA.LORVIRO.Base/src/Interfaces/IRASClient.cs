using D3Services.Base.Interfaces;

namespace TORBEVIA.LORVIRO.Base.Interfaces
{
    /// <summary> The client of the LORVIRO service (LORVIROClient), which takes the service's callbacks itself. </summary>
    public interface IRASClient : IRASServiceCallback, IServiceClient
    {
    }
}
