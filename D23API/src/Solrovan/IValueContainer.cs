using System.Collections.Generic;
using System.Collections;

namespace Solrovan
{
    /// <summary>
    /// Represents a container. Stores key-value pairs and sub containers
    /// </summary>
    public interface IValueContainer : System.Collections.IEnumerable
    {
        // Container path-like name
        string ContainerName { get; }

        /// <summary>
        /// Values and nodes are addressed by path-like strings.
        /// </summary>
        void SetValue(string path, object value);
        object GetValue(string path);

        IValueContainer CreateNode(string path, string name_for_user);
        IValueContainer FindNode(string path);

        IEnumerable Values { get; }
    }
}
