using System.Collections.Generic;

namespace D23Common
{
    using System.Collections;
    using System.Linq;
    using Solrovan;
    using TORBEVIA.Core;

    public class D2ValueContainer : ValueContainer, Solrovan.IValueContainer, IEnumerable
    {
        public D2ValueContainer(string name)
            : base(name, default(UniqueNameInContainer))
        {
        }

        public Solrovan.IValueContainer CreateNode(string path, string name_for_user)
        {
            Solrovan.IValueContainer container = null;

            // Lookup and insertion happen under one lock, so two concurrent callers with the same
            // path get the same node instead of a duplicate.
            using (var locker = new TORBEVIA.Core.DbgLock(ValuesCollection))
            {
                container = FindNode(path);
                if (container != null)
                {
                    return container;
                }
                // The new node is named with the full path, so FindNode later matches the same
                // path string.
                container = new D2ValueContainer(path);
                AddContainer((TORBEVIA.Core.IValueContainer)container);
            }
            return container;
        }

        public Solrovan.IValueContainer FindNode(string path)
        {
            TORBEVIA.Core.IValueContainer cont = GetContainer(path);
            return cont as Solrovan.IValueContainer;
        }

        public IEnumerable Values
        {
            get { return base.Values; }
        }

        /// <summary>
        /// The sub containers, as Solrovan.IValueContainer enumerates them; the values are in Values.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return Containers.GetEnumerator();
        }

        /// <summary>
        /// Copies child containers before values, depth first; name_for_user is passed empty, and
        /// existing nodes are reused by CreateNode.
        /// </summary>
        public static void CopyContainer(TORBEVIA.Core.IValueContainer from, Solrovan.IValueContainer to)
        {
            Solrovan.IValueContainer valueContainer;
            foreach (TORBEVIA.Core.IValueContainer container in from.Containers)
            {
                valueContainer = to.CreateNode(container.Name, "");
                CopyContainer(container, valueContainer);
            }
            foreach (TORBEVIA.Core.IValue value in from.Values)
            {
                to.SetValue(value.Name, value.Value);
            }
        }

        string Solrovan.IValueContainer.ContainerName
        {
            get { return this.ContainerName; }
        }
    }
}
