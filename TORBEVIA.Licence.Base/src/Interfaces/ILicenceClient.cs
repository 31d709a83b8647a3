/*
 * Client-facing licence operations that take a type or object rather than a token string.
 */
using System;
using TORBEVIA.Core;
using D3Services.Base.Interfaces;

namespace TORBEVIA.Licence.Base.Interfaces
{
    public interface ILicenceClient : IServiceClient
    {
        LicenceInfo GetLicenceInfo(Type licence_type);
        bool Increment(object licence_object);
        bool Decrement(object licence_object);
    }
}
