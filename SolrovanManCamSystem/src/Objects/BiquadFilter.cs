/*
 * A second-order recursive filter whose coefficients are computed from a mode, a normalized
 * frequency, a gain, a Q and a shelf gain. SetFilter computes the five coefficients through
 * CalculateCoefficients and then clears the two history values. NextSample then pushes one input
 * value through a direct-form II recursion and shifts that history. Reset zeroes the coefficients
 * and the history together, so a filter made with the parameterless constructor outputs zero until
 * SetFilter runs. Each instance keeps its own history, so one instance serves one signal stream.
 */
using System;

namespace Solrovan.ManCamSystem.Objects
{
    public class BiquadFilter
    {
        /// <summary>
        /// a1, a2 are the feedback coefficients and b0, b1, b2 the feedforward ones, all already
        /// divided by the leading denominator term, so that term is an implicit 1 in NextSample.
        /// </summary>
        private double a2;

        private double b2;

        private double a1;

        private double b1;

        private double b0;

        /// <summary>
        /// d1 and d2 are the last two intermediate values of the recursion, not past outputs;
        /// SetFilter and Reset clear them.
        /// </summary>
        private double d1;

        private double d2;

        public BiquadFilter()
        {
            Reset();
        }

        /// <summary>
        /// Gives a filter that is ready for use; the defaults mean unity pass-band gain, a Q of 1
        /// and a shelf gain of 0.01.
        /// </summary>
        public BiquadFilter(FilterType t, double f, double a = 1.0, double q = 1.0, double shgain = 0.01)
        {
            Reset();
            SetFilter(t, f, a, q, shgain);
        }

        public void Reset()
        {
            // Because b0 is zeroed too, NextSample returns 0 for every input until SetFilter is
            // called.
            this.a2 = this.b2 = this.a1 = this.b1 = this.b0 = this.d1 = this.d2 = 0.0;
        }

        /// <summary>
        ///  Set filter
        /// </summary>
        /// <param name="freq">"Normalized frequency 0.0 to 0.5"</param>
        /// <param name="amp">"Pass band gain 0dB = 1.0"</param>
        /// <param name="q">"Q factor 0.01 to 100.0"</param>
        /// <param name="shgain">"Shelving filter of gain 0dB = 1.0"</param>
        public void SetFilter(FilterType mode, double freq, double amp = 1.0, double q = 1.0, double shgain = 0.01)
        {
            CalculateCoefficients(mode, freq, amp, q, shgain);
            // The history is cleared after the new coefficients are set, so state built up under
            // other coefficients does not feed the new recursion; CalculateCoefficients on its own
            // leaves the history in place.
            this.d2 = this.d1 = 0.0;
        }

        private void CalculateCoefficients(FilterType mode, double freq, double amp = 1.0, double q = 1.0, double shgain = 0.01)
        {
            // Any frequency outside the open range 0 to 0.5, for example exactly 0 or 0.5,
            // switches the mode to Off and so gives a pass-through.
            if (freq <= 0.0 || 0.5 <= freq)
            {
                mode = FilterType.Off;
            }
            
            // Q is clamped to 0.01..100, and the lower bound keeps the divisions by 2q below away
            // from zero.
            if (q <= 0.01)
            {
                q = 0.01;
            }
            
            if (100.0 <= q)
            {
                q = 100.0;
            }
            
            double w, c, s, alpha, beta, atten, @as, gamma;
            switch (mode)
            {
            case FilterType.Off:
            default:
                {
                    // Off, and any mode not listed, gives b0 = 1 and every other coefficient 0, so
                    // NextSample returns its input unchanged.
                    this.b0 = 1.0;
                    this.a1 = this.b1 = 0.0;
                    this.a2 = this.b2 = 0.0;
                    break;
                }
            
            case FilterType.LPF: case FilterType.HPF: case FilterType.LPS: case FilterType.HPS: case FilterType.RES: case FilterType.REJ: case FilterType.ROT: case FilterType.BND:
                {
                    w = 2.0 * Math.PI * freq;
                    c = Math.Cos(w);
                    s = Math.Sin(w);
                    switch (mode)
                    {
                    case FilterType.LPF: case FilterType.HPF: case FilterType.RES: case FilterType.REJ: case FilterType.ROT:
                        {
                            // Worked LPF case with freq 0.25 and q 1: w = pi/2, c = 0, s = 1,
                            // alpha = 0.5, beta = 1.5. That gives a1 = 0, a2 = 1/3, b0 = b2 = 1/3
                            // and b1 = 2/3. At zero frequency, (b0+b1+b2)/(1+a1+a2) = 1, which is
                            // the gain amp.
                            alpha = s / (2.0 * q);
                            beta = 1.0 + alpha;
                            // beta is the leading denominator term; dividing by it normalizes that
                            // term to 1, which NextSample relies on.
                            this.a1 = -2.0 * c / beta;
                            this.a2 = (1.0 - alpha) / beta;
                            switch (mode)
                            {
                                case FilterType.LPF:
                                    {
                                        this.b0 = this.b2 = amp * (1.0 - c) / 2.0 / beta;
                                        this.b1 = 2.0 * this.b0;
                                        break;
                                    }
                                case FilterType.HPF:
                                    {
                                        this.b0 = this.b2 = amp * (1.0 + c) / 2.0 / beta;
                                        this.b1 = -2.0 * this.b0;
                                        break;
                                    }
                                case FilterType.RES:
                                    {
                                        // b1 = 0 and b2 = -b0, so the numerator vanishes at zero
                                        // frequency and at 0.5, which leaves a band-pass peaked at
                                        // freq.
                                        this.b0 = amp * s / 2.0 / beta;
                                        this.b1 = 0.0;
                                        this.b2 = -this.b0;
                                        break;
                                    }
                                case FilterType.REJ:
                                    {
                                        // The numerator reuses a1, which puts its zeros on the
                                        // unit circle at freq, so that frequency is removed.
                                        this.b0 = this.b2 = amp / beta;
                                        this.b1 = amp * this.a1;
                                        break;
                                    }
                                case FilterType.ROT:
                                    {
                                        // The numerator is the denominator with its coefficients
                                        // reversed, so the magnitude is amp at every frequency and
                                        // only the phase changes.
                                        this.b0 = amp * this.a2;
                                        this.b1 = amp * this.a1;
                                        this.b2 = amp;
                                        break;
                                    }
                            }
                            break;
                        }
                    case FilterType.LPS: case FilterType.HPS:
                        {
                            // atten is the square root of shgain, so 0.01 gives 0.1; gamma scales
                            // the sine term by sqrt(atten)/q.
                            atten = Math.Sqrt(shgain);
                            gamma = Math.Sqrt(atten) / q;
                            alpha = atten + 1.0;
                            beta = atten - 1.0;
                            if (mode == FilterType.LPS)
                            {
                                @as = alpha - beta * c + gamma * s;
                                this.b0 = amp * atten * (alpha + beta * c + gamma * s) / @as;
                                this.b1 = amp * (-2) * atten * (beta + alpha * c) / @as;
                                this.b2 = amp * atten * (alpha + beta * c - gamma * s) / @as;

                                this.a1 = 2 * (beta - alpha * c) / @as;
                                this.a2 = (alpha - beta * c - gamma * s) / @as;
                            }
                            if (mode == FilterType.HPS)
                            {
                                // In HPS the response at zero frequency works out to
                                // amp*atten*atten, which is amp*shgain. With shgain 0.01, low
                                // frequencies are cut to 0.01 of amp while high ones keep amp.
                                @as = alpha + beta * c + gamma * s;
                                this.b0 = amp * atten * (alpha - beta * c + gamma * s) / @as;
                                this.b1 = amp * 2 * atten * (beta - alpha * c) / @as;
                                this.b2 = amp * atten * (alpha - beta * c - gamma * s) / @as;

                                this.a1 = -2 * (beta + alpha * c) / @as;
                                this.a2 = (alpha + beta * c - gamma * s) / @as;
                            }
                            
                            break;
                        }
                    case FilterType.BND:
                        {
                            // A band boost or cut around freq: the gain is amp at zero frequency,
                            // and at freq itself it moves toward amp*shgain. The numerator term
                            // beta*atten and the denominator term beta/atten set how far.
                            atten = Math.Sqrt(shgain);
                            beta = s / (2.0 * q);
                            alpha = 1.0 + (beta / atten);
                            // In this branch only the feedforward terms are scaled by amp,
                            // so amp affects the gain and not the response shape.
                            this.a1 = (-2.0 * c) / alpha;
                            this.a2 = (1.0 - beta / atten) / alpha;
                            this.b0 = amp * (1.0 + beta * atten) / alpha;
                            this.b1 = amp * (-2.0 * c) / alpha;
                            this.b2 = amp * (1.0 - beta * atten) / alpha;
                            break;
                        }
                    }
                    break;
                }

            } 
        }

        public double NextSample(double xn)
        {
            double yn;
            // Direct form II: d0 is the input minus the fed-back history, and the output combines
            // d0 with the two delayed values through the b coefficients. The history then shifts
            // by one step.
            var d0 = xn - a2 * d2 - a1 * d1;
            yn = b2 * d2 + b1 * d1 + d0 * b0;
            this.d2 = this.d1;
            this.d1 = d0;
            return yn;
        }
    }


}
