using System;
using System.Collections.Generic;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    /// <summary>
    /// The simplest media source implementation, that can flow bypass balancing and combining
    /// </summary>
    public class PushSampleSource : IMediaSource
    {
        #region Private Fields

        /// <summary>
        /// The source holds at most one pending sample; setting another before it is read replaces
        /// the first without disposing it.
        /// </summary>
        private MediaSample? _currentSample;

        private IEnumerable<IMediaStream> _streams;

        #endregion

        #region Constructor 

        /// <summary>
        /// Create instance
        /// </summary>
        /// <param name="streams">Streams from which data will be pushed</param>
        public PushSampleSource(IEnumerable<IMediaStream> streams)
        {
            // The stream sequence is kept as passed, not copied.
            _streams = streams;
        }

        #endregion

        #region Method push

        /// <summary>
        /// Set media sample to be open
        /// </summary>
        /// <param name="sample">Media sample from one of stream</param>
        public void SetMediaSample(MediaSample sample)
        {
            _currentSample = sample;
        }

        #endregion

        #region IMediaSource impementation

        ///Returns current media sample
        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            // Reading with no pending sample is a usage error, so it fails the debug assertion and
            // throws.
            if (!_currentSample.HasValue)
            {
                Diagnostics.Debug.Fail("No media sample");
                throw new Exception("No media sample");
            }
            var ret = _currentSample.Value;
            // The slot is cleared so each pushed sample is handed out exactly once.
            _currentSample = null;
            return ret;
        }

        ///Returns this source streams
        public IEnumerable<IMediaStream> Streams
        {
            get { return _streams; }
        }

        //Not supported is yet
        public IMediaSeek GetSeeker()
        {
            // Seeking is not supported; callers get null.
            return null;
        }
        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Disposing this object
        /// </summary>
        public void Dispose()
        {
            _currentSample = null;
        }
        
        #endregion

        #region IName implementation
        
        /// <summary>
        /// Returns the name of this instance
        /// </summary>
        public string Name
        {
            get { return typeof(PushSampleSource).Name; }
        }
        #endregion
    }
}
