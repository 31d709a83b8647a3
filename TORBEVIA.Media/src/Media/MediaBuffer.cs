using System;
using System.Runtime.InteropServices;
using TORBEVIA.Core;
using TORBEVIA.Helpers;

namespace TORBEVIA.Media
{
  /// <summary>
  /// Aligned, reference-counted sample buffer. When the count reaches zero the memory goes back to
  /// the cache if one is given; otherwise it is freed.
  /// </summary>
  public class MediaBuffer : IMediaBuffer, IRefCounted
  {
    #region private props

    IntPtr _Memory = IntPtr.Zero;   // all allocated memory; always. Read only.
    IntPtr _Data;                   // data pointer; can be moved & set forward from _Memory!!! Read only.
    int _DataSize;                  // data size; there may be some data in buffer from previuos load (it's not zeroed)
    int _BufferSize;                // buffer size; allocated from Memory with align 16 and zero left area)
    int _MemorySize;                // memory size (Memory)
    readonly IMediaBufferCache _BufferCache;
    private readonly IDebugLogStream _debugLogStream;
    private readonly ReferenceCounter _referenceCounter;

    private static readonly object _syncObject;
    private static volatile InstanceCounter _innerCounter;
    #endregion

    #region private functions

    /// <summary>
    /// Double-checked lazy creation of the shared instance counter. The volatile field lets the
    /// first check run without taking the lock.
    /// </summary>
    private InstanceCounter CurrentCounter
    {
      get
      {
        if (_innerCounter != null) return _innerCounter;
        using (new DbgLock(_syncObject))
          return _innerCounter ?? (_innerCounter = new InstanceCounter(_debugLogStream, 100, "MediaBuffer Instances"));
      }
    }

    #endregion

    #region .ctor

    static MediaBuffer()
    {
      _syncObject = new object();
    }

    /// <summary>
    /// Starts with a reference count of one, taken by the creator. A null debugLog throws before
    /// any memory is allocated.
    /// </summary>
    public MediaBuffer(IMediaBufferCache cache, int data_size, IDebugLog debugLog)
    {
      if (debugLog == null)
        throw new ArgumentNullException();

      _debugLogStream = debugLog.GetStream(GetType().Name);
      _referenceCounter = new ReferenceCounter();
      _BufferCache = cache;
      AllocateBufferMemory(data_size);
      CurrentCounter.OnCreate();

      AddRef();
    }

    public MediaBuffer(IMediaBufferCache cache, uint data_size, IDebugLog debugLog):this(cache, (int)data_size, debugLog) {}


    #endregion
    

    #region prop functions

    /// <summary> Increment reference count </summary>
    public void AddRef()
    {
      _referenceCounter.AddRef();
    }

    // return true if count == 0
    public bool Release()
    {
      var retVal = false;

      if (!IsBufferMemoryReleased)
      {
        retVal = _referenceCounter.Release();

        // counter is zero (usually in this case shall delete the object, but not in out case)
        if (retVal)
        {
          if (_BufferCache == null)
          {
            ReleaseBufferMemory();
            CurrentCounter.OnDispose();
          }
          else
          {
            _BufferCache.PutMediaBufferToCache(this);
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// Shares this instance only when the caller holds the only reference; otherwise it copies the
    /// data into a new buffer, so a shared buffer is never written through a clone.
    /// </summary>
    public IMediaBuffer SmartClone()
    {
      if (_referenceCounter.Count == 1)
      {
        AddRef();
        return this;
      }

      var retVal = new MediaBuffer(_BufferCache, DataSize, _debugLogStream.Parent);
      retVal.CopyFrom(Data, retVal.DataSize);
      return retVal;
    }

    # endregion

    #region private functions

    /// <summary>
    /// Example: length 20 rounds up to 32 usable bytes, and 48 extra bytes are allocated, so 80 in
    /// all. The shift is 16 to 31 bytes, which leaves at least 16 zeroed bytes after the usable
    /// area.
    /// </summary>
    private void AllocateBufferMemory(int length)
    {
      const int Align = 16;
      const int ExtraBytesInBuffer = 3 * Align;  // have to allot at least 2*align-1 because buffer must be align by 16 and have 16 zero bytes after buffer

      var alloc_size = ((length + (Align - 1)) & ~(Align - 1));   // buffer size includes align (so write not alighed buffer, otherwise MemSet(zero) buffer will corrupte memory)

      var buf_size = alloc_size;  // output real allocated buffer size
      alloc_size += ExtraBytesInBuffer;

      _Memory = Marshal.AllocHGlobal(alloc_size);
      _MemorySize = alloc_size;

      // clear memory
      _Memory.MemSet(0, _MemorySize);

      // real align begin of data pointer
      var dp = _Memory.ToInt64();
      // shift is always 1..16 here; bumping it to at least 16 keeps a zero guard area before _Data
      // too.
      var shift = Align - (dp & (Align - 1));

      if (shift < Align)
        shift += Align;

      _Data = IntPtr.Add(_Memory, (int)shift);

      _BufferSize = buf_size;
      _DataSize = length;
    }

    private void ReleaseBufferMemory()
    {
      if(_Memory!=IntPtr.Zero)
      {
        _Data = IntPtr.Zero;
        Marshal.FreeHGlobal(_Memory);
        _Memory = IntPtr.Zero;
        _MemorySize = _BufferSize = _DataSize = 0;
      }
    }

    private bool IsBufferMemoryReleased { get { return _Memory == IntPtr.Zero; } }

    public void ClearMemory()
    {
      _Memory.MemSet(0, _MemorySize);
    }

    #endregion

    #region prop functions

    public IntPtr Data { get { return _Data; } }

    public int DataSize
    {
      get { return _DataSize; }

      // Only values up to the allocated size are accepted; larger ones throw instead of
      // reallocating.
      set
      {
        if (value > _BufferSize)
          throw new ArgumentException();

        _DataSize = value;
      }
    }

    public int BufferSize
    {
      get { return _BufferSize; }

      // The same rounded size keeps the memory. Either way the data is marked empty, and the old
      // bytes stay in place and are not zeroed.
      set
      {
        var new_size = (value + 15) & ~15;
        if (_BufferSize == new_size )
        {
          _DataSize = 0;
          return;
        }

        ReleaseBufferMemory();
        AllocateBufferMemory(value);
        _DataSize = 0;
      }
    }

    /// <summary>
    /// Frees the memory whatever the reference count is; the cache calls this when it drops the
    /// buffer.
    /// </summary>
    public void CachedBufferRelease()
    {
      if(!IsBufferMemoryReleased)
      {
        ReleaseBufferMemory();
        CurrentCounter.OnDispose();
        GC.SuppressFinalize(this);
      }
    }
    #endregion

    #region IDisposable Support

    public void Dispose()
    {
      if (Release())
        GC.SuppressFinalize(this);
    }

    #endregion

    /// <summary>
    /// Release here drops only one reference. The error is logged only if that reaches zero, which
    /// means the buffer was leaked while holding a single reference.
    /// </summary>
    ~MediaBuffer()
    {
      // otherwise it might be never released !!!
      if (Release() && _debugLogStream != null)
      {
        var cacheName = _BufferCache == null ? "*** Cache undefined ***" : _BufferCache.CacheIdName;
        _debugLogStream.Write(LogLevelEnum.Error, string.Format("{0} was not disposed!", GetType().Name), cacheName);
      }
    }
  }
}
