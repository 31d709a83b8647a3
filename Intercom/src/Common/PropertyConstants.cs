/*
 * Holds the string keys under which client settings are named, grouped as RTP queue and packet
 * timing, message timeout, retries and segment size, keep-alive checks, connection limits,
 * workspace and display options, and mail sender settings.
 */
namespace Intercom.Common
{
    public class PropertyConstants
    {
        /// <summary>
        /// Because these are compile-time constants, their values are copied into every assembly
        /// that uses them, so changing a key takes effect there only after that code is rebuilt.
        /// </summary>
        public const string TAB_PROPERTY_NAME = "ClientParam";

        public const string RTP_QUEUE_LENGTH_NAME = "RtpQueueLength";
        public const string PACKET_TIMEOUT_NAME = "PacketTimeout";
        public const string FREE_CHANNEL_EXPIRATION_TIMEOUT_NAME = "FreeChannelExpirationTimeout";

        public const string MSG_TIMEOUT_NAME = "MsgTimeout";
        public const string MSG_RETRIES_NAME = "MsgRetries";
        public const string MSG_SEGMENT_SIZE_NAME = "MsgSegmentSize";

        public const string TIMEOUT_CHECK_STATE_NAME = "TimeoutCheckState";
        public const string TIMEOUT_KEEP_ALIVE_NAME = "TimeoutKeepAliveProp";
        public const string NUM_RETRY_KEEP_ALIVE_NAME = "NumRetryKeepAlive";

        public const string CONN_TIMEOUT_MILLISECS_NAME = "ConnTimeoutMillisecs";
        public const string CONN_MAX_RETRY_NUMBER_NAME = "ConnMaxRetryNumber";
        public const string CONN_MAX_SEGMENT_BYTES_NAME = "ConnMaxSegmentBytes";

        public const string WORKSPACE_NAME = "WorkSpace";

        public const string CLIENT_DISPLAY = "ClientDisplay";

        public const string PROJECT_NAME = "ProjectName";

        public const string INTERVAL_BACKUP = "IntervalBackup";

        public const string VALIDATE_ON_EDIT = "ValidateConfigurationOnEdit";

        public const string ALPHABET = "Alphabet";

        public const string FREQUENCY_SLAVE_MODE = "FrequencySlaveModeOn";

        public const string IS_ALLOWED_EXTERNAL_NETWORK = "IsAllowedExternalNetwork";

        /// <summary>
        /// The mail entries form one group, from the switch that enables sending through server,
        /// port, sender, receiver and credentials.
        /// </summary>
        public const string MAIL_SENDER_ENABLE = "EnableMailSender";
        public const string MAIL_SERVER_ADDRESS = "MailServerAddress";
        public const string MAIL_SERVER_PORT = "MailServerPort";
        public const string MAIL_SENDER = "MailSender";
        public const string MAIL_RECEIVER = "MailReceiver";
        public const string MAIL_SENDER_LOGIN = "MailSenderLogin";
        public const string MAIL_SENDER_PASSWORD = "MailSenderPassword";
        /// <summary>
        /// The stored key is UseSSL and carries no Mail prefix, although the constant name does.
        /// </summary>
        public const string MAIL_SENDER_SSL = "UseSSL";
    }

}
