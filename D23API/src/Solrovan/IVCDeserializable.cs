/*
 * Loads an object's state from a value container.
 */
namespace Solrovan
{
    public interface IVCDeserializable
    {
        void LoadFrom(IValueContainer src);
    }
}
