using System;
using TORBEVIA.Core;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using TORBEVIA.Media.Renders;
using TORBEVIA.Media.Nodes;

namespace TORBEVIA.Media {
  /// <summary> Базовая медиасистема: создаёт устройства, узлы и объекты медиа-обработки с помощью зарегистрированных фабрик.
  /// Основная задача экономить ресурсы за счёт интенсивного повторного использования созданных объектов. </summary>
  public class MediaSystemBase : IMediaSystem, IDisposable {
    /// <summary> Содержит параметры, установленные по умолчанию </summary>
    protected AudioFormat _defaultAudioFormat;

    /// <summary> Характеристики аудиопотока, с которыми работают многие устройства (решетки, аудиосвязь и т.п.) </summary>
    protected AudioFormat _httpStreamAudioFormat;

    /// <summary> Ведёт лог сообщений </summary>
    private readonly IDebugLog _debugLog;

    /// <summary> Реализует потоки ведения лога для данного типа </summary>
    private IDebugLogStream _debugLogStream;

    /// <summary> Менеджер настроек, используется для настроек параметров оцифровки звука </summary>
    protected SettingsManagerBase _setManager;

    private IMediaBufferCache _mediaBufferCache;
    private Dictionary<Type, IEnumerable<IFactoryBase>> _factoriesDict;
    private ConcurrentDictionary<Type, object> _itemsInfoDict = new ConcurrentDictionary<Type, object>();

    /// <summary> Конструктор </summary>
    /// <param name="debug_log"> Ведёт лог сообщений </param>
    /// <param name="setManager"> Менеджер настроек, используется для настроек параметров оцифровки звука </param>
    /// <param name="mediaFileFactory"> Типы созданных ранее объектов классов фабрик объектов для открытия медиафайлов различного формата ФАЙЛОВОГО ИСТОЧНИКА MediaReader </param>
    /// <param name="mediaRenderFactory"> Типы созданных ранее объектов классов фабрик объектов различных рендеров </param>
    /// <param name="mediaWriterFactory"> Типы созданных ранее объектов классов фабрик объектов записи медиафайлов </param>
    /// <param name="mediaEncoderFactory"> Типы созданных ранее объектов классов фабрик объектов кодирования (компрессии и декомпресии) звуковых данных </param>
    /// <param name="audioResamplerFactory"> Типы созданных ранее объектов классов фабрик объектов изменения параметров оцифровки (частоты дискретизации, разрядности, количества каналов) </param>
    /// <param name="mediaDecoderFactory"> Типы созданных ранее объектов классов фабрик объектов раскодирования (декомпресии) сжатых аудиоданных </param>
    /// <param name="mediaCaptureFactory"> Типы созданных ранее объектов классов фабрик объектов источников медиа-данных PACK-формата</param>
    /// <param name="needToCheckFactories"> Если параметр равен true, то возбуждается исключение если хоть одна фабрика не задействована </param>
    protected MediaSystemBase(IDebugLog debug_log, SettingsManagerBase setManager, IEnumerable<IMediaFileFactory> mediaFileFactory, IEnumerable<IMediaRenderFactory> mediaRenderFactory, IEnumerable<IMediaFileWriterFactory> mediaWriterFactory, IEnumerable<IMediaEncoderFactory> mediaEncoderFactory, IEnumerable<IAudioResamplerFactory> audioResamplerFactory, IEnumerable<IMediaDecoderFactory> mediaDecoderFactory, IEnumerable<IMediaCaptureFactory> mediaCaptureFactory, Boolean needToCheckFactories = true) {
      if (debug_log == null || (_setManager = setManager) == null) {
        throw new ArgumentNullException();
      }
      _mediaBufferCache = new MediaBufferCache(debug_log, GetType().Name);
      _debugLog = debug_log;
      _debugLogStream = debug_log.GetStream(typeof(MediaSystemBase).Name);
      // The set collapses any two arguments that are the same enumerable instance, so each such
      // group is wired, checked and registered only once.
      HashSet<IEnumerable<IFactoryBase>> set = new HashSet<IEnumerable<IFactoryBase>>() { mediaFileFactory, mediaRenderFactory, mediaWriterFactory, mediaEncoderFactory, audioResamplerFactory, mediaDecoderFactory, mediaCaptureFactory};
      foreach (IEnumerable<IFactoryBase> factories in set) {
        foreach (IFactoryBase item in factories) {
          // Every factory gets a back-reference before any check runs; Dispose clears it again so
          // factories never keep a disposed system.
          item.SetMediaSystem(this);
        }
      }
      if (needToCheckFactories) {
        // Runs before the info dictionary is built, so an empty group throws here instead of just
        // being skipped with a warning below.
        CheckFactories(set);
      }
      // Must precede any CreateItem or GetItemsInfo call, which read _factoriesDict without a null
      // check.
      InitFactoriesInfoDictionary(set);
      InitDefaultAudioFormat();
      // The default format is rebuilt on every settings change; nodes created earlier keep the
      // values they read at creation.
      _setManager.SettingsUpdate += OnSettingsUpdate;
    }

    private void OnSettingsUpdate(object sender, EventArgs e) {
      InitDefaultAudioFormat();
    }

    public void Dispose() {
      if (_mediaBufferCache != null) {
        // The factory dictionary may be missing if the constructor threw; the guard on
        // _mediaBufferCache also makes a second call, including the finaliser's, do nothing.
        foreach (var item in _factoriesDict ?? new Dictionary<Type, IEnumerable<IFactoryBase>>()) {
          foreach (var factory in item.Value) {
            factory.SetMediaSystem(null);
          }
        }
        _mediaBufferCache.Dispose();
        _mediaBufferCache = null;
      }
    }
    /// <summary>
    /// The finaliser runs the full Dispose, so factories are detached even if the owner never
    /// disposes the system.
    /// </summary>
    ~MediaSystemBase() {
      Dispose();
    }

    /// <summary> Проверяем, что все фабрики объектов, можно использовать. Иначе возбуждается соответствующее исключение </summary>
    /// <param name="set"> Список фабрик объектов для проверки </param>
    private void CheckFactories(HashSet<IEnumerable<IFactoryBase>> set) {
      string strFactError = string.Empty;
      int count;
      string message;
      foreach (var item in set) {
        // Count() enumerates each group once more; a lazily built sequence is evaluated again
        // here.
        count = item.Count();
        message = string.Format("Factories type = {0} count = {1}", item.GetType().Name, count);
        _debugLogStream.Write(count > 0 ? LogLevelEnum.Debug : LogLevelEnum.Warning, message, "CheckFactories");
        if (count == 0) {
          // Empty groups accumulate so one exception lists all of them, separated by tabs.
          strFactError += message + '\t';
        }
      }
      if (!string.IsNullOrEmpty(strFactError)) {
        throw new ArgumentException(strFactError);
      }
    }
    /// <summary> Получаем всю необходимую для дальнейшей работы информацию, ассоциированную с имеющимися фабриками </summary>
    /// <param name="set"> Список фабрик объектов для инициализации информационного словаря </param>
    private void InitFactoriesInfoDictionary(HashSet<IEnumerable<IFactoryBase>> set) {
      _factoriesDict = new Dictionary<Type, IEnumerable<IFactoryBase>>(set.Count);
      var parentType = typeof(IInfo);
      foreach (var item in set) {
        IInfo result = null;
        foreach (IFactoryBase factoryBase in item) {
          // The group's key is taken from the first info any of its factories reports; factories
          // that report nothing are passed over.
          result = factoryBase.GetItemsInfo().Cast<IInfo>().FirstOrDefault();
          if (result != null) {
            break;
          }
        }
        if (result == null) {
          string typeStr = string.Empty;
          if (item.Any()) {
            typeStr = item.FirstOrDefault().GetType().ToString();
          }
          _debugLogStream.Write(LogLevelEnum.Warning, String.Format("Factories type = {0} does not contains elemens!", typeStr), "InitFactoriesInfoDictionary");
          // A group without any info is left out of _factoriesDict, so lookups for its info type
          // later return empty or default.
          continue;
        }

        Type[] interfaceTypeArr = result.GetType().GetInterfaces();
        // Picks the first interface derived from IInfo other than IInfo itself; First throws if
        // the info implements only IInfo. Two groups resolving to the same type make Add throw.
        var type = interfaceTypeArr.First(o => o != parentType && parentType.IsAssignableFrom(o));
        _factoriesDict.Add(type, item);
      }
    }
    /// <summary> Инициализация значения параметра _defaultAudioFormat. По умолчанию устанавливается формат аудиоданных 16 кГц, 32 бит float, моно </summary>
    protected virtual void InitDefaultAudioFormat() {
      // Derived classes override this to take values from _setManager; it runs from the
      // constructor, before derived fields are initialised.
      _defaultAudioFormat = new AudioFormat(16000, 1, "pcm.float.le", 32);
    }
    #region IMediaSystem - обязательные реализации методов и свойств

    public IAudioFormat DefaultAudioFormat {
      get {
        return _defaultAudioFormat;
      }
    }

    public IAudioFormat HTTPStreamAudioFormat {
      get {
        return _httpStreamAudioFormat;
      }
    }

    #endregion

    #region IMediaSystem - опциональная реализация методов

    public IMediaBuffer ObtainMediaBuffer(Int32 size_in_bytes) {
      return _mediaBufferCache.ObtainMediaBuffer(size_in_bytes);
    }

    public IMediaBufferCache GetCommonMediaBufferCache() {
      return _mediaBufferCache;
    }

    public IMediaBufferCache CreateMediaBufferCache(String owner_name) {
      return new MediaBufferCache(_debugLog, owner_name);
    }

    /// <summary> Создание  фального рендера – заглушки </summary>
    /// <param name="isFasterThenRealTime"> При значении параметра равном true производится опрос потока в режиме максимальной производительности,
    /// в противном случае устройство ожидает достижения правильного момента времени и в последнем случае потребляет меньше ресурсов процессора </param>
    /// <param name="prms"> Параметры создания устройства </param>
    public IMediaRender CreateFakeRender(Boolean isFasterThenRealTime, ICreatingParams prms) {
      return new FakeRender(_debugLogStream.Parent, isFasterThenRealTime, prms);
    }

    /// <summary> Создание UDP-рендера для разового использования, ip-адрес и порт указываются в момент создания устройства </summary>
    /// <param name="ip"> IP-адрес UDP-пакетов </param>
    /// <param name="port"> Порт UDP-пакетов </param>
    /// <param name="prms"> Параметры создания устройства </param>
    public IMediaRenderUdp CreateUdpRender(String ip, Int32 port, System.Net.IPEndPoint send_local_end_point, ICreatingParams prms) {
      var lep = UDPHelper.IPEndPointExt.Create(ip, port);
      // An unparsable address yields null rather than an exception.
      if (lep == null) {
        return null;
      }
      var udp_render = new MediaRenderUdp(_debugLogStream.Parent, prms);
      udp_render.Init(lep, send_local_end_point);
      return udp_render;
    }

    public IMediaRenderUdp CreateUdpRender(ICreatingParams prms) {
      return new MediaRenderUdp(_debugLogStream.Parent, prms);
    }

    /// <summary> Создание MediaRender - аудиовыхода. Если устройство воспроизведения не найдено, создаётся рендер-заглушка </summary>
    /// <param name="prms"> Параметры создания устройства </param>
    public IMediaRender CreateMediaRender(ICreatingParams prms) {
      var result = CreateItem<IMediaRenderInfo, IMediaRender>(null, prms);
      if (result == null) {
        _debugLogStream.Write(LogLevelEnum.Warning, "Playback audio devices was not found, used fake render!", "CreateMediaRender");
        // A null here means no render factory produced an item; callers always get a usable
        // render.
        result = CreateFakeRender(false, null);
      }
      return result;
    }

    public IMediaRenderStream CreateStreamRender(ICreatingParams prms) {
      IMediaRenderStream render = new TORBEVIA.Media.Renders.MediaRenderStream(_debugLogStream.Parent, prms);
      return render;
    }

    public IMediaMixer CreateMixer(ICreatingParams prms) {
      // Mixer rate and channels come from the default format at creation time, not from the
      // settings later.
      return new MediaMixer(this, _debugLogStream.Parent, _defaultAudioFormat.SampleFrequency(), _defaultAudioFormat.Channels, prms);
    }

    public IAudioGainNode CreateAudioGainNode(ICreatingParams prms) {
      return new AudioGainNode(_debugLogStream.Parent, prms);
    }

    public IAudioGainListNode CreateAudioGainListNode(ICreatingParams prms) {
      return new AudioGainListNode(_debugLogStream.Parent, prms);
    }

    public IMediaMarksNode CreateMediaMarksNode(ICreatingParams prms) {
      return new MediaMarksNode(_debugLogStream.Parent, prms);
    }

    public IMediaBufferNode CreateMediaBufferNode(ICreatingParams prms) {
      return new MediaBufferNode(_debugLogStream.Parent, prms);
    }

    public IAudioPackNode CreateAudioPackNode(ICreatingParams prms) {
      return new AudioPackNode(this, _debugLogStream.Parent, prms);
    }

    public IAudioMeterNode CreateAudioMeterNode(ICreatingParams prms) {
      return new AudioMeterNode(_debugLogStream.Parent, prms);
    }

    public IMediaFileWriterNode CreateMediaFileWriterNode(IMediaFileWriterInfo writerInfo, ICreatingParams prms) {
      IMediaFileWriterNode res = null;
      if (writerInfo == null) {
        // With no writer given, the writer with Id "TORBEVIA.wav" is chosen, compared
        // case-insensitively; if none is registered the result is null.
        writerInfo = GetItemsInfo<IMediaFileWriterInfo>().FirstOrDefault(o => string.Equals(o.Id, "TORBEVIA.wav", StringComparison.CurrentCultureIgnoreCase));
      }
      if (writerInfo != null) {
        IMediaFileWriter writer = CreateItem<IMediaFileWriterInfo, IMediaFileWriter>(writerInfo, prms);
        if (writer != null) {
          res = new MediaFileWriterNode(_debugLogStream.Parent, writer, prms);
        }
      }
      return res;
    }

    public ISignalogramSource CreateSignalogram(string url, string storePath, uint audioRate, uint channels, ICreatingParams prms) {
      ISignalogramSource signalogramSource = null;
      try {
        //1. Cоздаём из внешнего файла MediaReader, который декодирует его в поток MediaSystem с параметрами storedFormat.
        var storedFormat = new AudioFormat(audioRate, channels, "pcm.float.le", 32);
        IMediaReader mediaReader;
        // Only the FFMpeg reader path is requested for waveform data.
        if ((mediaReader = CreateMediaReaderWithDecoder(url, MediaReaderType.FFMpeg, storedFormat)) == null) {
          return null;
        }
        // 2. заворачиваем поток в источник осциллограммы
        signalogramSource = new SignalogramSource(mediaReader, _debugLogStream.Parent, this, storePath);
      } catch (Exception ex) {
        _debugLogStream.WriteException(ex, "CreateSignalogram Exception", "CreateSignalogram");
      }
      return signalogramSource;
    }

    public ISignalogramSource CreateSignalogram(System.IO.Stream stream, MediaTime duration, string store_path, uint audio_rate, uint channels, ICreatingParams prms = null) {
      ISignalogramSource signalogramSource = null;
      try {
        //1. Cоздаём из stream, который декодирует его в поток MediaSystem с параметрами storedFormat.
        var storedFormat = new AudioFormat(audio_rate, channels, "pcm.float.le", 32);
        // CreateMediaCapture can return null; it is passed on to SignalogramSource unchecked.
        var capture = CreateMediaCapture(stream, storedFormat, duration);
        // 2. заворачиваем поток в источник осциллограммы
        signalogramSource = new SignalogramSource(capture, _debugLogStream.Parent, this, store_path);
      } catch (Exception ex) {
        _debugLogStream.WriteException(ex, "CreateSignalogram Exception", "CreateSignalogram");
      }
      return signalogramSource;
    }

    public IAudioResamplerNode CreateAudioResampler(ICreatingParams prms) {
      var resamplerInfo = CreateItem<IAudioResamplerInfo, IAudioResampler>(null, prms);
      // The resampler item may be null when no resampler factory is registered; the node receives
      // it as is.
      return new AudioResamplerNode(resamplerInfo, _debugLogStream.Parent, prms);
    }

    public IMediaReader CreateMediaReader(string url, MediaReaderType mrt = MediaReaderType.NAudio, IAudioFormat outStreamFormat = null, ICreatingParams prms = null) {
      // Auto tries readers in order: FFMpeg, then NAudio, then the built-in WaveFileReader. A
      // reader that fails to open is disposed before the next is tried.
      if (mrt == MediaReaderType.FFMpeg || mrt == MediaReaderType.Auto) {
        try {
          var mediaInfo = GetItemsInfo<IMediaFileReaderInfo>().FirstOrDefault(o => string.Equals(o.Id, "MediaReaderFfmpeg", StringComparison.InvariantCultureIgnoreCase));
          if (mediaInfo != null) {
            var mediaReader = CreateItem<IMediaFileReaderInfo, IMediaReader>(mediaInfo, prms);
            // No null check on the created reader; any exception, including that one, is swallowed
            // so Auto can fall through to NAudio.
            if (mediaReader.Open(url, outStreamFormat)) {
              return mediaReader;
            }
            mediaReader.Dispose();
          }
        } catch {
        }
      }
      if (mrt == MediaReaderType.NAudio || mrt == MediaReaderType.Auto) {
        var audioInfo = GetItemsInfo<IMediaFileReaderInfo>().FirstOrDefault(o => string.Equals(o.Id, "NAudioMediaFileReader", StringComparison.InvariantCultureIgnoreCase));
        if (audioInfo != null) {
          var file = CreateItem<IMediaFileReaderInfo, IMediaReader>(audioInfo, prms);
          if (file != null) {
            // The NAudio reader opens without outStreamFormat, so its output format is whatever
            // the file has.
            if (file.Open(url)) {
              return file;
            }
            file.Dispose();
          }
        }
      }
      if (mrt == MediaReaderType.Auto) {
        // The WaveFileReader fallback is only used for Auto, not for an explicit reader type.
        var file = new WaveFileReader(this, _debugLogStream.Parent);
        if (file.Open(url)) {
          return file;
        }
        file.Dispose();
      }
      return null;
    }

    public IMediaCaptureStream CreateMediaCapture(System.IO.Stream src_stream, IAudioFormat out_stream_format, MediaTime duration, ICreatingParams prms = null) {
      var pack = new MediaCaptureStream(this, _debugLogStream.Parent, null);
      if (!pack.Open(src_stream, out_stream_format, duration)) {
        pack.Dispose();
        return null;
      }
      return pack;
    }

    public IMediaDecoder CreateDecoder(MediaDecoderType type = MediaDecoderType.Auto) {
      IMediaDecoderInfo info;
      // Auto prefers the FFMpeg decoder, then "PcmDecoder", then whatever decoder is listed first.
      if (type == MediaDecoderType.FFMpeg || type == MediaDecoderType.Auto) {
        info = GetItemsInfo<IMediaDecoderInfo>().FirstOrDefault(o => string.Equals(o.Id, "DecoderAudioFfmpeg", StringComparison.InvariantCultureIgnoreCase));
        if (info != null) {
          return CreateItem<IMediaDecoderInfo, IMediaDecoder>(info, null);
        }
      }
      if (type == MediaDecoderType.NAudio || type == MediaDecoderType.Auto) {
        info = GetItemsInfo<IMediaDecoderInfo>().FirstOrDefault(o => string.Equals(o.Id, "PcmDecoder", StringComparison.InvariantCultureIgnoreCase));
        if (info != null) {
          return CreateItem<IMediaDecoderInfo, IMediaDecoder>(info, null);
        }
      }
      if (type == MediaDecoderType.Auto) {
        info = GetItemsInfo<IMediaDecoderInfo>().FirstOrDefault();
        if (info != null) {
          return CreateItem<IMediaDecoderInfo, IMediaDecoder>(info, null);
        }
      }
      return null;
    }

    public IMediaReader CreateMediaReaderWithDecoder(string url, MediaReaderType mrt = MediaReaderType.Auto, IAudioFormat outStreamFormat = null, ICreatingParams prms = null) {
      if (outStreamFormat == null) {
        // The default format's sampling period goes to the constructor that takes a period.
        outStreamFormat = new AudioFormat(_defaultAudioFormat.SamplingPeriod, _defaultAudioFormat.Channels, "pcm.float.le", 32);
      }
      IMediaReader file = new MediaReaderWithDecoder(this, _debugLog, outStreamFormat, mrt, prms);
      if (file.Open(url, outStreamFormat)) {
        return file;
      }
      file.Dispose();
      return null;
    }

    public IMediaStreamReorderNode CreateReorderNode(ICreatingParams prms) {
      return new StreamReorderNode(_debugLogStream.Parent, prms);
    }

    public IMediaSeekCorrectorNode CreateCorrectorNode(ICreatingParams prms) {
      return new MediaSeekCorrectorNode(this, _debugLogStream.Parent, prms);
    }

    public IStreamProcessorNode CreateDecoderNode(IMediaDecoder decoder, IMediaFormat target_format, ICreatingParams prms) {
      return new StreamProcessorNode(decoder, _debugLogStream.Parent, target_format, prms);
    }

    public IStreamProcessorNode CreateEncoderNode(IMediaEncoder encoder, IMediaFormat target_format, ICreatingParams prms) {
      return new StreamProcessorNode(encoder, _debugLogStream.Parent, target_format, prms);
    }

    public IMediaFileWriterNode CreateFFMpegEncoderWithWriterNode(IAudioFormat targetFormat, string targetExt, ICreatingParams prms) {
      return new FFMpegEncoderWithWriter(this, _debugLogStream.Parent, targetFormat, targetExt, prms);
    }

    /// <summary> Метод возвращает все доступные интерфейсы определённого типа </summary>
    /// <typeparam name="T"> Тип возвращаемых интерфейсов </typeparam>
    public IEnumerable<T> GetItemsInfo<T>() where T : IInfo {
      // Results are cached per info type on first request; factories whose items change later are
      // not seen again. The cache is built from the factory group keyed by T.
      var res = _itemsInfoDict.GetOrAdd(typeof(T), (o) => {
        IEnumerable<IFactoryBase> enumFactory;
        if (!_factoriesDict.TryGetValue(typeof(T), out enumFactory)) {
          return new T[0];
        }
        var list = new List<T>();
        foreach (var factory in enumFactory) {
          var itemsInfo = factory.GetItemsInfo();
          if (itemsInfo != null) {
            foreach (var item in itemsInfo) {
              if (item is T) {
                var itemNeeded = (T)item;
                list.Add(itemNeeded);
                _debugLogStream.Write(LogLevelEnum.Debug, string.Format("{0}: {1}", typeof(T).Name, itemNeeded), "Added Item");
              }
            }
          }
        }
        return list;
      });
      // The cast holds because every cached value is either a T[] or a List<T> for that same T.
      return (IEnumerable<T>)res;
    }

    /// <summary> Создание объекта определённого типа с помощью объекта параметров </summary>
    /// <typeparam name="T"> Тип получаемого объекта </typeparam>
    /// <param name="info"> Параметры для настройки получаемого объекта </param>
    public U CreateItem<T, U>(T info, ICreatingParams prms) where T : IInfo where U : IFactoryType {
      U result = default(U);
      IEnumerable<IFactoryBase> enumFactory;
      if (!_factoriesDict.TryGetValue(typeof(T), out enumFactory)) {
        return result;
      }
      IFactoryBase<T, U> factory;
      foreach (IFactoryBase item in enumFactory) {
        if ((factory = item as IFactoryBase<T, U>) != null) {
          foreach (var factoryInfo in factory.GetItemsInfo()) {
            // A null info matches the first factory that reports any item. prms is not passed to
            // the factory; null is passed instead.
            if (factoryInfo.Equals(info) || info == null) {
              result = factory.CreateItem(info, null);
              return result;
            }
          }
        }
      }
      return result;
    }
    #endregion

    #region Создание устройств из меню DShow
    public IMediaLoopNode CreateMediaLoopNode(ICreatingParams prms) {
      return new MediaLoopNode(prms);
    }

    public IMediaCaptureUdp CreateUdpCapture(ICreatingParams prms) {
      return new MediaCaptureUdp(this, _debugLogStream.Parent, prms);
    }

    public IMediaMultiMixer CreateMediaMultiMixer(ICreatingParams prms) {
      return new MediaMultiMixer(_debugLog, this, prms);
    }

    public IMediaSingleMixer CreateMediaSingleMixer(ICreatingParams prms) {
      ICreatingParams multimixerPrms = null;
      if (prms != null) {
        // The inner multimixer gets its own runtime id derived from the outer one, so the two
        // never share an id.
        multimixerPrms = new CreatingParams(String.Format("IMediaMultiMixer_{0}", prms.RuntimeId));
      }
      IMediaMultiMixer multimixer = CreateMediaMultiMixer(multimixerPrms);
      return new MediaSingleMixer(_debugLog, multimixer, prms);
    }

    public IMediaSharedSource CreateBufferedSharedSource(string url, ICreatingParams prms) {
      MediaSharedSourceBuffered source;
      // The reader is disposed when the using block ends, so MediaSharedSourceBuffered must have
      // read what it needs by then. A null reader is passed through.
      using (IMediaReader reader = CreateMediaReaderWithDecoder(url, MediaReaderType.Auto, null, prms)) {
        source = new MediaSharedSourceBuffered(_debugLog, reader, prms);
      }
      return source;
    }

    public IMediaInOutRecorderNode CreateInOutRecorderNode(ICreatingParams prms) {
      return new MediaInOutRecorderNode(this, prms);
    }
    #endregion

  }
}
