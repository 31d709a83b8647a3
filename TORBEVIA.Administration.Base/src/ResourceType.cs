/*
 * Models a named resource type that keeps a registry of its instances, keyed by instance name. The
 * registry dictionary is created lazily, under a lock, on the first read of Instances or
 * AvailableInstances. AddResourceInstance admits only concrete ResourceInstance objects whose own
 * type matches this one by name. Ordering and == compare names ignoring case, while Equals also
 * requires the very same registry object, so two separately built types with one name are == but,
 * once either registry exists, not Equals.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Core;

namespace TORBEVIA.Administration.Base
{
    public class ResourceType : IResourceType
    {
        private readonly object _lockInstances = new object();
        private ConcurrentDictionary<string, IResourceInstance> _instances; 

        public string UID { get { return DisplayName; } }
        public IEnumerable<IResourceInstance> AvailableInstances { get { return Instances.Values; } }

        /// <summary>
        /// Double-checked creation: the outer test skips the lock once the dictionary exists, and
        /// the inner test keeps two racing threads from each creating one.
        /// </summary>
        private ConcurrentDictionary<string, IResourceInstance> Instances
        {
            get
            {
                if (_instances == null)
                {
                    using (new DbgLock(_lockInstances))
                    {
                        if (_instances == null) _instances = new ConcurrentDictionary<string, IResourceInstance>();
                    }
                }
                return _instances;
            }
        }
       
        public string DisplayName { get; set; }

        public ResourceType(string display_name)
        {
            DisplayName = display_name;
        }

        public ResourceType()
        {
        }

        public bool AddResourceInstance(IResourceInstance  resource_instance)
        {
            var temp = resource_instance as ResourceInstance;
            if (ReferenceEquals(temp, null) || !temp.IsTypeDefind()) return false;
            // The right side is typed as IResourceType, so the mixed overload applies and compares
            // UIDs ignoring case.
            if (this != temp.ResourceType) return false;
            // The dictionary uses default string keys, so instance names differing only in case
            // are stored separately; a repeated name returns false and leaves the first instance
            // in place.
            if (Instances.TryAdd(temp.UID, temp)) return true;
            return false;
        }
        public bool IsEmpty()
        {
            // Reading AvailableInstances creates the dictionary, so the null branch never holds;
            // the result is true only with no name and no instances.
            return string.IsNullOrEmpty(UID) && (AvailableInstances==null || !AvailableInstances.Any());
        }

        public static bool operator <(ResourceType r1, ResourceType r2)
        {
            // Ordinal comparison ignoring case: "alpha" < "Beta" is true because A sorts before B
            // once case is ignored.
            if (String.Compare(r1.UID, r2.UID, StringComparison.OrdinalIgnoreCase)<0) return true;
            return false;
        }
        public static bool operator >(ResourceType r1, ResourceType r2)
        {
            return (! (r1 < r2));
        }
        public static bool operator ==(ResourceType r1, ResourceType r2)
        {
            // Two nulls are equal; one null and one non-null are not.
            if (ReferenceEquals(r1, r2)) return true;
            if (ReferenceEquals(r1, null) || ReferenceEquals(r2, null)) return false;
            if (String.Compare(r1.UID, r2.UID, StringComparison.OrdinalIgnoreCase) != 0) return false;
            return true;
        }
        public static bool operator !=(ResourceType r1, ResourceType r2)
        {
            return (!(r1 == r2));
        }

        /// <summary>
        /// Picked over the overload above when the right operand's static type is IResourceType;
        /// only the UIDs decide.
        /// </summary>
        public static bool operator ==(ResourceType r1, IResourceType r2)
        {
            if (String.Compare(r1.UID, r2.UID, StringComparison.OrdinalIgnoreCase) != 0) return false;
            return true;
        }
        public static bool operator !=(ResourceType r1, IResourceType r2)
        {
            return (!(r1 == r2));
        }
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((ResourceType) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash uses only the name, so it stays the same when the dictionary is
                // made on first access.
                return (DisplayName != null ? DisplayName.GetHashCode() : 0);
            }
        }

        /// <summary>
        /// Registries compare by reference, and _instances is read directly so that the comparison
        /// does not create them.
        /// </summary>
        protected bool Equals(ResourceType other)
        {
            return Equals(_instances, other._instances) && string.Equals(DisplayName, other.DisplayName);
        }
    }
}
