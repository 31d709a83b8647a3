using System;
using System.Collections.Generic;

namespace D3Services.Base.Interfaces
{
    /// <summary>
    /// A duplex client of TService that receives the service's calls on its TCallback.
    /// </summary>
    public interface IServiceClient<TService, TCallback> : IServiceClient
    {
        void Init(TCallback callback, string endpoint, IEnumerable<Type> known_types = null);
    }
}
