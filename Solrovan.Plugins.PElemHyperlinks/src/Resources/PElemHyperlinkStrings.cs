// The strings of the hyperlink field and its context menu (their resource designer files are not in the
// tree): read from PElemHyperlinkFieldStrings.resx and PElemHyperlinkCtxStrings.resx beside this file.
using System.Resources;

namespace Solrovan.Plugins.PElemHyperlinks.Resources
{
    internal class PElemHyperlinkFieldStrings
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager(typeof(PElemHyperlinkFieldStrings))); }
        }

        internal static string HyperlinksFieldUserName
        {
            get { return ResourceManager.GetString("HyperlinksFieldUserName"); }
        }
    }

    internal class PElemHyperlinkCtxStrings
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager(typeof(PElemHyperlinkCtxStrings))); }
        }

        internal static string OpenHyperlinkCmdName { get { return ResourceManager.GetString("OpenHyperlinkCmdName"); } }
        internal static string OpenHyperlinkCmdDesc { get { return ResourceManager.GetString("OpenHyperlinkCmdDesc"); } }
        internal static string URLNotFoundError { get { return ResourceManager.GetString("URLNotFoundError"); } }
        internal static string HyperlinksMenuName { get { return ResourceManager.GetString("HyperlinksMenuName"); } }
    }
}
