/*
 * Buffers samples pulled from an upstream source on each sync tick and hands them out one per
 * GetMediaSample call, measuring the queue in sample durations. OnSync reads one sample, enqueues
 * it and trims the oldest samples when the queue grows past its maximum. GetMediaSample holds
 * output back until the queue refills to the target size, then dequeues, and substitutes an empty
 * audio sample whenever nothing is dequeued. Both sides share the queue and the output timestamp
 * under _lock. Init must run first, since it sets the durations and the histogram.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using TORBEVIA.Core;
using CommonAttributes.PropertyEditor;
using System.Runtime.Serialization;

namespace TORBEVIA.Media
{
	/// <summary>
	/// Serializable settings for the node; each field is mirrored by a property that the property
	/// editor shows in the group named by MEDIA_QUEUE_SYNC_NODE_PARAMS_KEY, and both fields default
	/// to 3.
	/// </summary>
	[TabAttribute( "ClientParam", typeof( Resources.PropertyResources ), Order = 1 )]
	[GroupForTabAttribute( "MediaQueueSyncNodeParams", typeof( Resources.PropertyResources ), "ClientParam" )]
	[DataContract( Namespace = "http://solrovan.example" )]
	public class InitMediaQueueSyncNodeParams
	{

		public const string MEDIA_QUEUE_SYNC_NODE_PARAMS_KEY = "MediaQueueSyncNodeParams";

		[DataMember]
		public int MaxInputSyncBufferLength = 3;

		[DataMember]
		public int MaxOutputSyncBufferLength = 3;

		[GroupForItem( InitMediaQueueSyncNodeParams.MEDIA_QUEUE_SYNC_NODE_PARAMS_KEY )]
		[PropertyItem( "MaxInputSyncBufferLength", typeof( Resources.PropertyResources ) )]
		public int MaxInputSyncBufferLengthProp {
			get {
				return MaxInputSyncBufferLength;
			}
			set {
				MaxInputSyncBufferLength = value;
			}
		}

		[GroupForItem( InitMediaQueueSyncNodeParams.MEDIA_QUEUE_SYNC_NODE_PARAMS_KEY )]
		[PropertyItem( "MaxOutputSyncBufferLength", typeof( Resources.PropertyResources ) )]
		public int MaxOutputSyncBufferLengthProp {
			get {
				return MaxOutputSyncBufferLength;
			}
			set {
				MaxOutputSyncBufferLength = value;
			}
		}
	}

	public class MediaQueueSyncNode : IMediaQueueSyncNode, IMediaSource, IMediaSink
	{
		/// <summary>
		/// Set once by Dispose; after that, GetMediaSample returns InvalidValue and OnSync returns
		/// without reading.
		/// </summary>
		bool _isDisposed = false;

		private readonly object _sync = new object();

		private IMediaSystem _mediaSystem;
		private IMediaBufferCache _mediaBufferCache;
		private IDebugLog _DebugLog;
		private IDebugLogStream _DebugLogStream;
		private IMediaSource _MediaSource;
		private MediaTime _QueueSize;
		private MediaTime _MaxQueueSize;
		private MediaTime _SampleDuration;

		private IDebugLogLazyStream _lazyDebuglogStream;
		private MediaTime _CurrentTimeStamp;
		private Histogram _statistic;
		private string _toStringVal;
		/// <summary>
		/// True while output is held back until the queue reaches _QueueSize; it starts true so
		/// that the first samples are buffered before any are handed out.
		/// </summary>
		private bool _fillingQueue = true;
		private bool _enableDebugLog = true;

		private Queue<MediaSample> _Queue = new Queue<MediaSample>();
		private object _lock = new object();

		string _id = string.Empty;
		public MediaQueueSyncNode( IMediaSystem mediaSystem, IDebugLog debug_log, ICreatingParams prms = null )
		{
			_DebugLog = debug_log;
		    _mediaSystem = mediaSystem;
            _mediaBufferCache = _mediaSystem.CreateMediaBufferCache(GetType().Name);
		    if (prms != null)
		    {
		        Name = prms.RuntimeId;
		        // Id is the type name, plus the runtime id when creating params are given, and it
		        // also names the debug log stream.
		        _id = string.Format("{0}.{1}", GetType().Name, Name);
		    }
		    else
		    {
		        Name = string.Empty;
		        _id = GetType().Name;
		    }
		    _DebugLogStream = _DebugLog.GetStream( Id );
			_lazyDebuglogStream = _DebugLog.GetLazyStream( string.Format( "{0} empty sample", GetType().Name ), 100, 10000 );
			_CurrentTimeStamp = MediaTime.CreateFromSecondsInTicks( 0.0 );
		}

		/// <summary>
		/// Explicit implementation, reachable only through IMediaQueueSyncNode. The queue's
		/// duration is checked as count × SamplePosition of sample_duration against the
		/// SamplePosition of queue_size and max_queue_size, and the output timestamp restarts at
		/// zero in the sample duration's sampling period.
		/// </summary>
		void IMediaQueueSyncNode.Init( MediaTime queue_size, MediaTime max_queue_size, MediaTime sample_duration )
		{
			_QueueSize = queue_size;
			_MaxQueueSize = max_queue_size;
			_SampleDuration = sample_duration;
			_CurrentTimeStamp = new MediaTime( 0, sample_duration.SamplingPeriod );
			_statistic = new Histogram( _DebugLogStream, Id, "Samples" );
			_statistic.Setup( HistogramMode.Frequency, 120, Stopwatch.Frequency, 10 * 1000, 0, 500 );
			_statistic.SetCounter( "EmptySamples", 0 );
			_statistic.SetCounter( "DropSamples", 0 );
		}

		public MediaSample GetMediaSample( IMediaSampleContext context )
		{
			MediaSample ret = MediaSample.InvalidValue;

			if( _isDisposed ) {
				return ret;
			}

			bool non_empty = false;
			MediaTime time_stamp;
			using( new DbgLock( _lock ) ) {
				if( _fillingQueue ) {
					// Example: with a SamplePosition of 480 and a _QueueSize of 1440, two queued
					// samples give 960, so filling continues; three give 1440 and output starts.
					// With no queue size set, a single queued sample ends filling.
					if( _QueueSize.IsDefined && !_QueueSize.IsZero ) {
						var queue_size = _SampleDuration.SamplePosition * _Queue.Count;
						if( queue_size >= _QueueSize.SamplePosition ) {
							_fillingQueue = false;
						}
					} else if( _Queue.Count > 0 ) {
						_fillingQueue = false;
					}
				}

				if( !_fillingQueue && _Queue.Count > 0 ) {
					ret = _Queue.Dequeue();
					non_empty = true;
				}
				// The timestamp advances one sample duration on every call, whether a real or an
				// empty sample is returned, so output time stays continuous.
				time_stamp = _CurrentTimeStamp;
				_CurrentTimeStamp += _SampleDuration;
			}

			// When nothing was dequeued, filling starts again and an empty sample of BlockAlign ×
			// SamplePosition bytes is built for the first audio stream; e.g. a block align of 4
			// and 480 positions give 1920 bytes. First throws InvalidOperationException when there
			// is no audio stream, including when no source is set and Streams is empty.
			if( !non_empty ) {
				_fillingQueue = true;
				var stream = Streams.First( o => o.Format is IAudioFormat );
				var audio_format = (IAudioFormat)stream.Format;
				var empty_sample_size = AudioFormatHelper.BlockAlign(audio_format) * _SampleDuration.SamplePosition;
				ret = new MediaSample( stream, (uint)empty_sample_size, _DebugLog, _mediaBufferCache );
				ret.Duration = _SampleDuration;
			}

			ret.TimeStamp = time_stamp;
			// Empty samples are counted only once their timestamp passes the fixed MediaTime
			// threshold.
			if( EnableDebugLog && !non_empty && (ret.TimeStamp > new MediaTime( 60, 1, 60 )) ) {
				using( new DbgLock( _statistic ) ) {
					_statistic.IncCounter( "EmptySamples" );
				}
			}

			using( new DbgLock( _statistic ) ) {
				_statistic.CheckPrint();
			}

			return ret;
		}

		public IEnumerable<IMediaStream> Streams
		{
			get
			{
				if( _MediaSource == null )
					return new List<IMediaStream>( 0 );
				return _MediaSource.Streams;
			}
		}

		public IMediaSeek GetSeeker()
		{
			return null;
		}

		public string Id { get { return _id; } }

		public void SetMediaSource( IMediaSource source )
		{
			if( source == null )
				throw new ArgumentNullException( "Source can not be a null" );
			_MediaSource = source;
		}

		public IMediaSource GetMediaSource()
		{
			return _MediaSource;
		}

		public void Reset()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Producer side, run once per sync tick: it pulls one sample from the source with a null
		/// context and enqueues it, ignoring invalid samples. _sync is held for the whole call so
		/// that Dispose cannot release the source mid-read, and _lock is taken inside it, in the
		/// same order Dispose uses.
		/// </summary>
		public void OnSync( IMediaSyncSource source, MediaTime time )
		{
			var gl = new DbgLock( _sync );
			try {
				if( _isDisposed ) {
					return;
				}

				var sample = _MediaSource.GetMediaSample( null );
				if( !sample.IsValid() ) {
					return;
				}

				var drop_time_stamp = new MediaTime();
				int drop_size = 0;
				using( new DbgLock( _lock ) ) {
					_Queue.Enqueue( sample );
					var queue_size = _SampleDuration.SamplePosition * _Queue.Count;
					// Trimming happens only when the queued duration exceeds _MaxQueueSize; it
					// then drops the oldest samples down to _QueueSize, or down to _MaxQueueSize
					// when no queue size is set. Example: with a SamplePosition of 480, a max of
					// 1920 and a queue size of 960, a fifth sample gives 2400 > 1920, so three
					// samples are dropped, leaving 960.
					if( queue_size <= _MaxQueueSize.SamplePosition ) {
						return;
					}

					long target_queue_size;
					if( _QueueSize.IsDefined && !_QueueSize.IsZero ) {
						target_queue_size = _QueueSize.SamplePosition;
					} else {
						target_queue_size = _MaxQueueSize.SamplePosition;
					}

					while( queue_size > target_queue_size ) {
						if( _Queue.Count > 0 ) {
							var drop_sample = _Queue.Dequeue();
							using( drop_sample ) {
								if( drop_size == 0 ) {
									drop_time_stamp = _CurrentTimeStamp;
								}
								drop_size++;
							}
						}
						queue_size = _SampleDuration.SamplePosition * _Queue.Count;
						// Each drop advances the output timestamp by one sample duration, so the
						// timestamps GetMediaSample hands out skip the dropped span.
						_CurrentTimeStamp += _SampleDuration;
					}
				}

				// DropSamples grows by one per trimming pass, not per dropped sample, and only
				// when the first dropped timestamp passes the fixed threshold.
				if( EnableDebugLog && (drop_size != 0) && (drop_time_stamp > new MediaTime( 60, 1, 60 )) ) {
					using( new DbgLock( _statistic ) ) {
						_statistic.IncCounter( "DropSamples" );
					}
				}
			} finally {
				gl.Dispose();
			}
		}

		public string Name { get; private set; }

		public override string ToString()
		{
			if( string.IsNullOrEmpty( _toStringVal ) ) {
				return _toStringVal = string.Format( "{0}.{1}", GetType().Name, Name ).TrimEnd( new char[] { '.' } );
			} else {
				return _toStringVal;
			}
		}

		/// <summary>
		/// Dispose first disposes and clears the source under _sync, then disposes the queued
		/// samples under _lock, then the buffer cache; a second call returns at the _isDisposed
		/// check.
		/// </summary>
		public void Dispose()
		{
			using( new DbgLock( _sync ) ) {
				if( _isDisposed ) {
					return;
				}
				_isDisposed = true;
				if( _MediaSource != null ) {
					_MediaSource.Dispose();
				}
				_MediaSource = null;
			}
			//очистим _Queue
			using( new DbgLock( _lock ) ) {
				while( _Queue.Count != 0 ) {
					using( var sample = _Queue.Dequeue() ) { }
				}
			}
            if (_mediaBufferCache != null)
            {
                _mediaBufferCache.Dispose();
                _mediaBufferCache = null;
            }
		}

		public bool EnableDebugLog
		{
			get { return _enableDebugLog; }
			set { _enableDebugLog = value; }
		}
	}
}
