/*
 * Yields the property descriptions that apply to a given type.
 */
namespace TORBEVIA.Schedule.Types
{
    using System;
    using System.Collections.Generic;

    public interface IPropertyDescriptor
    {
        IEnumerable<IPropertyDescription> GetPropertyDescription(Type type);
    }
}
