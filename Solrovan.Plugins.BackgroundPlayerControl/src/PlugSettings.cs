/*
 * Holds the two player addresses and the switch threshold used by the manager, and persists them
 * in the host's plugin-personal settings under a BackgroundPlayerControlSettings node. Each
 * address is kept both as entered text and as an EvtAddress rebuilt on every assignment; the
 * manager reads only the EvtAddress forms, which stay null until an address is assigned. Load
 * keeps the defaults when the node is absent, and Save creates the node on first use.
 */
using System;

using Solrovan.Events;

namespace Solrovan.Plugins.BackgroundPlayerControl
{ 
  public class PlugSettings
    {
        public PlugSettings( IPluginSitePersist environment)
        {
            settingsContainer = environment.GetSettingsNode(SettingsScope.PluginPersonal);
        }

        public string MainPlayerAddr
        {
            get
            {
                return mainPlayerAddrStr;
            }
            set
            {
                mainPlayerAddrStr = value;
                // Rebuilt on each assignment so the event address always matches the stored
                // string.
                mainPlayerEvtAddr = new EvtAddress(mainPlayerAddrStr);
            }
        }

        public string BgrPlayerAddr
        {
            get
            {
                return bgrPlayerAddrStr;
            }
            set
            {
                bgrPlayerAddrStr = value;
                bgrPlayerEvtAddr = new EvtAddress(bgrPlayerAddrStr);
            }
        }

        public int BgrPlayerEventTime
        {
            get
            {
                return bgrPlayerEventTime;
            }
            set
            {
                bgrPlayerEventTime = value;
            }
        }
        
        public EvtAddress MainPlayerEvtAddr
        {
            get
            {
                return mainPlayerEvtAddr;
            }
        }

        public EvtAddress BgrPlayerEvtAddr
        {
            get
            {
                return bgrPlayerEvtAddr;
            }
        }

        public void Load()
        {
            IValueContainer node = settingsContainer.FindNode(rootNodeName);
            if (node == null)
            {
                return;
            }

            MainPlayerAddr = (string)node.GetValue( "MainSettings\\MainPlayerAddr" );
            BgrPlayerAddr = (string)node.GetValue( "MainSettings\\BgrPlayerAddr" );

            // The time is converted only when a value is stored; otherwise the current value, 0 by
            // default, is kept.
            object ev = node.GetValue("MainSettings\\BgrPlayerEventTime");
            if (ev != null)
            {
                bgrPlayerEventTime = Convert.ToInt32(ev);
            }
        }

        public void Save()
        {
            IValueContainer node = settingsContainer.FindNode(rootNodeName);
            if (node == null)
            {
                node = settingsContainer.CreateNode(rootNodeName, rootNodeName);
            }

            // All three values live under a MainSettings path inside the root node, matching the
            // paths Load reads.
            node.SetValue("MainSettings\\MainPlayerAddr", MainPlayerAddr);
            node.SetValue("MainSettings\\BgrPlayerAddr", BgrPlayerAddr);
            node.SetValue("MainSettings\\BgrPlayerEventTime", BgrPlayerEventTime);
        }

        /// <summary>
        /// Compared by the manager with the remaining time computed from the main player's
        /// progress; 0 until loaded or set.
        /// </summary>
        private int bgrPlayerEventTime = 0;

        private string mainPlayerAddrStr = String.Empty;
        private string bgrPlayerAddrStr = String.Empty;

        private EvtAddress mainPlayerEvtAddr;
        private EvtAddress bgrPlayerEvtAddr;

        private IValueContainer settingsContainer;

        private string rootNodeName = "BackgroundPlayerControlSettings";
    } 
}
