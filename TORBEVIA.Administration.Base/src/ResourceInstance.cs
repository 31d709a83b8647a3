/*
 * Represents one named resource of a given resource type and defines how instances are compared
 * and ordered. The name also serves as the identifier, so UID always mirrors DisplayName. Ordering
 * and the == operator compare first by the type's name and then by the instance name, both
 * ignoring case. Equals and GetHashCode compare the same two fields case-sensitively, so the two
 * kinds of equality can disagree.
 */
using System;
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Core;

namespace TORBEVIA.Administration.Base
{
    public class ResourceInstance : IResourceInstance
    {
        public string UID { get { return DisplayName; } }
        public IResourceType ResourceType { get; set; }
        public string DisplayName { get; set; }

        public ResourceInstance(string unique_name, IResourceType type)
        {
            DisplayName = unique_name;
            ResourceType = type;
        }

        public ResourceInstance()
        {
            
        }

        public bool IsTypeDefind()
        {
            return ResourceType != null;
        }

        public bool IsTypeOnly()
        {
            var temp = ResourceType as ResourceType;
            // True only when ResourceType is a concrete ResourceType that has a name or instances,
            // and the instance itself has no name.
            return ((!ReferenceEquals(temp, null)) && (! temp.IsEmpty()) && string.IsNullOrEmpty(UID));
        }
        public bool IsEmpty()
        {
            // ResourceType.IsNullOrEmpty here is the extension that tests for null or empty
            // ToString text, not ResourceType.IsEmpty.
            return string.IsNullOrEmpty(UID) && ResourceType.IsNullOrEmpty();
        }

        public static bool operator <(ResourceInstance ri1, ResourceInstance ri2)
        {
            // Both types go through ResourceType's < operator, so names are compared ordinally
            // ignoring case: types "Printer" and "printer" tie, and then the instance names
            // decide.
            ResourceType temp1 = ri1.ResourceType as ResourceType, temp2 = ri2.ResourceType as ResourceType;
            if (temp1 < temp2) return true;
            if (temp1 == temp2 && String.Compare(ri1.UID, ri2.UID, StringComparison.OrdinalIgnoreCase) < 0) return true;
            return false;
        }
        public static bool operator >(ResourceInstance ri1, ResourceInstance ri2)
        {
            return (! (ri1 < ri2));
        }
        public static bool operator ==(ResourceInstance ri1, ResourceInstance ri2)
        {
            // A null or empty operand makes the result false, even when both operands are null, so
            // null checks on this type need ReferenceEquals.
            if (ri1.IsNullOrEmpty() || ri2.IsNullOrEmpty()) return false;
            ResourceType temp1 = ri1.ResourceType as ResourceType, temp2 = ri2.ResourceType as ResourceType;
            if (temp1 != temp2) return false;
            if (String.Compare(ri1.UID, ri2.UID, StringComparison.OrdinalIgnoreCase) != 0) return false;
            return true;
        }
        public static bool operator !=(ResourceInstance ri1, ResourceInstance ri2)
        {
            return (!(ri1 == ri2));
        }

 

        /// <summary>
        /// Unlike ==, this uses ResourceType.Equals and compares DisplayName with case.
        /// </summary>
        protected bool Equals(ResourceInstance other)
        {
            return Equals(ResourceType, other.ResourceType) && string.Equals(DisplayName, other.DisplayName);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((ResourceInstance) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 spreads the type hash before the XOR with the name hash;
                // unchecked lets the multiplication wrap instead of throwing.
                return ((ResourceType != null ? ResourceType.GetHashCode() : 0) * 397) ^ (DisplayName != null ? DisplayName.GetHashCode() : 0);
            }
        }
    }
}
