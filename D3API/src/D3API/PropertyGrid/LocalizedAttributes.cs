using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using NetHelpers.Localized;

namespace D3API.PropertyGrid
{
    /// <summary>
    /// Resource managers registered under an id, for the property grid attributes below.
    /// </summary>
    static class ResourceManagers
    {
        static readonly Dictionary<string, ResourceManager> Managers = new Dictionary<string, ResourceManager>();

        public static void Set(string id, ResourceManager resource_manager)
        {
            lock (Managers)
                Managers[id] = resource_manager;
        }

        /// <summary>
        /// Null while no manager is registered under id.
        /// </summary>
        public static string GetString(string key, string id)
        {
            ResourceManager manager;
            lock (Managers)
                Managers.TryGetValue(id, out manager);
            return manager == null ? null : new LocalizedResourceString(key, manager).Value;
        }
    }

    /// <summary>
    /// Property description read from the resource manager registered under id
    /// (SetResourceManager, before the grid reads the attributes).
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        readonly string resourceKey;
        readonly string id;

        public static void SetResourceManager(string id, ResourceManager resource_manager)
        {
            ResourceManagers.Set(id, resource_manager);
        }

        public LocalizedDescriptionAttribute(string resourceKey, string id)
        {
            this.resourceKey = resourceKey;
            this.id = id;
        }

        public override string Description
        {
            get { return ResourceManagers.GetString(resourceKey, id); }
        }
    }

    /// <summary>
    /// Property category read from the resource manager registered under id; the key while none is.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedCategoryAttribute : CategoryAttribute
    {
        readonly string id;

        public static void SetResourceManager(string id, ResourceManager resource_manager)
        {
            ResourceManagers.Set(id, resource_manager);
        }

        public LocalizedCategoryAttribute(string resourceKey, string id)
            : base(resourceKey)
        {
            this.id = id;
        }

        protected override string GetLocalizedString(string value)
        {
            return ResourceManagers.GetString(value, id);
        }
    }
}
