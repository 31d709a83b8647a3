/*
 * Keeps one process-wide email sender, built lazily from a parameter reader that must be
 * registered first, and supplies a reader that pulls SMTP settings out of the shared settings
 * tree. SetEmailSenderParamReader has to run before the first read of EmailSender, or that read
 * throws; once the sender exists, it keeps the reader it was built with.
 */
using System;
using Solrovan.Plugins.EmailSender;
using CommonHandlers.EmailSender;

namespace TORBEVIA.Core.EmailSender
{
    public class DefaultEmailSender
    {
        private static IEmailSender _emailSender;
        private static IMailSenderParamReader _paramReader;
        private static object _lockObj = new object();

        private DefaultEmailSender() { }

        /// <summary>
        /// Only the first non-null reader is kept and later calls return without effect. Passing
        /// null leaves the slot empty, so a later call can still register one.
        /// </summary>
        public static void SetEmailSenderParamReader(IMailSenderParamReader param_reader)
        {
            if (null != _paramReader)
                return;

            // The unlocked check above is repeated under the lock so two racing callers cannot
            // both assign.
            lock(_lockObj)
            {
                if (null != _paramReader)
                    return;

                _paramReader = param_reader;
            }
        }

        public static IEmailSender EmailSender
        {
            get
            {
                if (null != _emailSender)
                    return _emailSender;
                lock(_lockObj)
                {
                    if (null == _emailSender)
                    {
                        if (null == _paramReader)
                            throw new Exception("IMailSenderParamReader need to be initialized");

                        _emailSender = new Solrovan.Plugins.EmailSender.EmailSender(_paramReader);
                    }
                    return _emailSender;
                }
            }
        }
    }

    public class MailSenderParamReader : IMailSenderParamReader
    {
        private readonly D2Settings _d2Settings;
        public MailSenderParamReader(D2Settings settings)
        {
            _d2Settings = settings;
        }

        /// <summary>
        /// Throws when the global settings container is null, but returns an all-default SmtpParams
        /// when the "D2Settings/SMTP_SERVER_PARAMS" node is absent.
        /// </summary>
        public SmtpParams Read()
        {
            var result = new SmtpParams();
            var container = _d2Settings.D2GlobalSettings;
            if (null == container)
                throw new Exception("Can`t get shared settings");
            var sub_node_container = container.GetContainerByXPath(string.Format("{0}/{1}", "D2Settings", "SMTP_SERVER_PARAMS"));
            if (null == sub_node_container)
                return result;

            result.Host                 = (string)sub_node_container.GetValue("SmtpServerAddress");
            // A port value above 65535 makes Convert throw instead of wrapping.
            result.Port                 = Convert.ToUInt16(sub_node_container.GetValue("SmtpServerPort"));
            result.EnableSSL            = Convert.ToBoolean(sub_node_container.GetValue("EnableSSL"));
            result.MailAddressFrom      = (string)sub_node_container.GetValue("MailFrom");
            result.MailAuthLogin        = (string)sub_node_container.GetValue("MailAuthLogin");
            result.MailAuthPassword     = (string)sub_node_container.GetValue("MailAuthPassword");
            result.MailCriticalNotification = (string)sub_node_container.GetValue("MailCriticalNotification");

            return result;
        }
    }
}
