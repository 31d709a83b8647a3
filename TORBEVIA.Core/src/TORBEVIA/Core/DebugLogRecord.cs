using System;
using System.Text;
using System.Diagnostics;

namespace TORBEVIA.Core
{
    /// <summary>
    /// The DebugLogRecord Class.
    /// </summary>
    public class DebugLogRecord : IDisposable
    {
        /// <summary>
        /// A record gathers one message and sends it to its stream once, on Write or Dispose; later
        /// calls do nothing.
        /// </summary>
        private IDebugLogStream      _Stream;
        private StringBuilder        _Message = new StringBuilder ();
        private string               _Theme;
        private LogLevelEnum          _MessageType = LogLevelEnum.Info;
        private string               _Caller;
        private Stopwatch            _StopWatch;

		protected bool               _WriteDone;
        private TimeSpan             _Threshold;

        public DebugLogRecord (IDebugLogStream stream, string caller, LogLevelEnum message_type, string theme)
        {
            _Stream      = stream;
            _Caller      = caller;
            _MessageType = message_type; 
            _Theme       = theme;
        }

        /// <summary>
        /// Запуск таймера учета времени выполнения операции.
        /// Используется для фиксации длительности процесса записи в лог между его стартом и записью (концом).
        /// </summary>
        public void StartTimer(TimeSpan threshold = new TimeSpan())
        {
            if (StreamActive)
            {
                _Threshold = threshold;
                _StopWatch = new Stopwatch();
                _StopWatch.Start();
            }
        }

        public bool StreamActive
        {
            get { return _Stream.StreamActive; }
        }

        public DebugLogRecord InsertFormat(string format, params object[] values)
        {
            if (!StreamActive) 
                return this;

            if (String.IsNullOrEmpty(format))
                return this; // нечего вставлять

            return Insert(string.Format(format, values));
        }

        public DebugLogRecord Insert(string str)
        {
            if (!StreamActive )
                return this;

            if (string.IsNullOrEmpty(str))
                return this; // нечего вставлять

            // Each insert goes in front of what is already there, so text inserted last reads
            // first; the space is added before the text so they end up in order "str ".
            _Message.Insert(0, " ");
            _Message.Insert(0, str);

            return this;
        }

        /// <summary>
        /// Вставляет в начало лога новое поле в формате ИМЯ = ЗНАЧЕНИЕ;
        /// </summary>
        /// <param name="id">Имя ключа.</param>
        /// <param name="value">Значение ключа.</param>
        /// <returns>Объект DebugLogRecord для цепочки вызовов.</returns>
        public DebugLogRecord InsertKeyVal(string id, object value)
        {
            if (!StreamActive)
                return this;

            // The key/value field is placed at the very start, so Caller and Elapsed added in
            // Write lead the message.
            _Message.Insert(0, string.Format("{0} = {1}; ", id, value));

            return this;
        }

        public DebugLogRecord AppendFormat(string format, params object[] values)
        {
            if(!StreamActive )
                return this;

            if (string.IsNullOrEmpty(format))
                return this; // нечего вставлять

            _Message.AppendFormat(format, values).Append(" ");

            return this;
        }

        public DebugLogRecord Append(string str)
        {
            if (!StreamActive )
                return this;

            if (string.IsNullOrEmpty(str))
                return this; // нечего вставлять

            _Message.Append(str).Append(" ");

            return this;
        }

        public DebugLogRecord AppendError(string str)
        {
            if (!StreamActive)
                return this;
            
            // Marks the whole record as an error, whatever level it was built with.
            _MessageType = LogLevelEnum.Error;
            return Append(str);
        }

        public DebugLogRecord AppendKeyVal(string id, object value)
        {
            if (!StreamActive)
                return this;

            return AppendFormat("{0} = {1};", id, value);
        }

        public DebugLogRecord Append(string id, DateTime date_time, string format)
        {
            if (!StreamActive)
                return this;

            return AppendKeyVal(id, date_time.ToString(format));
        }
        public DebugLogRecord AppendNewLine()
        {
            if (!StreamActive)
                return this;

            _Message.Append("\r\n");

            return this;
        }

        /// <summary>
        /// Записывает вставленные формат или строку.
        /// </summary>
        /// <remarks>
        /// Для безопасного использования метода необходимо использовать деструктор, например, конструкцию using (var r = new DebugLogRecord(...)){...}
        /// </remarks>
        public virtual void Write()
        {
            if (_WriteDone)
                return;

            // Set before the stream check so a record whose stream is inactive is still treated as
            // written and the finalizer stays quiet.
            _WriteDone = true;

            if (!StreamActive) 
                return;

            if (!string.IsNullOrEmpty(_Caller))
                InsertKeyVal("Caller", _Caller);

            if (_StopWatch != null)
            {
                _StopWatch.Stop();
                TimeSpan elapsedSpan = _StopWatch.Elapsed;

                // A zero threshold means always report; otherwise a run shorter than the threshold
                // is dropped entirely, with nothing written.
                if (_Threshold != default(TimeSpan) && elapsedSpan < _Threshold)
                    return;

                // Inserted after Caller, so the message starts "Elapsed Milliseconds = N; Caller =
                // X; ...".
                InsertKeyVal("Elapsed Milliseconds", (long)elapsedSpan.TotalMilliseconds);
            }

            _Stream.Write(_MessageType, _Message.ToString(),_Theme);
        }

        /// <summary>
        /// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением или сбросом неуправляемых ресурсов.
        /// </summary>
        /// <param name="disposing">
        /// Значение <see langword="true" /> освобождает управляемые и неуправляемые ресурсы; значение <see langword="false" /> освобождает только неуправляемые ресурсы.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if( disposing )
            {
                // Explicit dispose writes the record; this is the normal way to emit it.
                Write();
            }
            else 
            {
                if (_WriteDone)
                    return;

                // Reached from the finalizer only, so the record was never written: the lost text
                // is reported to the "System" stream instead.
                _Stream.Parent.GetStream("System").Write(LogLevelEnum.Error,
                    string.Format("DebugLogRecord was not Disposed. MessageType:{0} Theme:{1}\r\nMessage:{2}", _MessageType, _Theme, _Message), 
                    "DebugLogRecord");
            }
        }

        /// <summary>
        /// Выполняет определяемые приложением задачи, связанные с удалением, высвобождением или сбросом неуправляемых ресурсов.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        ~DebugLogRecord()
        {
            Dispose(false);
        }
    }
}
