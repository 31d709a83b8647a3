/*
 * Box801 is a box with one list/menu panel plus general-purpose input and output status. Changing
 * Gpi's value stores it in Info and pushes it to a running emulator. After base handling, the
 * server's MsgGetGpi is answered with the current input and MsgSetGpo sets the output.
 */
#region Using Directives

using System.Collections.Generic;
using System.ComponentModel;
using Intercom.ControlProtocol;
using TORBEVIA.Media;
using TORBEVIA.Core;

#endregion

namespace Intercom.ClientEmulator.Model
{
    /// <summary>
    /// Model to handle elements and their properties for Box 801.
    /// </summary>
    public class Box801 : Box
    {
        #region Constructors

        public Box801(IntercomDeviceInfo info, IDebugLog dbg_log, IMediaSystem mediaSystem)
            : base(info, dbg_log)
        {
            // The same panel is exposed as ScreenPanel and registered in ClientPanels under its
            // screen id, so base screen handling reaches it.
            ScreenPanel = new DeviceElementPanel("scr_list_menu", "btn_list", "btn_menu");
            ClientPanels = new Dictionary<string, DeviceElementPanel>() { {"scr_list_menu", ScreenPanel} };

            // Gpi and Gpo exist only when info is given; otherwise they stay null.
            if(info != null)
            {
                Gpo = new GpStatus(0);
                Gpi = new GpStatus(info.Gpi);
                Gpi.PropertyChanged += GpiOnPropertyChanged;
            }

        }


        #endregion

        #region Properties

        public DeviceElementPanel ScreenPanel { get; private set; }

        public GpStatus Gpi { get; private set; }

        public GpStatus Gpo { get; private set; }
        #endregion

        #region Methods

        private void GpiOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value" )
            {
                // Storing the value in Info keeps it for the next StartDevice, even while no
                // emulator runs.
                Info.Gpi = Gpi.Value;
                if(Emul != null)
                {
                    Emul.Gpi(Gpi.Value);
                }
            }
        }

        protected override void EmulOnServerMessage(object sender, ControlProtocol.Msg msg)
        {
            // Base handling runs first, so ids, properties and screens are processed before the GP
            // checks.
            base.EmulOnServerMessage(sender, msg);

            if(msg is MsgGetGpi)
            {
                if (Emul != null)
                {
                    Emul.Gpi(Gpi.Value);
                }
            }

            if (msg is MsgSetGpo)
            {
                Gpo.Value = ((MsgSetGpo)msg).Gpo;
                return;
            }
        }

        #endregion
    }
}
