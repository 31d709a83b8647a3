/*
 * Box812 adds three LED colour values, two joystick models and seven screen panels. After base
 * handling, LED messages go to SetLed. On disconnect, screens are blanked and then every LED is
 * reset to 0. The protected constructor sets up the joysticks and state without panels, so Box808
 * can supply its own panel set.
 */
#region Using Directives

using System.Collections.Generic;
using Intercom.Common.Data;
using TORBEVIA.Media;
using Intercom.ControlProtocol;
using TORBEVIA.Core;
using IntercomeClientEmulatorLogic;

#endregion

namespace Intercom.ClientEmulator.Model
{
    /// <summary>
    /// Model to handle elements and their properties for Box 812.
    /// </summary>
    public class Box812 : Box
    {
        #region Fields

        private int _led1;

        private int _led2;

        private int _led3;

        #endregion

        #region Constructors

        /// <summary>
        /// Shared by Box808. It leaves ClientPanels unset, so every caller must assign it.
        /// </summary>
        protected Box812(IntercomDeviceInfo info, IDebugLog dbg_log)
            : base(info, dbg_log)
        {
            JostickMike = new JostickModel("btn_mike");
            JostickGain = new JostickModel("btn_gain");
            // Sets the initial state explicitly, which raises ClientState change notification
            // during construction.
            ClientState = ClientConnectionState.Disconnected;
        }

        public Box812(IntercomDeviceInfo info, IDebugLog dbg_log, IMediaSystem mediaSystem)
            : this(info, dbg_log)
        {

            ClientPanels = new Dictionary<string, DeviceElementPanel>()
                {
                    {"scr_1", new DeviceElementPanel("scr_1", "btn_1", "btn_2")},
                    {"scr_2", new DeviceElementPanel("scr_2", "btn_3", "btn_4")},
                    {"scr_3", new DeviceElementPanel("scr_3", "btn_5", "btn_6")},
                    {"scr_4", new DeviceElementPanel("scr_4", "btn_7", "btn_8")},
                    {"scr_5", new DeviceElementPanel("scr_5", "btn_9", "btn_10")},
                    {"scr_6", new DeviceElementPanel("scr_6", "btn_11", "btn_12")},
                    {"scr_list_menu", new DeviceElementPanel("scr_list_menu", "btn_list", "btn_menu")}
                };
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each LED setter raises change notification on every assignment, even when the colour is
        /// unchanged.
        /// </summary>
        public int Led1
        {
            get { return _led1; }
            set
            {
                _led1 = value;
                RaisePropertyChanged("Led1");
            }
        }

        public int Led2
        {
            get { return _led2; }
            set
            {
                _led2 = value;
                RaisePropertyChanged("Led2");
            }
        }

        public int Led3
        {
            get { return _led3; }
            set
            {
                _led3 = value;
                RaisePropertyChanged("Led3");
            }
        }

        public JostickModel JostickMike { get; private set; }
        public JostickModel JostickGain { get; private set; }

        /// <summary>
        /// The new modifier hides Box.Emul. Code using a Box812 reference reads this property,
        /// while Box's own methods read their own Emul.
        /// </summary>
        public new ClientEmulatorLogic Emul { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Routes a colour to the matching LED by id; ids other than led_1, led_2 and led_3 are
        /// ignored.
        /// </summary>
        public void SetLed(MsgLed msg_led)
        {
            switch (msg_led.LedId)
            {
                case "led_1":
                    Led1 = msg_led.Color;
                    break;

                case "led_2":
                    Led2 = msg_led.Color;
                    break;

                case "led_3":
                    Led3 = msg_led.Color;
                    break;
            }
        }

        /// <summary>
        /// The base call waits on the dispatcher, so the screens are blank before the LEDs are
        /// reset to 0.
        /// </summary>
        protected override void OnDisconnected()
        {
            base.OnDisconnected();

            Led1 = 0;
            Led2 = 0;
            Led3 = 0;
        }

        protected override void EmulOnServerMessage(object sender, ControlProtocol.Msg msg)
        {
            // Base handling runs first; an LED message matches none of the base types, so it
            // reaches SetLed unchanged.
            base.EmulOnServerMessage(sender, msg);

            var msgLed = msg as MsgLed;

            if (msgLed != null)
            {
                var msg_led = msgLed;
                SetLed(msg_led);
                return;
            }
        }

        #endregion
    }
}
