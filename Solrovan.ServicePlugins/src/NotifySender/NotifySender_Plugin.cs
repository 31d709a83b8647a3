/*
 * Hosts the event sender UI as a plugin. The host calls SetSite, which stores the site and has the
 * docked MainNsControl load its settings under the site's UniqueId. It then calls CreateChildWnd
 * and SetWindowPosSize to place the control, and finally Shutdown, which saves settings and clears
 * the site. Errors in these steps are logged through NsCommon under PluginSite.UniqueId instead of
 * being thrown, so SetSite has to run before any call that logs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Solrovan.Plugins;
using Solrovan.Unisex;
using Solrovan.ServicePlugins.NotifySender.Controls;



namespace Solrovan.ServicePlugins.NotifySender
{
    public class NotifySender_Plugin :
        UserControl,
        IBasePlugin,
        IWindowPlugin,
        IWindow,
        IConfigMember,
        IConfigPart
    {

    private IPluginSite PluginSite = null;

        private IContainer components = null;
        private MainNsControl mainNsControl1;

        #region Initialize

        public NotifySender_Plugin()
	    {
            InitializeComponent();
	    }

        public void SetSite(IPluginSite site)
        {
            try
            {
                PluginSite = site;
                mainNsControl1.SetSettings(PluginSite.UniqueId);
            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginSite.UniqueId, ex);
            }

        }

        public void Shutdown()
        {
            try
            {
                mainNsControl1.SaveSettings();
            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginSite.UniqueId, ex);
            }
            
            PluginSite = null;
	    }

        public bool CanDestroyWindow()
        {
            return true;
        }

        /// <summary>
        /// Forces handle creation before reparenting so that a native window exists to attach; any
        /// failure is logged and reported to the host as false.
        /// </summary>
        public bool CreateChildWnd(object parent_window)
        {
            try
            {
                CreateControl();
                WindowRelator.SetParent(this, parent_window);
            }
            catch (Exception ex)
            {
                NsCommon.Error(PluginSite.UniqueId, ex);
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Disposing this control also disposes the MainNsControl held in its Controls collection.
        /// </summary>
        public void DestroyWindow()
        {
            Dispose();
        }

        public void SetWindowPosSize(int x, int y, int cx, int cy)
        {
            Location = new Point(x, y);
            Size = new Size(cx, cy);
        }

        public void ConfigFinished()
        {
        }

        /// <summary>
        /// Accepts any configuration strings without reading them.
        /// </summary>
        public bool ProcessConfig(string[] strings)
        {
            return true;
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainNsControl1 = new MainNsControl();
            this.SuspendLayout();
            // 
            // mainNsControl1
            // 
            this.mainNsControl1.Dock = DockStyle.Fill;
            this.mainNsControl1.Location = new Point(0, 0);
            this.mainNsControl1.Name = "mainNsControl1";
            this.mainNsControl1.Size = new Size(606, 336);
            this.mainNsControl1.TabIndex = 0;
            // 
            // NotifySender_Plugin
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.mainNsControl1);
            this.Name = "NotifySender_Plugin";
            this.Size = new Size(606, 336);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
