/*
 * Repacks audio from an upstream source into output samples of a fixed size. The size comes from
 * BufferSize in bytes or, when that is 0, from the context's AudioSampleDuration. GetMediaSample
 * pulls upstream samples into AudioSamplesQueue until enough bytes are queued. GetNextSample then
 * copies them into a new sample from the node's buffer cache, with OffsetOriginal marking how much
 * of the head sample is already used, and head samples are disposed and dequeued as they are used
 * up. Non-audio samples go straight through, and once the source runs dry whatever is left comes
 * back as a shorter final sample.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    internal class AudioPackNode : MediaSinkBase, IAudioPackNode
    {
        #region Fields

        private IMediaSystem _mediaSystem;
        /// <summary>
        /// Buffer cache created per node from the media system and used for every output sample;
        /// Dispose releases it.
        /// </summary>
        private IMediaBufferCache _mediaBufferCache;
        
        /// <summary>
        /// Upstream audio samples not yet fully copied out, oldest first. The head may be partly
        /// consumed, as OffsetOriginal shows.
        /// </summary>
        public readonly Queue<MediaSample> AudioSamplesQueue = new Queue<MediaSample>();
        /// <summary>
        /// Set when the source returns an invalid sample, so GetNextSample returns a short final
        /// chunk instead of waiting for more. Reset clears it.
        /// </summary>
        private bool NoMoreData;
        /// <summary>
        /// Output chunk size in bytes; 0 means the size comes from the sample context.
        /// </summary>
        private int _BufferSize;
        #endregion

        #region Constructors
        public AudioPackNode(IMediaSystem meSys, IDebugLog dbgLog, ICreatingParams prms) : base(dbgLog, prms)
        {
            if (meSys == null) throw new ArgumentNullException();
            _mediaSystem = meSys;
            _mediaBufferCache = _mediaSystem.CreateMediaBufferCache(GetType().Name);
        }
        #endregion

        #region IAudioPackNode members

        /// <summary>
        /// The source must be set first, because the value must be a whole multiple of the first
        /// audio stream's BlockAlign. With a BlockAlign of 8, 4096 is accepted and 4100 throws.
        /// Enumerable.First throws when the source has no audio stream.
        /// </summary>
        public int BufferSize
        { 
            get
            {
                return _BufferSize;
            }
            set
            {
                if(_mediaSource == null)
                {
                    throw new NotSupportedException("MediaSource must be set before setting BufferSize!");
                }

                var outStream = _mediaSource.Streams.First(o => o.Format.FormatType == EMediaFormatType.Audio);
                var streamFormat = (IAudioFormat)outStream.Format; 
                if (value%AudioFormatHelper.BlockAlign(streamFormat) != 0)
                {
                    throw new NotSupportedException("Buffer size not aligned by BlockAlign!");
                }

                _BufferSize = value;
            }
        }

        /// <summary>
        /// Despite its name, returns the head of the queue, which is the oldest sample, or an
        /// invalid sample when the queue is empty.
        /// </summary>
        private MediaSample LastAudioSample
        {
            get
            {
                return AudioSamplesQueue.Count > 0 ? AudioSamplesQueue.Peek() : MediaSample.InvalidValue;
            }
        }

        /// <summary>
        /// Bytes of the head sample already copied into output. It goes back to 0 when that sample
        /// is dequeued, and it moves the timestamp of the next output.
        /// </summary>
        public int OffsetOriginal { get; private set; }

        //IMediaSink members
        public override void Reset()
        {
            // Drops all partial state: queued samples are disposed, and the head offset and
            // end-of-data flag are cleared, so the next request starts afresh from the source.
            OffsetOriginal = 0;
            NoMoreData = false;
            while (AudioSamplesQueue.Count > 0)
            {
                AudioSamplesQueue.Dequeue().Dispose();
            }
        }
        #endregion

        #region IMediaSource members
        /// <summary>
        /// Works out the chunk size in frames, then loops. If the queue already holds a full chunk,
        /// or the source has ended, that chunk is returned; otherwise one more upstream sample is
        /// pulled. BufferSize 4096 with BlockAlign 8 gives 512 frames per chunk.
        /// </summary>
        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            if (_isDisposed)
            {
                return MediaSample.InvalidValue;
            }

            var outStream = _mediaSource.Streams.First(o => o.Format.FormatType == EMediaFormatType.Audio);
            var streamFormat = (IAudioFormat)outStream.Format;
            long AudioDurationSamplesMax = 0;            

            if (BufferSize != 0)
            {
                AudioDurationSamplesMax = BufferSize / AudioFormatHelper.BlockAlign(streamFormat);
            }
            else if (context != null)
            {
                // Without a BufferSize, the frame count is the context's duration converted to the
                // stream's sampling period. A null context or a zero duration leaves it at 0.
                MediaTime ptFrag = context.AudioSampleDuration;
                ptFrag.ChangeSampleDuration(streamFormat.SamplingPeriod);

                AudioDurationSamplesMax = ptFrag.SamplePosition;
            }

            // A chunk size of 0 turns the node into a pass-through to the source.
            if (AudioDurationSamplesMax == 0)
            {
                return _mediaSource.GetMediaSample(context);
            }

            //Samples object that will be returned by method
            var ptFinishDuration = new MediaTime(AudioDurationSamplesMax, streamFormat.SamplingPeriod);

            while (true)
            {
                //Check if the conditions to return object are satisfied

                MediaSample objNextSample = GetNextSample(ptFinishDuration);
                if (objNextSample.IsValid())
                {
                    return objNextSample;
                }
                else
                {
                    //we need to create new objects
                    var objSampleRes = _mediaSource.GetMediaSample(context);
                    if (!objSampleRes.IsValid())
                    {
                        //stop trying to create new audio objects
                        //we have no more data
                        NoMoreData = true;
                        // After the end of data is marked, one more GetNextSample call returns the
                        // remaining queued bytes as a short sample, or an invalid sample when none
                        // are left.
                        return GetNextSample(ptFinishDuration);
                    }
                    // A non-audio sample goes to the caller at once and is not queued, so queued
                    // audio waits for the next call.
                    if (objSampleRes.Stream.Format.FormatType != EMediaFormatType.Audio)
                    {
                        return objSampleRes;
                    }

                    AudioSamplesQueue.Enqueue(objSampleRes);
                }
            }
        }
        #endregion

        #region main logic
        /// <summary>
        /// Returns invalid while fewer bytes than a full chunk are queued and more may come.
        /// Otherwise builds a sample of min(queued, requested) bytes. Example: 512 frames with
        /// BlockAlign 8 ask for 4096 bytes; with 6000 bytes queued and 1000 already used from the
        /// head, 5000 are available and 4096 are copied.
        /// </summary>
        private MediaSample GetNextSample(MediaTime duration)
        {
            if (AudioSamplesQueue.Count == 0)
            {
                return MediaSample.InvalidValue;
            }

            var firstDataSample = AudioSamplesQueue.Peek();

            var streamFormat = firstDataSample.Stream.Format as IAudioFormat;

            //Samples object that will be returned by method
            duration.ChangeSampleDuration(streamFormat.SamplingPeriod);

            int performanceReqestedLength = (int)(AudioFormatHelper.BlockAlign(streamFormat) * duration.SamplePosition);
            int resAudioLength = AudioBytesInQueue();

            if ((!NoMoreData) && (resAudioLength < performanceReqestedLength))
            {
                //Request more samples
                return MediaSample.InvalidValue;
            }

            // Length of current Array
            int currentArrayLength = Math.Min(resAudioLength, performanceReqestedLength);
            var outSample = new MediaSample(firstDataSample.Stream, (uint)currentArrayLength, _debugLogStream.Parent, _mediaBufferCache);
            // The timestamp is read before GetNextBytes, because copying moves OffsetOriginal and
            // can dequeue the head sample the timestamp is based on.
            outSample.TimeStamp = GetResAudioSampleTimeStamp();
            // Duration is the copied byte count in frames, for example 4096 bytes / 8 = 512.
            outSample.Duration = new MediaTime((long)(currentArrayLength / AudioFormatHelper.BlockAlign(streamFormat)),
                streamFormat.SamplingPeriod);
            GetNextBytes(outSample.Buffer, currentArrayLength);

            return outSample;
        }


        private MediaTime GetResAudioSampleTimeStamp()
        {
            var firstAudioSample = this.AudioSamplesQueue.FirstOrDefault();
            var streamFormat = firstAudioSample.Stream.Format as IAudioFormat;
            
            var res = firstAudioSample.TimeStamp;
            // The head sample's timestamp, advanced by the frames already used from it. Position
            // 1000 with 2048 bytes used and BlockAlign 8 gives 1256.
            res.SamplePosition += (this.OffsetOriginal / AudioFormatHelper.BlockAlign(streamFormat));

            return res;
        }
        private int AudioBytesInQueue()
        {
            int retVal = AudioSamplesQueue.Sum(c => c.Buffer.DataSize);
            // Total bytes across the queue, less the part of the head already copied.
            return retVal - OffsetOriginal;
        }

        /// <summary>
        /// Fills mediaBuffer with lenth bytes in steps of BufferSize, then a final remainder step;
        /// with BufferSize 0 the whole length is one step. Example: lenth 4096 and BufferSize 4096
        /// make one 4096-byte copy, then a 0-byte remainder copy.
        /// </summary>
        public void GetNextBytes(IMediaBuffer mediaBuffer, int lenth)
        {
            int loopBufferSize = BufferSize != 0 ? BufferSize : lenth;

            int allCountProcessed = 0;            

            int allCopyBufferCount = lenth / loopBufferSize;
            int offset = 0;
            do
            {
                for (int i = 1; i <= allCopyBufferCount; i++)
                {
                    ProcessArray(mediaBuffer, loopBufferSize, offset);
                    
                    allCountProcessed += loopBufferSize;
                    offset += loopBufferSize;
                }
                ProcessArray(mediaBuffer, lenth % loopBufferSize, offset);
                allCountProcessed += lenth % loopBufferSize;
            }
            while (allCountProcessed < lenth);
        }

        /// <summary>
        /// Copies lenth bytes from the queue into mediaBuffer at offset. When the head has more
        /// bytes left than needed, it copies them and advances OffsetOriginal. Otherwise it copies
        /// the rest of the head, disposes and dequeues it, and recurses for the shortfall on the
        /// next sample. An empty queue ends the copy early.
        /// </summary>
        private void ProcessArray(IMediaBuffer mediaBuffer, int lenth, int offset)
        {
            MediaSample peekSample = LastAudioSample;
            if (peekSample.IsValid() == false)
            {
                return;
            }
            int availableToOriginalLenth = LastAudioSample.Buffer.DataSize - OffsetOriginal; //Max len which can be copied         
            // A remainingLenth of zero or less means the head is used up, and its negated value is
            // how many bytes must still come from the next sample. With 300 available and 500
            // wanted, 200 come from the next sample.
            var remainingLenth = availableToOriginalLenth - lenth;

            //so, we can copy all needed bytes
            if (remainingLenth > 0)
            {
                mediaBuffer.CopyFrom(offset, LastAudioSample.Buffer.Data, OffsetOriginal, lenth);

                offset += lenth;
                OffsetOriginal += lenth;
                return;
            }

            //just copy available length;
            int maxLenthToCope = availableToOriginalLenth;

            mediaBuffer.CopyFrom(offset, LastAudioSample.Buffer.Data, OffsetOriginal, maxLenthToCope);

            offset += maxLenthToCope;
            OffsetOriginal += maxLenthToCope;

            var lastAudioSample = LastAudioSample;
            if (lastAudioSample.IsValid())
            {
                LastAudioSample.Dispose();
            }
            this.AudioSamplesQueue.Dequeue();
            OffsetOriginal = 0;
            ProcessArray(mediaBuffer, Math.Abs(remainingLenth), offset);

        }

        /// <summary>
        /// Only stores the source reference; BufferSize and GetMediaSample read it when they run.
        /// </summary>
        public override void SetMediaSource(IMediaSource source)
        {
            _mediaSource = source;
        }

        #endregion

        #region IMediaSeek members
        public override MediaTime Position
        {
            get
            {
                return base.Position;
            }
            // Changing the position discards queued audio through Reset, so the next chunk is
            // built only from samples after the seek. Setting the same position keeps the queue.
            set
            {
                MediaTime oldPosition = base.Position;
                if (oldPosition != value)
                {
                    base.Position = value;
                    Reset();
                }
            }
        }
        #endregion

        //IDisposable members
        protected override void Dispose(bool disposing)
        {
            // Queued samples are disposed only on an explicit dispose. The buffer cache is
            // released in either case and nulled, so a second call skips it.
            if (disposing)
            {
                Reset();
            }
            if (_mediaBufferCache != null)
            {
                _mediaBufferCache.Dispose();
                _mediaBufferCache = null;
            }

            base.Dispose(disposing);
        }
    }
}
