using System.Collections.Generic;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Журнал отладки: потоки протоколирования по идентификатору и параметры протоколирования (реализация - DebugLog)
    /// </summary>
    public interface IDebugLog
    {
        IDebugLogStream GetStream(string streamID);

        /// <summary>
        /// With a description the stream writes to its own file (see DebugLogDescription.LogType).
        /// </summary>
        IDebugLogStream GetStream(string streamID, DebugLogDescription logDescription);

        /// <summary>
        /// Every body written through the stream is prefixed with additionInfo.
        /// </summary>
        IDebugLogStream GetStreamWithInfo(string streamID, string additionInfo);

        void RegisterOption(DebugLogOption dbg_option);

        void UnRegisterOption(string option_id);

        void SetOptionState(string option_id, bool state, int verbosity = 0);

        DebugLogOption GetOption(string option_id);
    }

    /// <summary>
    /// What a debug log holds: its streams, their descriptions and the options.
    /// </summary>
    public interface IDebugLogInfo
    {
        ICollection<string> GetDebugLogStreams();

        DebugLogDescription GetDebugLogDescription(string streamId);

        ICollection<DebugLogOption> GetDebugLogOptions();
    }
}
