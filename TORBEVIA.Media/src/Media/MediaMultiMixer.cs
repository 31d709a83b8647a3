using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    /// <summary>
    /// Класс, аудио микшера
    /// </summary>
    class MediaMultiMixer: IMediaMultiMixer
    {
        /// <summary>
        /// Префикс в логах для "Изменения связей между Sink и Source нодами" - ChangeConnects
        /// </summary>
        public const string LogPrefix_ChangeConnects = "ChangeConnects";
        /// <summary>
        /// Префикс в логах для "Инициализации связей между Sink и Source нодами" - SetConnects
        /// </summary>
        public const string LogPrefix_SetConnects    = "SetConnects";
        /// <summary>
        /// Separator written after the log prefix, before the per-connect entries.
        /// </summary>
        const string DOT_WITH_SPACE = ". ";

        IDebugLog _debugLog;
        readonly IMediaSystem _mediaSystem;
        IAudioFormat _format;
        MediaTime _sampleDuration;
        bool _initialized;
        readonly object _sync = new object();
        IDebugLogStream _logStream;
        /// <summary>
        /// Only sinks and sources created by AddSink and AddSource are in these sets; the connect
        /// methods reject any others.
        /// </summary>
        readonly HashSet<MultiMixerSink> _hsSinks = new HashSet<MultiMixerSink>();
        readonly HashSet<MultiMixerSource> _hsSources = new HashSet<MultiMixerSource>();
        readonly List<IMediaSyncTarget> _lstSyncTargets = new List<IMediaSyncTarget>();
        /// <summary>
        /// Links are keyed by (sink, source), so each pair holds at most one link and its gain.
        /// </summary>
        readonly Dictionary<Tuple<IMediaSink, IMediaSource>, MediaMixerConnect> _dicConnects = new Dictionary<Tuple<IMediaSink, IMediaSource>, MediaMixerConnect>();

        string _toStringVal;

        /// <summary>
        /// Все Sinks аудио микшера
        /// </summary>
        public IEnumerable<IMediaSink> Sinks
        {
            get
            {
                IEnumerable<IMediaSink> r;
                using (new DbgLock(_sync))
                    r = _hsSinks.ToArray();
                return r;
            }
        }

        /// <summary>
        /// Все Sources аудио микшера
        /// </summary>
        public IEnumerable<IMediaSource> Sources
        {
            get
            {
                IEnumerable<IMediaSource> r;
                using (new DbgLock(_sync))
                    r = _hsSources.ToArray();
                return r;
            }
        }

        /// <summary>
        /// Конструктор аудио микшера
        /// </summary>
        /// <param name="dbgLog">Логгер</param>
        /// <param name="mediaSystem">Мультимедийная система</param>
        /// <param name="prms">Параметры микшера</param>
        public MediaMultiMixer(IDebugLog dbgLog, IMediaSystem mediaSystem, ICreatingParams prms)
        {
            _debugLog   = dbgLog;
            _logStream  = dbgLog.GetStream(GetType().Name);
            _mediaSystem= mediaSystem;
            // With no params the name is empty, and ToString then trims the trailing dot.
            Name        = (prms != null) ? prms.RuntimeId : string.Empty;
        }

        /// <summary>
        /// Инициализация
        /// </summary>
        /// <param name="format">Формат аудио данных</param>
        /// <param name="sampleDuration">Длина сэмпла</param>
        /// <returns>Если true, то инициализация выполнена удачно</returns>
        public bool Init(IAudioFormat format, MediaTime sampleDuration)
        {
            if (_initialized)
                throw new InvalidOperationException("The node is already initialized.");
            // Only float little-endian PCM audio is accepted; other formats throw before any state
            // is set.
            if (format.FormatType != EMediaFormatType.Audio || format.Encoding != "pcm.float.le")
                throw new NotSupportedException(string.Format("Unsupported format '{0}'. Only supported '{1}'", format.Encoding, "pcm.float.le") );
            _format         = format;
            _sampleDuration = sampleDuration;
            // Init runs once; a second call throws, and every other public member throws until it
            // has run.
            _initialized    = true;

            var sb = System.Text.StringBuilderCache.Acquire();
            sb.AppendLine(string.Format("Initialization {0}", GetType().Name));
            sb.AppendLine(string.Format("format: {0}", format));
            sb.AppendLine(string.Format("sampleDuration: {0} ms", sampleDuration.Milliseconds));
            _logStream.Write(LogLevelEnum.Info, System.Text.StringBuilderCache.GetStringAndRelease(sb), "Init");
            return true;
        }

        /// <summary>
        /// Метод добавления нового аудио Sink
        /// </summary>
        /// <param name="id">Идентификатор нового аудио Sink</param>
        /// <returns>Новый аудио Sink</returns>
        public IMediaSink AddSink(string id)
        {
            CheckInitialized();
            MultiMixerSink c;
            IMediaSink rez;
            using (new DbgLock(_sync))
            {
                c = new MultiMixerSink(id, _sampleDuration, _format, _mediaSystem.CreateAudioPackNode(), null);
                _hsSinks.Add(c);

                _logStream.Write(LogLevelEnum.Info, string.Format("{0}: addition", c), "AddSink");
                rez = c;
            }
            return rez;
        }

        /// <summary>
        /// Проверка наличия инициализации
        /// </summary>
        void CheckInitialized()
        {
            if (!_initialized)
                throw new NotSupportedException(string.Format("Before use, {0} you must initialize.", GetType().Name));
        }

        /// <summary>
        /// Метод добавления нового аудио Source
        /// </summary>
        /// <param name="id">Идентификатор нового аудио Source</param>
        /// <returns>Новый аудио Source</returns>
        public IMediaSource AddSource(string id)
        {
            CheckInitialized();
            MultiMixerSource c;
            IMediaSource rez;
            using (new DbgLock(_sync))
            {
                c = new MultiMixerSource(id, _format, _sampleDuration, _debugLog, _mediaSystem);
                _hsSources.Add(c);

                _logStream.Write(LogLevelEnum.Info, string.Format("{0}: addition", c), "AddSource");
                rez = c;
            }
            return rez;
        }

        /// <summary>
        /// Удаление аудио Sink
        /// </summary>
        /// <param name="sink">Аудио Sink, для удаления</param>
        /// <returns>True, если удалось удалить, иначе false</returns>
        public bool DelSink(IMediaSink sink)
        {
            bool rez;
            CheckInitialized();
            using (new DbgLock(_sync))
            {
                _logStream.Write(LogLevelEnum.Info, string.Format("{0}: deleting", sink), "DelSink");
                // Throws InvalidCastException if the sink is not a MultiMixerSink.
                if (_hsSinks.Remove((MultiMixerSink)sink))
                {
                    // Disposes the sink and removes every link whose sink is this instance, so no
                    // link points at a disposed sink.
                    sink.Dispose();
                    // ToArray is needed because the dictionary cannot be changed while its keys
                    // are enumerated.
                    var tuples_to_delete = _dicConnects.Keys.Where(c => ReferenceEquals(c.Item1, sink)).ToArray();
                    foreach (var tuple in tuples_to_delete)
                        _dicConnects.Remove(tuple);
                    rez = true;
                }
                else
                    rez = false;
            }
            return rez;
        }

        /// <summary>
        /// Удаление аудио Source
        /// </summary>
        /// <param name="source">Аудио Source, для удаления</param>
        /// <returns>True, если удалось удалить, иначе false</returns>
        public bool RemoveSource(IMediaSource source)
        {
            bool rez;
            CheckInitialized();
            using (new DbgLock(_sync))
            {
                _logStream.Write(LogLevelEnum.Info, string.Format("{0}: deleting", source), "RemoveSource");
                // Throws InvalidCastException if the source is not a MultiMixerSource.
                if (_hsSources.Remove((MultiMixerSource)source))
                {
                    source.Dispose();
                    // Removes every link whose source is this instance, after the source is
                    // disposed.
                    var tuples_to_delete = _dicConnects.Keys.Where(c => ReferenceEquals(c.Item2, source)).ToArray();
                    foreach (var tuple in tuples_to_delete)
                        _dicConnects.Remove(tuple);
                    rez = true;
                }
                else
                    rez = false;
            }
            return rez;
        }


        /// <summary>
        /// Метод для изменения связей между элементами микшера.
        /// Для использования, все элементы должны быть созданы с помощью метода _AddSource_ и _AddSink_
        /// </summary>
        /// <param name="to_connect">Коллекция связей для добавления</param>
        /// <param name="to_disconnect">Коллекция связей для удаления</param>
        public void ChangeConnects(IEnumerable<MediaMixerConnect> to_connect, IEnumerable<MediaMixerConnect> to_disconnect)
        {
            // All validation runs before any change, so an invalid request throws and leaves the
            // links untouched.
            CheckInitialized();

            var sb = System.Text.StringBuilderCache.Acquire();
            sb.Append(LogPrefix_ChangeConnects);
            sb.Append(DOT_WITH_SPACE);

            using (new DbgLock(_sync))
            {
                // проверяем входные элементы - Sink и Source должны быть созданы с помощью AddSink() и AddSource()
                if (to_connect != null)
                {
                    if (   // все конекты имеют Source, который создан из AddSource()
                        to_connect.All(conn => _hsSources.Contains(conn.Source))
                        &&
                        // все конекты имеют Sink, который создан из AddSink()
                        to_connect.All(conn => _hsSinks.Contains(conn.Sink))
                    )
                    {
                        // проверки пройдены, все хорошо
                    }
                    else
                    {
                        sb.Append("At least one element from the 'to_connect' collection hasn't properly Sink or Source elements");
                        var errMsg = System.Text.StringBuilderCache.GetStringAndRelease(sb);
                        _logStream.Write(LogLevelEnum.Info, errMsg, LogPrefix_ChangeConnects);
                        throw new InvalidOperationException(errMsg);
                    }
                }
                if (to_disconnect != null)
                {
                    if (   // все конекты имеют Source, который создан из AddSource()
                        to_disconnect.All(conn => _hsSources.Contains(conn.Source))
                        &&
                        // все конекты имеют Sink, который создан из AddSink()
                        to_disconnect.All(conn => _hsSinks.Contains(conn.Sink))
                    )
                    {
                        // проверки пройдены, все хорошо
                    }
                    else
                    {
                        sb.Append("At least one element from the 'to_disconnect' collection hasn't properly Sink or Source elements");
                        var errMsg = System.Text.StringBuilderCache.GetStringAndRelease(sb);
                        _logStream.Write(LogLevelEnum.Info, errMsg, LogPrefix_ChangeConnects);
                        throw new InvalidOperationException(errMsg);
                    }
                }


                if (to_disconnect != null)
                {
                    // Deferred query; it is enumerated once for the check and again for removal,
                    // so to_disconnect must give the same items both times.
                    var to_disconnect_tuples = to_disconnect.Select(mixerConnect => Tuple.Create(mixerConnect.Sink, mixerConnect.Source) );
                    // проверяем, что в словаре есть точно такие же ключи, которые мы собрались удалять
                    if (!to_disconnect_tuples.All(c => _dicConnects.ContainsKey(c)))
                    {
                        sb.Append("At least one element from the 'to_disconnect' collection hasn't correct keyValuePair <Sink;Source>");
                        var errMsg = System.Text.StringBuilderCache.GetStringAndRelease(sb);
                        _logStream.Write(LogLevelEnum.Info, errMsg, LogPrefix_ChangeConnects);
                        throw new InvalidOperationException(errMsg);
                    }


                    // если все ок, тогда уже выполняем действия
                    foreach (var tuple in to_disconnect_tuples)
                    {
                        // если вдруг коннект отсутствует в словаре, тогда ничего не делаем для него
                        _dicConnects.Remove(tuple);
                        sb.AppendFormat("<{0}; {1}>: deleted", tuple.Item1, tuple.Item2);
                    }
                }

                if (to_connect != null)
                {
                    foreach (var mixerConnect in to_connect)
                    {
                        // проверяем нет ли дубликатов
                        var connectTuple = Tuple.Create(mixerConnect.Sink, mixerConnect.Source);
                        MediaMixerConnect existsConnect;
                        // A pair that is already linked keeps its object and only takes the new
                        // gain; the passed instance is not stored.
                        if (_dicConnects.TryGetValue(connectTuple, out existsConnect) )
                        {
                            sb.AppendFormat("<{0}; {1}>: changing Gain from {2} to {3}", mixerConnect.Sink, mixerConnect.Source, existsConnect.Gain, mixerConnect.Gain);
                            existsConnect.Gain = mixerConnect.Gain;
                        }
                        else
                        {
                            // New pairs store the caller's instance, so later changes to its Gain
                            // affect mixing.
                            _dicConnects[connectTuple] = mixerConnect;
                            sb.AppendFormat("<{0}; {1}>: added", mixerConnect.Sink, mixerConnect.Source);
                        }
                    }
                }

                var errMessage = System.Text.StringBuilderCache.GetStringAndRelease(sb);
                _logStream.Write(LogLevelEnum.Info, errMessage, LogPrefix_ChangeConnects);

            }
        }


        /// <summary>
        /// Метод для установки начальных связей между элементами микшера.
        /// Для использования, все элементы должны быть созданы с помощью метода _AddSource_ и _AddSink_
        /// </summary>
        /// <param name="connects">Коллекция связей для инициализации</param>
        public void SetConnects(IEnumerable<MediaMixerConnect> connects)
        {
            CheckInitialized();
            using (new DbgLock(_sync))
            {
                var sb = System.Text.StringBuilderCache.Acquire();
                sb.Append(LogPrefix_SetConnects);
                sb.Append(DOT_WITH_SPACE);

                if (   // все конекты имеют Source, который создан из AddSource()
                       connects.All(conn => _hsSources.Contains(conn.Source))
                    &&
                       // все конекты имеют Sink, который создан из AddSink()
                       connects.All(conn => _hsSinks.Contains(conn.Sink))
                    )
                {
                    // проверки пройдены, все хорошо
                }
                else
                {
                    sb.Append("At least one element from the 'to_connect' collection hasn't properly Sink or Source elements");
                    var errMsg = System.Text.StringBuilderCache.GetStringAndRelease(sb);
                    _logStream.Write(LogLevelEnum.Info, errMsg, LogPrefix_ChangeConnects);
                    throw new InvalidOperationException(errMsg);
                }

                // Replaces all links; validation runs first, so a bad set leaves the old links in
                // place.
                _dicConnects.Clear();
                foreach (var connect in connects)
                {
                    // A repeated pair in connects keeps the last entry.
                    _dicConnects[Tuple.Create(connect.Sink, connect.Source)] = connect;
                    sb.AppendFormat("<{0}; {1}>: added", connect.Sink.Name, connect.Source.Name);
                }

                var errMessage = System.Text.StringBuilderCache.GetStringAndRelease(sb);
                _logStream.Write(LogLevelEnum.Info, errMessage, LogPrefix_SetConnects);
            }
        }

        /// <summary>
        /// Получить все коннекты, которые сейчас есть
        /// </summary>
        /// <returns>Все коннекты, которые сейчас есть</returns>
        public IEnumerable<MediaMixerConnect> GetConnects()
        {
            CheckInitialized();
            IEnumerable<MediaMixerConnect> r;
            using (new DbgLock(_sync))
                r = _dicConnects.Values.ToArray();
            return r;
        }

        /// <summary>
        /// Получить связь Source-Sink
        /// </summary>
        /// <param name="sink">Аудио Sink</param>
        /// <param name="source">Аудио Source</param>
        /// <returns><see cref="MediaMixerConnect"/> или null, если отсутствует такой коннект</returns>
        public MediaMixerConnect GetConnect(IMediaSink sink, IMediaSource source)
        {
            CheckInitialized();
            MediaMixerConnect conn;
            MediaMixerConnect rez;
            using (new DbgLock(_sync))
            {
                if (_dicConnects.TryGetValue(Tuple.Create(sink, source), out conn) )
                {
                    rez = conn;
                }
                else
                {
                    rez = null;
                }
            }
            return rez;
        }

        /// <summary>
        /// Все синхронизироваемые ноды
        /// </summary>
        public IEnumerable<IMediaSyncTarget> SyncTargets
        {
            get
            {
                CheckInitialized();
                IEnumerable<IMediaSyncTarget> r;
                using (new DbgLock(_sync))
                    r = _lstSyncTargets;
                // Returns the live list, not a copy.
                return r; 
            }
        }
        
        /// <summary>
        /// Добавить синх. целевую ноду
        /// </summary>
        /// <param name="target">Синх. целевая нода</param>
        public void AddSyncTarget(IMediaSyncTarget target)
        {
            CheckInitialized();
            // A null target would later fail in OnSync, so it is rejected here.
            if (target == null) throw new ArgumentNullException();
            using (new DbgLock(_sync))
                _lstSyncTargets.Add(target);
        }

        /// <summary>
        /// Удалить синх. целевую ноду
        /// </summary>
        /// <param name="target">Синх. целевая нода</param>
        public void DelSyncTarget(IMediaSyncTarget target)
        {
            CheckInitialized();
            if (target == null) throw new ArgumentNullException();
            using (new DbgLock(_sync))
                _lstSyncTargets.Remove(target);
        }
        
        /// <summary>
        /// Метод синхронизации
        /// </summary>
        /// <param name="source">Источник синхронизации</param>
        /// <param name="time">Время синхронизации</param>
        public void OnSync(IMediaSyncSource source, MediaTime time)
        {
            // Per tick: each sink pulls its next sample, each source gets an empty sample for this
            // time, then every link mixes with its gain. Order matters, since mixing needs both to
            // be current.
            CheckInitialized();
            using (new DbgLock(_sync))
            {
                // принудительное гетирование
                foreach (var sink in _hsSinks)
                    sink.GetSample();

                foreach (var source2 in _hsSources)
                    source2.CreateEmptySample(time);

                foreach (var connect in _dicConnects.Values)
                {
                    var microSource = (MultiMixerSource)connect.Source;
                    var microSink   = (MultiMixerSink)connect.Sink;
                    // A sink with no valid sample this tick adds nothing, and its linked sources
                    // stay silent from it.
                    if (microSink.CurrentSample.IsValid() )
                    {
                        // Each source sums all its linked sinks, scaled by gain. Example: gains
                        // 0.5 and 1.0 give 0.5*a + b.
                        microSource.CurrentSample.MixAudioSamples(microSink.CurrentSample, connect.Gain);
                    }
                }
                
                // Targets are called while the lock is held, so they must not call back from
                // another thread and wait on this mixer.
                foreach (var target in _lstSyncTargets)
                    target.OnSync(this, time);
            }
        }


        public string Name { get; private set; }

        /// <summary>
        /// Переопределение метода ToString(), для отладки
        /// </summary>
        /// <returns>Строковое представление данного объекта</returns>
        public override string ToString()
        {
            // Caches the first result; Name never changes after construction, so the cache stays
            // correct.
            if (string.IsNullOrEmpty(_toStringVal))
                return _toStringVal = string.Format("{0}.{1}", GetType().Name, Name).TrimEnd('.');
            return _toStringVal;
        }

        public void Dispose()
        {
            // Not locked, so it must not run alongside other calls.
            foreach (var sink in Sinks) sink.Dispose();
            foreach (var source in Sources) source.Dispose();
            _dicConnects.Clear();
            _hsSinks.Clear();
            _hsSources.Clear();
        }
    }
}
