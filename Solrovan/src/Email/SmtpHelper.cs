/*
 * Builds SMTP parameters from the shared settings node SMTP_SERVER_PARAMS, caching one default set
 * that is loaded on first access. It also creates an event of type "smtp_setup".
 */
using System;

namespace Solrovan.Email
{
    using CommonHandlers.EmailSender;
    using Solrovan.Sys;
    using Solrovan.Events;

    public static class SmtpHelper
    {
        private static SmtpParams _defaultParams;

        public static SmtpParams DefaultParams
        {
            get
            {
                // The defaults are loaded once, so later changes to the shared settings do not
                // reach this cached instance.
                if (_defaultParams == null)
                {
                    _defaultParams = new SmtpParams();
                    LoadParams(_defaultParams);
                }
                return _defaultParams;
            }
        }

        public static IEvent CreateSetupEvent(SmtpParams smtp_params)
        {
            // The event comes from EventManager's factory, and only its Type is set here.
            var evt = EventManager.CreateFentetorEvent();
            evt.Type = "smtp_setup";
            return evt;
        }

        public static void LoadParams(this SmtpParams smtp_params)
        {
            var cfg = SolrovanEnvironment.ConfigurationImpl.GetSharedSettings();

            var nd_ss = cfg.GetSharedSettings();
            // Missing shared settings throws, while a missing SMTP node does not; the parameters
            // then keep the values they already held.
            if (nd_ss == null) throw new Exception("Can`t get shared settings");
            var nd = nd_ss.FindNode("SMTP_SERVER_PARAMS");
            if (nd == null) return; //Параметры по умолчанию

            smtp_params.Host = (string)nd.GetValue("SmtpServerAddress");
            // A port value that is not numeric or is above 65535 throws. A null value becomes 0
            // here and false for EnableSSL.
            smtp_params.Port = Convert.ToUInt16(nd.GetValue("SmtpServerPort"));
            smtp_params.EnableSSL = Convert.ToBoolean(nd.GetValue("EnableSSL"));
            smtp_params.MailAddressFrom = (string)nd.GetValue("MailFrom");
            smtp_params.MailAuthLogin = (string)nd.GetValue("MailAuthLogin");
            smtp_params.MailAuthPassword = (string)nd.GetValue("MailAuthPassword");
        }
    }

}
