/*
 * Extends a property provider to load, save or set one property across many objects in one call.
 */
using System.Collections.Generic;

namespace Solrovan.ExtProperty
{
    public interface IExtPropertyProviderMass : IExtPropertyProvider
    {
        void SaveProperties(IEnumerable<object> obj);
        void LoadProperties(IEnumerable<object> obj);
        void SetProperty(IEnumerable<object> obj, IExtPropertyInfo prop_info, object value);
    }
}
