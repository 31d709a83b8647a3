/*
 * Fixed string names for the matrix messaging protocol: event names, command names and value keys.
 * Each holder class has a private constructor, so it cannot be instantiated, and each property
 * returns a constant literal.
 */
namespace MatrixTypes
{
    public class MatrixProtocolEvents
    {
        private MatrixProtocolEvents()
        {
        }

        public static string MatrixNotifyEvent
        {
            get { return "matrix_notify"; }
        }

        public static string MatrixReplyEvent
        {
            get { return "matrix_reply"; }
        }

        public static string MatrixRequestEvent
        {
            get { return "matrix_request"; }
        }
    }

    public class MatrixProtocolCmd
    {
        private MatrixProtocolCmd()
        {
        }

        public static string MatrixChangedCmd
        {
            get { return "matrix_changed"; }
        }

        public static string MatrixGetConfigCmd
        {
            get { return "get_config"; }
        }
    }

    public class MatrixProtocolValue
    {
        private MatrixProtocolValue()
        {
        }

        /// <summary>
        /// Keys for the command id and request id values.
        /// </summary>
        public static string CommandId
        {
            get { return "cmd_id"; }
        }

        public static string RequestId
        {
            get { return "req_id"; }
        }
    }
}
