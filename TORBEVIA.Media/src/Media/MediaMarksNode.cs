/*
 * Trims a seekable source to the span between its RollIn and RollOut marks, and shapes float PCM
 * audio with a gain envelope over that span. Setting Marks converts the roll points to the
 * source's sampling period and rebuilds a time-ordered list of gain areas: an optional fade up
 * from -40 dB to Gain, a steady Gain area, and an optional fade back down. GetMediaSample pulls a
 * sample and shifts it onto the node's own timeline, where zero is RollIn. It then cuts the sample
 * at the node Duration and applies the gain of each area it overlaps. SetMediaSource must run
 * before Marks is set to a non-null value or Position, Duration or GetMediaSample is used, because
 * all of them read the seeker it obtains.
 */
using System;
using System.Collections.Generic;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    class MediaMarksNode: MediaSinkBase, IMediaMarksNode
    {
        const string _mediaMarksException = "IMediaMarks can not be a null or empty";
        const string _setMarksProp = "Set IMediaMarks";
        /// <summary>
        /// Level at the quiet end of each fade: fades start from or end at this gain, not at true
        /// silence.
        /// </summary>
        const double _minGain = -40.0; // dB

        IMediaMarks _mark;
        IMediaSeek _mediaSeekSource;
        /// <summary>
        /// Gain areas in node time, kept in ascending order because GetMediaSample stops at the
        /// first area lying wholly after the sample; rebuilt on each Marks assignment and read
        /// under _syncObject.
        /// </summary>
        List<TransformData> _transformArray = new List<TransformData>();

        public MediaMarksNode(IDebugLog dbgLog, ICreatingParams prms = null) : base(dbgLog, prms, null)
        {
        }

        public IMediaMarks Marks
        {
            get 
            {
                return _mark;
            }
            // Assigning the instance already held returns early without rebuilding; the log write
            // sits between the two locked sections.
            set
            {
                using (DbgLock lkStep = new DbgLock(_syncObject))
                {
                    if (_mark == value)
                        return;
                    _mark = value;
                }
                _debugLogStream.Write(LogLevelEnum.Info, _mark != null ? _mark.GetPropertiesInfo() : "null", _setMarksProp);
                using (DbgLock lkStep = new DbgLock(_syncObject))
                {
                    // The list is emptied even when marks are being cleared, so an old envelope
                    // cannot outlive its marks.
                    _transformArray.Clear();
                    if (_mark == null)
                        return;

                    // Converting the roll points to the source's period keeps later comparisons
                    // and subtractions with source positions in one unit; the converted values are
                    // written back into the marks object.
                    var _sourceRate = _mediaSeekSource.Duration.SamplingPeriod;
                    _mark.RollIn        = ChangeRate(_mark.RollIn, _sourceRate);
                    _mark.RollOut       = ChangeRate(_mark.RollOut, _sourceRate);

                    // Duration already subtracts the converted RollIn and RollOut, so the fade
                    // areas are laid out on the trimmed span.
                    var _nodeDur = Duration;

                    // Example: node Duration 10 s, FadeIn 1 s, FadeOut 2 s gives [0,1] rising from
                    // -40 dB to Gain, [1,8] at Gain and [8,10] falling to -40 dB; a zero fade
                    // leaves out its area.
                    if (!_mark.FadeIn.IsZero)
                        _transformArray.Add(new TransformData(_minGain, new MediaTime(0, _sourceRate), _mark.Gain, _mark.FadeIn));

                    // NB !!! GetMediaSample on _mediaSeekSource must not combine samples from different areas when transform values are changed
                    _transformArray.Add(new TransformData(_mark.Gain, _mark.FadeIn, _mark.Gain, _nodeDur - _mark.FadeOut));

                    if (!_mark.FadeOut.IsZero)
                        _transformArray.Add(new TransformData(_mark.Gain, _nodeDur - _mark.FadeOut, _minGain, _nodeDur));

                    // Area boundaries come from times in different periods, so each area is
                    // brought to the source sampling period before GetMediaSample compares against
                    // it.
                    foreach (TransformData row in _transformArray)
                        row.ChangeRate(_sourceRate);

                    // Moving the source forward here means the next pull starts at RollIn rather
                    // than before it.
                    if (_mediaSeekSource.Position < _mark.RollIn)
                        _mediaSeekSource.Position = _mark.RollIn;           // set position start from RollIn point
                }

            }
        }


        /// <summary>
        /// Converts via ChangeSampleDuration, except when the time is zero, has no defined period,
        /// or already uses the requested rate.
        /// </summary>
        public MediaTime ChangeRate(MediaTime source, Fractional rate)
        {
            MediaTime ret = source;
            if (source.SamplePosition == 0 || !source.SamplingPeriod.IsDefined || source.SamplingPeriod.IsEqualTo(rate))
                return ret;
            ret.ChangeSampleDuration(rate);
            return ret;
        }

        /// <summary>
        /// Throws if no source was set. Without marks, the source sample is returned untouched.
        /// With marks, the source is first pushed to RollIn under the lock, and the marks reference
        /// is captured for the rest of the call.
        /// </summary>
        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            if (_mediaSeekSource == null)
                throw new Exception("IMediaSource can not be a null. Please set media source");

            bool _markIsSet;
            IMediaMarks _curMark;
            using (DbgLock lkStep = new DbgLock(_syncObject))
            {
                _curMark = _mark;
                _markIsSet = _curMark != null;
                if (_markIsSet)
                {
                    if (_mediaSeekSource.Position < _mark.RollIn)
                        _mediaSeekSource.Position = _mark.RollIn;           // set position start from RollIn point
                }
            }

            // get input sample and process it

            var _sample = _mediaSource.GetMediaSample(context);
            if (!_sample.IsValid())
                return _sample;

            if (!_markIsSet)    // if true _sample was got from source. if false _sample passed through
                // or you can set Marks to any same MediaMarkNode.Marks to achive the same behavior
                return _sample;

            // Moves the stamp onto node time: with RollIn 2 s, a source stamp of 5 s becomes 3 s.
            _sample.TimeStamp -= _curMark.RollIn;
            // A sample starting at or past the node end has reached the RollOut area, so it is
            // released and the invalid sentinel is returned as end of data.
            if (_sample.TimeStamp >= Duration)
            {
                _sample.Dispose();
                return MediaSample.InvalidValue;
            }
            var _format = _sample.Stream.Format as IAudioFormat;
            if (_format == null)
                return _sample;                     // send not audio sample without any processing
            // Only float little-endian PCM can be scaled, so other audio encodings are rejected;
            // EditMediaSample then replaces _sample with an editable copy and releases the
            // original, and the gain is written into that copy.
            if (_format.Encoding != "pcm.float.le")
                throw new NotSupportedException();

            // transform samples on duration area
            _sample = _sample.EditMediaSample();

            // Cuts the last sample at the node end: with Duration 10 s and a 50 ms sample at 9.98
            // s, Duration becomes 20 ms and DataSize becomes that many frames times BlockAlign
            // bytes.
            if (_sample.TimeStamp + _sample.Duration >= Duration)
            {
                _sample.Duration = Duration - _sample.TimeStamp;
                _sample.Buffer.DataSize = (int)(_sample.Duration.SamplePosition * AudioFormatHelper.BlockAlign(_format));
            }
            var _sampleStart = _sample.TimeStamp;                           // sample first time of node time line
            var _sampleEnd = _sample.TimeStamp + _sample.Duration;          // sample second time of node time line

            // Sample span in node time, built as a TransformData so CompareTo can order it against
            // each area.
            var _sampleStartEnd = new TransformData(_sampleStart, _sampleEnd);

            using (DbgLock lkStep = new DbgLock(_syncObject))
            {
                var ptr = _sample.Buffer.Data;        // address by which allocated sample data
                // A sample straddling an area boundary is handed to each area it touches, and
                // ApplyGain uses the sample's start and end to work on the overlapping part.
                foreach (TransformData trArea in _transformArray)
                {
                    // -1 means the sample ends before this area, and since areas are sorted no
                    // later one can overlap; 1 means it starts after it, so the next area is
                    // tried.
                    int compareRes = _sampleStartEnd.CompareTo(trArea);

                    if (compareRes == -1)       // _sampleStartEnd before trArea 
                        break;
                    else if(compareRes == 1)    // _sampleStartEnd after trArea
                        continue;
                    // _sampleStartEnd overlap the time area (or it`s just floating-point error was happaned) 
                    if(_sampleStart == trArea.StartTime && _sampleEnd == trArea.EndTime)
                    {   // a case if fractional arithmetic error (see the test in the same MediaMarkNodeTest.cs module)
                        // An exact match means this one area covers the whole buffer, so the gain
                        // goes to every frame and the loop ends.
                        trArea.FullApplyGain(_format, ptr);
                        break;
                    }
                    // define a part of the sample, whitch overlap the time area
                    trArea.ApplyGain(_format, ptr, _sampleStart, _sampleEnd);

                }
            }

            return _sample;
        }

        /// <summary>
        /// Node position is the source position minus RollIn; the getter throws when no source is
        /// set.
        /// </summary>
        public override MediaTime  Position
        {
            get
            {
                if (_mediaSeekSource == null)
                    throw new Exception(_mediaMarksException);
                MediaTime _curPos;
                using (DbgLock lkStep = new DbgLock(_syncObject))
                {
                    _curPos = _mark != null ? _mediaSeekSource.Position - _mark.RollIn : _mediaSeekSource.Position;
                }
                return _curPos;
            }
            set
            {
                if (_mediaSeekSource == null)
                    throw new Exception(_mediaMarksException);
                // Maps back onto the source: node position 1 s with RollIn 2 s seeks to 3 s,
                // converted to the source period and clamped to the source Duration; the source is
                // only moved when the target differs from its position.
                var _newPos = _mark != null ? value + _mark.RollIn : value;
                if (_newPos.SamplingPeriod != _mediaSeekSource.Duration.SamplingPeriod)
                    _newPos.ChangeSampleDuration(_mediaSeekSource.Duration.SamplingPeriod);

                if (_newPos > _mediaSeekSource.Duration)
                    _newPos = _mediaSeekSource.Duration;            // it`s sheme of playing. limite available area not more that RollOut point
                using (DbgLock lkStep = new DbgLock(_syncObject))
                {
                    if (_newPos != _mediaSeekSource.Position)
                        _mediaSeekSource.Position = _newPos;
                }
            }
        }

        /// <summary>
        /// Trimmed length, e.g. a 60 s source with RollIn 2 s and RollOut 3 s gives 55 s; without
        /// marks it is the whole source length.
        /// </summary>
        public override MediaTime Duration
        {
            get
            {
                if (_mediaSeekSource == null)
                    throw new Exception(_mediaMarksException);
                using (DbgLock lkStep = new DbgLock(_syncObject))
                {
                    if (_mark == null)
                        return _mediaSeekSource.Duration;
                    return _mediaSeekSource.Duration - _mark.RollIn - _mark.RollOut;
                }
            }
        }

        /// <summary>
        /// Samples are pulled through _mediaSource, while Position, Duration and RollIn handling
        /// use the seeker obtained here; a source returning no seeker is rejected with
        /// ArgumentException.
        /// </summary>
        public override void SetMediaSource(IMediaSource source)
        {
            base.SetMediaSource(source);
            _mediaSeekSource = source.GetSeeker();
            if (_mediaSeekSource == null)
                throw new ArgumentException("Source must support interface IMediaSeek");
        }
    }
}
