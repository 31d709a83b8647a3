/*
 * Box808 reuses Box812's LEDs, joysticks and LED message handling. Its constructor replaces the
 * panel set with four screens and the list/menu panel, assigned after Box812's protected
 * constructor runs.
 */
#region Using Directives

using System.Collections.Generic;
using TORBEVIA.Media;
using TORBEVIA.Core;

#endregion

namespace Intercom.ClientEmulator.Model
{
    /// <summary>
    /// Model to handle elements and their properties for Box 808.
    /// </summary>
    public class Box808 : Box812
    {
        #region Constructors

        public Box808(IntercomDeviceInfo info, IDebugLog dbg_log, IMediaSystem mediaSystem)
            : base(info,dbg_log)
        {

            // Keys must match the screen ids sent in screen messages, which Box looks up in this
            // dictionary.
            ClientPanels = new Dictionary<string, DeviceElementPanel>()
                {
                    {"scr_1", new DeviceElementPanel("scr_1", "btn_1", "btn_2")},
                    {"scr_2", new DeviceElementPanel("scr_2", "btn_3", "btn_4")},
                    {"scr_3", new DeviceElementPanel("scr_3", "btn_5", "btn_6")},
                    {"scr_4", new DeviceElementPanel("scr_4", "btn_7", "btn_8")},
                    {"scr_list_menu", new DeviceElementPanel("scr_list_menu", "btn_list", "btn_menu")}
                };
        }

        #endregion
    }
}
