/*
 * Connects the email component to the application's debug log and keeps its SMTP settings in step
 * with configuration: EmailDebugLog forwards log calls to DebugLog, and EmailSender wraps a
 * QueuedEmailSender and rereads settings before each send.
 */
using System;
using System.Net.Mail;
using CommonHandlers.EmailSender;
using CommonHandlers.Properties;
using Solrovan.Sys;

namespace Solrovan.Plugins.EmailSender
{
	
	public class EmailDebugLog :IDebugLogWrapper 
	{
		public void Write( int  message_type, string theme, string body )
		{
			// Types 1, 2 and 3 map to OK, ERROR and WARN; any other value is passed on as
			// (EVT_LOG_TYPE)(-1).
			EVT_LOG_TYPE evt_v = ( EVT_LOG_TYPE ) ( -1 );
			switch ( message_type )
			{
				case 1:
					evt_v = EVT_LOG_TYPE.DL_OK;
					break;
				case 2:
					evt_v = EVT_LOG_TYPE.DL_ERROR;
					break;
				case 3:
					evt_v = EVT_LOG_TYPE.DL_WARN;
					break;
			}
			DebugLog.DoDbgLog("MAIN", theme, body, evt_v);
		}


        public void AssertAndLog(string message, Exception ex)
        {
            FentetorException.AssertAndLog(message, ex);
        }
	}

	public class EmailSender : IEmailSender
	{
        private QueuedEmailSender _impl;
        private IMailSenderParamReader _paramReader;

        public EmailSender(IMailSenderParamReader param_reader)
        {
            _paramReader = param_reader;
			_impl = new QueuedEmailSender(new EmailDebugLog());
            // Settings are read once here, so an invalid configuration is logged at startup,
            // before any send.
            UpdateSmtpParams();
            if (ServerParams != null && !ServerParams.ValidToUse)
            {
                DebugLog.DoDbgLog("MAIN","EmailSender",Resources.EmailParamsConfig,EVT_LOG_TYPE.DL_ERROR);
            }
        }

        public SmtpParams ServerParams
		{
			get { return _impl.ServerParams;  }
			set { _impl.ServerParams = value; }
		}
		public bool Enabled
		{
			get { return _impl.Enabled; }
		}
		public void SendMail(MailMessage msg, SendType send_type , System.Threading.CancellationToken ct)
		{
            // Rereading before each send lets configuration changes take effect without a restart;
            // with missing or invalid settings the message is dropped without error.
            UpdateSmtpParams();

            if (ServerParams == null || !ServerParams.ValidToUse)
                    return;
            _impl.SendMail(msg, send_type,ct);
		}
        private void UpdateSmtpParams()
		{
            SmtpParams emailParams = _paramReader.Read();
            // ServerParams is replaced only when SmtpParams.Equals reports the new settings
            // differ.
            if (!emailParams.Equals(ServerParams))
                ServerParams = emailParams;
		}
	}
}
