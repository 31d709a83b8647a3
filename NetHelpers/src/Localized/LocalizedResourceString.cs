/*
 * Pairs a resource key with a ResourceManager to read a localized string or image;
 * LocalizedDisplayNameAttribute uses it for its DisplayName.
 */
using System;
using System.Drawing;
using System.Resources;

namespace NetHelpers.Localized
{
    public class LocalizedResourceString
    {
        private string _resourceKey;
        private ResourceManager _resourceManager;

        /// <summary>
        /// A null or empty key throws. With no resource_file_name the manager is built from
        /// resourceType; otherwise resource_file_name is the base name looked up in resourceType's
        /// assembly.
        /// </summary>
        public LocalizedResourceString(string resourceKey, Type resourceType, string resource_file_name = null)
        {
            if (string.IsNullOrEmpty(_resourceKey = resourceKey))
                throw new ArgumentNullException("Resource key can not be empty or null");

            if (string.IsNullOrEmpty(resource_file_name))
                _resourceManager = new ResourceManager(resourceType);
            else
            {
                _resourceManager = new ResourceManager(resource_file_name, resourceType.Assembly);
            }
        }

        /// <summary>
        /// Takes the manager as given and does not validate the key.
        /// </summary>
        public LocalizedResourceString(string resourceKey, ResourceManager resourceManager)
        {
            this._resourceKey = resourceKey;
            this._resourceManager = resourceManager;
        }

        public string Value
        {
            get { return _resourceManager.GetString(_resourceKey); }
        }
        /// <summary>
        /// Null when the resource is missing or is not an Image.
        /// </summary>
        public Image Image
        {
            get { return _resourceManager.GetObject(_resourceKey) as Image; }
        }
        /// <summary>
        /// Returns the key itself when the lookup gives null or empty text.
        /// </summary>
        public static string GetLocalizedValue(string key, Type resType)
        {
            LocalizedResourceString LRS = new LocalizedResourceString(key, resType);
            if (string.IsNullOrEmpty(LRS.Value))
                return key;

            return LRS.Value;

        }
    }
}
