/*
 * Builds the fixed set of five remote-control shortcuts, each bound to the given remote control
 * with a constant name and a description taken from resource strings, and finds them by name.
 */
using System.Collections.Generic;
using System.Linq;


namespace Solrovan.ManCamSystem.Objects
{
    public class DefaultRemoteControlShortcut : IDefaultShortcut
    {
        /// <summary>
        /// These constants are the names Get matches against.
        /// </summary>
        public const string AutomaticMode = "AutomaticMode";
        public const string ManualMode = "ManualMode";
        public const string RemoteOn = "RemoteOn";
        public const string RemoteOff = "RemoteOff";
        public const string PlayActiveCameraTitration = "PlayActiveCameraTitration";

        private List<MCSShortcut> shortcuts = new List<MCSShortcut>();
        public DefaultRemoteControlShortcut( IRemoteControl remoteControl )
        {
            var scs = new []
            {
                new MCSShortcut( remoteControl, AutomaticMode, Properties.Resources.Str_AutomaticMode ),
                new MCSShortcut( remoteControl, ManualMode, Properties.Resources.Str_ManualMode ),
                new MCSShortcut( remoteControl, RemoteOn, Properties.Resources.Str_RemoteOn ),
                new MCSShortcut( remoteControl, RemoteOff, Properties.Resources.Str_RemoteOff ),
                new MCSShortcut( remoteControl, PlayActiveCameraTitration, Properties.Resources.Str_PlayActiveCameraTitration )
            };

            shortcuts.AddRange( scs.ToArray( ) );
        }

        /// <summary>
        /// Returns the live list, so changes made by callers affect later Get lookups.
        /// </summary>
        public List<MCSShortcut> Shortcuts
        {
            get { return shortcuts; }
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name; returns the first match or null.
        /// </summary>
        public MCSShortcut Get( string shurtCutName )
        {
            foreach ( var sc in shortcuts )
            {
                if ( sc.ShortCutName == shurtCutName )
                {
                    return sc;
                }
            }
            return null;
        }
    }
}
