/*
 * Declares an empty internal class in Solrovan.Plugins; ValueXPlayerMenuExtender names it in its
 * DependsFrom attribute.
 */
namespace Solrovan.Plugins
{
    internal class PlayerInfoSource
    {
    }
}
