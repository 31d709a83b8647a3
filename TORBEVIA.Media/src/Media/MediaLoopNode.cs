/*
 * Wraps one IMediaSource so that playback loops: when the wrapped source stops yielding valid
 * samples, GetMediaSample rewinds it through its seeker and reads again. Streams, GetSeeker,
 * GetMediaSource and Dispose pass straight through to that same source, which is set by
 * SetMediaSource and always read or written through the locked MediaSource property.
 */
using System;
using System.Collections.Generic;

using TORBEVIA.Core;

namespace TORBEVIA.Media
{
	internal class MediaLoopNode : IMediaLoopNode
	{
		#region IMediaLoopNode members

		private readonly object _syncObj = new object();

		private IMediaSource _mediaSource;

		private IMediaSource MediaSource
		{ 
			get
			{
				using(new DbgLock(_syncObj)) {
					return _mediaSource;
				}
			}
			set
			{
				using(new DbgLock(_syncObj)) {
					_mediaSource = value;
				}
			}
		}

		public MediaLoopNode( ICreatingParams prms )
		{
			Name = prms != null ? prms.RuntimeId : string.Empty;
		}

		public MediaSample GetMediaSample(IMediaSampleContext context )
		{
			var ret = MediaSource.GetMediaSample( context );
			// An invalid sample is taken as the end of the data, so the source is rewound to 0
			// seconds and read once more; with no seeker, or if the retry also fails, the invalid
			// sample is returned.
			if( !ret.IsValid() ) {
				var seeker = MediaSource.GetSeeker();
				if( seeker != null ) {
					seeker.SetPositionSec( 0.0 );
					ret = MediaSource.GetMediaSample( context );
				}
			}
			return ret;
		}

		public IEnumerable<IMediaStream> Streams { get { return MediaSource.Streams; } }

		public IMediaSeek GetSeeker()
		{
			return MediaSource.GetSeeker();
		}

		public void Dispose()
		{
            if ( MediaSource != null)
			    MediaSource.Dispose();
		}

		/// <summary>
		/// Id is only the type name, while ToString also appends Name.
		/// </summary>
		public string Id { get { return GetType().Name; } }

		public void SetMediaSource(IMediaSource source )
		{
			MediaSource = source;
		}

		public IMediaSource GetMediaSource()
		{
			return MediaSource;
		}

		public void Reset()
		{
			throw new NotImplementedException();
		}

		#endregion
		public string Name { get; private set; }

		string _toStringVal = null;

		public override string ToString()
		{
			if( string.IsNullOrEmpty( _toStringVal ) ) {
				return _toStringVal = string.Format( "{0}.{1}", GetType().Name, Name ).TrimEnd( new char[] { '.' } ); ;
			} else {
				return _toStringVal;
			}
		}
	}
}
