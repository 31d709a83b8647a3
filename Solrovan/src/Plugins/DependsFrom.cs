/*
 * Class attribute naming a type the decorated class requires; it may be repeated to name several.
 */
using System;

namespace Solrovan.Plugins
{
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class DependsFrom : System.Attribute
    {
        System.Type _RequiredType;

        public System.Type RequiredType
        {
            get { return _RequiredType; }
        }

        public DependsFrom(System.Type required_type)
        {
            _RequiredType = required_type;
        }
        

    }
}
