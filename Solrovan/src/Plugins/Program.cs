/*
 * Sample class exported as the singleton behind ISampleExportInterface; its Do does nothing.
 */
namespace Solrovan.Plugins
{
    [Exporting(typeof(ISampleExportInterface), CreationPolicy.Singleton)]
    public class SampleSingletonExport : ISampleExportInterface
    {


        public SampleSingletonExport()
        {

        }

        public void Do()
        {
            
        }
    }
}
