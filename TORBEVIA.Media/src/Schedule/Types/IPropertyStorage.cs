/*
 * Holds property values, looked up by IProperty or by string id. Add and delete return a bool
 * result.
 */
namespace TORBEVIA.Schedule.Types
{
    using System.Collections.Generic;

    public interface IPropertyStorage
    {
        IEnumerable<IPropertyValue> PropertyValues { get; }

        IPropertyValue GetProperty(IProperty property);
        IPropertyValue GetProperty(string dbId);

        bool AddPropertyValue(IPropertyValue prop_value);
        bool DelProperty(IProperty property);
    }
}
