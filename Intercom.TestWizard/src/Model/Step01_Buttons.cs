/*
 * Tracks a button-press test on a physical intercom. The constructor picks a box model by the
 * device's unit type and indexes its joysticks by Id. ResetStep highlights the buttons to press,
 * and each button message from the device server clears one highlight. The server handler and
 * AllButtons share the joystick map and both run under the same lock. CheckState reports the step
 * finished once no tracked left, top, right or bottom button stays highlighted. Dispose must be
 * called to detach the handler that the constructor subscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Intercom.ClientEmulator.Model;
using Intercom.Common.Data;
using Intercom.ControlProtocol;

namespace Intercom.TestWizard.Model {

    public class Step01_Buttons : StepBase, ICurrentStep {

        /// <summary>
        /// The box model built for the device's unit type; it stays null for types other than
        /// TR812, TR808 and TR801.
        /// </summary>
        public Box CurrentBox { get; private set; }

        #region fields
        private readonly object _sync = new object();

        /// <summary>
        /// Joystick Ids whose "l" and "r" buttons ResetStep leaves unhighlighted, so CheckState
        /// never waits for them.
        /// </summary>
        static private HashSet<string> _josticksWithoutLeftButton = new HashSet<string> { "btn_1", "btn_2", "btn_3", "btn_4", "btn_5", "btn_6", "btn_7", "btn_8", "btn_9", "btn_10", "btn_11", "btn_12" };

        /// <summary>
        /// Joysticks keyed by Id and filled once in the constructor; a repeated Id overwrites the
        /// earlier entry. For other unit types it stays empty, so CheckState passes at once.
        /// </summary>
        private readonly Dictionary<string, JostickModel> _dicJosticks = new Dictionary<string, JostickModel>();
        #endregion fiedls

        #region Constructors
        public Step01_Buttons(string title, IDebugLog log, IntercomDevice device, IMediaSystem media_system, IStepsContainer container, string step_info = null)
            : base(title, log, step_info, device, media_system, container) 
        {

            IntercomDeviceType unit_type;
            // An unparsable UnitType aborts construction before the message handler is attached.
            if (!Enum.TryParse(device.UnitType, out unit_type))
                throw new Exception("Can not parse UnitType");

            Device.Server.OnMsgReceived += ServerOnMsgReceived;

            if (unit_type == IntercomDeviceType.TR812 || unit_type == IntercomDeviceType.TR808) {

                // Box808 is assigned to a Box812 variable, so TR808 uses the same layout as TR812:
                // two joysticks per panel plus the mike and gain joysticks.
                Box812 box = unit_type == IntercomDeviceType.TR812 ? new Box812(null, log, media_system) : new Box808(null, log, media_system);
                CurrentBox = box;
                foreach (var deviceElementPanel in box.ClientPanels.Values) {

                    _dicJosticks[deviceElementPanel.Jostick1.Id] = deviceElementPanel.Jostick1;
                    _dicJosticks[deviceElementPanel.Jostick2.Id] = deviceElementPanel.Jostick2;
                }

                _dicJosticks[box.JostickMike.Id] = box.JostickMike;
                _dicJosticks[box.JostickGain.Id] = box.JostickGain;
            }
            else if (unit_type == IntercomDeviceType.TR801) {

                // TR801 panels contribute only their second joystick.
                CurrentBox = new Box801(null, log, media_system);
                foreach (var deviceElementPanel in CurrentBox.ClientPanels.Values)
                    _dicJosticks[deviceElementPanel.Jostick2.Id] = deviceElementPanel.Jostick2;
            }
        }

        #endregion Constructors

        #region ICurrentStep
        public override bool CheckState(System.Text.StringBuilder sb = null) {

            // When the base-class skip flag is set, the step always passes. Otherwise All is true
            // only if no yielded button is highlighted. Center buttons are not yielded, so they
            // never affect the result.
            if (!SkipTestFlag)
                return AllButtons().All(button => !button.Highlighted);

            return true;
        }

        public void ResetStep(params object[] prms) {

            foreach (var button in AllButtons()) {
                // Example: button "l" on joystick "btn_3" is skipped, while its "u" and "d"
                // buttons are highlighted.
                if (_josticksWithoutLeftButton.Contains(button.JostickParent.Id) && (button.Id == "l" || button.Id == "r"))
                    continue;
                button.Highlighted = true;
            }

            var controller = ParentWizard.DevicesVm.AudioChain;
            var hasMediaSinks = controller.Multimixer.Sinks.Any();
            var hasMediaSources = controller.Multimixer.Sources.Any();
            // The mixer connections are replaced by the single silence-to-output connect only when
            // the multimixer has both sinks and sources.
            if (hasMediaSinks && hasMediaSources) {
                ParentWizard.DevicesVm.AudioChain.Multimixer.SetConnects(new[] { new MediaMixerConnect(controller.SinkSilence, controller.MixerOut, 0) });
            }

            OnReset();
        }

        public override void Dispose() {

            Device.Server.OnMsgReceived -= ServerOnMsgReceived;
        }
        #endregion ICurrentStep

        private void ServerOnMsgReceived(object sender, Msg msg) {

            var msgBtn = msg as MsgBtn;
            if (msgBtn == null)
                return;

            lock (_sync) {

                // Example: BtnId "btn_3_u" splits into "btn", "3" and "u", giving joystick "btn_3"
                // and button "u". Any other number of parts is logged as an error and ignored.
                var splitBtn = msgBtn.BtnId.Split('_');
                if (splitBtn.Length != 3) {
                    LogStream.Write(LogLevelEnum.Error, string.Format("Can not parse MsgBtn: {0}", msg), "ServerOnMsgReceived");
                    return;
                }

                // Read Joystick number
                var jostickId = string.Join("_", splitBtn[0], splitBtn[1]);

                // Read button ID
                var btnId = splitBtn[2];

                // Find Joystick
                JostickModel jm;
                // Messages for joysticks not tracked in this step are dropped without a
                // notification.
                if (!_dicJosticks.TryGetValue(jostickId, out jm))
                    return;

                // Highlighted - button highlighted and waits our clicking
                switch(btnId) {
                    case "l": jm.Left.Highlighted = false; break;
                    case "u": jm.Top.Highlighted = false; break;
                    case "r": jm.Right.Highlighted = false; break;
                    case "d": jm.Bottom.Highlighted = false; break;
                    case "c": jm.Center.Highlighted = false; break;
                }
            }

            // Raised outside the lock, and also when the button letter matched no case.
            RaisePropertyChanged("IsComplete");
        }

        /// <summary>
        /// Yields four buttons per joystick and holds the lock for the whole enumeration. A button
        /// message handled on another thread waits until the enumeration ends.
        /// </summary>
        public IEnumerable<JostickButtonModel> AllButtons() {

            lock (_sync) {

                foreach (var jm in _dicJosticks.Values) {

                    yield return jm.Left;
                    yield return jm.Top;
                    yield return jm.Right;
                    yield return jm.Bottom;
                }
            }
        }
    }
}
