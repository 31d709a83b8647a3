/*
 * Holds a non-negative rational number as a uint numerator and denominator, and treats it as the
 * duration of one position step so that positions can be converted between rates, milliseconds,
 * 100 ns ticks and seconds. A zero numerator or denominator makes the value undefined. IsEqualTo,
 * Equals, CompareTo and GetHashCode treat all undefined values as equal and otherwise compare by
 * cross-multiplication, while the == and != operators compare the raw fields. The rate conversions
 * all go through MapPositionToOtherRate, which reduces the ratio of the two durations with
 * DoEuclideanReduction and splits the position into a whole part and a remainder so that
 * intermediate products fit in 64 bits. The RoundType rounds only that remainder. The Set, Scale,
 * Invert and Reduce methods mutate the struct in place, so on a readonly field or a property
 * result they change only a copy.
 */
using System;
using System.Runtime.Serialization;
using TORBEVIA.Diagnostics;

namespace TORBEVIA.Media
{
    /// <summary>
    /// Fractional number representation.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://vendor.example")]
    public struct Fractional : IComparable<Fractional>, IEquatable<Fractional>
    {

        /// <summary>
        /// Rounding mode for MapPositionToOtherRate, applied to the signed result. LE rounds down
        /// (floor), GE rounds up (ceiling), and Nearest rounds the magnitude half up, so halves
        /// move away from zero.
        /// </summary>
        public enum RoundType
        {
            LE = 0,
            GE = 1,
            Nearest = 2
        }
        #region data members

        /// <summary>
        /// Numerator of the fractional number.
        /// </summary>
        [DataMember]
        private uint num;

        /// <summary>
        /// Denominator of the fractional number.
        /// </summary>
        [DataMember]
        private uint den;

        /// <summary>
        /// Maximal video rate threshold.
        /// </summary>
        public const uint MaxVideoRateThreshold = 200; // max initial video frame rate to decide if it is audio or video

        #endregion data members

        #region constructors

        /// <summary>
        /// Whole number n, stored as n/1.
        /// </summary>
        public Fractional(uint n)
        {
            this.num = n;
            this.den = 1;
        }
        /// <summary>
        /// Stored exactly as given, with no reduction, so 2/4 stays 2/4 and a zero d gives an
        /// undefined value.
        /// </summary>
        public Fractional(uint n, uint d)
        {
            this.num = n;
            this.den = d;
        }

        #endregion constructors

        #region fractional rat ops

        /// <summary>
        /// Zero in both fields makes IsDefined false; SetIfLess and SetIfGreater treat a zero
        /// denominator as "not yet set".
        /// </summary>
        public void SetInvalid() { num = den = 0; }
        public void Set(uint n, uint d) { num = n; den = d; }
        /// <summary>
        /// Returns the result of Reduce, so it is true only when the denominator changed (4/6
        /// becomes 2/3 and returns true).
        /// </summary>
        public bool SetReduce(uint n, uint d) { num = n; den = d; return Reduce(); }

        /// <summary>
        /// Keeps the minimum. An unset value (den 0) always takes f; otherwise f is taken only if f
        /// has a nonzero denominator and is smaller. For example, 1/25 with f = 1/30 becomes 1/30.
        /// </summary>
        public void SetIfLess(Fractional f)
        {
            if (den == 0 || (f.den != 0 && (this > f)))
            {
                den = f.den;
                num = f.num;
            }
        }
        /// <summary>
        /// Mirror of SetIfLess that keeps the maximum, with the same handling of zero denominators.
        /// </summary>
        public void SetIfGreater(Fractional f)
        {
            if (den == 0 || (f.den != 0 && (this < f)))
            {
                den = f.den;
                num = f.num;
            }
        }

        /// <summary>
        /// Multiplies the numerator only, without reducing afterwards.
        /// </summary>
        public void ScaleNumerator(uint s)
        {
            num *= s;
        }
        public void ScaleDenominator(uint s)
        {
            den *= s;
        }

        /// <summary>
        /// Swaps the fields, so a value with numerator 0 becomes one with denominator 0, which is
        /// undefined.
        /// </summary>
        public void Invert()
        {
            uint t;
            t = num; num = den; den = t;
        }

        /// <summary>
        /// Returns true only if dividing by the GCD changed den; values with a zero field are left
        /// as they are and return false.
        /// </summary>
        public bool Reduce()
        {
            uint t = den;
            DoEuclideanReduction(ref num, ref den);
            return den != t;
        }

        #endregion fractional rat ops

        #region properties, conversions

        /// <summary>
        /// Requires both fields nonzero, so 0/5 counts as undefined, just like 0/0.
        /// </summary>
        public bool IsDefined { get { return den != 0 && num != 0; } }
        public uint Num { get { return num; } }
        public uint Den { get { return den; } }
        /// <summary>
        /// An undefined denominator yields 0 instead of a division by zero.
        /// </summary>
        public double Value { get { return den != 0 ? (double)num / den : 0; } }
        public static implicit operator double (Fractional f) { return f.Value; }
        /// <summary>
        /// Integer value scaled by 1000 and truncated. For example, 1001/30000 gives 1001000/30000
        /// = 33.
        /// </summary>
        public long Value_x1000 { get { return den != 0 ? (long)(Num * 1000UL) / Den : 0; } }
        /// <summary>
        /// Same as Value_x1000 with a factor of 10^7; 1001/30000 gives 333666.
        /// </summary>
        public long Value_x10p7 { get { return den != 0 ? (long)(Num * 10000000UL) / Den : 0; } }

        #endregion properties, conversions

        #region compare ops

        // equal if numerators and denominators are the same
        public static bool operator ==(Fractional f1, Fractional f2) { return f1.num == f2.num && f1.den == f2.den; }
        public static bool operator !=(Fractional f1, Fractional f2) { return f1.num != f2.num || f1.den != f2.den; }

        // equal if represents the same rational number
        public static bool operator ==(Fractional f1, UInt32 i2) { return (f1.den == 1 && f1.num == i2); }
        public static bool operator !=(Fractional f1, UInt32 i2) { return (f1.den != 1 || f1.num != i2); }

        public static bool operator ==(UInt32 i1, Fractional f2) { return (f2.den == 1 && f2.num == i1); }
        public static bool operator !=(UInt32 i1, Fractional f2) { return (f2.den != 1 || f2.num != i1); }

        /// <summary>
        /// A negative integer never equals a Fractional, and the cast of i2 only happens after the
        /// sign test.
        /// </summary>
        public static bool operator ==(Fractional f1, Int32 i2) { return (i2 >= 0 && f1.den == 1 && f1.num == i2); }
        public static bool operator !=(Fractional f1, Int32 i2) { return (i2 < 0 || f1.den != 1 || f1.num != i2); }

        public static bool operator ==(Int32 i1, Fractional f2) { return (i1 >= 0 && f2.den == 1 && i1 == f2.num); }
        public static bool operator !=(Int32 i1, Fractional f2) { return (i1 < 0 || f2.den != 1 || i1 != f2.num); }
        
        /// <summary>
        /// Both undefined counts as equal and exactly one undefined as unequal; otherwise the
        /// 64-bit cross products are compared, so 1/2 equals 2/4 here even though == says they
        /// differ.
        /// </summary>
        public bool IsEqualTo(Fractional f) { return (IsDefined != f.IsDefined) ? false : (!IsDefined ? true : ((UInt64)num * f.den == (UInt64)f.num * den)); }
        public bool IsNotEqualTo(Fractional f) { return !IsEqualTo(f); }

        /// <summary>
        /// True when num equals i2 times den, so 6/3 equals 2.
        /// </summary>
        public bool IsEqualTo(UInt32 i2) { return (den == 1 && num == i2) || (num == i2 * den); }
        public bool IsNotEqualTo(UInt32 i2) { return !IsEqualTo(i2); }

        /// <summary>
        /// Equal denominators compare numerators. With equal numerators the larger denominator is
        /// smaller (1/3 &lt; 1/2). Otherwise the 64-bit cross products are compared, which cannot
        /// overflow for uint inputs.
        /// </summary>
        public static bool operator < (Fractional f1, Fractional f2)
        {
            if (f1.den != f2.den)
                return (f1.num != f2.num) ? ((UInt64)f1.num * f2.den < (UInt64)f2.num * f1.den) : (f1.den > f2.den);
            else
                return f1.num < f2.num;
        }

        public static bool operator <= (Fractional f1, Fractional f2)
        {
            if (f1.den != f2.den)
                return (f1.num != f2.num) ? ((UInt64)f1.num * f2.den <= (UInt64)f2.num * f1.den) : (f1.den >= f2.den);
            else
                return f1.num <= f2.num;
        }
        /// <summary>
        /// Defined through the swapped &lt; operator; &gt;= likewise uses &lt;=.
        /// </summary>
        public static bool operator > (Fractional f1, Fractional f2) { return (f2 < f1); }
        public static bool operator >= (Fractional f1, Fractional f2) { return (f2 <= f1); }

        /// <summary>
        /// When den is not 1 and num equals i2, the fraction is below i2 exactly when den is
        /// greater than 1 (3/4 &lt; 3). Otherwise num is compared with i2 times den in 64 bits.
        /// </summary>
        public static bool operator < (Fractional f1, UInt32 i2)
        {
            return (f1.den != 1) ? ((f1.num != i2) ? (f1.num < (UInt64)i2 * f1.den) : (f1.den > 1)) : (f1.num < i2);
        }
        public static bool operator <= (Fractional f1, UInt32 i2)
        {
            return (f1.den != 1) ? ((f1.num != i2) ? (f1.num <= (UInt64)i2 * f1.den) : (f1.den >= 1)) : (f1.num <= i2);
        }
        public static bool operator > (Fractional f1, UInt32 i2)
        {
            return (f1.den != 1) ? ((f1.num != i2) ? (f1.num > (UInt64)i2 * f1.den) : (f1.den < 1)) : (f1.num > i2);
        }
        public static bool operator >= (Fractional f1, UInt32 i2)
        {
            return (f1.den != 1) ? ((f1.num != i2) ? (f1.num >= (UInt64)i2 * f1.den) : (f1.den <= 1)) : (f1.num >= i2);
        }

        /// <summary>
        /// A Fractional is never negative, so nothing is less than zero or a negative number;
        /// positive i2 falls through to the uint comparison.
        /// </summary>
        public static bool operator < (Fractional f1, Int32 i2)
        {
            return i2 > 0 && (f1 < (UInt32)i2);
        }
        public static bool operator <= (Fractional f1, Int32 i2)
        {
            return i2 >= 0 && (f1 <= (UInt32)i2);
        }
        /// <summary>
        /// Every Fractional is greater than a negative integer; for zero and positive values the
        /// uint comparison decides.
        /// </summary>
        public static bool operator > (Fractional f1, Int32 i2)
        {
            return i2 < 0 || (f1 > (UInt32)i2);
        }
        public static bool operator >= (Fractional f1, Int32 i2)
        {
            return i2 <= 0 || (f1 >= (UInt32)i2);
        }

        /// <summary>
        /// The integer-on-the-left forms swap the operands and use the Fractional-on-the-left
        /// operators.
        /// </summary>
        public static bool operator < (UInt32 i1, Fractional f2) { return (f2 > i1); }
        public static bool operator <= (UInt32 i1, Fractional f2) { return (f2 >= i1); }
        public static bool operator > (UInt32 i1, Fractional f2) { return (f2 < i1); }
        public static bool operator >= (UInt32 i1, Fractional f2) { return (f2 <= i1); }

        public static bool operator < (Int32 i1, Fractional f2) { return (f2 > i1); }
        public static bool operator <= (Int32 i1, Fractional f2) { return (f2 >= i1); }
        public static bool operator > (Int32 i1, Fractional f2) { return (f2 < i1); }
        public static bool operator >= (Int32 i1, Fractional f2) { return (f2 <= i1); }

        /// <summary>
        /// Returns the ceiling of a/b, which is at least 1. It returns 0, after an assertion, when
        /// either argument is undefined or the quotient does not fit in a uint. For example, a =
        /// 5/2 and b = 1/1 gives v1 = 5 and v2 = 2, then (5 + 1) / 2 = 3.
        /// </summary>
        public static UInt32 DivideRatiosGE(Fractional a, Fractional b)
        {
            if (!a.IsDefined || !b.IsDefined)
            {
                Debug.Assert(false, "invalid arguments; a/b undefined or b is zero");
                return 0;
            }

            UInt64 v1 = (UInt64)a.Num * b.Den;
            UInt64 v2 = (UInt64)a.Den * b.Num;

            // If a is smaller than b, the minimum result 1 is returned.
            if (v1 < v2)
                return 1;

            // Adding v2 - 1 before the integer division turns truncation into a ceiling. A sum
            // that ends up below v2 is treated as overflow.
            v1 += v2 - 1;
            if (v1 < v2)
                v1 = 0;
            else
            {
                // divide
                v1 /= v2;
                // convert
                if (v1 > UInt32.MaxValue)
                    v1 = 0;
            }
            // Zero is the only failure value, because every successful result is at least 1.
            if (v1 == 0)
                Debug.Assert(false, "a/b rational division overflow");
            return (UInt32)v1;
        }

        #endregion compare ops

        #region properties

        /// <summary>
        /// num 0 is audio-integer. num 1 is video-integer when den is at most MaxVideoRateThreshold
        /// (1/25), otherwise audio-integer (1/48000). Other values use den*100/num; for 1001/30000
        /// that is 2997, which selects VideoRat2997.
        /// </summary>
        public RateType RateType
        {
            get
            {
                if (num == 0)
                    return RateType.AudioInteger;
                if (num == 1)
                    return den <= MaxVideoRateThreshold ? RateType.VideoInteger : RateType.AudioInteger;

                uint t = (den * 100) / num;
                if (2996 <= t && t < 2998)
                    return RateType.VideoRat2997;
                return RateType.VideoRational;
            }
        }

        /// <summary>
        /// Rounds den/num half up to an integer n and returns 1/n. For example, 1001/30000 gives
        /// (30000 + 501) / 1001 = 30, so the result is 1/30. An undefined value returns 0/0.
        /// </summary>
        public Fractional RoundedFrameDuration
        {
            get
            {
                Fractional f = new Fractional();
                if (IsDefined)
                {
                    uint n = (den + ((num + 1) >> 1)) / num;
                    f.Set(1, n);
                }
                return f;
            }
        }
        #endregion properties

        #region conversion methods

        /// <summary>
        /// Converts position n, counted in steps of this duration, into steps of new_dt: n *
        /// (num*new_dt.den) / (den*new_dt.num). For example, this = 1/48000 and new_dt = 1/1000
        /// reduce to d = 1 and n2 = 48; n = 100 gives a = 2 and r = 4, and LE gives 2.
        /// </summary>
        public bool MapPositionToOtherRate(long n, Fractional new_dt, out long n_new, RoundType rtyp = RoundType.LE)
        {
            // setup known defaults
            n_new = 0;

            if (!IsDefined || !new_dt.IsDefined)
            {
                Debug.Assert(false, "delta T not valid");
                return false;
            }

            // The magnitude is mapped and the sign is restored at the end, so the rounding
            // direction is swapped for negative input to keep LE as a floor and GE as a ceiling of
            // the signed result.
            Boolean neg = n < 0;
            UInt64 n1 = (ulong)(neg ? -n : n);

            UInt64 d = (UInt64)num * new_dt.den;
            UInt64 n2 = (UInt64)den * new_dt.num;

            // Reducing the ratio first keeps the later products r*d and a*d as small as possible.
            DoEuclideanReduction(ref d, ref n2);

            // Splitting n1 into a*n2 + r lets a*d be exact, so only r*d/n2 needs rounding, and
            // n1*d is never formed.
            UInt64 a = n1 / n2;
            UInt64 r = n1 - a * n2;

            // When the ratio scales up, m_adv bounds both a and r so that a*d and r*d stay within
            // half of the UInt64 range; a larger bound fails with Int64.MaxValue.
            if (d > n2)
            {
                var m_adv = UInt64.MaxValue / 2 / d;
                if (a > m_adv || r > m_adv)
                {
                    Debug.Assert(false, "overflow in sample position mapping");
                    n_new = Int64.MaxValue;
                    return false;
                }

                n_new = (Int64)(a * d);

                if (r == 0)
                {
                    if (neg)
                        n_new = -n_new;
                    return true;
                }

                // At the bound, adding the rounded remainder could pass Int64.MaxValue, so it is
                // checked against the headroom am1 first.
                if (a == m_adv)
                {
                    var am1 = (UInt64)(Int64.MaxValue - n_new);
                    UInt64 s1 = 0;
                    if ((rtyp == RoundType.LE && !neg) || (rtyp == RoundType.GE && neg))
                        s1 = (r * d) / n2;
                    else if ((rtyp == RoundType.LE && neg) || (rtyp == RoundType.GE && !neg))
                        s1 = (r * d + n2 - 1) / n2;
                    else
                        s1 = (r * d + (n2 >> 1)) / n2;

                    if (s1 > am1)
                    {
                        Debug.Assert(false, "overflow in sample position mapping");
                        n_new = Int64.MaxValue;
                        return false;
                    }
                    else
                    {
                        n_new += (Int64)s1;
                        if (neg)
                            n_new = -n_new;
                        return true;
                    }
                }
            }
            else
            {
                // When d does not exceed n2, a*d is never larger than n1, so no overflow check is
                // needed.
                n_new = (Int64)(a * d);
                if (r == 0)
                {
                    n_new = (Int64)(a * d);
                    if (neg)
                        n_new = -n_new;
                    return true;
                }
            }

            // Same rounding choice as in the bounded branch: floor, ceiling or half-up on the
            // remainder magnitude.
            UInt64 s;
            if (rtyp == RoundType.LE && !neg || rtyp == RoundType.GE && neg)
                s = (r * d) / n2;
            else if (rtyp == RoundType.LE && neg || rtyp == RoundType.GE && !neg)
                s = (r * d + n2 - 1) / n2;
            else
                s = (r * d + (n2 >> 1)) / n2;

            {
                var n_new_val = unchecked((long)(n_new + (Int64)s));

                n_new = n_new_val;
                if (neg)
                    n_new = -n_new;
                return true;
            }
        }

        /// <summary>
        /// Maps the interval between N1 and N2, taken in either order. It gives the mapped start in
        /// pos and the mapped length in nSamples. When the lower end is 0, pos stays 0. Equal ends give
        /// length 0 and return true.
        /// </summary>
        public bool MapPositionRangeToOtherRate(long N1, long N2, Fractional new_dt, out long pos, out UInt64 nSamples, RoundType rtyp = RoundType.LE)
        {

            // On any failure the outputs are reset to 0 so that callers never see a half-mapped
            // range.
            bool ret = true;
            nSamples = 0;
            pos = 0;

            if (N1 != N2)
            {
                Int64 t;
                if (N1 > N2)
                {
                    t = N1;
                    N1 = N2;
                    N2 = t;
                }

                Int64 t0, t1 = 0;
                // A zero start maps to zero under every rounding mode, so only the end is mapped
                // and pos stays 0.
                if (N1 == 0)
                {
                    ret = MapPositionToOtherRate(N2, new_dt, out t0, rtyp);
                    nSamples = (UInt64)t0;
                }
                else
                    if (N2 == 0)
                    {
                        ret = MapPositionToOtherRate(N1, new_dt, out t0, rtyp);
                        nSamples = (UInt64)(-t0);
                        pos = t0;
                    }
                    else
                    {
                        // Each end is rounded on its own and the length is the difference, so
                        // ranges that share an end stay contiguous after mapping.
                        ret = MapPositionToOtherRate(N1, new_dt, out t0, rtyp) && MapPositionToOtherRate(N2, new_dt, out t1, rtyp);
                        nSamples = (UInt64)(t1 - t0);
                        pos = t0;
                    }

                if (!ret)
                {
                    nSamples = 0;
                    pos = 0;
                }

            }

            return ret;
        }

        /// <summary>
        /// Uses one millisecond as the target step. At 1/48000, 100 positions give 2 ms with LE.
        /// </summary>
        public bool MapPositionToMilliseconds(long num_sample, out long num_milsec, RoundType round_type = RoundType.LE)
        {
            bool ok = false;
            num_milsec = 0;
            if (IsDefined)
                ok = this.MapPositionToOtherRate(num_sample, OneMillisecondDur, out num_milsec, round_type);

            return ok;
        }

        /// <summary>
        /// Reverse direction: the millisecond count is the source position, and this duration is
        /// the target.
        /// </summary>
        public bool MapMillisecondsToPosition(long num_milsec, out long num_sample, RoundType round_type = RoundType.LE)
        {
            bool ok = false;
            num_sample = 0;
            if (IsDefined)
                ok = OneMillisecondDur.MapPositionToOtherRate(num_milsec, this, out num_sample, round_type);

            return ok;
        }

        /// <summary>
        /// Target step is one 100 ns tick (1/10^7).
        /// </summary>
        public bool MapPositionToTicks(long num_sample, out long num_ticks, RoundType round_type = RoundType.LE)
        {
            bool ok = false;
            num_ticks = 0;
            if (IsDefined)
                ok = MapPositionToOtherRate(num_sample, One100nsUnitDur, out num_ticks, round_type);

            return ok;
        }

        /// <summary>
        /// Ticks are the source position and this duration is the target.
        /// </summary>
        public bool MapTicksToPosition(long num_ticks, out long num_sample, RoundType round_type = RoundType.LE)
        {
            bool ok = false;
            num_sample = 0;
            if (IsDefined)
                ok = One100nsUnitDur.MapPositionToOtherRate(num_ticks, this, out num_sample, round_type);
            return ok;
        }

        /// <summary>
        /// Computed in double with no rounding mode; the product is divided by den afterwards.
        /// </summary>
        public double MapPositionToSeconds(long num_sample)
        {
            return (double)num * num_sample / den;
        }

        /// <summary>
        /// Inverse of MapPositionToSeconds, truncated toward zero; results outside the long range
        /// assert and return 0.
        /// </summary>
        public long MapSecondsToPosition(double secs)
        {
            double res = secs * den / num;
            if (Int64.MinValue <= res && res <= Int64.MaxValue)
                return (long)res;

            Debug.Assert(false, "Invalid time arg in seconds for conversion to sample pos");
            return 0;
        }

        #endregion conversion methods

        #region static tools

        public static readonly Fractional OneMillisecondDur = new Fractional(1, 1000);
        /// <summary>
        /// Static initializers run in textual order, so this field has to stay above
        /// One100nsUnitDur or that value would be built with a zero denominator.
        /// </summary>
        public static readonly UInt32 One100nsFreq = 10000000;
        public static readonly Fractional One100nsUnitDur = new Fractional(1, Fractional.One100nsFreq);

        /// <summary>
        /// Divides both values by their GCD, found with Euclid's remainder loop. For 12 and 18 the
        /// loop goes 18 % 12 = 6, then 12 % 6 = 0, so the GCD is 6 and the values become 2 and 3.
        /// Zero inputs are left unchanged, and equal inputs become 1 and 1.
        /// </summary>
        public static void DoEuclideanReduction(ref uint a, ref uint b)
        {
            if (a != 0 && b != 0)
            {
                uint d1, d2, d3;
                if (a == b)
                {
                    a = b = 1;
                }
                else
                {
                    if (a < b)
                    {
                        d1 = a;
                        d2 = b;
                    }
                    else
                    {
                        d1 = b;
                        d2 = a;
                    }
                    while (true)
                    {
                        d3 = d2 % d1;
                        if (d3 == 0) break;
                        d2 = d1;
                        d1 = d3;
                    }
                    if (d1 > 1)
                    {
                        a /= d1;
                        b /= d1;
                    }
                }
            }
        }

        /// <summary>
        /// 64-bit twin of the uint version, used by MapPositionToOtherRate on its cross products.
        /// </summary>
        public static void DoEuclideanReduction(ref ulong a, ref ulong b)
        {
            if (a != 0 && b != 0)
            {
                ulong d1, d2, d3;
                if (a == b)
                {
                    a = b = 1;
                }
                else
                {
                    if (a < b)
                    {
                        d1 = a;
                        d2 = b;
                    }
                    else
                    {
                        d1 = b;
                        d2 = a;
                    }
                    while (true)
                    {
                        d3 = d2 % d1;
                        if (d3 == 0) break;
                        d2 = d1;
                        d1 = d3;
                    }
                    if (d1 > 1)
                    {
                        a /= d1;
                        b /= d1;
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies a number by a ratio.
        /// </summary>
        /// <param name="v">Value to be multiplied.</param>
        /// <param name="p">Numerator of a ratio to multiply by.</param>
        /// <param name="q">Denominator of a ratio to multiply by.</param>
        public static Int64 MultiplyByRatio(Int64 v, UInt64 p, UInt64 q)
        {
            // A zero denominator is rejected with ArgumentNullException rather than a division
            // error.
            if (q == 0)
                throw new ArgumentNullException();

            Int64 result = 0;
            if (v == 0 || p == 0)
                return 0;
            if (q == 1)
                return p == 1 ? v : (Int64)p * v;

            Boolean neg = v < 0;
            if (neg)
                v = -v;
            if (v == 1)
            {
                result = (Int64)(p / q);
            }
            else if (p == 1)
            {
                result = (Int64)((UInt64)v / q);
            }
            else
            {
                // Writes v = v1*q + v2 and p = p1*q + p2, so v*p/q = v1*p + v2*p1 + v2*p2/q
                // without forming v*p. For example, v = 7, p = 3 and q = 2 give 9 + 1 + 0 = 10,
                // which is 21/2 truncated.
                UInt64 v1 = (UInt64)v / q,
                    v2 = (UInt64)v % q,
                    p1 = p / q,
                    p2 = p % q;
                result = (Int64)(v1 * p + v2 * p1 + (v2 * p2) / q);
            }
            // The magnitude result is truncated, so negative inputs round toward zero.
            return neg ? -result : result;
        }
        #endregion static tools

        #region implementation IComparable
        /// <summary>
        /// Equality uses IsEqualTo, so 1/2 and 2/4 return 0, and any two undefined values also
        /// return 0.
        /// </summary>
        public int CompareTo(Fractional f)
        {
            if (IsEqualTo(f))
                return 0;
            return this < f ? -1 : 1;
        }

        #endregion implementation IComparable

        #region object methods overrides

        public override bool Equals(Object obj)
        {
            if (obj == null) return false;
            if (!(obj is Fractional)) return false;
            Fractional f = (Fractional)obj;
            return IsEqualTo(f);
        }

        /// <summary>
        /// Reduces the fraction before hashing so that 1/2 and 2/4, which Equals treats as equal,
        /// get the same hash. Undefined values all hash to 0 to match their shared equality.
        /// </summary>
        public override int GetHashCode()
        {
            if (!IsDefined)
                return 0;
            uint a = num, b = den;
            DoEuclideanReduction(ref a, ref b);
            return (int)(a ^ b);
        }

        #endregion object methods overrides

        #region implementation IEquatable

        /// <summary>
        /// Value equality through IsEqualTo, unlike ==, which compares the stored fields.
        /// </summary>
        public bool Equals(Fractional f)
        {
            return IsEqualTo(f);
        }

        #endregion implementation IEquatable

    }
}
