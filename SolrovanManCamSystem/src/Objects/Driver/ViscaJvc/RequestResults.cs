/*
 * String constants naming request outcomes: one success value and six error kinds. The errors
 * cover disabled, requested, format, command, session and dual-execution failures.
 */
namespace Solrovan.ManCamSystem.Objects.Driver.ViscaJvc
{
    public static class RequestResults
    {
        public const string SUCCESS = "Success";
        public const string DISABLE_ERROR = "DisableError";
        public const string REQUESTED_ERROR = "RequestedError";
        public const string FORMAT_ERROR = "FormatError";
        public const string COMMAND_ERROR = "CommandError";
        public const string SESSION_ERROR = "SessionError";
        public const string DUAL_EXE_ERROR = "DualExeError";
    }
}
