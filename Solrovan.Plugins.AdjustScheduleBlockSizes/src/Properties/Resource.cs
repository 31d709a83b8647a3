// The strings of the block size adjustment (its resource designer file is not in the tree): read from
// Resource.resx beside this file.
using System.Resources;

namespace Solrovan.Plugins.AdjustScheduleBlockSizes
{
    internal class Resource
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager(typeof(Resource))); }
        }

        internal static string ComponentTitle { get { return ResourceManager.GetString("ComponentTitle"); } }
        internal static string ComponentDescription { get { return ResourceManager.GetString("ComponentDescription"); } }
    }
}
