/*
 * A WinForms UserControl base that a host drives both as a plugin and as a child window. SetSite
 * stores the host site and then calls OnCreate. Shutdown calls OnShutdown before clearing the
 * site, so overrides can use PluginSite in both hooks. CreateChildWnd builds the control and
 * attaches it to a parent window, reporting any exception as false, and DestroyWindow disposes the
 * control.
 */
using System;
using System.Windows.Forms;
using Solrovan.Plugins;  // IPluginSite, IPluginSitePersist
using Solrovan.Unisex;

namespace D3API.Common.Plugin
{
    public class BaseUserControlPlugin : UserControl, IBasePlugin, IWindow
    {
        protected IPluginSite PluginSite;

        protected virtual void OnCreate()
        {
        }

        protected virtual void OnShutdown()
        {
        }

        #region IBasePlugin Members

        public void SetSite(IPluginSite environment)
        {
            PluginSite = environment;
            // Runs after PluginSite is set, so overrides can reach the host here.
            OnCreate();
        }

        public void Shutdown()
        {
            // Called while PluginSite is still set. The site is cleared only afterwards.
            OnShutdown();
            PluginSite = null;
        }


        #endregion

        #region IWindow Members

        public bool CreateChildWnd(object parent_window)
        {
            try
            {
                    // Forces the window handle to exist before the control is attached to the
                    // parent.
                    this.CreateControl();
                    WindowRelator.SetParent(this, parent_window);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public void SetWindowPosSize(int x, int y, int cx, int cy)
        {
            Location = new System.Drawing.Point(x, y);
            Size = new System.Drawing.Size(cx, cy);
        }

        public bool CanDestroyWindow()
        {
            return true;
        }

        public void DestroyWindow()
        {
            Dispose();
        }

        #endregion  
    }
}
