/*
 * Adds slash-separated path navigation over IValueContainer hierarchies, along with typed reads, a
 * depth-first walk and copying between containers. GetContainerByXPath and
 * GetOrAddContainerByXPath share one walker. It splits the path on '/' and steps through one
 * segment at a time using a supplied lookup, so the read version stops at the first missing level
 * and the other creates it. AddOrUpdate and GetValueByXPath treat the last segment as the value
 * name and everything before it as the container path. ForEach visits a container, then its
 * subcontainers recursively, then its own values, and stops as soon as the handler returns false.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Предоставляет методы для использования с <see cref="IValueContainer"/>
    /// </summary>
    public static class ValueContainerExtensions
    {

        /// <summary>
        /// Символ разделения пути в xpath
        /// </summary>
        public const char Separator = '/';

        /// <summary>
        /// Получить контейнер по xpath
        /// </summary>
        public static IValueContainer GetContainerByXPath(
            this IValueContainer container, 
            string xpath)
        {
            // Lookup only: a missing segment yields null, which ends the walk and is returned.
            return GetContainerByXPathBase(container, xpath, (c, s) => c.GetContainer(s));
        }

        /// <summary>
        /// Получить контейнер по xpath, если таковой не существует - создать и добавить по данному пути
        /// </summary>
        public static IValueContainer GetOrAddContainerByXPath(
            this IValueContainer container, 
            string xpath)
        {
            // Each step goes through GetOrAddContainer, so missing intermediate levels are created
            // and attached as the walk proceeds.
            return GetContainerByXPathBase(container, xpath, (c, s) => c.GetOrAddContainer(s));
        }

        /// <summary>
        /// Sets a value at a path such as "net/ip/port": containers "net" and "ip" are found or
        /// created, then "port" is added or overwritten.
        /// </summary>
        public static void AddOrUpdate(this IValueContainer container, string xpath, object value)
        {
            if (container == null || string.IsNullOrEmpty(xpath))
            {
                throw new ArgumentNullException();
            }
            var path = xpath.Split(Separator);
            if (path.Length == 0)
            {
                throw new ArgumentNullException();
            }
            var valueName = path[path.Length - 1];
            // Rejoins all segments but the last; for a one-segment path like "port" the joined
            // string is empty, so the walker returns container itself.
            var subCont = container.GetOrAddContainerByXPath(string.Join(Separator.ToString(), path, 0, path.Length - 1));
            var val = subCont.FindValue(valueName);
            // Updating the existing entry in place avoids adding a second value with the same
            // name.
            if (val == null)
            {
                subCont.AddValue(valueName, value);
            }
            else
            {
                val.Value = value;
            }
        }

        /// <summary>
        /// Walks the path using the given step function; a null or empty path returns the starting
        /// container unchanged.
        /// </summary>
        static IValueContainer GetContainerByXPathBase(
            IValueContainer container, 
            string xpath,
            Func<IValueContainer, string, IValueContainer> iterator)
        {
            if (string.IsNullOrEmpty(xpath))
            {
                return container;
            }
            string[] parts = xpath.Split(Separator);
            IValueContainer cur = container;
            foreach (string part in parts)
            {
                // Empty and whitespace-only segments are skipped, so "a//b/" and " a / b " both
                // resolve to a then b.
                string trimmed = part.Trim();
                if (!string.IsNullOrEmpty(trimmed))
                {
                    cur = iterator(cur, trimmed);
                    // Stops at the first missing level and returns null rather than passing null
                    // to the next step.
                    if (cur == null)
                    {
                        break;
                    }
                }
            }
            return cur;
        }

        /// <summary>
        /// Получить значение в указанном типе
        /// </summary>
        public static T GetObject<T>(this IValue value)
        {
            // The cast throws if GetObject returns another type, and unboxing null into a value
            // type T also throws.
            return (T)value.GetObject(typeof(T));
        }

        /// <summary>
        /// Получить значение контейнера по имени в указанном типе
        /// </summary>
        public static T GetValue<T>(this IValueContainer container, string name)
        {
            // For ValueContainer, an absent name of a value type yields a default instance, so
            // GetValue<int> of a missing name gives 0.
            return (T)container.GetValue(typeof(T), name);
        }

        /// <summary>
        /// Получить значение по xpath
        /// </summary>
        public static object GetValueByXPath(this IValueContainer container, string path)
        {
            if (container == null || string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException();
            }
            // Splits at the last separator: "a/b/c" looks up container path "a/b" and value "c"; a
            // path without '/' reads directly from container.
            int pos = path.LastIndexOf(Separator);
            if (pos == -1)
            {
                return container.GetValue(path);
            }
            string containerPath = path.Substring(0, pos);
            string valueName = path.Substring(pos + 1);
            var subCont = container.GetContainerByXPath(containerPath);
            if (subCont == null)
            {
                return null;
            }
            return subCont.GetValue(valueName);
        }

        /// <summary>
        /// Обойти иерархию контейнеров и значений, пока обработчик возвращает true
        /// </summary>
        public static bool ForEach(this IValueContainer vc, Func<IName, int, bool> proc)
        {
            return ForEach(vc, 0, proc);
        }

        /// <summary>
        /// indent is the depth passed to proc: 0 for the root, 1 for its direct subcontainers and
        /// values, and so on.
        /// </summary>
        static bool ForEach(IValueContainer vc, int indent, Func<IName, int, bool> proc)
        {
            // The container is reported before its contents; false here skips its children and
            // ends the whole walk.
            if (!proc(vc, indent))
            {
                return false;
            }
            ++indent;
            if (vc.Containers != null)
            {
                foreach (IValueContainer cont in vc.Containers)
                {
                    // A false from any nested call is propagated upward, so the walk halts
                    // everywhere, not only in this branch.
                    if (!ForEach(cont, indent, proc))
                    {
                        return false;
                    }
                }
            }
            if (vc.Values != null)
            {
                foreach (IValue val in vc.Values)
                {
                    if (!proc(val, indent))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Скопировать подконтейнеры и значения одного контейнера в другой
        /// </summary>
        public static void CopyContainer(this IValueContainer from, IValueContainer to)
        {
            foreach (IValueContainer cont in from.Containers)
            {
                // Each subcontainer is made through the target's CreateContainer, added, then
                // filled recursively, giving a structural copy rather than shared instances.
                var newCont = to.CreateContainer(cont.Name);
                to.AddContainer(newCont);
                CopyContainer(cont, newCont);
            }
            foreach (IValue val in from.Values)
            {
                // Each value is added as its Clone, not as the original instance.
                var newVal = (IValue)val.Clone();
                to.AddValue(newVal);
            }
        }

        /// <summary>
        /// Добавить в контейнер подконтейнеры и значения другого контейнера без копирования
        /// </summary>
        public static void ShallowCopyFrom(this IValueContainer dst, IValueContainer src)
        {
            foreach (IValueContainer cont in src.Containers)
            {
                // The same instances are added, so both containers then share subcontainers and
                // values, and edits through one are seen through the other.
                dst.AddContainer(cont);
            }
            foreach (IValue val in src.Values)
            {
                dst.AddValue(val);
            }
        }
    }
}
