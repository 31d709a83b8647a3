/*
 * Supplies extended properties for target objects. It gets and sets values per property and loads
 * them. It saves them either internally with serialize options or externally.
 */
using System.Collections.Generic;

namespace Solrovan.ExtProperty
{
    public interface IExtPropertyProvider
    {
        IEnumerable<IExtPropertyInfo> Properties { get; }
        object GetProperty(object target, IExtPropertyInfo prop_info);
        void SetProperty(object target, IExtPropertyInfo prop_info, object value);
        void Load(object target);
        void SaveInternal(object target, ISerializeOptions opt);
        void SaveExternal(object target);
    }
}
