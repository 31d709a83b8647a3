namespace Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;

    /// <summary>
    /// This is a replacement for the default Resource Dictionary class, that does not
    /// correctly handle Resources that are required in the (..)DesignTools assemblies.
    /// </summary>
    public class SharedResourceDictionary : ResourceDictionary
    {
        /// <summary>
        /// Internal dictionary of shared resource dictionaries.
        /// </summary>
        public static Dictionary<Uri, ResourceDictionary> _sharedDictionaries = new Dictionary<Uri, ResourceDictionary>();

        /// <summary>
        /// Local member of the source uri.
        /// </summary>
        private Uri _sourceUri;

        /// <summary>
        /// Gets or sets the uniform resource identifier (URI) to load resources from.
        /// </summary>
        public new Uri Source
        {
            // In design mode the designer's own base Source is reported; at runtime the last
            // assigned URI.
            get
            {
                // If we are in design mode, then return the value
                // that was last passed in.
                return IsInDesignMode ? base.Source : _sourceUri;
            }

            set
            {
                // If we are in design mode, the just sore the Uri
                // and forget about the shared dictionary.
                if (IsInDesignMode)
                {
                    try
                    {
                        // A null value throws here and is swallowed, leaving the designer to load
                        // nothing shared.
                        _sourceUri = new Uri(value.OriginalString);
                    }
                    catch
                    {
                        // Ignore any source exceptions in design mode.
                    }

                    return;
                }

                // When loading in run-time, keep track of the 
                // Uri used for the Source.
                try
                {
                    // This copy only records the URI; a failure here is ignored and the caching
                    // below still uses value.
                    _sourceUri = new Uri(value.OriginalString);
                }
                catch
                {
                }

                // The first dictionary loaded for a URI is cached statically for the process;
                // later ones merge that instance instead of parsing the file again.
                if (!_sharedDictionaries.ContainsKey(value))
                {
                    base.Source = value;
                    // The cache holds every first instance for the life of the process and is
                    // never cleared.
                    _sharedDictionaries.Add(value, this);
                }
                else
                {
                    // If the ResourceDictionary is already loaded, then
                    // add the loaded ResourceDictionary class to the merged dictionaries.
                    MergedDictionaries.Add(
                        _sharedDictionaries[value]);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether we are in design mode.
        /// </summary>
        private static bool IsInDesignMode
        {
            get
            {
                var prop = DesignerProperties.IsInDesignModeProperty;
                // Reads the default value of the design-mode property, which the designer host
                // changes; at runtime it is false.
                return (bool)DependencyPropertyDescriptor.FromProperty(prop, typeof(DependencyObject)).Metadata.DefaultValue;
            }
        }
    }
}
