/*
 * Loads a ResourceDictionary compiled as BAML from an assembly's embedded .resources containers.
 * BamlResolver scans the manifest resources and reads each container with ResourceReader. It
 * returns the first entry whose key ends in .baml, whose value is a Stream, and whose key matches
 * the requested name. The static methods feed that stream through Baml2006Reader into
 * XamlReader.Load and return the result as a ResourceDictionary. One variant builds the resolver
 * inside a separate AppDomain, loads the assembly there, and unloads the domain afterwards.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Controls;
using System.Resources;
using TORBEVIA.Diagnostics;
using System.Xaml;
using System.Windows.Markup;
using System.Windows.Baml2006;
using System.Reflection;
using System.Windows;

namespace Controls.Helpers
{
    /// <summary>
    /// Хелпер для загрузки ресурсов из Dll
    /// </summary>
    public static class ResourcesHelper
    {
        /// <summary>
        /// The interface lets the resolver be used through the proxy returned by
        /// CreateInstanceAndUnwrap in another domain.
        /// </summary>
        public interface IBamlResolver
        {
            Stream LoadThemeResourceDictionary( string assemblyPath, string bamlResourceName);

            Stream LoadThemeResourceDictionary(Assembly assembly, string bamlResourceName);
        }

        /// <summary>
        /// Deriving from MarshalByRefObject makes an instance created in another AppDomain
        /// reachable by reference through a proxy.
        /// </summary>
        class BamlResolver : MarshalByRefObject, IBamlResolver
        {
            #region IBamlResolver Members

            /// <summary>
            /// Resources that live in another assembly are skipped. The first matching entry in
            /// manifest and reader order wins, and null is returned when nothing matches.
            /// </summary>
            public Stream LoadThemeResourceDictionary(Assembly assembly, string bamlResourceName)
            {
                var resourcesNameS = assembly.GetManifestResourceNames();
                foreach (string resourcesName in resourcesNameS)
                {
                    var resourceFile = assembly.GetManifestResourceInfo(resourcesName);
                    if (resourceFile.ResourceLocation != ResourceLocation.ContainedInAnotherAssembly &&
                        resourcesName.EndsWith(".resources", StringComparison.OrdinalIgnoreCase))
                    {
                        Stream stream = assembly.GetManifestResourceStream(resourcesName);
                        using (ResourceReader reader = new ResourceReader(stream))
                        {
                            foreach (DictionaryEntry entry in reader)
                            {
                                if (IsRelevantResource(entry, bamlResourceName))
                                {
                                    return entry.Value as Stream;
                                }
                            }
                        }
                    }
                }
                return null;
            }

            public Stream LoadThemeResourceDictionary(string assemblyPath, string bamlResourceName)
            {
                // LoadFrom loads the assembly into the domain running this resolver, which is the
                // separate domain in the Domen variant.
                var assembly = Assembly.LoadFrom(assemblyPath);
                return LoadThemeResourceDictionary(assembly, bamlResourceName);
            }

            #endregion

            /// <summary>
            /// The whole key is compared case-insensitively, so resourceName must be the full entry
            /// key including its folder and ".baml". A null or empty name accepts the first BAML
            /// entry. A non-string key gives a null extension and fails the first check.
            /// </summary>
            private bool IsRelevantResource(DictionaryEntry entry, string resourceName)
            {
                string key = entry.Key as string;
                string extension = Path.GetExtension(key);
                return string.Compare(extension, ".baml", true) == 0 && entry.Value is Stream &&
                       (string.IsNullOrEmpty(resourceName) || string.Compare(resourceName, key, true) == 0);
            }
        }

        public static ResourceDictionary LoadThemeResourceDictionaryFromDomen(string assemblyPath,
                                                                       string bamlResourceName)
        {
            AppDomain appDomain = null;
            try
            {
                appDomain = AppDomain.CreateDomain("Theme1");

                var t = typeof(BamlResolver);
                // Creates BamlResolver from the executing assembly inside the new domain and
                // returns a proxy to it.
                var appDomainType = appDomain.CreateInstanceAndUnwrap(Assembly.GetExecutingAssembly().FullName, t.FullName);
                IBamlResolver resolver = (IBamlResolver)appDomainType;
                if (resolver != null)
                {
                    // This variant has no catch, so loading or parsing errors propagate; the
                    // finally block still unloads the domain.
                    Stream resourceDictionaryStream = resolver.LoadThemeResourceDictionary(assemblyPath, bamlResourceName);
                    Baml2006Reader bamlReader = new Baml2006Reader(resourceDictionaryStream);
                    ResourceDictionary resourceDictionary = System.Windows.Markup.XamlReader.Load(bamlReader) as ResourceDictionary;
                    return resourceDictionary;
                }
            }
            finally
            {
                if (appDomain != null)
                {
                    AppDomain.Unload(appDomain);
                }
                appDomain = null;
            }
            return null;
        }

        public static ResourceDictionary LoadThemeResourceDictionary(string assemblyPath, string bamlResourceName)
        {
            try
            {
                // This in-process variant loads the assembly into the current domain. Any
                // exception is passed to Debug.Assert with its message, and null is returned.
                IBamlResolver resolver = new BamlResolver();
                if (resolver != null)
                {
                    Stream resourceDictionaryStream = resolver.LoadThemeResourceDictionary(assemblyPath, bamlResourceName);
                    Baml2006Reader bamlReader = new Baml2006Reader(resourceDictionaryStream);
                    // The "as" cast yields null when the BAML root is not a ResourceDictionary.
                    ResourceDictionary resourceDictionary = System.Windows.Markup.XamlReader.Load(bamlReader) as ResourceDictionary;
                    return resourceDictionary;
                }
            }
            catch (Exception ex)
            {
                Debug.Assert(false, ex.Message);
            }
            return null;
        }

        public static ResourceDictionary LoadThemeResourceDictionary(Assembly assembly, string bamlResourceName)
        {
            try
            {
                // This overload works on an assembly that is already loaded and handles errors the
                // same way as the path overload.
                IBamlResolver resolver = new BamlResolver();
                if (resolver != null)
                {
                    Stream resourceDictionaryStream = resolver.LoadThemeResourceDictionary(assembly, bamlResourceName);
                    Baml2006Reader bamlReader = new Baml2006Reader(resourceDictionaryStream);
                    ResourceDictionary resourceDictionary = System.Windows.Markup.XamlReader.Load(bamlReader) as ResourceDictionary;
                    return resourceDictionary;
                }
            }
            catch (Exception ex)
            {
                Debug.Assert(false, ex.Message);
            }
            return null;
        }
    }
}
