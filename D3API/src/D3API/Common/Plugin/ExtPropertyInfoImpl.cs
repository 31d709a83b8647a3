using System;

using Solrovan;
using Solrovan.ExtProperty;

namespace D3API.Common.Plugin
{
    /// <summary>
    /// used when need to register some extproperty for targer during plugin usage
    /// </summary>
    public class ExtPropertyInfoImpl : IExtPropertyInfo, IUnique
    {
        public String UserName
        {
            get;
            set;
        }

        public string UID
        {
            get;
            set;
        }
    }
}
