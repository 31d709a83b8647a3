/*
 * Chooses between a single instance (0) and multiple instances (1).
 */
namespace Solrovan.Plugins
{
    public enum CreationPolicy
    {
        Singleton = 0,
        Multiple = 1
    }
}
