using System;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Поток протоколирования журнала отладки
    /// </summary>
    public interface IDebugLogStream
    {
        bool StreamActive { get; }

        IDebugLog Parent { get; }

        string StreamID { get; }

        /// <summary>
        /// bodyFmt is a format string only when args are given.
        /// </summary>
        void Write(LogLevelEnum messageType, string bodyFmt, string theme = null, params object[] args);
    }

    /// <summary>
    /// A stream that collapses repeated messages (see DebugLogLazyStream).
    /// </summary>
    public interface IDebugLogLazyStream : IDebugLogStream, IDisposable
    {
    }
}
