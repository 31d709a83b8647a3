/*
 * Runs a function against a service and wraps its outcome.
 */
using System;

namespace D3Services.Base.Interfaces
{
    public interface IDoFunc<T, TResult>
    {
        IServiceResult Do(Func<T, TResult> func);
    }
}
