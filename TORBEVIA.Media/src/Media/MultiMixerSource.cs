/*
 * Exposes a single float audio stream whose current sample is created empty by CreateEmptySample
 * and handed out once by GetMediaSample. CurrentSample is internal, so other code in the assembly
 * can reach it directly, while the methods here guard it with _syncObj.
 */
using System;
using System.Collections.Generic;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
	internal class MultiMixerSource : IMediaSource
	{
		public string Id { get; private set; }
		private readonly object _syncObj = new object();
		private readonly IAudioFormat _format;
		private readonly MediaTime _sampleDuration;
		private readonly IMediaStream[] _streams;
		private readonly IDebugLog _debugLog;
		private readonly IMediaSystem _mediaSystem;
		private IMediaBufferCache _mediaBufferCache;
		private static string _key = typeof(MultiMixerSource).Name;

		internal MediaSample CurrentSample = MediaSample.InvalidValue;

		public MultiMixerSource(string id,
			IAudioFormat format,
			MediaTime duration,
			IDebugLog dbgLog,
			IMediaSystem meSys,
			ICreatingParams prms = null)
		{
			Id = id;
			_format = format;
			_sampleDuration = duration;
			_debugLog = dbgLog;
			_mediaSystem = meSys;
			_mediaBufferCache = _mediaSystem.CreateMediaBufferCache(GetType().Name);
			_streams = new IMediaStream[] { new MediaStream(_key, format) };
			// Name falls back to id when no creating params are given.
			Name = prms != null ? prms.RuntimeId : id;
		}

		internal void CreateEmptySample(MediaTime timestamp)
		{
			using(new DbgLock(_syncObj)) {
				if (CurrentSample.IsValid())
					CurrentSample.Dispose();
				// The buffer size in bytes is positions × channels × 4 bytes per float; e.g. 480
				// positions in stereo give 3840 bytes. Any sample still held is disposed first.
				var bufferSize = (uint)_sampleDuration.SamplePosition * _format.Channels * sizeof(float);
				CurrentSample = new MediaSample(_streams[0], _mediaBufferCache.ObtainMediaBuffer((int)bufferSize), timestamp, _sampleDuration);
			}
		}

		public MediaSample GetMediaSample(IMediaSampleContext context)
		{
			// The sample is handed over and cleared, so the caller owns it, and a second call
			// before the next CreateEmptySample gets InvalidValue.
			using(new DbgLock(_syncObj)) {
				var result = CurrentSample;
				CurrentSample = MediaSample.InvalidValue;
				return result;
			}
		}

		public IEnumerable<IMediaStream> Streams { get { return _streams; } }

		public IMediaSeek GetSeeker()
		{
			return null;
		}

		/// <summary>
		/// Dispose releases an untaken current sample before the buffer cache it was obtained from.
		/// </summary>
		public void Dispose()
		{
			using(new DbgLock(_syncObj)) {
				if(CurrentSample.IsValid()) {
					CurrentSample.Dispose();
					CurrentSample = MediaSample.InvalidValue;
				}
			}
			if(_mediaBufferCache != null) {
				_mediaBufferCache.Dispose();
				_mediaBufferCache = null;
			}
		}

		public string Name { get; private set; }

		string _toStringVal = null;

		public override string ToString()
		{
			if(string.IsNullOrEmpty(_toStringVal)) {
				return _toStringVal = string.Format("{0}.{1}", GetType().Name, Name).TrimEnd(new char[] { '.' }); ;
			} else {
				return _toStringVal;
			}
		}
	}
}
