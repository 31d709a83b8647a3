/*
 * Gives the resource interfaces one shared null-or-empty test that treats an object as empty when
 * it is null or its ToString text is null or empty.
 */
using TORBEVIA.Administration.Base.Interfaces;

namespace TORBEVIA.Administration.Base
{
    public static class ResourceTypeExtensions
    {
        public static bool IsNullOrEmpty(this IResourceInstance resource_instance)
        {
            return CheckForNull(resource_instance);
        }
        public static bool IsNullOrEmpty(this IResourceType resource_type)
        {
            return CheckForNull(resource_type);
        }
        public static bool IsNullOrEmpty(this IPermissionContext context)
        {
            return CheckForNull(context);
        }
        public static bool IsNullOrEmpty(this IPermission permission)
        {
            return CheckForNull(permission);
        }


        /// <summary>
        /// Objects that keep object's default ToString return their type name, so for them only
        /// null counts as empty.
        /// </summary>
        private static bool CheckForNull(object obj)
        {
            return obj == null || string.IsNullOrEmpty(obj.ToString());
        }
    }

}
