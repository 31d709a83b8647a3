/*
 * Holds shared log-stream names for intercom and redundancy logging, and adds IDebugLogStream
 * extension methods that write a Debug-level message tagged with a trace theme.
 */
using System;


namespace TORBEVIA.Core
{
    public static class UdpLogger
    {
        public const string DebugLogStreamUdpData = @"IntercomUdpData";
        public const string DebugLogStreamUdpEvents = @"IntercomUdpEvents";
        public const string DebugLogProtocol = "IntercomProtocol";
        public const string DebugLogProtocolData = "IntercomProtocolData";
        public const string DebugLogAcknowledgement = "IntercomAcknowledgement";
        public const string DebugLogScreen = "IntercomScreen";
        public const string DebugLogAttachment = "IntercomAttachment";
        public const string DebugLogRedundancyOld = "RedundancyMachine";
        public const string DebugLogRedundancy = "RedundancyMachineV2";

        /// <summary>
        /// UDP receiver and sender events share this theme, so the theme alone does not tell them
        /// apart.
        /// </summary>
        private const string TraceUdpTheme = @"TRACE_UDP_EVENTS";
        private const string TraceIntercomEventsTheme = "TRACE_INTERCOM_EVENTS";

        /// <summary>
        /// Intercom messages carry their own theme, kept separate from UDP traffic.
        /// </summary>
        public static void TraceIntercomMessage(this IDebugLogStream log, String message)
        {
            log.Write(LogLevelEnum.Debug, message, TraceIntercomEventsTheme);
        }

        public static void TraceUdpReceiverEvent(this IDebugLogStream log, String message)
        {
            log.Write(LogLevelEnum.Debug, message, TraceUdpTheme);
        }

        public static void TraceUdpSenderEvent(this IDebugLogStream log, String message)
        {
            log.Write(LogLevelEnum.Debug, message, TraceUdpTheme);
        }
    }
}
