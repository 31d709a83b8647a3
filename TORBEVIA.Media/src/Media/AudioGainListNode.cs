/*
 * Applies a piecewise-linear gain envelope to float PCM audio pulled from the upstream source.
 * Assigning MediaGain rebuilds _transList: the gain points, positioned in the gain's own sampling
 * period, are walked pairwise and turned into TransformData segments in source time, clipped to
 * the range from 0 to the source Duration. GetMediaSample copies each sample and applies every
 * segment that overlaps it. Both the rebuild and the apply run under _syncObject, so a sample
 * never meets a half-built list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;

using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.Media
{
    class AudioGainListNode : MediaSinkBase, IAudioGainListNode
    {
        #region IntersectState enum
        /// <summary>
        /// Where a gain point lies relative to the source: before position 0, between 0 and the end
        /// inclusive, or after the end.
        /// </summary>
        enum IntersectState
        {
            Before,
            Between,
            After
        }
        #endregion
        
        private const string _setMediaGainProp = "Set IMediaGain";
        private const string _calculateTransDataProp = "CalculateTransData";

        IMediaGain _mediaGain;
        List<TransformData> _transList = new List<TransformData>();
        
        public AudioGainListNode(IDebugLog dbgLog, ICreatingParams prms = null)
            : base(dbgLog, prms)
        { }

        public IMediaGain MediaGain
        {
            get { return _mediaGain; }
            set
            {
                // Assigning the same gain again returns without logging or rebuilding.
                using (DbgLock dbg = new DbgLock(_syncObject))
                {
                    if (_mediaGain == value) return;
                    _mediaGain = value;
                }
                // Logged outside the lock. A null gain is logged as "null" and then leaves
                // _transList empty, since CalculateTransData stops on it.
                _debugLogStream.Write(LogLevelEnum.Info, _mediaGain != null ? _mediaGain.GetPropertiesInfo() : "null", _setMediaGainProp);

                using (DbgLock dbg = new DbgLock(_syncObject))
                {
                    // Transform data is rebuilt from the newly assigned gain.
                    _transList.Clear();

                    CalculateTransData();
                }
            }
        }

        private void CalculateTransData()
        {
            // Without a source or gain the list stays empty and only an error is logged.
            if(_mediaSource == null)
            {
                _debugLogStream.Write(LogLevelEnum.Error, "IMediaSource can not be a null. Please set media source", _calculateTransDataProp);
                return;
            }
            if(_mediaGain == null) 
            {
                _debugLogStream.Write(LogLevelEnum.Error, "IMediaGain was not installed", _calculateTransDataProp);
                return;
            }

            List<IMediaGainElem> ml = _mediaGain.MediaGainElems;
            int count;

            if ((count = ml.Count) == 0)
            {
                return;
            }

            // Duration comes from the source's seeker, so segment times use the source sampling
            // period, starting at sample 0.
            Fractional beg_fr = Duration.SamplingPeriod;
            MediaTime beg_time = new MediaTime(0, beg_fr);

            MediaTime end_time = Duration;
            MediaTime gain_end_time = end_time;

            //convert the end time into the gain period
            gain_end_time.ChangeSampleDuration(_mediaGain.SamplingPeriod);
            // end_pos is the source end expressed in gain sample units, so it can be compared
            // directly with gain point positions.
            long end_pos = gain_end_time.SamplePosition;
            int n = 0;

            IMediaGainElem nextNode = ml[n];
            
            // A single point gives a constant gain over the whole duration, wherever that point
            // lies.
            if (count == 1)
            {
                //treatment - Between
                _transList.Add(new TransformData(nextNode.Gain, beg_time, nextNode.Gain, end_time));
                return;
            }

            IMediaGainElem prevNode = nextNode;

            // The first point's state decides whether its gain is held from time 0 up to that
            // point.
            IntersectState prevState = GetState(nextNode.Pos, end_pos);

            MediaTime timeNextNode = MapToSourceRate(nextNode.Pos, beg_fr);
            if (prevState == IntersectState.Between)
            {
                _transList.Add(new TransformData(nextNode.Gain, beg_time, nextNode.Gain, timeNextNode));
            }

            // Each pass handles the span between the previous and the next point. It relies on the
            // points being in ascending position order, so the states move from Before through
            // Between to After.
            while (n < (count - 1))
            {
                nextNode = ml[++n];

                IntersectState nState = GetState(nextNode.Pos, end_pos);
                MediaTime timeNextNext = MapToSourceRate(nextNode.Pos, beg_fr);

                switch (prevState)
                {
                    case IntersectState.Before:
                        if (nState == IntersectState.Between)
                        {
                            //(y = k * x + b)

                            double k = (double)(nextNode.Gain - prevNode.Gain) / (double)(nextNode.Pos - prevNode.Pos);
                            // b is the line's value at position 0. For points (-10, 0.0) and (10,
                            // 1.0), k = 0.05 and b = 0.5, so the segment starts at time 0 with
                            // gain 0.5.
                            double b = prevNode.Gain - k * prevNode.Pos;

                            //treatment - Before - Between
                            _transList.Add(new TransformData(b, beg_time, nextNode.Gain, timeNextNext));
                        }
                        else if (nState == IntersectState.After)
                        {
                            // Both points lie outside the source, so one segment spans the whole
                            // duration and no later point can matter.
                            double k = (double)(nextNode.Gain - prevNode.Gain) / (double)(nextNode.Pos - prevNode.Pos);
                            double b = prevNode.Gain - k * prevNode.Pos;

                            //treatment - Before - After
                            _transList.Add(new TransformData(b, beg_time, b + k * end_pos, end_time));
                            return;
                        }
                        // A Before point followed by another Before point adds nothing.
                        break;

                    case IntersectState.Between:
                        if (nState == IntersectState.After)
                        {
                            // The slope here is per source sample. A point of gain 1 at source
                            // sample 100 and gain 0 at 300 gives k = -0.005; with the end at 200
                            // the segment ends at 1 + 100 × -0.005 = 0.5.
                            double k = (double)(nextNode.Gain - prevNode.Gain) / (double)(timeNextNext - timeNextNode).SamplePosition;

                            // k already scaled to media rate
                            double new_end_val = prevNode.Gain + (end_time - timeNextNode).SamplePosition * k;

                            // treatment - Between - After
                            _transList.Add(new TransformData(prevNode.Gain, timeNextNode, new_end_val, end_time));
                            return;
                        }
                        else
                        {
                            // treatment - Between - Between 
                            _transList.Add(new TransformData(prevNode.Gain, timeNextNode, nextNode.Gain, timeNextNext));
                        }
                        break;

                    // Reached only when the first point already lies after the end, since every
                    // transition into After returns; no segment is added.
                    case IntersectState.After:
                        // impossible
                        _debugLogStream.Write(LogLevelEnum.Error, String.Format("selState = {0};", prevState), _calculateTransDataProp);
                        return;
                }

                prevNode = nextNode;
                prevState = nState;
                timeNextNode = timeNextNext;
            }

            // The last point inside the source holds its gain to the end.
            if (prevState == IntersectState.Between)
            {
                //treatment - Between
                _transList.Add(new TransformData(prevNode.Gain, timeNextNode, prevNode.Gain, end_time));
            }
        }

        private IntersectState GetState(int pos, long end)
        {
            IntersectState nState;
            if (pos < 0)
                nState = IntersectState.Before;
            else if (pos > end)
                nState = IntersectState.After;
            else
                nState = IntersectState.Between;
            return nState;
        }

        private MediaTime MapToSourceRate(int pos, Fractional srcRate)
        {
            // Positions are built in the gain's sampling period and then converted to the source
            // period.
            MediaTime time = new MediaTime((long)pos, _mediaGain.SamplingPeriod);
            time.ChangeSampleDuration(srcRate);
            return time;
        }
        
        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            // Unlike the rebuild, a missing source here throws.
            if (_mediaSource == null) throw new Exception("IMediaSource can not be a null. Please set media source");
            MediaSample sample = _mediaSource.GetMediaSample(context); 
            
            //disable gain appliying if _mediaGain data not set            
            if (!sample.IsValid() || _mediaGain == null || !_mediaGain.MediaGainElems.Any())
            {
                return sample;
            }

            IAudioFormat afmt;
            if ((afmt = sample.Stream.Format as IAudioFormat) == null)
            {
                return sample;
            }
            
            // Only little-endian float PCM is scaled; any other audio encoding throws.
            if (afmt.Encoding != "pcm.float.le")
            {
                throw new NotSupportedException();
            }

            //Origin sample not modified
            sample = sample.EditMediaSample();

            using (DbgLock dbgLock = new DbgLock(_syncObject))
            {
                IntPtr data = sample.Buffer.Data;
                MediaTime begin = sample.TimeStamp, end = begin + sample.Duration;
                TransformData sampleData = new TransformData(begin, end);

                // The loop skips rules with compare result 1 and stops at the first -1. This
                // depends on _transList being in time order, as the rebuild appends it.
                foreach (var transData in _transList)
                {
                    // Check if sample not inersect with transfrom rule or is final element
                    int compare = sampleData.CompareTo(transData);
                    if (compare == 1)
                        continue;
                    if (compare == -1)
                        break;

                    // The rule is cut to the sample's time span; a null result means there is
                    // nothing to apply.
                    TransformData transformRule = transData.GetTrimmedSet(begin, end);

                    if (transformRule != null)
                    {
                        // Offset of the rule start from the sample start
                        long samples = transformRule.From.SamplePosition - begin.SamplePosition;
                        // For example, a rule trimmed to start at 1500 in a sample starting at
                        // 1000 is applied from offset 500.
                        transformRule.ApplyGain(afmt, data, samples);
                    }
                }
            }
            
            return sample;
        }
    }
}
