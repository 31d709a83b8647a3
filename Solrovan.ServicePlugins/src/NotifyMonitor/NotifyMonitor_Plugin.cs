/*
 * Hosts the monitor as a window plugin and event endpoint. SetSite must come first. It stores the
 * site, whose UniqueId every log call and the endpoint name use, loads settings from disk into the
 * hosted control, then connects to the event manager and subscribes. Each event delivered to
 * OnEvent goes to the control's AddNotify. Shutdown disconnects, has the control save its settings
 * and drops the site.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Solrovan.Plugins;
using Solrovan.Unisex;
using Solrovan.Sys;
using Solrovan.Events;
using Solrovan.ServicePlugins.NotifyMonitor.Controls;


namespace Solrovan.ServicePlugins.NotifyMonitor
{
    [DependsFrom(typeof(ExternalPlugin))]
    public class NotifyMonitor_Plugin : UserControl, IBasePlugin, IWindowPlugin, IEventEndPoint
    {
        private IPluginSite PluginSite;
        private IEventServerConnection EventSubscription;

        private IContainer components;
        private Controls.NotifyMonitor MainControl;

        private NotifyMonitorSettings Settings = new NotifyMonitorSettings();
        #region IBasePlugin

        public NotifyMonitor_Plugin()
        {
            InitializeComponent();
        }

        public void SetSite(IPluginSite site)
        {
            PluginSite = site;

            // Runs before connecting, so the control already has its settings when event delivery
            // is set up.
            LoadProfile();

            EventSubscription = EventManager.Connect(this, "NotifyMonitorThread");
            EventSubscription.Subscribe(null, null, null);
        }

        public void Shutdown()
        {
            try
            {
                // Errors from disconnecting or saving are logged rather than thrown, and the site
                // is cleared in either case.
                if (EventSubscription != null && EventSubscription.Connected)
                    EventSubscription.Disconnect();
                
                MainControl.SaveSettings(true);
            }
            catch(Exception ex)
            {
                MonitorCommon.Error(PluginSite.UniqueId, ex);
            }
            
            PluginSite = null;
        }

        #endregion

        #region IWindowPlugin

        public bool CanDestroyWindow()
        {
            return true;
        }

        public bool CreateChildWnd(object parent_window)
        {
            try
            {
                this.CreateControl();//first, create all the embedded controls

                // this does platform specific stuff to establish
                // parent-child relationship              
                WindowRelator.SetParent(this, parent_window);
            }
            catch(Exception ex)
            {
                MonitorCommon.Error(PluginSite.UniqueId, ex);
                // Tells the host that the window was not created.
                return false;
            }

            return true;
        }

        public void DestroyWindow()
        {
            // Disposing releases the hosted control and, through Dispose(bool), the components
            // container.
            this.Dispose();
        }

        public void SetWindowPosSize(int x, int y, int cx, int cy)
        {
            Location = new System.Drawing.Point(x, y);
            Size = new System.Drawing.Size(cx, cy);
        }

        #endregion
              
        #region IConfigMember

        public void ConfigFinished()
        {
            ;
        }

        public bool ProcessConfig(string[] strings)
        {
            return true;
        }

        #endregion

        #region IEventEndPoint

        /// <summary>
        /// Reads the site's id, so it depends on SetSite having run and Shutdown not yet having
        /// cleared the site.
        /// </summary>
        public string EventEndPointName
        {
            get
            {
                return PluginSite.UniqueId;
            }
        }

        public bool OnAcceptEvent(IEvent evt)
        {
            // Accepts every event without inspecting it.
            return true;
        }

        /// <summary>
        /// Exceptions from the control are logged here instead of reaching the caller, and null is
        /// returned in every case.
        /// </summary>
        public IEvent OnEvent(IEvent evt)
        {
            try
            {
                MainControl.AddNotify(evt);
            }
            catch (Exception ex)
            {
                MonitorCommon.Error(PluginSite.UniqueId, ex);
            }

            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A missing or unreadable file yields default settings through NotifyMonitorSettings, and
        /// any other failure is logged so that start-up continues.
        /// </summary>
        private void LoadProfile()
        {
            try
            {
                var filesettings = MonitorCommon.LoadSettings();

                this.Settings.SetSettings(filesettings, PluginSite.UniqueId);
                this.MainControl.SetSettings(PluginSite.UniqueId, Settings);
            }
            catch (Exception ex)
            {
                MonitorCommon.Error(PluginSite.UniqueId, ex);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.MainControl = new Controls.NotifyMonitor();
            this.SuspendLayout();
            // 
            // MainControl
            // 
            this.MainControl.Dock = DockStyle.Fill;
            this.MainControl.Location = new System.Drawing.Point(0, 0);
            this.MainControl.Name = "MainControl";
            this.MainControl.Size = new System.Drawing.Size(757, 378);
            this.MainControl.TabIndex = 0;
            // 
            // NotifyMonitor_Plugin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.MainControl);
            this.Name = "NotifyMonitor_Plugin";
            this.Size = new System.Drawing.Size(757, 378);
            this.ResumeLayout(false);
        }
    }
}
