/*
 * Treats catalog names as backslash-separated paths and judges ancestry and depth by prefix and
 * separator count.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace D3Administration
{
    public static class CatNames
    {
        /// <summary>
        /// An empty parent is an ancestor of everything. Otherwise the child must extend the parent
        /// across a backslash, at any depth: "A\B" and "A\B\C" are children of "A", but "AB" is
        /// not.
        /// </summary>
        public static bool IsParentChild(string parent, string child)
        {
            if (string.IsNullOrEmpty(parent)) return true;
            if (string.IsNullOrEmpty(child)) return false;
            int p_len = parent.Length;
            int c_len = child.Length;
            if (c_len <= p_len) return false;
            if (child[p_len] != '\\') return false;
            return child.StartsWith(parent);
        }
        public static int GetLevel(string name)
        {
            // "A" is level 0, "A\B" is level 1, and empty gives -1.
            if (string.IsNullOrEmpty(name)) return -1;
            return name.Count(c => c == '\\');
        }
    }
}
