/*
 * Caches reflection results per Type and per PropertyInfo in four dictionaries: public instance
 * properties, implemented interfaces, type attributes and property attributes. Entries are filled
 * on first request and never evicted. Every access runs inside a DbgLock on _sync, and public
 * methods call the private scanners or each other while already inside that lock, so the same
 * thread takes it again. The GetAttributesIncludeInterfaces methods look for an attribute first on
 * the type or property itself. When none is found they fall back to the interfaces of the type,
 * walking them recursively through the same caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TORBEVIA.Core;
using NetHelpers;

namespace NetHelpers
{
    public class MetadataCache
    {
        #region Private Member Variables

        /// <summary>
        /// Keyed by type and filled by TryGetProperties, whose scan also fills _dicAttributes for
        /// every property returned.
        /// </summary>
        private readonly Dictionary<Type, PropertyInfo[]> _dicProperties = new Dictionary<Type, PropertyInfo[]>();
        private readonly Dictionary<Type, Type[]> _dicInterfaces = new Dictionary<Type, Type[]>();
        private readonly Dictionary<Type, Attribute[]> _dicTypeAttributes = new Dictionary<Type, Attribute[]>();
        /// <summary>
        /// Attributes per property, computed once by ScanProperties. Later calls return the same
        /// cached array, so all callers share it.
        /// </summary>
        private readonly Dictionary<PropertyInfo, Attribute[]> _dicAttributes = new Dictionary<PropertyInfo, Attribute[]>();
        /// <summary>
        /// The single lock object guarding all four dictionaries.
        /// </summary>
        readonly private object _sync = new object();

        #endregion

        #region Public methods

        /// <summary>
        /// A null type throws from the dictionary lookup. An unknown type is scanned once and
        /// cached, even when it has no attributes.
        /// </summary>
        public System.Attribute[] TryGetAttributes(Type t)
        {
            using (new DbgLock(_sync))
            {
                if (!_dicTypeAttributes.ContainsKey(t))
                {
                    ScanAttributesOfType(t);
                }

                return _dicTypeAttributes[t];
            }
        }

        public Type[] GetInterfaces(Type t)
        {
            using (new DbgLock(_sync, wait_timeout: 30))
            {
                Type[] value;

                if (_dicInterfaces.TryGetValue(t, out value))
                    return value;

                // The interface array is cached as returned, so repeated calls for a type hand out
                // the same array instance.
                value = t.GetInterfaces();
                _dicInterfaces[t] = value;

                return value;
            }
        }

        public PropertyInfo[] TryGetProperties(Type t)
        {
            using (new DbgLock(_sync))
            {
                // Unlike the attribute lookups, a null type returns null instead of throwing.
                if (t == null)
                    return null;

                PropertyInfo[] value;
                if (!_dicProperties.TryGetValue(t, out value))
                {
                    value = t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
                    _dicProperties[t] = value;
                    // Caching the properties also caches the attributes of each of them, so later
                    // TryGetAttributes(PropertyInfo) calls for these properties hit the cache.
                    ScanProperties(value);
                }

                return value;
            }
        }

        /// <summary>
        /// This is an iterator, so the lock is taken only when enumeration starts, not when the
        /// method is called. It is held until enumeration ends or the enumerator is disposed.
        /// </summary>
        public IEnumerable<T> GetAttributesIncludeInterfaces<T>(Type t_main, bool deepScan = false) where T : Attribute

        {
            using (new DbgLock(_sync))
            {
                var attrs = TryGetAttributes(t_main).Where(attr => attr is T).Cast<T>();

                var has_value = false;

                foreach (var at in attrs)
                {
                    has_value = true;
                    yield return at;
                }

                // Attributes on the type itself win: the interfaces are visited only if none
                // matched or deepScan asks for all. For example, a class marked with a matching
                // attribute returns just that attribute unless deepScan is true.
                if (has_value && !deepScan) yield break;

                var interfaces = GetInterfaces(t_main);

                foreach (var t in interfaces)
                {
                    // Recursion also runs through each interface's own interfaces, passing the
                    // same deepScan flag.
                    foreach (var item in GetAttributesIncludeInterfaces<T>(t, deepScan))
                    {
                        yield return item;
                    }
                }
            }
        }

        public IEnumerable<T> TryGetAttributes<T>(Type t) where T : Attribute
        {
            return TryGetAttributes(t)
                .Where(c => c is T).Cast<T>();
        }

        public T TryGetAttribute<T>(Type t) where T : Attribute
        {
            return TryGetAttributes<T>(t).FirstOrDefault();
        }

        // get property attributes
        public Attribute[] TryGetAttributes(PropertyInfo pi)
        {
            using (new DbgLock(_sync))
            {
                if (!_dicAttributes.ContainsKey(pi))
                {
                    ScanProperties(new[] { pi });
                }

                return _dicAttributes[pi];
            }
        }

        public IEnumerable<T> GetAttributesIncludeInterfaces<T>(PropertyInfo p_info) where T : Attribute
        {
            using (new DbgLock(_sync, wait_timeout: 20))
            {
                var attrs = TryGetAttributes(p_info)
                    .Where(attr => attr is T).Cast<T>();

                var has_value = false;

                foreach (var at in attrs)
                {
                    has_value = true;
                    yield return at;
                }

                // As with types, the property's own attributes take precedence over those found
                // through interfaces.
                if (has_value) yield break;

                // Interfaces come from the type the PropertyInfo was obtained from, and their
                // properties are matched to this one only by name.
                var interfaces = GetInterfaces(p_info.ReflectedType);

                foreach (var t in interfaces)
                {
                    // Once an interface has supplied a match, the remaining interfaces are not
                    // visited.
                    if (has_value) yield break;
                    var prop = TryGetProperties(t)
                        .FirstOrDefault(c => c.Name == p_info.Name);

                    if (prop == null) continue;

                    foreach (var item in GetAttributesIncludeInterfaces<T>(prop))
                    {
                        has_value = true;
                        yield return  item;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when neither the property nor any same-named interface property carries T.
        /// </summary>
        public T GetAttributeIncludeInterfaces<T>(PropertyInfo c) where T : Attribute
        {
            return GetAttributesIncludeInterfaces<T>(c).FirstOrDefault();
        }

        public IEnumerable<T> TryGetAttributes<T>(PropertyInfo pi) where T : Attribute
        {
            return TryGetAttributes(pi)
                .Where(c => c is T).Cast<T>();
        }

        public T TryGetAttribute<T>(PropertyInfo pi) where T : Attribute
        {
            return TryGetAttributes<T>(pi).FirstOrDefault();
        }

        #endregion

        #region Private Helper methods

        void ScanProperties(IEnumerable<PropertyInfo> props)
        {
            using (new DbgLock(_sync))
            {
                foreach (var p in props)
                {
                    Attribute[] v;
                    if (!_dicAttributes.TryGetValue(p, out v))
                    {
                        // Existing entries are left alone. The attributes come from the
                        // PropertyInfo extension of the same name, and its result is materialized
                        // into an array.
                        _dicAttributes[p] = p.GetAttributesIncludeInterfaces<Attribute>().ToArray();
                    }
                }
            }
        }

        void ScanAttributesOfType(Type t)
        {
            using (new DbgLock(_sync))
            {
                Attribute[] v;
                if (!_dicTypeAttributes.TryGetValue(t, out v))
                {
                    // Only the type's own attributes are cached here; interface attributes are not
                    // merged in but gathered by GetAttributesIncludeInterfaces.
                    var attrs = t.GetCustomAttributes().ToArray();
                    _dicTypeAttributes[t] = attrs;
                }
            }
        }

        #endregion
    }
}
