/*
 * A named point requiring an interface type that creates extender sets per instance id.
 */
using System;

namespace Solrovan.Plugins
{
    public interface IExtensionPoint
    {
        String PointName { get; }
        Type ExtenderInterface { get; }
        IExtenderSet CreateExtenders(String instance_id);
        void Shutdown();
    }
}
