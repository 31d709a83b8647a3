/*
 * Enumerable extenders created for one instance id under a parent extension point.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Solrovan.Plugins
{
    public interface IExtenderSet : IEnumerable
    {
        String InstanceId { get; }

        IExtensionPoint ParentPoint { get; }

        void Shutdown();
    }
}
