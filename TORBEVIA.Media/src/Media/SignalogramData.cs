using TORBEVIA.Core;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace TORBEVIA.Media {
  /// <summary> Данные для построения осциллограммы в некоторой области </summary>
  public class SignalogramData : ISignalogramData, IDisposable {

    /// <summary> Задача нагрузки данных в фоне </summary>
    private Task _signalogramTask;

    /// <summary> Объект, отвечающий за обеспечение доступа к данным </summary>
    private AudioSigSourceNode _source_node;

    /// <summary> Объект объединения данных для получения осциллограммы </summary>
    private IAudioSigScalerNode _signalScalerNode;

    /// <summary> Родитель, сигнал из которого нагружается </summary>
    private ISignalogramSource Parent;

    /// <summary> Данные осциллограммы </summary>
    private float[] _data;

    /// <summary> Количество заполненных пикселов в каждом из каналов </summary>
    private int _filledPixels;

    /// <summary> Событие, возбуждаемое при обновлении данных </summary>
    public event EventHandler Updated;

    /// <summary> Флаг, указывающий на то, что данный объект был удалён </summary>
    private bool _isDisposed;

    /// <summary>Конструктор</summary>
    /// <param name="parent">Родитель, для которого создаётся данный объект</param>
    /// <param name="source_node">Источник, из которого можно получить исходные данные</param>
    /// <param name="request">Параметры задачи</param>
    /// <param name="debugLog">Лог для отладки</param>
    /// <param name="meSys">Система для медиа-обработки</param>
    public SignalogramData(ISignalogramSource parent, AudioSigSourceNode source_node, SignalogramRequest request, IDebugLog debugLog, IMediaSystem meSys) {
      Parent = parent;
      _source_node = source_node;

      if (source_node == null) {
        throw new ArgumentNullException();
      }

      AudioSigCacheNode cache_node = source_node.CacheNode;

      if (cache_node == null) {
        throw new ArgumentNullException();
      }

      // The buffer holds NumPixels values per channel, interleaved; for example, 800 pixels with 2
      // channels gives 1600 floats.
      _data = new float[request.NumPixels * Parent.Channels];

      IMediaSource cacheSource = cache_node.CreateSource();

      // The processing chain is cache, then gain, then marks, then a second marks node, then the
      // scaler. Only the scaler is disposed here.
      IAudioGainListNode gainNode = new AudioGainListNode(debugLog);
      gainNode.SetMediaSource(cacheSource);
      if (request.Marks != null) {
        gainNode.MediaGain = request.Marks.MediaGain;
      }

      var marksNode = new MediaMarksNode(debugLog);
      marksNode.SetMediaSource(gainNode);
      marksNode.Marks = request.Marks;

      var marksNode2 = new MediaMarksNode(debugLog);
      marksNode2.SetMediaSource(marksNode);
      marksNode2.Marks = request.Marks2;

      _signalScalerNode = new AudioSigScalerNode(request, debugLog, meSys);
      _signalScalerNode.SetMediaSource(marksNode2);

      var seeker = _signalScalerNode.GetSeeker();
      this.Duration = seeker.Duration;
      // The task is created cold and only runs once Calc starts it. It uses _cancellTokenSource,
      // so that field initialiser must run before the constructor body.
      _signalogramTask = new Task(GetSig, _cancellTokenSource.Token);
    }

    /// <summary>Объект блокировки для многопоточного доступа</summary>
    private object sync = new object();

    /// <summary>Источник токена для прерывания задачи</summary>
    private CancellationTokenSource _cancellTokenSource = new CancellationTokenSource();

    /// <summary> Старт задачи </summary>
    public Task Calc() {
      // Calling Calc twice throws, because a Task can be started only once.
      _signalogramTask.Start();
      return _signalogramTask;
    }

    /// <summary> Задача вычисляет данные осциллограммы </summary>
    private void GetSig() {
      Stopwatch watcher = new Stopwatch();
      watcher.Start();
      CancellationToken token = _cancellTokenSource.Token;
      try {
        // The loop stops when the buffer is full, the scaler returns an invalid sample, or
        // cancellation is requested.
        while (_filledPixels * Parent.Channels < _data.Length) {
          if (token.IsCancellationRequested) {
            return;
          }
          var sample = _signalScalerNode.GetMediaSample();
          if (!sample.IsValid()) {
            break;
          }
          int buf_size = sample.Buffer.DataSize / sizeof(float);

          int free_buf_size = _data.Length - _filledPixels * (int)Parent.Channels;
          // The last sample is cut to the space left, so the copy never runs past the end of
          // _data.
          if (free_buf_size < buf_size) {
            buf_size = free_buf_size;
          }
          Marshal.Copy(sample.Buffer.Data, _data, _filledPixels * (int)Parent.Channels, buf_size);
          sample.Dispose();
          // Counts whole pixels. For example, 6 floats with 2 channels adds 3 pixels.
          _filledPixels += buf_size / (int)Parent.Channels;
          // Updated is raised on the background task thread, not the caller's thread.
          OnDataUpdated();
        }
      } finally {
        watcher.Stop();
      }
      // After a normal finish the task releases the token source and the scaler itself, so a later
      // Dispose finds both fields null and does not wait.
      using (var locker = new DbgLock(sync)) {
        if (_cancellTokenSource != null) {
          _cancellTokenSource.Dispose();
          _cancellTokenSource = null;
        }

        if (_signalScalerNode != null) {
          _signalScalerNode.Dispose();
          _signalScalerNode = null;
        }
      }
    }

    /// <summary> Общая продолжительность отображения. По сути, может составлять срез на какую-либо определённую продолжительность </summary>
    public MediaTime Duration { get; private set; }

    /// <summary> Данные для отображения в виде числа общего числа каналов </summary>
    public float[] Data {
      get {
        return _data;
      }
    }

    public long FilledPixels {
      get {
        return _filledPixels;
      }
    }

    private void OnDataUpdated() {
      if (Updated != null) {
        Updated(this, EventArgs.Empty);
      }
    }

    /// <summary> Отмена задачи </summary>
    public void Cancel() {
      using (DbgLock locker = new DbgLock(sync)) {
        if (_cancellTokenSource == null) {
          return;
        }
        if (_cancellTokenSource.IsCancellationRequested) {
          return;
        }
        _cancellTokenSource.Cancel();
      }
    }

    /// <summary> Освобождение ресурсов базового класса </summary>
    public void Dispose() {
      if (_isDisposed) {
        return;
      }
      _isDisposed = true;

      CancellationTokenSource cts;
      using (DbgLock locker = new DbgLock(sync)) {
        cts = _cancellTokenSource;
        if (cts != null && cts.IsCancellationRequested == false) {
          cts.Cancel();
        }
      }
      // Waits for the task outside sync, because the task takes sync at its end.
      if (cts != null) {
        try {
          _signalogramTask.Wait();
          _signalogramTask.Dispose();
        } catch (AggregateException) {
        }
      }

      using (DbgLock locker = new DbgLock(sync)) {
        if (_cancellTokenSource != null) {
          _cancellTokenSource.Dispose();
          _cancellTokenSource = null;
        }

        if (_signalScalerNode != null) {
          _signalScalerNode.Dispose();
          _signalScalerNode = null;
        }
      }
    }
  }
}
