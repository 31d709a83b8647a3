/*
 * Declares an empty internal class in Solrovan.Plugins with no members.
 */
namespace Solrovan.Plugins
{
    internal class PlayerInfoSource
    {
    }
}
