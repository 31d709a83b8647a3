using System;
using System.ComponentModel;
using NetHelpers.Localized;

namespace Solrovan.Helpers
{
    /// <summary>
    /// Description text read from the resources of the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        readonly LocalizedResourceString resource;

        public LocalizedDescriptionAttribute(string resourceKey, Type resourceType, string resource_file_name = null)
        {
            resource = new LocalizedResourceString(resourceKey, resourceType, resource_file_name);
        }

        public override string Description
        {
            get { return resource.Value; }
        }
    }

    /// <summary>
    /// Category name read from the resources of the given type; the key itself when it is not there.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedCategoryAttribute : CategoryAttribute
    {
        readonly LocalizedResourceString resource;

        public LocalizedCategoryAttribute(string resourceKey, Type resourceType)
            : base(resourceKey)
        {
            resource = new LocalizedResourceString(resourceKey, resourceType);
        }

        protected override string GetLocalizedString(string value)
        {
            return resource.Value;
        }
    }

    /// <summary>
    /// Help address of a component, read from the resources of the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class LocalizedHelpURI : System.Attribute
    {
        readonly LocalizedResourceString resource;

        public LocalizedHelpURI(string resourceKey, Type resourceType)
        {
            resource = new LocalizedResourceString(resourceKey, resourceType);
        }

        /// <summary>
        /// Null when the resource is missing or is no absolute address.
        /// </summary>
        public Uri HelpLocation
        {
            get
            {
                Uri uri;
                return Uri.TryCreate(resource.Value, UriKind.Absolute, out uri) ? uri : null;
            }
        }
    }

    /// <summary>
    /// Icon of a component, read from the resources of the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ResourceImageAttribute : System.Attribute
    {
        readonly LocalizedResourceString resource;

        public ResourceImageAttribute(string resourceKey, Type resourceType)
        {
            resource = new LocalizedResourceString(resourceKey, resourceType);
        }

        public System.Drawing.Image Image
        {
            get { return resource.Image; }
        }
    }
}
