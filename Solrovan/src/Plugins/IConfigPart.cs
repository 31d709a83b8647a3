/*
 * Lets an object be told through ConfigFinished that configuration is over.
 */
namespace Solrovan.Plugins
{
    public interface IConfigPart
    {
        void ConfigFinished();
    }
}
