// The strings and images of the block handler (its resource designer file is not in the tree): read from
// Resources.resx beside this file.
using System.Drawing;
using System.Resources;

namespace ScheduleHandler.Properties
{
    internal class Resources
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager(typeof(Resources))); }
        }

        internal static string ComponentName { get { return ResourceManager.GetString("ComponentName"); } }
        internal static string ComponentDescription { get { return ResourceManager.GetString("ComponentDescription"); } }
        internal static string ComponentDescriptionReadonly { get { return ResourceManager.GetString("ComponentDescriptionReadonly"); } }
        internal static string Str_BlockHandlerDebugLog { get { return ResourceManager.GetString("Str_BlockHandlerDebugLog"); } }
        internal static string Str_HandlerEditorDlgTitle { get { return ResourceManager.GetString("Str_HandlerEditorDlgTitle"); } }
        internal static string Str_HandlerNameLabel { get { return ResourceManager.GetString("Str_HandlerNameLabel"); } }
        internal static string Str_HandlersLabel { get { return ResourceManager.GetString("Str_HandlersLabel"); } }
        // The toolbar images are not in the tree: the buttons show their text.
        internal static Bitmap add { get { return (Bitmap)ResourceManager.GetObject("add"); } }
        internal static Bitmap change { get { return (Bitmap)ResourceManager.GetObject("change"); } }
        internal static Bitmap remove { get { return (Bitmap)ResourceManager.GetObject("remove"); } }
        internal static Bitmap save_preset { get { return (Bitmap)ResourceManager.GetObject("save_preset"); } }
        internal static Bitmap select_preset { get { return (Bitmap)ResourceManager.GetObject("select_preset"); } }
    }
}
