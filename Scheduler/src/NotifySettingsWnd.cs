/*
 * Edits the e-mail notification settings of one TaskSettings object. There are three recipient
 * fields (success, without effect, fail) and a subject and body that may contain %NAME%
 * placeholders. The constructor loads the stored values and builds one shared placeholder menu;
 * button1 and button2 aim that menu at the subject or the body through its Tag, and OnClick
 * appends the chosen token there. okBtn_Click writes the fields back, and sendTestBtn_Click fills
 * the placeholders with sample values and sends a message on a background task while a WaitingBox
 * is shown.
 */
using System;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CommonHandlers.EmailSender;
using Scheduler.Properties;

namespace Scheduler
{
    internal partial class NotifySettingsWnd : Form
    {
        /// <summary>
        /// Edited in place, but only okBtn_Click writes to it, so closing with Cancel leaves the
        /// settings unchanged.
        /// </summary>
        private readonly TaskSettings _scheduledTask;
        /// <summary>
        /// Shared by both insert buttons; its Tag holds the control that receives the next token
        /// and is set just before the menu is shown.
        /// </summary>
        readonly ContextMenu _contextMenu = new ContextMenu();

        internal NotifySettingsWnd(TaskSettings to_edit)
        {
            _scheduledTask = to_edit;

            InitializeComponent();

            mailSuccessTxt.Text = _scheduledTask.MailAddressOnSuccess;
            mailWithoutEffectTxt.Text = _scheduledTask.MailAddressOnWithoutEffect;
            mailFailTxt.Text = _scheduledTask.MailAddressOnFail;

            // Subject and body are loaded only when at least one address is set; otherwise the
            // boxes keep whatever text InitializeComponent gave them.
            if (!string.IsNullOrEmpty(_scheduledTask.MailAddressOnSuccess) ||
                !string.IsNullOrEmpty(_scheduledTask.MailAddressOnWithoutEffect) ||
                !string.IsNullOrEmpty(_scheduledTask.MailAddressOnFail))
            {
                if (!string.IsNullOrEmpty(_scheduledTask.MailSubject))
                {
                    sbjTxt.Text = _scheduledTask.MailSubject;
                }
                if (!string.IsNullOrEmpty(_scheduledTask.MailBody))
                {
                    bodyRTxt.Text = _scheduledTask.MailBody;
                }
            }

            // Each item's Tag is the literal token that gets appended. %MESSAGE% must stay the
            // last item because ShowMessageMenuItem toggles the last entry by index.
            MenuItem mi = new MenuItem(Scheduler.Properties.Scheduler.menu_ACTION, OnClick) { Tag = "%ACTION%" };
            _contextMenu.MenuItems.Add(mi);
            mi = new MenuItem(Scheduler.Properties.Scheduler.menu_ACTION_NAME, OnClick) { Tag = "%ACTION_NAME%" };
            _contextMenu.MenuItems.Add(mi);
            mi = new MenuItem(Scheduler.Properties.Scheduler.menu_DATETIME, OnClick) { Tag = "%DATETIME%" };
            _contextMenu.MenuItems.Add(mi);
            mi = new MenuItem(Scheduler.Properties.Scheduler.menu_RESULT, OnClick) { Tag = "%RESULT%" };
            _contextMenu.MenuItems.Add(mi);
            mi = new MenuItem(Scheduler.Properties.Scheduler.menu_MESSAGE, OnClick) { Tag = "%MESSAGE%" };
            _contextMenu.MenuItems.Add(mi);
        }

        /// <summary>
        /// Appends the token at the end of the target's text, not at the caret, and does nothing if
        /// the sender or the target control is missing.
        /// </summary>
        private void OnClick(object sender, EventArgs event_args)
        {
            MenuItem mi = sender as MenuItem;
            if (mi == null) return;

            Control ctrl = _contextMenu.Tag as Control;
            if (ctrl == null) return;

            ctrl.Text += (string)mi.Tag;
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            _scheduledTask.MailAddressOnSuccess = mailSuccessTxt.Text.Trim();
            _scheduledTask.MailAddressOnWithoutEffect = mailWithoutEffectTxt.Text.Trim();
            _scheduledTask.MailAddressOnFail = mailFailTxt.Text.Trim();

            // Same rule as the constructor: if all three trimmed addresses are empty, the
            // previously stored subject and body are kept rather than overwritten.
            if (!string.IsNullOrEmpty(_scheduledTask.MailAddressOnSuccess) ||
                !string.IsNullOrEmpty(_scheduledTask.MailAddressOnWithoutEffect) ||
                !string.IsNullOrEmpty(_scheduledTask.MailAddressOnFail))
            {
                _scheduledTask.MailSubject = sbjTxt.Text;
                _scheduledTask.MailBody = bodyRTxt.Text;
            }

            // Setting DialogResult on a modal form closes it and reports OK to the caller.
            DialogResult = DialogResult.OK;
        }
        
        private async void sendTestBtn_Click(object sender, EventArgs e)
        {
            var mail_sender = Solrovan.SolrovanEnvironment.EmailSenderImpl;
            if (mail_sender == null)
            {
                MessageBox.Show(this, Scheduler.Properties.Scheduler.ErrorBody_EmailSender, Scheduler.Properties.Scheduler.ErrorTitle_EmailSender,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string mail;
            string action;
            string name;
            string sbj;
            string body;
            string result;

            // The first non-empty valid field wins, checked in the order success, without effect,
            // fail. For example, a blank success field and a valid fail field produce the "FAIL:
            // FAILED" sample. The untrimmed text is used here.
            if (!string.IsNullOrEmpty(mailSuccessTxt.Text) && IsValidMail(mailSuccessTxt.Text))
            {
                mail = mailSuccessTxt.Text;
                action = "Task";
                name = "Success test task";
                result = "OK: SUCCESS";
            }
            else if (!string.IsNullOrEmpty(mailWithoutEffectTxt.Text) && IsValidMail(mailWithoutEffectTxt.Text))
            {
                mail = mailWithoutEffectTxt.Text;
                action = "Step";
                result = "WITHOUT EFFECT: WITHOUT EFFECT";
                name = "Without effect test step";
            }
            else if (!string.IsNullOrEmpty(mailFailTxt.Text) && IsValidMail(mailFailTxt.Text))
            {
                mail = mailFailTxt.Text;
                action = "Step";
                result = "FAIL: FAILED";
                name = "Failed test step";
            }
            else
            {
                MessageBox.Show(this, Scheduler.Properties.Scheduler.WarnBody_EmailEmpty, Scheduler.Properties.Scheduler.WarnTitle_EmailEmpty,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The callback wraps s in percent signs and matches it against the five menu tokens.
            // Any other value comes back wrapped, so unknown text stays as it was; fmt is not
            // used. %MESSAGE% becomes empty and %DATETIME% is the current time in the general "G"
            // format.
            var repl = new Func<string, string, string>((s, fmt) =>
            {
                string output = "%" + s + "%";
                switch (output)
                {
                    case "%ACTION%":
                        return action;
                    case "%ACTION_NAME%":
                        return name;
                    case "%DATETIME%":
                        return DateTime.Now.ToString("G");
                    case "%RESULT%":
                        return result;
                    case "%MESSAGE%":
                        return "";
                    default:
                        return output;
                }
            });
            sbj = D3API.Helpers.StringHelper.Replace(sbjTxt.Text, repl);
            body = D3API.Helpers.StringHelper.Replace(bodyRTxt.Text, repl);

            // The same token source goes to the WaitingBox, to SendBlocking and to StartNew, so
            // all three observe one cancellation.
            using (var cts = new CancellationTokenSource())
            {
                var waiter = new WaitingBox(Scheduler.Properties.Scheduler.msg_SendingTestMail, cts);
                Exception send_res = null;

                // Sending runs off the UI thread so the modal waiter can be displayed. The finally
                // block closes the waiter whether the send returns or throws.
                Task task = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        mail_sender.SendBlocking(mail, sbj, body, cts.Token);
                    }
                    catch (Exception exc)
                    {
                        // An AggregateException is unwrapped to its inner exception so that the
                        // error box shows the underlying message.
                        send_res = exc is AggregateException ? exc.InnerException : exc;
                    }
                    finally
                    {
                        waiter.CloseWait();
                    }
                }, cts.Token);
                // ShowDialog blocks here until CloseWait is called; awaiting the task afterwards
                // makes sure it has finished before send_res is read.
                waiter.ShowDialog();
                await task;

                // Success is reported only when no exception was captured and the task was not
                // cancelled.
                if (send_res != null)
                {
                    MessageBox.Show(Scheduler.Properties.Scheduler.msg_ErrorSendingMail + Environment.NewLine + send_res.Message,
                        Scheduler.Properties.Scheduler.msg_SendingTestMail, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (!task.IsCanceled)
                {
                    MessageBox.Show(Scheduler.Properties.Scheduler.msg_EMailSendOk, Scheduler.Properties.Scheduler.msg_SendingTestMail,
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// An empty field is accepted. An invalid field shows an error and cancels validation,
        /// which keeps focus in the box, and its text is selected for retyping.
        /// </summary>
        private void MailTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null) return;

            if (string.IsNullOrEmpty(textBox.Text)) return;

            if (IsValidMail(textBox.Text)) return;

            MessageBox.Show(this, string.Format(Scheduler.Properties.Scheduler.ErrorBody_MailInvalid, textBox.Text),
                            Scheduler.Properties.Scheduler.ErrorTitle_MailInvalid, MessageBoxButtons.OK, MessageBoxIcon.Error);
            e.Cancel = true;

            textBox.SelectAll();
        }

        /// <summary>
        /// Validity means the extension method accepts the string when filling a throwaway
        /// MailMessage; any exception counts as invalid.
        /// </summary>
        private bool IsValidMail(string multiadress_string)
        {
            try
            {
                using (MailMessage m = new MailMessage())
                {
                    return multiadress_string.SetRecepientsInMsg(m);
                }
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// Toggles the last menu item, which is the %MESSAGE% entry added last in the constructor.
        /// </summary>
        private void ShowMessageMenuItem(bool show)
        {
            _contextMenu.MenuItems[_contextMenu.MenuItems.Count - 1].Visible = show;
        }

        /// <summary>
        /// The subject menu hides %MESSAGE%, while the body menu in button2_Click shows it. The
        /// menu opens at the cursor, converted into the button's coordinates.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            ShowMessageMenuItem(false);
            _contextMenu.Tag = sbjTxt;
            _contextMenu.Show(button1, button1.PointToClient(Cursor.Position));
        }

        private void button2_Click(object sender, EventArgs e)
        {
            ShowMessageMenuItem(true);
            _contextMenu.Tag = bodyRTxt;
            _contextMenu.Show(button2, button2.PointToClient(Cursor.Position));
        }
    }
}
