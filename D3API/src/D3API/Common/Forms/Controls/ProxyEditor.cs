/*
 * Edits proxy settings in a user control. SetProxy copies a ProxySettings into the radio buttons,
 * address, port and credential fields, and GetProxy builds a new one from them, starting from
 * ProxySettings.Default. IsValidate checks the credential fields and should run before a caller
 * trusts GetProxy. The CheckedChanged handlers enable the settings group only in manual proxy mode
 * and enable the three credential boxes together with the checkbox.
 */
using System;
using System.Windows.Forms;

namespace D3API.Common.Forms.Controls
{
    /// <summary>
    /// Элемент управления для редактирования параметров прокси.
    /// </summary>
    public partial class ProxyEditor : UserControl
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ProxyEditor"/>.
        /// </summary>
        public ProxyEditor()
        {
            InitializeComponent();
            // Loads the defaults so the radio buttons and field states match a known ProxySettings
            // from the start.
            SetProxy(ProxySettings.Default);
        }

        /// <summary>
        /// Устанавливает параметры прокси.
        /// </summary>
        /// <param name="settings">Параметры прокси.</param>
        public void SetProxy(ProxySettings settings)
        {
            // Each mode returns early, so the address and credential boxes keep whatever they held
            // before; GetProxy ignores them in those modes.
            if (!settings.UsedProxy )
            {
                rbtDirectConnection.Checked = true;
                return;
            }

            if (settings.AutomaticSettings)
            {
                rbtAutoProxy.Checked = true;
                return;
            }

            rbtProxyConnection.Checked = true;

            txtProxyAddress.Text = settings.Address;
            // The port box allows 0 to 65000, and a port outside that range makes the
            // NumericUpDown Value setter throw.
            numProxyPort.Value = settings.Port;

            chkProxyAutentification.Checked = settings.Autentification;

            if (!settings.Autentification )
            {
                return;
            }

            txtProxyLogin.Text = settings.Login;
            txtProxyPassword.Text = settings.Password;
            txtProxyPasswordConfirm.Text = settings.Password;
        }

        /// <summary>
        /// Возвращает параметры прокси.
        /// </summary>
        /// <returns>Параметры прокси.</returns>
        public ProxySettings GetProxy()
        {
            ProxySettings proxy = ProxySettings.Default;
            // UsedProxy is true for both automatic and manual mode. For example, with automatic
            // selected, UsedProxy and AutomaticSettings are both true and the method returns at
            // the next check.
            proxy.UsedProxy = !rbtDirectConnection.Checked;
            proxy.AutomaticSettings = rbtAutoProxy.Checked;

            if (!proxy.UsedProxy || proxy.AutomaticSettings)
            {
                return proxy;
            }

            proxy.Address = txtProxyAddress.Text;
            proxy.Port = Convert.ToInt32(numProxyPort.Value);

            proxy.Autentification = chkProxyAutentification.Checked;

            // With authentication off, Login and Password keep the values from
            // ProxySettings.Default. Only the first password box is read, and IsValidate is what
            // compares it with the confirmation.
            if (proxy.Autentification )
            {                
                proxy.Login = txtProxyLogin.Text;
                proxy.Password = txtProxyPassword.Text;
            }
            return proxy;
        }

        /// <summary>
        /// Each radio handler ignores its sender's Checked state and writes a fixed value, so the
        /// group's final Enabled state is set by whichever CheckedChanged runs last when the
        /// selection moves.
        /// </summary>
        private void rbtDirectConnection_CheckedChanged(object sender, EventArgs e)
        {
            grbProxySettings.Enabled = false;
        }

        private void rbtAutoProxy_CheckedChanged(object sender, EventArgs e)
        {
            grbProxySettings.Enabled = false;
        }

        private void rbtProxyConnection_CheckedChanged(object sender, EventArgs e)
        {
            grbProxySettings.Enabled = true;
        }

        private void chkProxyAutentification_CheckedChanged(object sender, EventArgs e)
        {
            txtProxyLogin.Enabled = chkProxyAutentification.Checked;
            txtProxyPassword.Enabled = chkProxyAutentification.Checked;
            txtProxyPasswordConfirm.Enabled = chkProxyAutentification.Checked;
        }

        /// <summary>
        /// Проверяет правильность данных в дочерних элементах управления.
        /// </summary>
        /// <returns>Истина если все в порядке. Лож в функущем случае.</returns>
        public bool IsValidate()
        {
            // Only manual mode with authentication is checked, and only the login and the password
            // confirmation. Two empty password boxes count as matching.
            if (rbtDirectConnection.Checked || rbtAutoProxy.Checked)
            {
                return true;
            }
            if (!chkProxyAutentification.Checked)
            {
                return true;
            }
            if (string.IsNullOrEmpty(txtProxyLogin.Text))
            {
                MessageBox.Show("Логин не указан", "Внимание!",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
                return false;
            }
            if (txtProxyPassword.Text != txtProxyPasswordConfirm.Text)
            {
                MessageBox.Show("Пароль не совпадает с подтверждением.", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }
    }
}
