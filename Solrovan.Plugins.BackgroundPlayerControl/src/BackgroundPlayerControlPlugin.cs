/*
 * Hosts a window plugin that lets the user switch automatic control of a background player on and
 * off and edit its settings. SetSite loads PlugSettings from the host's persistent store, builds a
 * BackgroundPlayerManager over them and activates it at once, so control starts enabled; Shutdown
 * deactivates it and saves the settings. The enable and disable buttons and the settings menu all
 * drive the same manager, then recolour the buttons through HighLightButton. SetSite has to run
 * before Shutdown, ProcessConfig or any click handler, because plugSettings and BgrPlayerManager
 * are created there.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using D3API;

using Solrovan.Sys;
using Solrovan.Unisex;

namespace Solrovan.Plugins.BackgroundPlayerControl
{
    public partial class BackgroundPlayerControlPlugin : UserControl, IBasePlugin, IWindowPlugin, IConfigMember
    {
        private PlugSettings plugSettings = null;
        private IPluginSite PluginSite;
        public BackgroundPlayerControlPlugin()
        {
            InitializeComponent();
        }

        // IBasePlugin

        public void SetSize(int width, int height)
        {
            this.Size = new Size(width, height);
        }

        public string GetVersion()
        {
            // Reports the version of the assembly this plugin's code is loaded from.
            Version ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            return ver.ToString();
        }

        private void SendException(string message, Exception exception)
        {
            // The message is joined to the format string before formatting, so the log entry reads
            // "message: exception text" with the stack trace on the following line.
            DebugLog.DoDbgLog("BackgroundPlayerControl", "MSG", string.Format(message + ": {0}\n{1}",
                exception.Message, exception.StackTrace), EVT_LOG_TYPE.DL_ERROR);
        }

        public void SetSite( IPluginSite environment )
        {
            PluginSite = environment;

            DebugLog.Register("BackgroundPlayerControl", "Background player control", true);
            
            // The explicit cast throws InvalidCastException if the site does not also implement
            // IPluginSitePersist.
            plugSettings = new PlugSettings( (IPluginSitePersist)environment );
            plugSettings.Load();

            // The manager is activated right away, and HighLightButton then shows the enable
            // button as the active one.
            BgrPlayerManager = new BackgroundPlayerManager(plugSettings);
            BgrPlayerManager.Activate();
            HighLightButton();
        }

        public void Shutdown()
        {
            // Deactivate tears down the event connection that Activate opened, so it is called
            // only while the manager is active.
            if (BgrPlayerManager.IsActivated())
            {
                BgrPlayerManager.Deactivate();
            }

            // Settings are written back on every shutdown, including values that arrived through
            // ProcessConfig.
            plugSettings.Save();
            PluginSite = null;
        }

        // IWindow

        public bool CreateChildWnd(Object parent_window)
        {
            try
            {
                // A failure to attach to the host window is logged and reported to the host as
                // false instead of propagating.
                WindowRelator.SetParent(this, parent_window);
            }
            catch ( Exception ex )
            {
                SendException("Component initialization error", ex);
                return false;
            }
            return true;
        }

        public void SetWindowPosSize(int x, int y, int cx, int cy)
        {
            this.SetBounds(x, y, cx, cy);
        }

        public Boolean CanDestroyWindow()
        {
            return true;
        }

        public void DestroyWindow()
        {
            // Dispose also disposes the designer's components container, which owns the context
            // menu.
            Dispose();
        }

        public bool ProcessConfig(string[] strings)
        {
            // The key in strings[0] is matched case-insensitively and strings[1] holds its value;
            // unknown keys are ignored and true is returned for every key. A null or empty value
            // leaves the current address as it was, so a blank entry does not wipe a stored one.
            switch (strings[0].ToLower())
            {
                case "foreground_player":
                    {
                        string s = strings[1];
                        if (!string.IsNullOrEmpty(s))
                        {
                            plugSettings.MainPlayerAddr = s;
                        }
                        break;
                    }
                case "background_player":
                    {
                        string s = strings[1];
                        if (!string.IsNullOrEmpty(s))
                        {
                            plugSettings.BgrPlayerAddr = s;
                        }
                        break;
                    }
            }
            return true;
        }

        public void ConfigFinished()
        {}

        private void mainMenuButton_Click(object sender, EventArgs e)
        {
            // Right and Bottom are relative to the group box, so its location is added to get a
            // point in this control: with the designer layout that is 404+13=417 and 36+7=43. The
            // menu then opens leftwards from the button's bottom-right corner.
            Point pt = new Point(mainMenuButton.Right + mainControlGroup.Location.X,
                                 mainMenuButton.Bottom + mainControlGroup.Location.Y);
            mainContextMenu.Show(this.PointToScreen(pt), ToolStripDropDownDirection.Left);
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings confSettings = new Settings(plugSettings);
            // The dialog writes into plugSettings itself before returning OK, so only saving and
            // restarting remain here; Cancel leaves everything unchanged.
            if (DialogResult.Cancel == confSettings.ShowDialog())
            {
                return;
            }

            plugSettings.Save();

            // When control is off nothing more is done; when it is on, a deactivate-activate cycle
            // reconnects to the event server and restarts the notify timer.
            bool activatedState = BgrPlayerManager.IsActivated();

            if (!activatedState )
            {
                return;
            }

            BgrPlayerManager.Deactivate();
            BgrPlayerManager.Activate();
            HighLightButton();
        }

        private delegate void ChangeActiveButtonCallback( Button btn, Color backColor );
        private BackgroundPlayerManager BgrPlayerManager = null;

        private void ChangeActiveButton(Button btn, Color backColor)
        {
            btn.BackColor = backColor;
        }

        /// <summary>
        /// Marshals the colour change onto the button's UI thread with Invoke when called from
        /// another thread, and sets it directly otherwise.
        /// </summary>
        private void OnChangeActiveButton(Button btn, Color backColor)
        {
            if (btn.InvokeRequired)
            {
                ChangeActiveButtonCallback callBack = new ChangeActiveButtonCallback(ChangeActiveButton);
                btn.Invoke(callBack, btn, backColor);
            }
            else
            {
                ChangeActiveButton(btn, backColor);
            }
        }

        private void HighLightButton()
        {
            // Exactly one button is green: the enable button while the manager is active, the
            // disable button while it is not; the other gets the default Control colour.
            bool activated = BgrPlayerManager.IsActivated();
            OnChangeActiveButton(enableControlButton,
                                 activated ? Color.LightGreen : Color.FromKnownColor(KnownColor.Control));
            OnChangeActiveButton(disableControlButton,
                                 !activated ? Color.LightGreen : Color.FromKnownColor(KnownColor.Control));
        }

        private void enableControlButton_Click(object sender, EventArgs e)
        {
            // Clicking enable while already active does nothing, so Activate is not called twice
            // in a row.
            if (BgrPlayerManager.IsActivated())
            {
                return;
            }

            BgrPlayerManager.Activate();
            HighLightButton();

            DebugLog.DoDbgLog( "BackgroundPlayerControl", "BackgroundPlayerControlPlugin", "Activate control", EVT_LOG_TYPE.DL_TEXT );
        }

        private void disableControlButton_Click(object sender, EventArgs e)
        {
            // Deactivate needs the connection set up by Activate, so it is skipped when control is
            // already off.
            if (!BgrPlayerManager.IsActivated())
            {
                return;
            }

            BgrPlayerManager.Deactivate();
            HighLightButton();

            DebugLog.DoDbgLog("BackgroundPlayerControl", "BackgroundPlayerControlPlugin", "Deactivate control", EVT_LOG_TYPE.DL_TEXT);
        }
    }
}
