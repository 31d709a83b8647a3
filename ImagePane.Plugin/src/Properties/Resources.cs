// The strings of the image pane (its resource designer file is not in the tree): read from Resources.resx
// beside this file.
using System.Resources;

namespace ImagePane.Plugin.Properties
{
    internal class Resources
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager(typeof(Resources))); }
        }

        internal static string ComponentTitle { get { return ResourceManager.GetString("ComponentTitle"); } }
        internal static string PageName { get { return ResourceManager.GetString("PageName"); } }
        internal static string RelatedImages { get { return ResourceManager.GetString("RelatedImages"); } }
        internal static string ImagesCount { get { return ResourceManager.GetString("ImagesCount"); } }
        internal static string AddImages { get { return ResourceManager.GetString("AddImages"); } }
        internal static string RemoveImages { get { return ResourceManager.GetString("RemoveImages"); } }
        internal static string ImageFilter { get { return ResourceManager.GetString("ImageFilter"); } }
    }
}
