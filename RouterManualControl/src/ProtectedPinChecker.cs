/*
 * Static checks that ask the user to confirm before routing when any output pin involved is marked
 * protected. The three confirmation methods return true when no protected output is found or the
 * user presses OK, and false when the user cancels. The message lists the user names of the
 * protected outputs between blank lines. CheckProtectedPin looks a pin up in the matrix, while the
 * commutation check reads PinProtected straight from its arguments.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.CodeDom;
using System.Windows.Forms;

using Solrovan.Sys;

using MatrixTypes;
using RouterManualControl.Properties;

namespace RouterManualControl
{
    public class ProtectedPinChecker
    {
        private ProtectedPinChecker()
        {
        }

        /// <summary>
        /// Looks up the output pin by id and treats an unknown id as unprotected.
        /// </summary>
        public static bool CheckProtectedPin(IMatrixControl matrix, string matrixPinId)
        {
            var currentPin = matrix.FindPin(matrixPinId, InputType.Output);
            if (currentPin == null)
                return false;

            return currentPin.PinProtected;
        }

        public static bool CheckProtectedPinInCommutation(IMatrixControl matrix, List<MatrixMixArgs> commutationArgs)
        {
            // Uses the PinProtected flag carried in each argument's output pin instead of looking
            // the pin up in the matrix.
            if (commutationArgs.Exists(x => x.OutputPin.PinProtected))
            {
                // The message body starts and ends with a blank line; for example, protected
                // outputs A and B give "\r\n\r\nA\r\nB\r\n\r\n", which is formatted into the
                // resource text.
                var messageText = new StringBuilder("\r\n\r\n");
                foreach (var item in commutationArgs)
                {
                    if (item.OutputPin.PinProtected)
                        messageText.AppendFormat("{0}\r\n", item.OutputPin.UserName);
                }
                messageText.Append("\r\n");
                if (DialogResult.Cancel == MessageBox.Show(string.Format(Resources.BlockedPinExists, messageText),
                                                           Resources.QuestionStr,
                                                           MessageBoxButtons.OKCancel,
                                                           MessageBoxIcon.Question))
                    return false;
            }

            return true;
        }

        public static bool CheckProtectedPinInPreset(IMatrixControl matrix, PresetItem presetItem)
        {
            // Protection is taken from the matrix's current pins, found by each commutation's
            // output id.
            if (presetItem.CommutationList.Exists(x => CheckProtectedPin(matrix, x.OutputPin.Id)))
            {
                var messageText = new StringBuilder("\r\n\r\n");
                foreach (var item in presetItem.CommutationList)
                {
                    var pin = matrix.FindPin(item.OutputPin.Id, InputType.Output);
                    // A commutation whose output is missing from the matrix is logged and left out
                    // of the message.
                    if (pin == null)
                    {
                        DebugLog.DoDbgLog("RouterManualControlPlugin", "MSG", string.Format("CheckProtectedPin. Output pin with is {0} don`t exists", item.OutputPin.Id),
                                          EVT_LOG_TYPE.DL_ERROR);
                        continue;
                    }

                    if (pin.PinProtected)
                        messageText.AppendFormat("{0}\r\n", pin.UserName);
                }
                messageText.Append("\r\n");
                if (DialogResult.Cancel == MessageBox.Show(string.Format(Resources.BlockedPinsInPresetExists, messageText), Resources.QuestionStr,
                                                           MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Scans the referenced presets in two passes. The first pass stops at the first preset
        /// that contains a protected output. Only if one was found, the second pass collects the
        /// protected output names from all presets.
        /// </summary>
        public static bool CheckProtectedPinInMacros(IMatrixControl matrix, MacrosItem macrosItem)
        {
            var isAnyPinProtected = false;
            foreach (var presetItem in macrosItem.Presets)
            {
                // Presets are resolved by id in the matrix's preset manager; an id that is not
                // found there, or an item that is not a PresetItem, is skipped.
                var item = matrix.PresetManager.Items.Find(x => x.Id == presetItem.Id) as PresetItem;
                if (item == null)
                    continue;

                isAnyPinProtected = item.CommutationList.Exists(x => CheckProtectedPin(matrix, x.OutputPin.Id));
                if (isAnyPinProtected)
                    break;
            }


            if (!isAnyPinProtected)
                return true;

            var messageText = new StringBuilder("\r\n\r\n");
            foreach (var presetItem in macrosItem.Presets)
            {
                var item = matrix.PresetManager.Items.Find(x => x.Id == presetItem.Id) as PresetItem;
                if (item == null)
                    continue;

                foreach (var commutationItem in item.CommutationList)
                {
                    var pin = matrix.FindPin(commutationItem.OutputPin.Id, InputType.Output);
                    // Unknown pins are skipped here without logging, unlike in
                    // CheckProtectedPinInPreset.
                    if (pin != null && pin.PinProtected)
                        messageText.AppendFormat("{0}\r\n", pin.UserName);
                }
            }
            messageText.Append("\r\n");
            // Pressing OK returns true, and Cancel returns false.
            if (DialogResult.Cancel == MessageBox.Show(string.Format(Resources.BlockedPinsInMacroExists, messageText), Resources.QuestionStr,
                                                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                return false;

            return true;
        }
    }
}
