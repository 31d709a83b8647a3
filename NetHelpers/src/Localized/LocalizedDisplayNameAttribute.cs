using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Linq;

namespace NetHelpers.Localized
{
    /// <summary>
    /// Attribute to localize DisplayName attributes better known as Fields in a grid
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>
        /// Not synchronized; register managers before the attributes that use them are read.
        /// </summary>
        private static readonly Dictionary<string, ResourceManager> _dicManagers =
            new Dictionary<string, ResourceManager>();

        private LocalizedResourceString resource;

        public static void SetResourceManager(string id, ResourceManager resource_manager)
        {
            if (_dicManagers.ContainsKey(id))
                _dicManagers[id] = resource_manager;
            else
                _dicManagers.Add(id, resource_manager);
        }

        public LocalizedDisplayNameAttribute()
        {
        }
        /// <summary>
        /// Attribute accepting ResourceKey and type of Source as parameter
        /// </summary>
        /// <param name="resourceKey"></param>
        /// <param name="resourceType"></param>
        public LocalizedDisplayNameAttribute(string resourceKey, Type resourceType)
        {
            resource = new LocalizedResourceString(resourceKey, resourceType);
            ResourceKey = resourceKey;
        }

        /// <summary>
        /// Attribute accepting ResourceKey and id of a registered resource manager as parameter
        /// </summary>
        /// <param name="resourceKey"></param>
        /// <param name="id"></param>
        public LocalizedDisplayNameAttribute(string resourceKey, string id)
        {
            // If the id is not registered yet, resource stays null and DisplayName returns null.
            // Attribute constructors run when the attributes are read, so registration must come
            // before that.
            if (!_dicManagers.ContainsKey(id)) return;
            resource = new LocalizedResourceString(resourceKey, _dicManagers[id]);
            ResourceKey = resourceKey;
        }

        public LocalizedDisplayNameAttribute(string resourceKey, Type resourceType, string resource_file_name)
        {
            resource = new LocalizedResourceString(resourceKey, resourceType, resource_file_name);
            ResourceKey = resourceKey;
        }

        /// <summary>
        /// Getting Resourcekey for attribute, refers to resource file
        /// 
        /// </summary>
        public string ResourceKey { get; private set; }

        /// <summary>
        /// Getting value from the resource file by Resource key
        /// </summary>
        /// 
        public override string DisplayName
        {
            get
            {
                // Without a resource this returns null rather than the base display name.
                if (resource != null)
                    return resource.Value;
                return null;
            }
        }
    }
}
