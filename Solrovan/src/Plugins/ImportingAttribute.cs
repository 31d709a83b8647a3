/*
 * Attributes that mark an importing property or parameter and an exported class. Exporting records
 * the exported type and whether instances are shared, and Singleton is the default policy.
 */
using System;

namespace Solrovan.Plugins
{
    [System.AttributeUsage(System.AttributeTargets.Property | AttributeTargets.Parameter, AllowMultiple = false)]
    public class Importing : System.Attribute
    {
        public Importing()
        {
        }
    }


    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false)]
    public class Exporting : System.Attribute
    {
        public Type ExportType { get; private set; }
        public bool Singleton { get; private set; }

        public Exporting(Type type_to_export, CreationPolicy policy = CreationPolicy.Singleton)
        {
            ExportType = type_to_export;
            // Any policy other than Singleton means a new instance on every Import.
            Singleton = policy == CreationPolicy.Singleton;
        }
    }
}
