/*
 * Connection types for a mixer: a named sink that only stores its source, and plain holders
 * pairing a sink, and optionally a source, with a gain that defaults to 0.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace TORBEVIA.Media
{
	[DebuggerDisplay("Id = {Id}")]
	internal partial class MediaSinkReference : IMediaSink
	{
		private static int _counter;
		private IMediaSource _source = null;
		private bool _isDisposed = false;

		internal MediaSinkReference(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentNullException("name");
			}

			Name = name;
			// Appends a process-wide counter to the name, so the first reference named "Mic" gets
			// "Mic.1" and the next "Mic.2"; Interlocked keeps the numbers distinct across threads.
			Id = string.Format("{0}.{1}", Name, Interlocked.Increment(ref _counter));
		}

		public string Id { get; private set; }

		public string Name { get; private set; }

		#region IMediaSink

		public void SetMediaSource(IMediaSource source)
		{
			_source = source;
		}

		public IMediaSource GetMediaSource()
		{
			return _source;
		}
		#endregion // IMediaSink

		#region IDisposable
		/// <summary>
		/// The sink owns its source: disposing it disposes that source, and a second call does
		/// nothing.
		/// </summary>
		public void Dispose()
		{
			if (_isDisposed)
			{
				return;
			}
			_isDisposed = true;

			var source = _source;
			if (null != source)
			{
				source.Dispose();
			}
		}
		#endregion // IDisposable
	}

	public class MediaMixerSinkConnect
	{
		public IMediaSink Sink;
		public float Gain;
		public MediaMixerSinkConnect(IMediaSink sink, float gain = (float)0.0)
		{
			Sink = sink;
			Gain = gain;
		}
	}

	public class MediaMixerConnect
	{
		public IMediaSink Sink;
		public IMediaSource Source;
		public float Gain;
		public MediaMixerConnect(IMediaSink sink, IMediaSource source, float gain = (float)0.0)
		{
			Sink = sink;
			Source = source;
			Gain = gain;
		}
	}
}
