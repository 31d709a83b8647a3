/*
 * A sample export contract with a single Do call.
 */
namespace Solrovan.Plugins
{
    public interface ISampleExportInterface
    {
        void Do();
    }
}
