using System;

namespace TORBEVIA.Media
{
    /// <summary> Names the class whose objects a node export creates. </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class CreatedAttribute : Attribute
    {
        public CreatedAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }
    }
}
