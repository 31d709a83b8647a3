/*
 * Copies one value container tree into another. Child containers are copied first: each is
 * recreated in the target by name with an empty user name and filled by a recursive call. After
 * that, the source's own values are set in the target by name.
 */
namespace Solrovan
{
    public static class ValueContainerHelper
    {
        public static void CopyContainer(IValueContainer from, IValueContainer to)
        {
            foreach (IValueContainer vc in from)
            {
                IValueContainer vc2 = to.CreateNode(vc.ContainerName, "");
                CopyContainer(vc, vc2);
            }

            foreach (IValue v in from.Values)
            {
                to.SetValue(v.Name, v.Value);
            }
        }

        /// <summary>
        /// CreateNode with an empty user name, as CopyContainer makes its nodes.
        /// </summary>
        public static IValueContainer CreateNode(this IValueContainer container, string path)
        {
            return container.CreateNode(path, "");
        }
    }
}
