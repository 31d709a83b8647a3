/*
 * A resource dictionary that loads each source URI only once per process. The first instance given
 * a URI loads it and registers itself in a static cache. Later instances given an equal URI merge
 * that cached instance instead of loading it again. Under a designer, the setter only records the
 * URI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace BriraVik.CustomControls
{
    /// <summary>SharedResourceDictionary to share resources between different ResourceDictionaries. 
    /// Loads Dictionary from MergedDictionaries of another ResourceDictionary</summary> 
    public class SharedResourceDictionary : ResourceDictionary
    {
        public Uri Source
        {
            get
            {
                if (IsInDesignMode)
                {
                    return base.Source;
                }

                return _sourceUri;
            }
            set
            {
                // for Blend
                if (IsInDesignMode)
                {
                    try
                    {
                        _sourceUri = new Uri(value.OriginalString);                        
                    }
                    catch { }

                    return;
                }

                try
                {
                    _sourceUri = new Uri(value.OriginalString);
                }
                catch { }

                // The cache is keyed by Uri equality and shared by every instance, so the first
                // dictionary created for a URI is the one that all later ones merge.
                if (!_sharedDictionaries.ContainsKey(value))
                {
                    base.Source = value;
                    _sharedDictionaries.Add(value, this);
                }
                else
                {
                    MergedDictionaries.Add(
                        _sharedDictionaries[value]);
                }
            }
        }

        /// <summary>
        /// Design mode is read from the default metadata value of
        /// DesignerProperties.IsInDesignModeProperty, which designers set to true.
        /// </summary>
        private static bool IsInDesignMode
        {
            get
            {
                return (bool)DependencyPropertyDescriptor.FromProperty(
                            DesignerProperties.IsInDesignModeProperty,
                            typeof(DependencyObject))
                            .Metadata.DefaultValue;

            }
        }       

        /// <summary>
        /// Holds a copy of the URI built from its OriginalString; the getter returns it outside
        /// design mode.
        /// </summary>
        private Uri _sourceUri;

        public static Dictionary<Uri, ResourceDictionary>
                                       _sharedDictionaries =
                   new Dictionary<Uri, ResourceDictionary>();
    }
}
