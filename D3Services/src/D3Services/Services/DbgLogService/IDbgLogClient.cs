using D3Services.Base.Interfaces;

namespace D3Services.Services.DbgLogService
{
    /// <summary>
    /// The client side of the debug-log service (DbgLogClient): its calls go through the client's Do, its
    /// connection state is the client's.
    /// </summary>
    public interface IDbgLogClient : IServiceClient<IDbgLogService, IDbgLogServiceCallback>, IDoService<IDbgLogService>
    {
    }
}
