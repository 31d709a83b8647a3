namespace CommonHandlers.EmailSender
{
    /// <summary>
    /// SMTP server parameters (settings node SMTP_SERVER_PARAMS).
    /// </summary>
    public class SmtpParams
    {
        public string Host;
        public ushort Port = 25;
        public bool EnableSSL;
        public string MailAddressFrom;
        public string MailAuthLogin;
        public string MailAuthPassword;
        public string MailCriticalNotification;

        /// <summary> A server, a port and a sender address are set. </summary>
        public bool ValidToUse
        {
            get { return !string.IsNullOrWhiteSpace(Host) && Port != 0 && !string.IsNullOrWhiteSpace(MailAddressFrom); }
        }

        public override bool Equals(object obj)
        {
            var other = obj as SmtpParams;
            return other != null && Host == other.Host && Port == other.Port && EnableSSL == other.EnableSSL
                   && MailAddressFrom == other.MailAddressFrom && MailAuthLogin == other.MailAuthLogin
                   && MailAuthPassword == other.MailAuthPassword && MailCriticalNotification == other.MailCriticalNotification;
        }

        public override int GetHashCode()
        {
            return (Host ?? string.Empty).GetHashCode() ^ Port;
        }
    }
}
