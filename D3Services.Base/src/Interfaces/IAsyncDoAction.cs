/*
 * Runs an action against a service asynchronously and yields its outcome.
 */
using System;
using System.Threading.Tasks;

namespace D3Services.Base.Interfaces
{
    public interface IAsyncDoAction<T>
    {
        Task<IServiceResult> DoAsync(Action<T> func);
    }
}
