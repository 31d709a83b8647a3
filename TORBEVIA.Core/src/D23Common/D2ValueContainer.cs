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

        /// <summary>
        /// Adds a new child node each call, as the event protocols expect: a list is a row of
        /// same-named nodes (for example "pin" or "mix_args"). The parents that a path such as
        /// "A\B" names are found, or created when missing.
        /// </summary>
        public Solrovan.IValueContainer CreateNode(string path, string name_for_user)
        {
            using (var locker = new TORBEVIA.Core.DbgLock(ValuesCollection))
            {
                int cut = path.LastIndexOf('\\');
                D2ValueContainer parent = this;
                if (cut >= 0)
                {
                    string parentPath = path.Substring(0, cut);
                    parent = (D2ValueContainer)(FindNode(parentPath) ?? CreateNode(parentPath, ""));
                }
                var container = new D2ValueContainer(path.Substring(cut + 1));
                parent.AddContainer(container);
                return container;
            }
        }

        /// <summary>
        /// The first child of each name along a path such as "A\B"; null when one is missing.
        /// </summary>
        public Solrovan.IValueContainer FindNode(string path)
        {
            ValueContainer cont = this;
            foreach (string part in path.Split('\\'))
            {
                cont = cont.GetContainer(part) as ValueContainer;
                if (cont == null)
                    return null;
            }
            return cont as Solrovan.IValueContainer;
        }

        public IEnumerable Values
        {
            get { return base.Values; }
        }

        /// <summary>
        /// The child nodes, as the callers of Solrovan.IValueContainer read them.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return Containers.GetEnumerator();
        }

        /// <summary>
        /// Copies child containers before values, depth first; name_for_user is passed empty, and
        /// each child becomes a new node.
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
