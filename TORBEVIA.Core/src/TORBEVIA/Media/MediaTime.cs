/*
 * Represents a media time as a signed sample count plus a fractional sample period. The time in
 * seconds is count × Num ÷ Den, and the struct converts it to and from seconds, milliseconds,
 * TimeSpan ticks and timecode. Period-specific mapping is delegated to Fractional. The timecode
 * path runs through CalculateTimecodePartsFromPos and CalculatePosFromTimecodeParts, which split a
 * count into hours, minutes, seconds and frames per rate type. FormatTimecodeString and
 * FormatSomeDigits build text, while ReadTimecodePartsFromString, GetSomeDigitsFromString and
 * Parse read it back. Arithmetic first converts the right operand into the left operand's period,
 * and comparison is exact only when the periods match.
 */
using System;
using System.Text;
using System.Globalization;
using System.Runtime.Serialization;
using TORBEVIA.Diagnostics;
using Diag_Debug = TORBEVIA.Diagnostics.Debug;


namespace TORBEVIA.Media
{
    /// <summary>
    /// Only the two DataMember fields are serialized, so a round-tripped value keeps both the count
    /// and its period.
    /// </summary>
    [DataContract(Namespace = "http://solrovan.ru")]
    public struct MediaTime : System.IComparable<MediaTime>, System.IEquatable<MediaTime>
    {
        /// <summary>
        /// The count of sample periods from time zero; it may be negative, but the timecode
        /// routines reject or sign-strip negative values.
        /// </summary>
        [DataMember]
        private long _SamplePosition;
        /// <summary>
        /// Duration of one sample as a fraction; every conversion reads this, so changing it
        /// without remapping the count changes the time the value denotes.
        /// </summary>
        [DataMember]
        private Fractional _SamplingPeriod;

        #region Constructors
        public MediaTime(long val, Fractional smpldur)
        {
            _SamplePosition  = val;
            _SamplingPeriod  = smpldur;
        } // MediaTime

        public MediaTime(long val, uint num, uint den)
        {
            _SamplePosition  = val;
            _SamplingPeriod  = new Fractional(num, den);
        } // MediaTime

        /// <summary>
        /// Built fresh on each access as position 0 with a 0/0 period; Parse returns it for null,
        /// empty or "invalid" input.
        /// </summary>
        public static MediaTime InvalidValue
        {
            get
            {
                return new MediaTime(0, 0, 0);
            }
        } // InvalidValue

        /// <summary>
        /// The object initializer sets Seconds after the constructor has stored smpldur, so the
        /// seconds are mapped into that period rather than into a default one.
        /// </summary>
        public static MediaTime CreateFromSeconds(double seconds, Fractional smpldur)
        {
            return new MediaTime(0, smpldur) {Seconds = seconds};
        }

        /// <summary>
        /// Shorthand for CreateFromSeconds with the One100nsUnitDur period; Parse builds all its
        /// results through this.
        /// </summary>
        public static MediaTime CreateFromSecondsInTicks(double seconds)
        {
            return CreateFromSeconds(seconds, Fractional.One100nsUnitDur);
        }

        #endregion

        #region Setters and sample duration conversions
        /// <summary>
        /// Installs a new period and resets the count to zero, so the previous time is discarded
        /// rather than converted.
        /// </summary>
        public void Set(Fractional srate)
        {
            _SamplingPeriod         = srate;
            _SamplePosition         = 0;
        }

        /// <summary>
        /// Same as Set, then reduces the stored period in place, so later Num and Den reads see the
        /// reduced fraction.
        /// </summary>
        public void SetReduce(Fractional srate)
        {
            Set(srate);
            _SamplingPeriod.Reduce();
        }

        public void Set(long cnt, Fractional srate)
        {
            _SamplingPeriod         = srate;
            _SamplePosition         = cnt;
        }

        /// <summary>
        /// Stores count and period unchanged, then reduces only the period; the count is not
        /// rescaled because a reduced fraction has the same value.
        /// </summary>
        public void SetReduce(long cnt, Fractional srate)
        {
            Set(cnt, srate);
            _SamplingPeriod.Reduce();
        }

        /// <summary>
        /// Clears the period through Fractional.SetInvalid and zeroes the count; IsDefined then
        /// depends on what that call leaves in the period.
        /// </summary>
        public void SetInvalid()
        {
            _SamplingPeriod.SetInvalid();
            _SamplePosition         = 0;
        }

        /// <summary>
        /// Converts org's time into this value's current period, which stays as is. LE, GE and
        /// Nearest select the round type the mapper applies. Because the position is an out
        /// argument, it is overwritten even when false is returned.
        /// </summary>
        public bool SetLE(MediaTime org)
        {
            return org._SamplingPeriod.MapPositionToOtherRate(org._SamplePosition, _SamplingPeriod, out _SamplePosition, Fractional.RoundType.LE);
        }

        /// <summary>
        /// Same mapping as SetLE, using the GE round type.
        /// </summary>
        public bool SetGE(MediaTime org)
        {
            return org._SamplingPeriod.MapPositionToOtherRate(org._SamplePosition, _SamplingPeriod, out _SamplePosition, Fractional.RoundType.GE);
        }

        /// <summary>
        /// Same mapping as SetLE, using the Nearest round type.
        /// </summary>
        public bool SetNearest(MediaTime org)
        {
            return org._SamplingPeriod.MapPositionToOtherRate(org._SamplePosition, _SamplingPeriod, out _SamplePosition, Fractional.RoundType.Nearest);
        }

        /// <summary>
        /// Keeps the count and swaps the period, so the time value changes; for example, count 50
        /// goes from 2 s at 1/25 to 1 s at 1/50.
        /// </summary>
        public void ReplaceSampleDuration(Fractional new_rate)
        {
            _SamplingPeriod         = new_rate;
        }

        /// <summary>
        /// Keeps the time and converts the count into new_rate, rounding with round_type (LE by
        /// default).
        /// </summary>
        public bool ChangeSampleDuration(Fractional new_rate, Fractional.RoundType round_type = Fractional.RoundType.LE)
        {
            // The out argument has already replaced the count when the mapper reports failure;
            // only the period swap is skipped, so a false result can leave the count in the new
            // rate's units with the old period.
            if(!_SamplingPeriod.MapPositionToOtherRate(_SamplePosition, new_rate, out _SamplePosition, round_type))
                return false;
            _SamplingPeriod         = new_rate;
            return true;
        }
        #endregion

        #region MediaTime properties
        public bool IsDefined
        {
            get
            {
                return _SamplingPeriod.IsDefined;
            }
        }

        /// <summary>
        /// An undefined value is never zero, so Add and Sub skip their shortcut only for defined
        /// zero operands.
        /// </summary>
        public bool IsZero
        {
            get
            {
                return _SamplingPeriod.IsDefined && _SamplePosition == 0;
            }
        }

        public long SamplePosition
        {
            get
            {
                return _SamplePosition;
            }
            set
            {
                _SamplePosition = value;
            }
        } // SamplePosition

        public Fractional SamplingPeriod
        {
            get
            {
                return _SamplingPeriod;
            }
            set
            {
                _SamplingPeriod = value;
            }
        } // SamplingPeriod

        /// <summary>
        /// Both directions go through the period's mapping, so the setter replaces the count and
        /// keeps the period.
        /// </summary>
        public double Seconds
        {
            get
            {
                return _SamplingPeriod.MapPositionToSeconds(_SamplePosition);
            }
            set
            {
                _SamplePosition = _SamplingPeriod.MapSecondsToPosition(value);
            }
        } // Seconds

        /// <summary>
        /// A failed mapping yields 0, which callers cannot tell apart from a real zero time.
        /// </summary>
        public long Milliseconds
        {
            get
            {
                long        res = 0;
                if(!_SamplingPeriod.MapPositionToMilliseconds(_SamplePosition, out res))
                    return 0;
                return res;
            }
            set
            {
                // The mapper's success flag is discarded, so the count is whatever the out
                // argument receives.
                _SamplingPeriod.MapMillisecondsToPosition(value, out _SamplePosition);
            }
        } // Milliseconds

        /// <summary>
        /// Like Milliseconds, a failed mapping reads as 0 and the setter ignores failure; Time is
        /// built on these ticks.
        /// </summary>
        public long Ticks
        {
            get
            {
                long        res = 0;
                if(!_SamplingPeriod.MapPositionToTicks(_SamplePosition, out res))
                    return 0;
                return res;
            }
            set
            {
                _SamplingPeriod.MapTicksToPosition(value, out _SamplePosition);
            }
        } // Ticks

        /// <summary>
        /// Round-trips through Ticks, so precision is limited to what the period can represent; for
        /// example, a 1/25 period holds whole 40 ms steps.
        /// </summary>
        public System.TimeSpan Time
        {
            get
            {
                return new System.TimeSpan(Ticks);
            }
            set
            {
                Ticks       = value.Ticks;
            }
        } // Time
        #endregion

        #region Internal formatting and parsing routines
        /// <summary>
        /// Splits an unsigned count into hours, minutes, seconds and frames for a given period. The
        /// rate type is taken from the unreduced period, while arithmetic uses the reduced copy or
        /// a rounded frame duration. Integer and rational rates divide the count by the period. The
        /// 30-frame drop-frame type uses fixed ten-minute blocks. Any other type throws
        /// FormatException.
        /// </summary>
        private static TimeCodeParts CalculateTimecodePartsFromPos(ulong nnn, Fractional sample_dura, bool no_hours, bool rounded_rate)
        {
            TimeCodeParts   tc          = new TimeCodeParts();
            tc.hors = tc.mins = tc.secs = tc.frms = 0;
            tc.drop = false;
            if(!sample_dura.IsDefined)
                throw new ArithmeticException("MediaTime format conversion error: wrong sample duration");
            Fractional      smpl_dur    = sample_dura;
            smpl_dur.Reduce();
            // rate_type is read from sample_dura as passed, not from the reduced copy, so
            // classification depends on the caller's fraction.
            RateType                rate_type   = sample_dura.RateType;
            if(rate_type != RateType.AudioInteger && rate_type != RateType.VideoInteger)
            {
                // With rounded_rate set, a non-integer period is replaced by its
                // RoundedFrameDuration and handled on the integer path with plain frame counting.
                if(rounded_rate)
                {
                    smpl_dur    = sample_dura.RoundedFrameDuration;
                    rate_type   = RateType.VideoInteger;
                } // if
            } // if
            if(rate_type == RateType.AudioInteger || rate_type == RateType.VideoInteger || rate_type == RateType.VideoRational)
            {
                if(smpl_dur.Num == 1)       // trivial case: frame rate duration is less than clock rate
                {
                    // Example: period 1/25 and count 90037 give frms 12 and 3601 whole seconds,
                    // which then split into 1 hour, 0 minutes and 1 second.
                    tc.frms     = (uint)(nnn % smpl_dur.Den);
                    nnn         /= smpl_dur.Den;
                } // if
                else                        // correccted temporal rate, e.g. NTSC or PAL drop-frame
                {
                    // For a period num/den, whole seconds are (count / den) × num plus the seconds
                    // contributed by the remainder, which avoids forming count × num directly. The
                    // result is also marked as drop.
                    uint num    = smpl_dur.Num;
                    uint den    = smpl_dur.Den;
                    uint remi   = (uint)(nnn % den);
                    nnn         /= den;
                    nnn         *= num;
                    nnn         += (remi * num) / den;
                    tc.frms     = (den >= num) ? ((remi * num % den) / num) : 0;
                    tc.drop     = true;
                } // else
                // Once nnn holds whole seconds, they are split base 60; with no_hours, all
                // remaining minutes stay in mins, so 3601 s becomes 60 min 1 s.
                tc.secs     = (uint)(nnn % 60);
                nnn         /= 60;
                if(!no_hours)
                {
                    tc.mins     = (uint)(nnn % 60);
                    nnn         /= 60;
                    tc.hors     = (uint)nnn;
                }
                else
                    tc.mins     = (uint)nnn;
                if(nnn < 0 || nnn > uint.MaxValue)
                    throw new OverflowException("MediaTime format conversion error: overflow in hours or minutes");
            } // if
            else if(rate_type == RateType.VideoRat2997)
            {
                tc.drop     = true;
                // Each ten-minute block holds 17982 positions, which is 1800 for the first minute
                // (60 s × 30 frames) plus 9 × 1798 for the other minutes. The remainder within the
                // block is parked in mins while it is decoded.
                tc.mins     = (uint)(nnn % 17982);
                nnn         /= 17982;
                // The first minute of the block counts every frame, so remainder 45 gives 1 s and
                // frame 15.
                if(tc.mins < 1800)
                {
                    tc.secs     = (ushort)(tc.mins / 30);
                    tc.frms     = tc.mins % 30;
                    tc.mins     = 0;
                } // if
                else
                {
                    // Later minutes hold 1798 positions, and their second 0 starts at frame 2.
                    // Example: block remainder 1800 gives minute 1 with in-minute offset 0, which
                    // becomes frame 2 at second 0, i.e. 00:01:00;02.
                    tc.mins     -= 1800;
                    tc.secs     = (ushort)(tc.mins % 1798);
                    tc.mins     /= 1798;
                    ++tc.mins;
                    if(tc.secs < 28)
                    {
                        tc.frms     = 2 + tc.secs;
                        tc.secs     = 0;
                    } // if
                    else
                    {
                        // After the 28 positions of second 0 (frames 2 to 29), each further second
                        // holds 30 frames; offset 58 gives second 2, frame 0.
                        tc.secs -= 28;
                        tc.frms     = tc.secs % 30;
                        tc.secs     /= 30;
                        ++tc.secs;
                    } // else
                } // else
                // nnn now counts whole ten-minute blocks, so six blocks make an hour; count 17982
                // yields 00:10:00;00.
                if(!no_hours)
                {
                    tc.mins     += (uint)(10 * (nnn % 6));
                    nnn         /= 6;
                    tc.hors     = (uint)nnn;
                } // if
                else
                {
                    // Without hours, the block count is folded back into minutes, so 7 blocks plus
                    // 3 minutes read as 73 minutes.
                    nnn         *= 10;
                    nnn         += tc.mins;
                    tc.mins     = (uint)nnn;
                } // else
                if(nnn < 0 || nnn > uint.MaxValue)
                    throw new OverflowException("MediaTime format conversion error: overflow in hours or minutes");
            } // else if
            else
                throw new FormatException("MediaTime format conversion error: invalid sample rate type");
            return tc;
        } // CalculateTimecodePartsFromPos

        /// <summary>
        /// The inverse of CalculateTimecodePartsFromPos. It rebuilds a count from timecode parts
        /// using the same rate-type choice and rounded-rate substitution. It throws on parts out of
        /// range, and on drop-frame frame numbers 0 and 1 at second 0 of minutes not divisible by
        /// ten.
        /// </summary>
        private static ulong CalculatePosFromTimecodeParts(TimeCodeParts tc, Fractional sample_dura, bool rounded_rate)
        {
            ulong       nnn     = 0;
            if(!sample_dura.IsDefined)
                throw new ArithmeticException("MediaTime format conversion error: wrong sample duration");
            // This rejects minutes or seconds of 60 or more, and frame numbers whose frms*num is
            // at least den. The check uses the unreduced period, so it runs before any
            // rounded-rate substitution.
            if(tc.mins >= 60 || tc.secs >= 60 || (ulong)tc.frms * sample_dura.Num >= sample_dura.Den)
                throw new ArithmeticException("MediaTime format conversion error: invalid argument");
            Fractional      smpl_dur    = sample_dura;
            smpl_dur.Reduce();
            RateType                rate_type   = sample_dura.RateType;
            if(rate_type != RateType.AudioInteger && rate_type != RateType.VideoInteger)
            {
                if(rounded_rate)
                {
                    smpl_dur    = sample_dura.RoundedFrameDuration;
                    rate_type   = RateType.VideoInteger;
                } // if
            } // if
            if(rate_type == RateType.AudioInteger || rate_type == RateType.VideoInteger || rate_type == RateType.VideoRational)
            {
                // Example: 01:00:01 frame 12 at 1/25 gives (3600 + 1) × 25 + 12 = 90037, matching
                // the forward split.
                if(smpl_dur.Num == 1)       // trivial case: frame rate duration is less than clock rate
                    nnn = ((tc.hors * 60 + tc.mins) * 60 + tc.secs) * smpl_dur.Den + tc.frms;
                else                        // correccted temporal rate, e.g. NTSC or PAL drop-frame
                {
                    ulong arr   = (tc.hors * 60 + tc.mins) * 60 + tc.secs;
                    // The first frame of whole second arr is ceil(arr × Den / Num); the + Num − 1
                    // term makes the integer division round up. IsTimecodePartsOk uses the same
                    // formula.
                    nnn         = (arr * sample_dura.Den + sample_dura.Num - 1) / sample_dura.Num;
                    nnn += tc.frms;
                } // else
            } // if
            else if(rate_type == RateType.VideoRat2997)
            {
                if(tc.frms >= 30)
                    throw new ArithmeticException("MediaTime format conversion error: frame counter bigger than rate denominator");
                // Hours are folded into minutes before taking whole ten-minute blocks, so 01:23
                // gives 8 blocks, with m_mod_10 taken from mins alone.
                ulong m_x_10    = (tc.hors * 60 + tc.mins) / 10;
                uint m_mod_10   = tc.mins % 10;
                if(m_mod_10 == 0)
                    nnn             = m_x_10 * 17982 + tc.secs * 30 + tc.frms;
                else if(tc.secs == 0)
                {
                    if(tc.frms < 2)
                        throw new ArithmeticException("MediaTime format conversion error: frame counter bigger than rate denominator");
                    // Example: 00:01:00;02 gives 0 blocks, + 1800, + 0 × 1798, + 2 − 2 = 1800, the
                    // same count the forward split decodes.
                    nnn             = m_x_10 * 17982 + 1800 + ((m_mod_10 - 1) * 1798) + tc.frms - 2;
                } // if
                else
                    nnn             = m_x_10 * 17982 + 1800 + ((m_mod_10 - 1) * 1798) + 28 + (tc.secs - 1) * 30 + tc.frms;
            } // else if
            else
                throw new FormatException("MediaTime format conversion error: invalid sample rate type");
            return nnn;
        } // CalculatePosFromTimecodeParts

        /// <summary>
        /// Appends nnnval in decimal with at least min_ndigs digits, zero-padded. It recurses on
        /// the higher digits first, so they are written before the current one. Example: 7 with 2
        /// digits gives "07", and 123 with 2 digits gives "123". A value of 0 with 0 digits appends
        /// nothing.
        /// </summary>
        private static StringBuilder FormatSomeDigits(ulong nnnval, uint min_ndigs, StringBuilder s)
        {
            if(min_ndigs > 0 || nnnval > 0)       // early exit
            {
                // The digit count is capped so that the padding recursion stays shallow; values
                // beyond the cap are still printed in full.
                if(min_ndigs > 32)
                {
                    Diag_Debug.Assert(false, "too many digits requested");
                    min_ndigs   = 32;
                } // if
                if(nnnval > 9 || min_ndigs > 1)
                    s           = FormatSomeDigits(nnnval / 10, min_ndigs > 0 ? min_ndigs - 1 : 0, s);
                s.Append((char)('0' + (int)(nnnval % 10)));
            } // if
            return s;
        } // FormatSomeDigits

        /// <summary>
        /// Reads decimal digits from begcharpos into result and stops at the first non-digit, which
        /// it returns as delim. The returned length includes that delimiter, so callers can add it
        /// to move past it. At the end of the string, delim stays '\0' and the length counts only
        /// digits.
        /// </summary>
        private static int GetSomeDigitsFromString(string b, int begcharpos, out char delim, out uint result)
        {
            result          = 0;
            delim           = '\0';
            int k           = begcharpos;
            while(k < b.Length)
            {
                char c  = b[k];
                ++k;
                if(c < '0' || c > '9')
                {
                    delim       = c;
                    break;
                } // if
                // The size check runs before multiplying by ten, so the accumulated value is
                // tested while it is still small enough to compare.
                if(result > 0x19999999)
                    throw new OverflowException("MediaTime format conversion error: overflow during string scanning");
                result      *= 10;
                result      += (uint)(c - '0');
            } // while
            return k - begcharpos;
        } // GetSomeDigitsFromString
#endregion

#region Public formatting and timestring parsing routines
        /// <summary>
        /// Checks parts against this value's period without converting. Minutes and seconds must be
        /// under 60, and the allowed frame count depends on the rate type. An unknown type asserts
        /// and returns false.
        /// </summary>
        public bool IsTimecodePartsOk(TimeCodeParts tc, bool rounded_rate = false)
        {
            if(tc.mins > 59 || tc.secs > 59)
                return false;
            RateType                rate_type      = _SamplingPeriod.RateType;
            if(rate_type == RateType.AudioInteger || rate_type == RateType.VideoInteger)
                return tc.frms < _SamplingPeriod.Den;
            else if(rounded_rate)
            {
                Fractional      frm_dur = _SamplingPeriod.RoundedFrameDuration;
                return tc.frms < frm_dur.Den;
            } // if
            else if(rate_type == RateType.VideoRational)
            {
                // Frames in whole second s are ceil((s+1)·Den/Num) − ceil(s·Den/Num); with Num 2
                // and Den 5, second 0 holds 3 frames and second 1 holds 2.
                long    full_frames     = (tc.hors * 60 + tc.mins) * 60 + tc.secs;
                long     frames_from    = (full_frames * _SamplingPeriod.Den + _SamplingPeriod.Num - 1) / _SamplingPeriod.Num;
                long     frames_till    = ((full_frames + 1) * _SamplingPeriod.Den + _SamplingPeriod.Num - 1) / _SamplingPeriod.Num;
                return tc.frms < frames_till - frames_from;
            } // else if
            else if(rate_type == RateType.VideoRat2997)
                return tc.frms < 30 && ((tc.mins % 10) == 0 || tc.secs != 0 || tc.frms >= 2);
            Diag_Debug.Assert(false, "invalid timecode type; must one of drop-frame timecode types");
            return false;
        } // IsTimecodePartsOk

        public TimeCodeParts GetTimecodeParts(bool no_hours = false, bool rounded_rate = false)
        {
            // Negative counts are rejected here because the split works on unsigned values;
            // FormatTimecodeString handles the sign itself instead.
            if(_SamplePosition < 0)
                throw new ArithmeticException("MediaTime timecode conversion error: negative position");
            return CalculateTimecodePartsFromPos((ulong)_SamplePosition, _SamplingPeriod, no_hours, rounded_rate);
        } // GetTimecodeParts

        /// <summary>
        /// Replaces only the count and keeps the period; an invalid part throws and leaves the
        /// value unchanged.
        /// </summary>
        public void Set(TimeCodeParts tc, bool rounded_rate = false)
        {
            _SamplePosition         = (long)CalculatePosFromTimecodeParts(tc, _SamplingPeriod, rounded_rate);
        } // Set

        /// <summary>
        /// Returns "invalid" for an undefined period and "overflow" if the timecode split throws.
        /// AudioInteger periods print seconds with a decimal fraction. Other types print frames
        /// after ':' or, for drop results, ';'. Example: 1/48000 at count 72000 gives
        /// "00:00:01.500", and 1/25 at 90037 with no_hours gives "60:01:12".
        /// </summary>
        public string FormatTimecodeString(bool no_hours = false, bool no_minutes = false, uint dec_ndigs = 3, bool rounded_rate = false)
        {
            if(!_SamplingPeriod.IsDefined)
                return "invalid";
            StringBuilder       s   = new StringBuilder();
            ulong               nnn;
            // A minus sign is written first and the magnitude is formatted, so −25 at 1/25 prints
            // as "-00:00:01:00".
            if(_SamplePosition < 0)
            {
                s.Append('-');
                nnn         = (ulong)(-SamplePosition);
            } // if
            else
                nnn         = (ulong)_SamplePosition;
            // Dropping minutes implies dropping hours, so all elapsed time lands in the leading
            // field.
            if(no_minutes)
                no_hours        = true;
            if(_SamplingPeriod.RateType != RateType.AudioInteger)
            {
                TimeCodeParts   tc;
                // Any exception from the split, including the FormatException for an unsupported
                // rate type, is reported as the string "overflow".
                try
                {
                    tc          = CalculateTimecodePartsFromPos(nnn, _SamplingPeriod, no_hours, rounded_rate);
                } // try
                catch(Exception)
                {
                    return "overflow";
                } // catch(Exception)
                if(!no_hours)
                {
                    s       = FormatSomeDigits(tc.hors, 2, s);
                    s.Append(':');
                } // if
                if(!no_minutes)
                {
                    s       = FormatSomeDigits(tc.mins, 2, s);
                    s.Append(':');
                    s       = FormatSomeDigits(tc.secs, 2, s);
                    s.Append(tc.drop ? ';' : ':');
                } // if
                else
                {
                    // Without a minutes field, seconds absorb the minutes; 1 min 5 s prints as
                    // "65".
                    s       = FormatSomeDigits(tc.secs + 60 * tc.mins, 2, s);
                    s.Append(tc.drop ? ';' : ':');
                } // else
                s       = FormatSomeDigits(tc.frms, 2, s);
            } // if
            else
            {
                // The count is split into whole seconds and a remainder in sample units, as in the
                // integer timecode split. remi ends as the leftover fraction of a second, scaled
                // by Den.
                ulong   remi    = nnn % _SamplingPeriod.Den;
                nnn     /= _SamplingPeriod.Den;
                remi    *= _SamplingPeriod.Num;
                nnn     *= _SamplingPeriod.Num;
                nnn     += remi / _SamplingPeriod.Den;
                remi    %= _SamplingPeriod.Den;
                if(!no_hours)
                {
                    s       = FormatSomeDigits(nnn / (60 * 60), 2, s);
                    s.Append(':');
                    nnn     %= (60 * 60);
                } // if
                if(!no_minutes)
                {
                    s       = FormatSomeDigits(nnn / (60), 2, s);
                    nnn     %= (60);
                    s.Append(':');
                } // if
                // The seconds field pads to 2 digits, or to 1 when it stands alone, so 5 s prints
                // as "5.000" then.
                s       = FormatSomeDigits(nnn, no_minutes ? (uint)(1) : (uint)(2), s);
                if(dec_ndigs > 0)
                {
                    if(dec_ndigs > 7)
                        dec_ndigs       = 7;
                    // mul becomes 10^dec_ndigs (1000 for 3) by counting dd down, and the remainder
                    // is scaled to that many decimal digits with truncation.
                    uint dd     = dec_ndigs;
                    uint mul    = 10;
                    while(--dd > 0)
                        mul     *= 10;
                    remi    *= mul;
                    remi    /= _SamplingPeriod.Den;
                    s.Append('.');
                    s       = FormatSomeDigits(remi, dec_ndigs, s);
                } // if
            } // else
            return s.ToString();
        } // FormatTimecodeString

        /// <summary>
        /// Parses "h:m:s:f", "m:s:f", "s:f" or a dotted decimal into parts for this value's period.
        /// The text is split at up to four digit groups, and the last group is read as frames, or
        /// as a decimal fraction after '.'. ';' before the frames sets drop. Returns false on
        /// malformed text and throws if the period is undefined.
        /// </summary>
        public bool ReadTimecodePartsFromString(string s, out TimeCodeParts tc)
        {
            tc.hors = tc.mins = tc.secs = tc.frms = 0;
            tc.drop = false;
            if(!_SamplingPeriod.IsDefined)
                throw new ArithmeticException("MediaTime parse conversion error: wrong sample duration");
            int pos     = 0;
            uint    hors=0, mins=0, secs=0, mils = 0;
            char    c1=(char)0, c2=(char)0, c3=(char)0, c4 = (char)0;
            int     n1  = GetSomeDigitsFromString(s, pos, out c1, out hors);
            // At least one delimiter is required, so a bare number like "90" is rejected.
            if(n1 == 0 || c1 == 0)
                return false;
            pos         += n1;
            int     n2  = GetSomeDigitsFromString(s, pos, out c2, out mins);
            // A string that ends straight after a delimiter is accepted only when that delimiter
            // is '.'.
            if(n2 == 0 && (c1 != '.' || c2 != 0))
                return false;
            pos         += n2;
            int     n3 = 0;
            int     n4 = 0;
            if(c2 != 0)
            {
                n3  = GetSomeDigitsFromString(s, pos, out c3, out secs);
                if(n3 == 0 && (c2 != '.' || c3 != 0))
                    return false;
                pos          += n3;
                if(c3 != 0)
                {
                    n4  = GetSomeDigitsFromString(s, pos, out c4, out mils);
                    // The fourth group must end the string, so any delimiter after it fails the
                    // parse.
                    if(c4 != 0 || (n4 == 0 && c3 != '.'))
                        return false;
                    pos             += n4;
                } // if
            } // if
            int     n;
            // Two groups mean seconds and fraction. The leading number is split into hours,
            // minutes and seconds, so "90.5" becomes 00:01:30 with fraction 5.
            if(c2 == 0)     // only seconds
            {
                c3      = c1;
                mils    = mins;
                n       = n2;
                tc.secs = hors % 60;
                hors    /= 60;
                tc.hors = hors / 60;
                tc.mins = hors % 60;
            } // if
            else if(c3 == 0)    // minutes and seconds
            {
                // In the three-group form, the first number is total minutes and is split into
                // hours, while seconds must stay below 60.
                c3      = c2;
                mils    = secs;
                n       = n3;
                tc.hors = hors / 60;
                tc.mins = hors % 60;
                tc.secs = mins;
                if(mins >= 60)
                    return false;
            } // else if
            else                // hours, minutes and seconds
            {
                n       = n4;
                tc.hors = hors;
                tc.mins = mins;
                tc.secs = secs;
                if(mins >= 60 || secs >= 60)
                    return false;
            } // else
            // n is the digit count of the fraction group, so "5" and "50" both mean half a second.
            // Frames are fraction × Den / Num / 10^n; at 1/25, ".5" gives 5 × 25 / 10 = 12.
            if(c3 == '.')       // this is timecode with decimal part - calculate frame counter
            {
                if(n == 0 || mils == 0)
                    tc.frms     = 0;
                else
                {
                    if(n > 7)
                        return false;
                    uint    mul = 10;
                    while(--n > 0)
                        mul     *= 10;
                    tc.frms     = (uint)((ulong)mils * _SamplingPeriod.Den / _SamplingPeriod.Num / mul);
                } // else
            } // if
            else
            {
                // Without a decimal point, the last group is a frame number taken as is, and range
                // is not checked here; IsTimecodePartsOk can validate it.
                tc.frms     = mils;
                if(c3 == ';')       // drop frame indication
                    tc.drop     = true;
            } // else
            return true;
        } // ReadTimecodePartsFromString
#endregion

        /// <summary>
        /// Formats without hours but with minutes, and uses three decimals for audio periods.
        /// </summary>
        public override string ToString()
        {
            return FormatTimecodeString(true);
        } // ToString

        /// <summary>
        /// Undefined values give an empty string. Otherwise the seconds become a TimeSpan and the
        /// standard TimeSpan format string applies.
        /// </summary>
        public string ToString(string format)
        {
            if(!IsDefined)
                return String.Empty;
            return TimeSpan.FromSeconds(Seconds).ToString(format);
        } // ToString

        #region Overloaded relation operators (for internal use, i.e. convenience in programming)
        /// <summary>
        /// All six relational operators go through CompareTo, so == can hold for 50 at 1/50 and 25
        /// at 1/25 while Equals, which needs identical periods, is false.
        /// </summary>
        public static bool operator ==(MediaTime f1, MediaTime f2)
        {
            return f1.CompareTo(f2) == 0;
        } // ==

        public static bool operator !=(MediaTime f1, MediaTime f2)
        {
            return f1.CompareTo(f2) != 0;
        } // !=

        public static bool operator <(MediaTime f1, MediaTime f2)
        {
            return f1.CompareTo(f2) < 0;
        } // <

        public static bool operator >(MediaTime f1, MediaTime f2)
        {
            return f1.CompareTo(f2) > 0;
        } // >

        public static bool operator <=(MediaTime f1, MediaTime f2)
        {
            return f1.CompareTo(f2) <= 0;
        } // <=

        public static bool operator >=(MediaTime f1, MediaTime f2)
        {
            return f1.CompareTo(f2) >= 0;
        } // >=

        /// <summary>
        /// Shifts the count by a raw number of samples in the same period; mt is a copy, so the
        /// caller's operand is untouched.
        /// </summary>
        public static MediaTime operator+(MediaTime mt, long sample_cnt)
        {
            sample_cnt += mt._SamplePosition;
            mt._SamplePosition  = sample_cnt;
            return mt;
        } // +

        public static MediaTime operator-(MediaTime mt, long sample_cnt)
        {
            // Computed as −(cnt − pos), which equals pos − cnt; for example, pos 100 and cnt 30
            // give 70.
            sample_cnt -= mt._SamplePosition;
            mt._SamplePosition  = -sample_cnt;
            return mt;
        } // -

        #endregion

        #region Overloaded arithmetic operators (for internal use, i.e. convenience in progamming) + some helper methods
        /// <summary>
        /// The result uses f1's period. f2 is converted on its local copy with the default LE round
        /// type, and the conversion's success flag is not checked.
        /// </summary>
        public static MediaTime Add(MediaTime f1, MediaTime f2)
        {
            if(!f1.IsDefined || !f2.IsDefined)
                throw new Exception("Invalid parameters");
            // A defined zero right operand returns f1 as is, skipping conversion.
            if(f2.IsZero == true)
                return f1;
            if(f1._SamplingPeriod != f2._SamplingPeriod)
                f2.ChangeSampleDuration(f1.SamplingPeriod);
            return new MediaTime(f1._SamplePosition + f2._SamplePosition, f1._SamplingPeriod);
        } // Add

        /// <summary>
        /// The TimeSpan becomes seconds via TotalMilliseconds / 1000, is mapped into f1's period by
        /// CreateFromSeconds, and is then added with the MediaTime overload.
        /// </summary>
        public static MediaTime Add(MediaTime f1, TimeSpan t2)
        {
            if(!f1.IsDefined)
                throw new Exception("Invalid parameters");
            if(t2.Ticks == 0)
                return f1;
            return Add(f1, MediaTime.CreateFromSeconds(t2.TotalMilliseconds / 1000.0, f1.SamplingPeriod));
        } // Add

        /// <summary>
        /// Mirrors Add: f2 is brought into f1's period first, then the counts are subtracted, and
        /// the result keeps f1's period.
        /// </summary>
        public static MediaTime Sub(MediaTime f1, MediaTime f2)
        {
            if(!f1.IsDefined || !f2.IsDefined)
                throw new Exception("Invalid parameters");
            if(f2.IsZero == true)
                return f1;
            if(f1._SamplingPeriod != f2._SamplingPeriod)
                f2.ChangeSampleDuration(f1.SamplingPeriod);
            return new MediaTime(f1._SamplePosition - f2._SamplePosition, f1._SamplingPeriod);
        } // Sub

        /// <summary>
        /// These instance forms replace the whole struct through this, so calling them on a copy,
        /// such as a value returned from a property, leaves the source unchanged.
        /// </summary>
        public void Add(MediaTime f1)
        {
            this        = Add(this, f1);
        } // Add

        public void Add(TimeSpan time)
        {
            this        = Add(this, time);
        } // Add

        public void Sub(MediaTime f1)
        {
            this        = Sub(this, f1);
        } // Sub

        public static MediaTime operator+(MediaTime f1, MediaTime f2)
        {
            return Add(f1, f2);
        } // +

        public static MediaTime operator+(MediaTime f1, TimeSpan t2)
        {
            return Add(f1, t2);
        } // +

        public static MediaTime operator-(MediaTime f1, MediaTime f2)
        {
            return Sub(f1, f2);
        } // -
        #endregion

        /// <summary>
        /// Multiplies the count by s and asks the period to scale its denominator by the same
        /// factor through Fractional.ScaleDenominator.
        /// </summary>
        public void ScaleFreq(uint s)
        {
            _SamplePosition     *= s;
            _SamplingPeriod.ScaleDenominator(s);
        }

#region Interface IComparable<MediaTime> implementation
        public int CompareTo(MediaTime other)
        {
            // With equal periods, positions are compared exactly. With different periods, the
            // comparison falls back to floating-point seconds.
            if(_SamplingPeriod.IsEqualTo(other._SamplingPeriod))
            {
                if(_SamplePosition == other._SamplePosition)
                    return 0;
                if(_SamplePosition < other._SamplePosition)
                    return -1;
            } // if
            else if(Seconds < other.Seconds)
                return -1;
            else if(Seconds == other.Seconds)
                return 0;
            return 1;
        } // CompareTo

        /// <summary>
        /// Boxed non-MediaTime objects and null return false; matching values defer to the strict
        /// IEquatable comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;

            if (!(obj is MediaTime))
                return false;
            MediaTime    pt = (MediaTime)obj;
            return Equals(pt);
        } // equals

        /// <summary>
        /// Mixes the period's hash with both 32-bit halves of the count; values equal under Equals
        /// share period and count, so they hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return SamplingPeriod.GetHashCode() ^ (int)_SamplePosition ^ (int)(_SamplePosition>>32);
        } // GetHashCode
#endregion

#region Interface IEquatable<MediaTime> implementation
        /// <summary>
        /// Unlike ==, this needs the same period and the same count, and does not compare by time.
        /// </summary>
        public bool Equals (MediaTime pos)
        {
            return _SamplingPeriod.Equals(pos._SamplingPeriod) && _SamplePosition == pos._SamplePosition;
        } // Equals
#endregion

        /// <summary>
        /// Reads hh:mm:ss or mm:ss, with an optional fraction of up to seven digits, using the
        /// current culture. The result uses the One100nsUnitDur period. Frame-numbered or ';'
        /// timecode text matches none of the templates and throws ArgumentException.
        /// </summary>
        public static MediaTime Parse(string input_media_time)
        {
            // Accepts FormatTimecodeString's "invalid" output and maps it back to InvalidValue.
            if (string.IsNullOrEmpty(input_media_time) || input_media_time == "invalid")
                return InvalidValue;

            string[] parsing_templates =
                      {
                          "hh\\:mm\\:ss\\.FFFFFFF",
                          "mm\\:ss\\.FFFFFFF",
                          "hh\\:mm\\:ss",
                          "mm\\:ss"
                      };

            TimeSpan                timeStamp;
            TimeSpanStyles          style = TimeSpanStyles.None;
            // TrimStart removes every leading '-', and AssumeNegative makes the parsed span
            // negative.
            if (input_media_time.StartsWith("-"))
            {
                input_media_time = input_media_time.TrimStart(new[] {'-'});
                style = TimeSpanStyles.AssumeNegative;
            }

            // Templates are tried in order and the first match wins, so fractional forms are
            // attempted before whole-second forms.
            foreach(string s in parsing_templates)
            {
                if(TimeSpan.TryParseExact(input_media_time, s, System.Globalization.CultureInfo.CurrentCulture, style, out timeStamp) == false) 
                    continue;
                double  seconds = timeStamp.TotalMilliseconds/1000.0;
                return CreateFromSecondsInTicks(seconds);
            }
            throw new ArgumentException(string.Format("Couldn't parse {0} as TimeSpan", input_media_time));
        } // Parse
    } // struct MediaTime
} // namespace TORBEVIA.Media
