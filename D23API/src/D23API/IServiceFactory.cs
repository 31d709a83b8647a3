/*
 * Builds an instance of a requested Type; ServiceProvider calls it when its cache has no instance
 * of that type.
 */
using System;

namespace D23API
{
    public interface IServiceFactory
    {
        object Construct(Type type);
    }
}
