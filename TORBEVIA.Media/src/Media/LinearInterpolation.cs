/*
 * Samples a function at even steps between two bounds into a table, then answers each query by
 * straight-line interpolation between the two nearest table points. Queries outside the bounds are
 * clamped to the end values.
 */
using System;

namespace TORBEVIA.Media
{
	public class LinearInterpolation
	{
        public LinearInterpolation(double from, double to, double step, Func<double, float> transformFunction)
        {
            if (from >= to || step <= 0)
                throw new ArgumentException();

            _to = (float)to; _from = (float)from; _step = (float)step;

            // Example: from 0 to 1 with step 0.25 gives ceiling(4)+1 = 5 points, at 0, 0.25, 0.5,
            // 0.75 and 1.
            _count = (int)Math.Ceiling((to - from) * 1.0 / step) + 1;

            _bufferValues = new float[_count];

            for (int i = 0; i < _count; i++)
            {
                _bufferValues[i] = transformFunction((from + step * i));
            }
        }

        public float GetY(double x)
        {
            if (x <= _from)
                return _bufferValues[0];
            if (x >= _to)
                return _bufferValues[_count - 1];

            // For x = 0.6 in that table, I = 2 and xi = 0.5, so y = b2 + (b3 − b2) × 0.4.
            int I = (int)((x - _from) / _step);

            float xi = _from + _step * I;
            float xiPlus = xi + _step;

            float bi = _bufferValues[I];
            float biPlus = _bufferValues[I + 1];

            float y = (float)(bi + (biPlus - bi) * (x - xi) / (xiPlus - xi));

            return y;
        }

        private float _to;
        private float _from;
        private float _step;
        private int _count;
        private float[] _bufferValues;


        /// <summary>
        /// Maps decibels from -60 to 20 to linear amplitude 10^(dB/20): 0 dB gives 1 and -20 dB
        /// gives 0.1.
        /// </summary>
        public static readonly LinearInterpolation Current = new LinearInterpolation(-60, 20, 0.1
            , (db) => (float)Math.Pow(10, db / 20));

    }
}
