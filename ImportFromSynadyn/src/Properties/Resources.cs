// The strings of the Synadyn import (its resource designer file is not in the tree): read from
// Resources.resx beside this file.
using System.Resources;

namespace ImportFromSynadyn.Properties
{
    internal class Resources
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager(typeof(Resources))); }
        }

        internal static string ActionDescription { get { return ResourceManager.GetString("ActionDescription"); } }
        internal static string ActionHistory { get { return ResourceManager.GetString("ActionHistory"); } }
        internal static string msg_DoProcessing { get { return ResourceManager.GetString("msg_DoProcessing"); } }
        internal static string msg_PathToNotExists { get { return ResourceManager.GetString("msg_PathToNotExists"); } }
        internal static string txt_Abort { get { return ResourceManager.GetString("txt_Abort"); } }
        internal static string txt_Broadcasts { get { return ResourceManager.GetString("txt_Broadcasts"); } }
        internal static string txt_Commercials { get { return ResourceManager.GetString("txt_Commercials"); } }
        internal static string txt_Import { get { return ResourceManager.GetString("txt_Import"); } }
        internal static string txt_Jingles { get { return ResourceManager.GetString("txt_Jingles"); } }
        internal static string txt_Music { get { return ResourceManager.GetString("txt_Music"); } }
        internal static string txt_News { get { return ResourceManager.GetString("txt_News"); } }
        internal static string txt_Warning { get { return ResourceManager.GetString("txt_Warning"); } }
    }
}
