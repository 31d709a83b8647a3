using CommonHandlers.EmailSender;
using Solrovan.Email;

namespace StationHost
{
    /// <summary>
    /// The mail sender's SMTP parameters: the node SMTP_SERVER_PARAMS of the station's shared
    /// settings, as SmtpHelper reads them; read again before each mail.
    /// </summary>
    class SmtpSettingsReader : IMailSenderParamReader
    {
        public SmtpParams Read()
        {
            var smtp_params = new SmtpParams();
            smtp_params.LoadParams();
            return smtp_params;
        }
    }
}
