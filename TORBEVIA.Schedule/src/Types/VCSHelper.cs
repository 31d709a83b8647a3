/*
 * Helpers that edit an IValueContainer tree in place. One removes every container found at a path.
 * The other removes from a source tree each value whose slash-separated path also appears in a
 * comparison tree, then deletes the containers that this leaves empty.
 */
using TORBEVIA.Core;
using System.Linq;

namespace TORBEVIA.Schedule.Types
{
    public class VCSHelper
    {
        public static void RemoveAllContainerWithName(IValueContainer source, string name)
        {
            // The path is looked up again after each delete, so the loop ends only when the lookup
            // finds nothing left at that path.
            while (true)
            {
                var removeContainer = source.GetContainerByXPath(name);
                if (removeContainer == null)
                {
                    break;
                }

                source.DeleteContainer(name);
            }
        }

        /// <summary>
        /// Example: the path "a/b/v" gives valueName "v" and parent "a/b". If "a/b" is empty after
        /// "v" is deleted, "b" is removed from "a". If "a" is then empty too, it is removed from
        /// the source root.
        /// </summary>
        public static void RemoveDublicates(IValueContainer source, IValueContainer compareContainer)
        {
            var allCompareNames = GetAllNames("", compareContainer);

            foreach (var name in allCompareNames)
            {
                var parent = source;
                var arrayNames = name.Split('/');

                var valueName = arrayNames[arrayNames.Length - 1];

                // A path with one segment names a value directly under source, so parent stays the
                // root.
                if (arrayNames.Length > 1)
                {
                    var parentName = string.Join("/", arrayNames, 0, arrayNames.Length - 1);
                    parent = source.GetContainerByXPath(parentName);
                }
                if (parent == null)
                {
                    continue;
                }

                parent.DeleteValue(valueName);

                if (parent.Values.Count() == 0 &&
                    parent.Containers.Count() == 0)
                {
                    // The loop climbs one level per pass. With i = 0 the join gives "", which
                    // means the emptied parent sits directly under the root.
                    for (int i = arrayNames.Length - 2; i >= 0; i--)
                    {
                        var parents = string.Join("/", arrayNames, 0, i);
                        if (string.IsNullOrEmpty(parents))
                        {
                            source.DeleteContainer(parent.Name);
                            break;
                        }

                        var nextparent = source.GetContainerByXPath(parents);
                        
                        if (nextparent == null)
                        {
                            break;
                        }

                        nextparent.DeleteContainer(parent.Name);

                        // Pruning stops at the first ancestor that still holds anything.
                        if (nextparent.Values.Count() != 0 ||
                            nextparent.Containers.Count() != 0)
                        {
                            break;
                        }

                        parent = nextparent;
                    }
                }
            }
        }

        /// <summary>
        /// Only values add paths. Containers are only walked through, so an empty container in the
        /// comparison tree adds no path. The HashSet collapses duplicate paths.
        /// </summary>
        static private System.Collections.Generic.HashSet<string> GetAllNames(string rootName, IValueContainer compareContainer, string exclude = "")
        {
            var allCompareNames = new System.Collections.Generic.HashSet<string>();

            foreach (var compareValue in compareContainer.Values)
            {
                var name = string.IsNullOrEmpty(rootName) ?
                    compareValue.Name : string.Format("{0}/{1}", rootName, compareValue.Name);
                allCompareNames.Add(name);
            }

            foreach (var container in compareContainer.Containers)
            {
                var name = string.IsNullOrEmpty(rootName) ?
                    container.Name : string.Format("{0}/{1}", rootName, container.Name);

                allCompareNames.UnionWith(GetAllNames(name, container));
            }

            return allCompareNames;
        }
    }
}
