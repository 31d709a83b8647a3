/*
 * Writes media samples to a file or stream on a dedicated background thread. Callers move a state
 * machine from None to Initialized, Started and Stopped through Init, Start and Stop, and each of
 * these only enqueues a task. GetMediaSample returns every sample of the source to its caller and,
 * while Started, also queues a clone. The consumer thread drains the queue in order, passes init,
 * start, stop and samples to the IMediaFileWriter, and raises StateChanged once a start or stop
 * has been carried out. Reset drops samples still waiting at the head of the queue, and Dispose
 * stops, drains and joins the thread before disposing the source and writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Collections.Concurrent;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
  internal class MediaFileWriterNode : IMediaFileWriterNode
  {
    private readonly Thread _threadConsumer;
    private readonly IDebugLogStream _debugLogStream;
    private readonly IMediaFileWriter _mediaFileWriter;
    private IMediaSource _mediaSource;
    private volatile MediaTransportState _mediaTransportState;
    private IEnumerable< IMediaStream > _tmpStream;

    private class InitTask
    {
      public Stream OutStream { get; set; }
      public string Url { get; set; }
      public IEnumerable<IMediaStream> MediaStreams { get; set; }
    }

    private class StartTask
    {
    }

    private class StopTask
    {
    }

    private EventHandler<MediaTransportState> StateChangedInternal;
    private bool _skipSamples;
    public event EventHandler<MediaTransportState> StateChanged
    {
      // Lock-free add: read the handler, build the combined delegate, and swap it in only if no
      // other thread changed the field meanwhile. CompareExchange returns the value it found, so a
      // mismatch means a lost race, and the loop retries from that newer value.
      add
      {
        // Interlocked.CompareExchange returns the previous location => used for thread safe synchronization
        EventHandler<MediaTransportState> news, current = StateChangedInternal;
        do
        {
          news = current;
          var newsBest = (EventHandler<MediaTransportState>)System.Delegate.Combine(news, value);
          current = Interlocked.CompareExchange(ref StateChangedInternal, newsBest, news);
        } while (current != news);
      }
      // Same retry loop as add, built with Delegate.Remove.
      remove
      {
        // Interlocked.CompareExchange returns the previous location => used for thread safe synchronization
        EventHandler<MediaTransportState> news, current = StateChangedInternal;
        do
        {
          news = current;
          var newsBest = (EventHandler<MediaTransportState>)System.Delegate.Remove(news, value);
          current = Interlocked.CompareExchange(ref StateChangedInternal, newsBest, news);
        } while (current != news);
      }
    }

    #region Consumer

    /// <summary>
    /// Holds InitTask, StartTask, StopTask and cloned MediaSample objects in call order; only the
    /// consumer thread dequeues.
    /// </summary>
    readonly ConcurrentQueue<object> _tasksToConsume = new ConcurrentQueue<object>();
    readonly AutoResetEvent _taskAddedEvent = new AutoResetEvent(false);
    /// <summary>
    /// Set by Reset and consumed by ProcessReset; because it is auto-reset, a single WaitOne(0)
    /// both reads and clears the request.
    /// </summary>
    readonly AutoResetEvent _resetSamplesEvent = new AutoResetEvent(false);
    /// <summary>
    /// Serializes Init, Start, Stop and GetMediaSample, so a state check and its enqueue happen as
    /// one step.
    /// </summary>
    readonly object _lock = new object();
    readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
    
    public MediaFileWriterNode(IDebugLog debug_log, IMediaFileWriter media_file_writer, ICreatingParams prms = null)
    {
      // Suppressing finalization before throwing keeps the finalizer from running on this
      // half-built object, whose log stream is still null.
      if (debug_log == null || (_mediaFileWriter = media_file_writer) == null)
      {
        GC.SuppressFinalize(this);
        throw new ArgumentNullException();
      }

      Name = prms != null ? prms.RuntimeId : string.Empty;
      // Id is the type name, so the log stream is named "MediaFileWriterNode.<RuntimeId>".
      _debugLogStream = debug_log.GetStream(string.Format("{0}.{1}", Id, Name));

      // A background thread does not keep the process alive; it runs until Dispose cancels the
      // token.
      _threadConsumer = new Thread(Consume) { IsBackground = true };
      _threadConsumer.Start();
    }

    private void Consume()
    {
      string currentUrl = string.Empty;
      while (!_cancellationTokenSource.IsCancellationRequested)
      {
        ProcessQueue(ref currentUrl);
        // Wakes as soon as EnqueueTask or Reset signals, and otherwise polls every second so a
        // cancellation is still noticed.
        _taskAddedEvent.WaitOne(1000);
      }
      // One last pass after cancellation, so tasks queued during Dispose, such as its StopTask,
      // are still carried out.
      ProcessQueue(ref currentUrl);
    }

    private void ProcessQueue(ref string current_url)
    {
      // Handles a pending reset before anything is dequeued, so stale samples are dropped without
      // being written.
      ProcessReset();

      object task;
      while (_tasksToConsume.TryDequeue(out task))
      {
        ProcessTask(task, ref current_url);
      }
    }

    /// <summary>
    /// A pending reset cancels handling of this task if it is a sample. A control task that was
    /// already dequeued is still carried out.
    /// </summary>
    private void ProcessTask(object task, ref string current_url)
    {
      // Checked again for each task because Reset can arrive while the queue is being drained.
      // This task was dequeued before the purge, so a sample is disposed here instead of written.
      if (ProcessReset() && task is MediaSample)
      {
        ((MediaSample) task).Dispose();
        return;
      }

      if (ProcessAsMediaSample(task))
        return;

      if (ProcessAsStartTask(task, current_url))
        return;

      if (ProcessAsStopTask(task, ref current_url))
        return;

      // Reached only when the task is none of the other three kinds, which among the queued types
      // means an InitTask; it sets current_url for the later stop.
      ProcessAsInitTask(task, out current_url);
    }

    private bool ProcessReset()
    {
      // Returns false when no reset is pending. Otherwise it disposes samples from the head of the
      // queue up to the first control task, so [s1, s2, Stop, s3] becomes [Stop, s3].
      if (!_resetSamplesEvent.WaitOne(0))
        return false;

      object task;
      while (_tasksToConsume.TryPeek(out task) && task is MediaSample)
      {
        _tasksToConsume.TryDequeue(out task);
        ((MediaSample) task).Dispose();
      }

      return true;
    }

    private bool ProcessAsMediaSample(object task)
    {
      if (!(task is MediaSample)) return false;

      ProcessItem((MediaSample)task);
      return true;
    }

    private bool ProcessAsStartTask(object task, string url)
    {
      var st = task as StartTask;
      if (st == null) return false;

      _mediaFileWriter.Start();
      RaiseStateChanged(MediaTransportState.Started, url);
      return true;
    }

    private bool ProcessAsStopTask(object task, ref string current_url)
    {
      var st = task as StopTask;
      if (st == null) return false;
      
      _mediaFileWriter.Stop();
      // The rename comes after the writer has stopped, so the file is complete before it loses its
      // temporary extension.
      FileRelease(current_url);
      RaiseStateChanged(MediaTransportState.Stopped, current_url);
      // Clearing the url keeps a later stop without a new init from renaming again.
      current_url = string.Empty;
      return true;
    }

    private bool ProcessAsInitTask(object task, out string url)
    {
      url = string.Empty;

      var it = task as InitTask; 
      if (it == null) return false;

      url = it.Url;
      // A stream-based init leaves Url null, so current_url is null and FileRelease does nothing
      // at stop.
      if (it.OutStream != null)
        _mediaFileWriter.Init(it.OutStream, SelectStream(it.MediaStreams));
      else
        _mediaFileWriter.Init(it.Url, SelectStream(it.MediaStreams));
      
      _debugLogStream.WriteToConsole(LogLevelEnum.Info, string.Format("{0}: {1} {2}", Name, "Initialized", url));
      return true;
    }

    private void FileRelease(string url)
    {
      try
      {
        // Renames only an existing file ending in ".tmp" by dropping that extension, so
        // "rec\a.wav.tmp" becomes "rec\a.wav". Any failure, including a target that already
        // exists, is only logged, and the consumer thread keeps running.
        if (string.IsNullOrEmpty(url)) return;

        var fi = new FileInfo(url);
        if(!fi.Exists) return;
        
        if (fi.Extension != ".tmp") return;

        _debugLogStream.WriteToConsole(LogLevelEnum.Info, string.Format("{0}: {1} {2}", Name, "Releasing", url));
        var name = Path.GetFileNameWithoutExtension(fi.Name);
        var newPath = Path.Combine(fi.DirectoryName, name);
        File.Move(url, newPath);
        _debugLogStream.WriteToConsole(LogLevelEnum.Info, string.Format("{0}: {1} {2}", Name, "Released as", newPath));
      }
      catch (Exception e)
      {
        _debugLogStream.WriteException(e, theme: "FileRelease");
      }
    }

    private void ProcessItem(MediaSample media_sample)
    {
      // After one failed write, every later sample is disposed unwritten; nothing in this class
      // clears the flag.
      if (_skipSamples)
      {
        media_sample.Dispose();
        return;
      }

      var result = _mediaFileWriter.SetMediaSample(media_sample);
      // The queued clone belongs to the consumer, so it is disposed whether or not the write
      // succeeded.
      media_sample.Dispose();
      if ( result )
        return;

      // Stops the writer but leaves _mediaTransportState unchanged and raises no StateChanged.
      _mediaFileWriter.Stop();
      _skipSamples = true;
      _debugLogStream.Write(LogLevelEnum.Error, "Couldn't write MediaSample", "ProcessItem");
    }
    #endregion

    private IEnumerable<IMediaStream> SelectStream(IEnumerable<IMediaStream> streams)
    {
      var retVal = streams;
      // Streams passed to Init take priority. Otherwise the streams of the attached source are
      // used, or null when no source is attached.
      if (retVal == null && _mediaSource != null)
        retVal = _mediaSource.Streams;
      return retVal;
    }

    #region IFileWriter

    public bool Init(Stream outStream, IEnumerable<IMediaStream> streams)
    {
      lock (_lock)
      {
        // Init succeeds only from None. A second call, or a call after Start, returns false and
        // queues nothing.
        if (_mediaTransportState != MediaTransportState.None)
          return false;

        _debugLogStream.WriteToConsole(LogLevelEnum.Info, string.Format("{0}: {1} {2}", Name, "Initializing", "Stream"));
        _mediaTransportState = MediaTransportState.Initialized;
        EnqueueTask(new InitTask { MediaStreams = streams, OutStream = outStream});
        return true;
      }
    }

    public bool Init(string url, IEnumerable<IMediaStream> streams)
    {
      lock (_lock)
      {
        if (_mediaTransportState != MediaTransportState.None)
          return false;

        _debugLogStream.WriteToConsole(LogLevelEnum.Info, string.Format("{0}: {1} {2}", Name, "Initializing", url));
        _mediaTransportState = MediaTransportState.Initialized;
        EnqueueTask(new InitTask { MediaStreams = streams, Url = url});
        return true;
      }
    }

    public bool Start()
    {
      lock (_lock)
      {
        // Start requires Initialized, and Stop acts only from Started, so a stopped node cannot be
        // started again.
        if (_mediaTransportState != MediaTransportState.Initialized)
          return false;

        _debugLogStream.WriteToConsole(LogLevelEnum.Info, string.Format("{0}: {1}", Name, "Starting"));
        _mediaTransportState = MediaTransportState.Started;
        EnqueueTask(new StartTask());
        return true;
      }
    }

    public void Stop()
    {
      lock (_lock)
      {
        if (_mediaTransportState != MediaTransportState.Started)
          return;

        _debugLogStream.WriteToConsole(LogLevelEnum.Info, string.Format("{0}: {1}", Name, "Stopping"));
        _mediaTransportState = MediaTransportState.Stopped;
        EnqueueTask(new StopTask());
      }
    }

    private void RaiseStateChanged(MediaTransportState m, string url)
    {
      _debugLogStream.WriteToConsole(LogLevelEnum.Info, string.Format("{0}: {1} {2}", Name, m, url));
      // Runs on the consumer thread, not on the thread that called Start or Stop.
      if (StateChangedInternal != null)
        StateChangedInternal(this, m);
    }
    #endregion

    #region IMediaSink implementation
    public MediaSample GetMediaSample(IMediaSampleContext context)
    {
      // The lock is held while pulling from the source, so no sample is queued after a concurrent
      // Stop has set the state and queued its StopTask.
      lock (_lock)
      {
        if (_mediaSource == null)
          throw new Exception(MediaSystemConstants.MediaSourceException);

        var ms = _mediaSource.GetMediaSample(context);
        // In every case the original sample goes back to the caller, who keeps owning it. A clone
        // is queued only when the sample is valid and the node is Started and not disposing.
        if (!ms.IsValid())
        {
          Console.WriteLine("Drop media sample not valid");
          return ms;
        }
        if (_isDisposed)
        {
          Console.WriteLine("Drop media sample Disposed");
          return ms;
        }
        if (_cancellationTokenSource.IsCancellationRequested)
        {
          Console.WriteLine("Drop media sample Disposed");
          return ms;
        }
        if (_mediaTransportState != MediaTransportState.Started)
        {
          Console.WriteLine("Drop media sample Stopped");
          return ms;
        }

        EnqueueTask(ms.Clone());
        return ms;
      }
    }

    private void EnqueueTask(object task)
    {
      _tasksToConsume.Enqueue(task);
      _taskAddedEvent.Set();
    }

    public IEnumerable<IMediaStream> Streams
    {
      get
      {
        if (_mediaSource == null)
          throw new Exception(MediaSystemConstants.MediaSourceException);

        return _mediaSource.Streams;
      }
    }

    public IMediaSeek GetSeeker()
    {
      return null;
    }

    #endregion

    #region IPinBase implementation

    public string Id
    {
      get { return GetType().Name; }
    }

    public void SetMediaSource(IMediaSource source)
    {
      // The source can be set only once, and a second call throws even with the same source. A
      // null source throws after the field has already been assigned.
      if (_mediaSource != null)
        throw new ArgumentException(MediaSystemConstants.MediaSourceAlreadyInstalled);

      if ((_mediaSource = source) == null )
        throw new ArgumentNullException(MediaSystemConstants.MediaSourceCanNotNull);
    }

    public IMediaSource GetMediaSource()
    {
      return _mediaSource;
    }

    public void Reset()
    {
      // Waking the consumer makes the reset take effect at once instead of after the one-second
      // poll.
      _taskAddedEvent.Set();
      _resetSamplesEvent.Set();
    }
    #endregion

    #region IName implementation

    public string Name { get; private set; }
    private string _toStringVal;
    public override string ToString()
    {
      // Caches the text. With an empty Name the trailing dot is trimmed, giving
      // "MediaFileWriterNode".
      return string.IsNullOrEmpty(_toStringVal)
        ? (_toStringVal = string.Format("{0}.{1}", GetType().Name, Name).TrimEnd('.'))
        : _toStringVal;
    }

    #endregion
    private bool _isDisposed;
    public void Dispose()
    {
      _debugLogStream.WriteToConsole(LogLevelEnum.Info, string.Format("{0}: {1}", Name, "Disposing"));
      if (_isDisposed) return;

      _isDisposed = true;
      // Order matters here. Stop queues a StopTask while the state is Started, and Cancel ends the
      // consumer loop, which is what lets Join return. Join then waits for the final drain that
      // carries out that stop, and only after it are the source and writer disposed.
      using (_cancellationTokenSource)
      {
        Stop();
        _cancellationTokenSource.Cancel();
        _threadConsumer.Join();
        using(_mediaSource)
        using(_mediaFileWriter)
          _mediaFileWriter.Stop();
      }
      GC.SuppressFinalize(this);
      _debugLogStream.WriteToConsole(LogLevelEnum.Info, string.Format("{0}: {1}", Name, "Disposed"));
    }

    ~MediaFileWriterNode()
    {
      // Dispose calls SuppressFinalize, so this runs only for a node that was never disposed; it
      // disposes it and logs the error.
      if (!_isDisposed)
      {
        Dispose();
      }
      _debugLogStream.Write(LogLevelEnum.Error, string.Format("{0} was not disposed!", Id), "Finalize");
    }
  }
}
