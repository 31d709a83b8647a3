/*
 * Exports a class as an IPlugin through MEF and supplies its metadata; the title and description
 * are read on first use from public static string properties of ResourceType named by TitleKey and
 * DescriptionKey, and the results are cached.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using Contracts;

namespace Infrastructure.Plugin
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    [MetadataAttribute]
    public class PluginExportAttribute : ExportAttribute, IPluginMetadata
    {
        public PluginExportAttribute(string name)
            : base(typeof(IPlugin))
        {
            Name = name;
        }

        public Type ResourceType { get; set; }

        public string TitleKey { get; set; }

        public string DescriptionKey { get; set; }

        public string Name { get; protected set; }

        public PluginCategory Category { get; set; }

        private string _Title;
        public string Title
        {
            get
            {
                // A null result is not cached, so without ResourceType and TitleKey the lookup
                // repeats on every read and Title falls back to Name.
                if (_Title == null)
                    _Title = GetResourceString(TitleKey);

                return _Title ?? Name;
            }
        }

        private string _Description;
        public string Description
        {
            get
            {
                if (_Description == null)
                    _Description = GetResourceString(DescriptionKey);

                return _Description;
            }
        }


        private string GetResourceString(string key)
        {
            // Without a resource type the key itself is returned as the text; a key that names no
            // public static property throws InvalidOperationException.
            if (ResourceType == null || key == null)
                return key;

            var res = ResourceType.GetProperty(key, BindingFlags.Public | BindingFlags.Static);

            if (res == null)
                throw new InvalidOperationException("String not found");

            return (string)res.GetValue(null);
        }
    }
}
