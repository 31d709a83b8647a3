/*
 * Display-name attribute for enum fields whose text comes from the resources of the given type,
 * looked up by the data key.
 */
using System;
using System.ComponentModel;
using System.Resources;

/// <summary>
///     Попробовать локализовать строку тула тип
/// </summary>
namespace NetHelpers
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDisplayNameAttribute : DisplayNameAttribute
    {
        public EnumDisplayNameAttribute(string data, Type resource)
            : base(Lookup(data, resource))
        {
        }

        /// <summary>
        /// Any exception while creating the ResourceManager or reading the string returns the key
        /// itself.
        /// </summary>
        private static string Lookup(string key, Type resource)
        {
            try
            {
                var rm = new ResourceManager(resource);
                return rm == null ? key : rm.GetString(key);
            }
            catch
            {
                return key;
            }
        }
    }
}
