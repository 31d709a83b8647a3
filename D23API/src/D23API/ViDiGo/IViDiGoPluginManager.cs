/*
 * Shows the plugin configuration dialog parented to a native window handle.
 */
using System;

namespace D23API.ViDiGo
{
    public interface IViDiGoPluginManager
    {
        void ShowConfigDialog(IntPtr owner_window);
    }
}
