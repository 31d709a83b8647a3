/*
 * Puts an IStreamProcessor between a media source and its consumers. After SetMediaSource, setting
 * InStream initializes the processor and derives the output stream and a stretch factor between
 * input and output time. It also builds the stream list, with the processed stream in place of the
 * input one. GetMediaSample pulls samples from the source, feeds the chosen stream through the
 * processor, passes other streams through unchanged and drains the processor at the end of input.
 * Seeks are stored as requests and carried out on the next read, and output before the requested
 * position is dropped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reflection;
using CommonAttributes;
using TORBEVIA.Core;
using TORBEVIA.Diagnostics;

namespace TORBEVIA.Media
{
    [Export(typeof(IStreamProcessorNode)), PartCreationPolicy(CreationPolicy.NonShared)]
    [Created(typeof(StreamProcessorNode))]
    [ExportMetadata("NodeTypeFull", "D314E596-9445-4ad9-AE4E-80C96D1C7541")]
    // ReSharper disable once CheckNamespace
    public class StreamProcessorNode : IStreamProcessorNode
    {
        private IMediaFormat _outStreamFormat = null;

        /// <summary>
        /// Protected; derived nodes such as AudioResamplerNode cast it to reach their processor's
        /// own members.
        /// </summary>
        protected IStreamProcessor _streamProc;
        private StreamProcessorState _streamState;
        private IDebugLogStream _dbgLogStream = null;

        private IMediaStream _inStream;
        private IMediaStream _outStream;

        private List<IMediaStream> _outStreamsList;

        private IMediaSource _mediaSource;
        private IMediaSeek _sourceSeeker = null;

        private MediaTime _position;
        private MediaTime _seekReqPos;
        private MediaTime _outDuration;

        #region calculate StretchFactor for Sink

        /// <summary>
        /// Together these form the ratio of input to output duration in time, used to map positions
        /// between the two streams; the ratio is 1/1 when it cannot be derived.
        /// </summary>
        private ulong _StretchFactorNum;
        private ulong _StretchFactorDen;

        #endregion

        #region ctor

        [ImportingConstructor]
        public StreamProcessorNode(
            [Import("Processor", AllowDefault = false)] IStreamProcessor processor,
            [Import("DebugLog", AllowDefault = false)] IDebugLog debugLog,
            [Import("OutStreamFormat", AllowDefault = true)] IMediaFormat outStreamFormat,
            [Import("CreatingParams", AllowDefault = true)] ICreatingParams prms = null)
        {
            _streamProc = processor;

            if (_streamProc == null || null == debugLog)
            {
                throw new ArgumentNullException();
            }

            Id = GetType().Name;
            Name = (null == prms) ? string.Empty : prms.RuntimeId;

            _dbgLogStream = debugLog.GetStream(string.Format("{0}.{1}", Id, Name));
            _outStreamFormat = outStreamFormat;
        }
        #endregion

        #region IMediaReceiver interface implementation

        public IMediaStream InStream
        {
            get { return _inStream; }
            // Requires SetMediaSource first, and assigning the same stream again does nothing.
            // Each new stream reinitializes the processor and clears the position and any pending
            // seek.
            set
            {
                if (_streamProc == null)
                {
                    throw new ArgumentNullException();
                }
                if (_mediaSource == null)
                {
                    throw new Exception("IMediaSource can not be a null. Please set media source");
                }
                if (ReferenceEquals(_inStream, value))
                {
                    return;
                }
                _inStream = value;
                _outStream = _streamProc.Init(_inStream, _outStreamFormat);

                _position.SetInvalid();
                _seekReqPos.SetInvalid();

                if (_outStream != null)
                {
                    implSetDurationAndStretchFactor();

                    if (_outStream.Format == null)
                    {
                        throw new ArgumentNullException();
                    }

                    // Starts from the source's current position mapped to output time, or from
                    // zero when the source cannot seek.
                    _position = (null == _sourceSeeker)
                        ? new MediaTime(0, _outStream.Format.SamplingPeriod)
                        : implInTime2OutTime(_sourceSeeker.Position);
                    var mtDly = implInTime2OutTime(_streamProc.Delay);
                    // With a nonzero processor delay the start is moved back by that delay, and,
                    // when the source can seek, a seek request is left pending at the real start.
                    // GetMediaSample then re-seeks the source and drops the delayed output until
                    // the position is reached.
                    if (mtDly.SamplePosition != 0)
                    {
                        if (null != _sourceSeeker)
                        {
                            _seekReqPos= _position;
                        }
                        _position -= mtDly.SamplePosition;
                    }
                }
                // The node's stream list mirrors the source's, with the input stream swapped for
                // the processor's output, or left out when Init returned no output stream.
                var sources = _mediaSource.Streams;
                if (null != _outStreamsList)
                {
                    _outStreamsList.Clear();
                }
                else
                {
                    _outStreamsList = new List<IMediaStream>();
                }
                foreach (var stream in sources)
                {
                    if (!ReferenceEquals(stream, _inStream))
                    {
                        _outStreamsList.Add(stream);
                    }
                    else if (null != _outStream)
                    {
                        _outStreamsList.Add(_outStream);
                    }
                }
            }
        }

        public IMediaStream OutStream
        {
            get { return _outStream; }
        }

        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            // A pending seek is applied before reading unless the last sample was passed through.
            // If it already equals the position it is just cleared. Otherwise the processor is
            // reset and the source is seeked to the request mapped to input time, moved back by
            // the processor delay expressed in whole input samples no smaller than that delay.
            if (_streamState != StreamProcessorState.Pass && _seekReqPos.IsDefined)
            {
                if (_seekReqPos == _position)
                {
                    _seekReqPos.SetInvalid();
                }
                else
                {
                    _streamState = StreamProcessorState.Normal;
                    _streamProc.Reset();
                    var fpt = implOutTime2InTime(_seekReqPos);
                    // calculate add position because of StreamProc delay.
                    var sampleOffs = new MediaTime(0, _inStream.Format.SamplingPeriod);
                    sampleOffs.SetGE(_streamProc.Delay);
                    fpt -= (sampleOffs.SamplePosition);
                    _sourceSeeker.Position = fpt;
                }
            }

            MediaSample tmp;
            while (true)
            {
                // gets new MediaSample
                tmp = implGetAndProcessMediaSample(context);
                // Passed-through samples are returned as they are, without timestamps or seek
                // skipping.
                if (StreamProcessorState.Pass == _streamState)
                {
                    break;
                }
                if (tmp.IsValid())
                {
                    var val = tmp.Duration.SamplePosition;
                    // With a pending seek, the sample's end is taken from the source position
                    // minus the processor delay; otherwise timestamps follow a running position
                    // advanced by each sample's duration.
                    if (_seekReqPos.IsDefined)
                    {
                        // Precise mode.
                        // No overused media samples for accumulation delay in StreamProcessor.
                        MediaTime mtt = _sourceSeeker.Position;
                        _position = implInTime2OutTime(mtt - (_streamProc.Delay.SamplePosition));
                        tmp.TimeStamp = (_position - val);
                    }
                    else
                    {
                        // Standart mode.
                        // gets as much as it is a source lack of overused media samples because of
                        // StreamProcessor accumulation delay
                        tmp.TimeStamp = _position;
                        _position += val;
                    }
                }
                // Samples ending before the requested position are discarded and the next one is
                // read; once the position reaches the request, or input ends, the request is
                // cleared.
                if (_seekReqPos.IsDefined)
                {
                    // Precise skipping
                    if (tmp.IsValid() && (!(_seekReqPos <= _position)))
                    {
                        continue;
                    }
                    _seekReqPos.SetInvalid();
                }
                break;
            }
            return tmp;
        }

        /// <summary>
        /// First asks the processor for buffered output by passing InvalidValue, and in Flush state
        /// an empty answer means the end. Otherwise it reads from the source until the processor
        /// yields a sample. End of input switches to Flush and flushes the processor. A sample of
        /// another stream switches to Pass and is returned directly. A sample of the input stream
        /// is processed, and the loop repeats while the processor still needs more input.
        /// </summary>
        private MediaSample implGetAndProcessMediaSample(IMediaSampleContext context)
        {
            var tmp = _streamProc.ProcessMediaSample(MediaSample.InvalidValue);
            if (tmp.IsValid())
            {
                return tmp;
            }
            if (_streamState == StreamProcessorState.Flush)
            {
                return MediaSample.InvalidValue;
            }

            while (true)
            {
                switch (_streamState)
                {
                    case StreamProcessorState.Normal:
                    case StreamProcessorState.Pass:
                        tmp = _mediaSource.GetMediaSample(context);
                        if (!tmp.IsValid())
                        {
                            _streamState = StreamProcessorState.Flush;
                            _streamProc.Flush();
                            continue;
                        }
                        if (!Equals(_inStream, tmp.Stream))
                        {
                            // Stream is exit of a chain. The sample will return outside and do not will
                            // be passed throw the Stream Processor 
                            _streamState = StreamProcessorState.Pass;
                            return tmp;
                        }
                        // found. normal mode.
                        _streamState = StreamProcessorState.Normal;
                        tmp = _streamProc.ProcessMediaSample(tmp);
                        break;
                    case StreamProcessorState.Flush:
                        return _streamProc.ProcessMediaSample(MediaSample.InvalidValue);
                }
                if (tmp.IsValid())
                {
                    return tmp;
                }
            }
        }

        public IEnumerable<IMediaStream> Streams
        {
            get { return _outStreamsList; }
        }

        /// <summary>
        /// Seeking is offered only when the source can seek.
        /// </summary>
        public IMediaSeek GetSeeker()
        {
            return (_sourceSeeker == null) ? null : this;
        }

        #endregion

        public string Id { get; private set; }

        #region IMediaReceiver interface implementation

        /// <summary>
        /// The source can be set only once; its seeker is taken here, which InStream then uses for
        /// the start position and the stretch factor.
        /// </summary>
        public void SetMediaSource(IMediaSource source)
        {
            if (_mediaSource != null)
            {
                throw new ArgumentException("Media Source is already installed");
            }
            _mediaSource = source;
            if (_mediaSource == null)
            {
                throw new Exception("Source can not be a null");
            }

            _sourceSeeker = _mediaSource.GetSeeker();
        }
        #endregion

        #region IMediaSource interface implementation

        public IMediaSource GetMediaSource()
        {
            return _mediaSource;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IMediaSeek interface implementation

        /// <summary>
        /// A pending seek request is reported ahead of the current position; the setter only
        /// records the request, and GetMediaSample applies it.
        /// </summary>
        public MediaTime Position
        {
            get
            {
                return _seekReqPos.IsDefined ? _seekReqPos : _position;
            }

            set
            {
                _seekReqPos = value;
            }
        }

        public MediaTime Duration
        {
            get { return _outDuration; }
        }

        /// <summary>
        /// Without a seeker, or when either duration is undefined or zero, the factor stays 1/1 and
        /// the output duration is not updated. Otherwise the output duration is the processor's
        /// estimate set in the output period via SetGE. The factor is (input samples / output
        /// samples) × (input period / output period), which is input time over output time.
        /// Example: 48000 samples at 1/48000 s resampled to 44100 at 1/44100 s give (48000/44100) ×
        /// (44100/48000) = 1.
        /// </summary>
        private void implSetDurationAndStretchFactor()
        {
            if (_sourceSeeker == null)
            {
                _StretchFactorNum = 1;
                _StretchFactorDen = 1;
                return;
            }

            if (_streamProc == null || _outStream == null || _outStream.Format == null)
            {
                throw new ArgumentNullException();
            }

            var dM = _sourceSeeker.Duration;
            var outD = _streamProc.GetDuration(dM);

            if (!dM.IsDefined || dM.IsZero || !outD.IsDefined || outD.IsZero)
            {
                _StretchFactorNum = 1;
                _StretchFactorDen = 1;
                return;
            }

            _outDuration.Set(_outStream.Format.SamplingPeriod);
            _outDuration.SetGE(outD);

            ulong num = (ulong)dM.SamplePosition;
            ulong den = (ulong)outD.SamplePosition;

            var num2 = (ulong)dM.SamplingPeriod.Num*outD.SamplingPeriod.Den;
            var den2 = (ulong)outD.SamplingPeriod.Num*dM.SamplingPeriod.Den;

            //Reduce it for not going beyond the limits of UInt64.
            Fractional.DoEuclideanReduction(ref num, ref den);
            // Each numerator is reduced against each denominator, so factors shared across the two
            // fractions also cancel.
            Fractional.DoEuclideanReduction(ref num, ref den2);
            Fractional.DoEuclideanReduction(ref num2, ref den);
            Fractional.DoEuclideanReduction(ref num2, ref den2);

            _StretchFactorNum = num*num2;
            _StretchFactorDen = den*den2;
        }
        /// <summary>
        /// Converts to the output sampling period with SetLE, then scales the sample count by the
        /// stretch factor; an undefined time or a missing output format throws.
        /// </summary>
        private MediaTime implInTime2OutTime(MediaTime itm)
        {
            if (itm.IsDefined == false)
            {
                throw new InvalidOperationException();
            }
            if (_outStream == null || _outStream.Format == null)
            {
                throw new ArgumentNullException();
            }
            var otm = new MediaTime(0, _outStream.Format.SamplingPeriod);
            otm.SetLE(itm);
            otm.SamplePosition = Fractional.MultiplyByRatio(otm.SamplePosition, _StretchFactorNum, _StretchFactorDen);
            return otm;
        }

        /// <summary>
        /// Converts into the input sampling period with SetLE, then scales by the same Num/Den
        /// ratio.
        /// </summary>
        private MediaTime implOutTime2InTime(MediaTime otm)
        {
            if (otm.IsDefined == false)
            {
                throw new InvalidOperationException();
            }
            if (_inStream == null || _inStream.Format == null)
            {
                throw new ArgumentNullException();
            }
            var itm = new MediaTime(0, _inStream.Format.SamplingPeriod);
            itm.SetLE(otm);
            itm.SamplePosition = Fractional.MultiplyByRatio(itm.SamplePosition, _StretchFactorNum, _StretchFactorDen);
            return itm;
        }

        #endregion

        public string Name { get; private set; }

        private string _toStringVal;
        public override string ToString()
        {
            if (string.IsNullOrEmpty(_toStringVal))
            {
                var r = string.Format("{0}.{1}", GetType().Name, Name).TrimEnd(new[] {'.'});
                return (_toStringVal = r);
            }
            return _toStringVal;
        }

        #region IDisposable Members

        private bool _isDisposed = false;
        /// <summary>
        /// Disposes the processor once; the source is not disposed here.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;
            _streamProc.Dispose();
        }

        #endregion
    }
}
