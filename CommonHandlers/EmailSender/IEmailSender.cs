using System;
using System.Net.Mail;
using System.Threading;

namespace CommonHandlers.EmailSender
{
    /// <summary>
    /// How a mail is sent: at once on the caller's thread, or queued to the sender's thread.
    /// </summary>
    public enum SendType
    {
        Immediate,
        Queued
    }

    public interface IEmailSender
    {
        SmtpParams ServerParams { get; set; }

        /// <summary> True when the SMTP parameters are set and valid. </summary>
        bool Enabled { get; }

        void SendMail(MailMessage msg, SendType send_type, CancellationToken ct);
    }

    /// <summary>
    /// Reads the SMTP parameters from the program's settings.
    /// </summary>
    public interface IMailSenderParamReader
    {
        SmtpParams Read();
    }

    /// <summary>
    /// The log a mail sender writes to; message_type 1 information, 2 error, 3 warning.
    /// </summary>
    public interface IDebugLogWrapper
    {
        void Write(int message_type, string theme, string body);
    }

    public static class EmailSenderExtensions
    {
        /// <summary>
        /// Queues a mail from the configured sender address to the given addresses (comma separated).
        /// </summary>
        public static void Queue(this IEmailSender sender, string to, string subject, string body)
        {
            var server_params = sender.ServerParams;
            if (server_params == null || !server_params.ValidToUse || string.IsNullOrWhiteSpace(to))
                return;

            var msg = new MailMessage { From = new MailAddress(server_params.MailAddressFrom), Subject = subject, Body = body };
            msg.To.Add(to);
            sender.SendMail(msg, SendType.Queued, CancellationToken.None);
        }

        /// <summary>
        /// Sends a mail at once, on the caller's thread, from the configured sender address to the given addresses.
        /// </summary>
        public static void SendBlocking(this IEmailSender sender, string to, string subject, string body, CancellationToken ct)
        {
            var server_params = sender.ServerParams;
            if (server_params == null || !server_params.ValidToUse)
                throw new InvalidOperationException("The SMTP server parameters are not set.");

            var msg = new MailMessage { From = new MailAddress(server_params.MailAddressFrom), Subject = subject, Body = body };
            to.SetRecepientsInMsg(msg);
            sender.SendMail(msg, SendType.Immediate, ct);
        }

        /// <summary>
        /// Adds the addresses of a list (comma or semicolon separated) to the mail's recipients; true when it has any.
        /// </summary>
        public static bool SetRecepientsInMsg(this string addresses, MailMessage msg)
        {
            foreach (string address in addresses.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                msg.To.Add(address.Trim());
            return msg.To.Count > 0;
        }

        /// <summary>
        /// Queues a mail to the address for critical notifications (MailCriticalNotification), if one is set.
        /// </summary>
        public static void QueueCriticalNotification(this IEmailSender sender, string subject, string body)
        {
            var server_params = sender.ServerParams;
            if (server_params != null)
                sender.Queue(server_params.MailCriticalNotification, subject, body);
        }
    }
}
