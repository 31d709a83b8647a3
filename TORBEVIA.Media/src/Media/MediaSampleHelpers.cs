/*
 * MediaSample is a value type pairing a stream and a buffer with the sample's timeline stamp and
 * length, and its all-null InvalidValue marks end of data. MediaSampleContext carries the
 * requested audio block length, and EditMediaSample swaps a sample for an editable copy. Because
 * MediaSample is a struct, copies share one buffer reference, and Dispose releases that buffer but
 * invalidates only the copy it is called on.
 */
using System;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    public struct MediaSample : IDisposable, ICloneable, IEquatable<MediaSample>
    {
        /// <summary>
        /// Equality is field-wise, so any sample with null stream and buffer and invalid times
        /// equals this, and IsValid returns false for it.
        /// </summary>
        public static readonly MediaSample InvalidValue = new MediaSample(null
                                                                         , null
                                                                         , MediaTime.InvalidValue
                                                                         , MediaTime.InvalidValue);
        
        /// <summary>
        /// Satrt time on TimeLine.
        /// </summary>
        public MediaTime TimeStamp;
        public MediaTime Duration;
        public readonly IMediaStream Stream;
        public readonly IMediaBuffer Buffer; 

        /// <summary>
        /// The buffer is taken from the cache at data_size bytes.
        /// </summary>
        public MediaSample(IMediaStream stream, uint  data_size, IDebugLog debugLog, IMediaBufferCache buCache )
            :this(stream, buCache.ObtainMediaBuffer((int)data_size))
        {
        }
        
        public MediaSample(IMediaStream stream, IMediaBuffer  buffer)
            :this(stream, buffer, new MediaTime(), new MediaTime())
        {
        }

        public MediaSample(IMediaStream stream, IMediaBuffer buffer, MediaTime timeStamp, MediaTime duration)
        {
            Stream = stream;
            Buffer = buffer;
            TimeStamp = timeStamp;
            Duration = duration;
        }

        public bool IsValid()
        {
            return !InvalidValue.Equals(this);
        }

        public static bool operator ==(MediaSample a, MediaSample b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(MediaSample a, MediaSample b)
        {
            return !a.Equals(b);
        }

        public override bool Equals(object obj)
        {
            return obj is MediaSample && Equals((MediaSample)obj);
        }

        public override int GetHashCode()
        {
            return (Buffer != null ? Buffer.GetHashCode() : 0) ^ TimeStamp.GetHashCode();
        }
        #region IEquatable

        public bool Equals(MediaSample other)
        {
            // Stream and Buffer are interface-typed, so == compares them by reference; GetHashCode
            // uses only Buffer and TimeStamp, which equal samples share.
            return Stream == other.Stream
                && Buffer == other.Buffer
                && TimeStamp == other.TimeStamp
                && Duration == other.Duration;
        }
        #endregion // IEquatable

        #region ICloneable
        /// <summary>
        /// the same as native Clone() (but create one more reference every time it is invoked)
        /// </summary>
        public object Clone()
        {
            ((IRefCounted)Buffer).AddRef();
            // The buffer's reference count is raised before copying, so the boxed copy returned
            // here owns its own reference and must be disposed separately.
            return MemberwiseClone();
        }

        /// <summary>
        /// It only makes sense to call if prognose of edditing result sample is worth it  
        /// </summary>
        public MediaSample SmartClone()
        {
            // Buffer.SmartClone supplies the new buffer; stream, stamp and duration are carried
            // over.
            var ret = new MediaSample(Stream, Buffer.SmartClone()) { TimeStamp = TimeStamp, Duration = Duration };
            return ret;
        }
        #endregion // ICloneable

        #region IDisposable

         /// <summary>
         /// Disposing an already invalid sample does nothing, since its Buffer is null.
         /// </summary>
         public void Dispose()
         {
            if (Buffer != null)
            {
                Buffer.Dispose();
                this = InvalidValue;
            }
         }
        #endregion // IDisposable
    }

    public class MediaSampleContext : IMediaSampleContext
    {
        /// <summary>
        /// Read by MediaMixer, which falls back to a 50 ms block when this value is not defined.
        /// </summary>
        private MediaTime _AudioSampleDuration;

        public MediaSampleContext()
        {
        }
        
        public MediaTime AudioSampleDuration 
        {
            get { return _AudioSampleDuration; }
            set { _AudioSampleDuration = value; }
        }
    }

    public static class MediaSampleHelpers
    {
        /// <summary>
        /// the same as SmartClone, but dispose original value
        /// </summary>
        public static MediaSample EditMediaSample(this MediaSample sample)
        {
            var ret = sample.SmartClone();
            sample.Dispose();
            return ret;
        }
    }
}
