using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Mail;
using System.Threading;

namespace CommonHandlers.EmailSender
{
    /// <summary>
    /// Sends mails through SMTP with ServerParams; queued mails are sent one by one on a background thread.
    /// </summary>
    public class QueuedEmailSender : IEmailSender
    {
        private readonly IDebugLogWrapper _log;
        private readonly BlockingCollection<Tuple<MailMessage, CancellationToken>> _queue =
            new BlockingCollection<Tuple<MailMessage, CancellationToken>>();
        private Thread _thread;
        private readonly object _lockObj = new object();

        public QueuedEmailSender(IDebugLogWrapper log)
        {
            _log = log;
        }

        public SmtpParams ServerParams { get; set; }

        public bool Enabled
        {
            get { return ServerParams != null && ServerParams.ValidToUse; }
        }

        public void SendMail(MailMessage msg, SendType send_type, CancellationToken ct)
        {
            if (send_type == SendType.Immediate)
            {
                Send(msg, ct);
                return;
            }

            lock (_lockObj)
            {
                if (_thread == null)
                {
                    _thread = new Thread(QueueThread) { Name = "QueuedEmailSender", IsBackground = true };
                    _thread.Start();
                }
            }
            _queue.Add(Tuple.Create(msg, ct));
        }

        private void QueueThread()
        {
            foreach (var item in _queue.GetConsumingEnumerable())
                Send(item.Item1, item.Item2);
        }

        private void Send(MailMessage msg, CancellationToken ct)
        {
            var server_params = ServerParams;
            if (ct.IsCancellationRequested || server_params == null || !server_params.ValidToUse)
                return;

            try
            {
                using (var client = new SmtpClient(server_params.Host, server_params.Port))
                {
                    client.EnableSsl = server_params.EnableSSL;
                    if (!string.IsNullOrEmpty(server_params.MailAuthLogin))
                        client.Credentials = new NetworkCredential(server_params.MailAuthLogin, server_params.MailAuthPassword);
                    client.Send(msg);
                }
                _log.Write(1, "EmailSender", string.Format("Mail \"{0}\" sent to {1}", msg.Subject, msg.To));
            }
            catch (Exception ex)
            {
                _log.Write(2, "EmailSender", string.Format("Mail \"{0}\" to {1} failed: {2}", msg.Subject, msg.To, ex.Message));
            }
            finally
            {
                msg.Dispose();
            }
        }
    }
}
