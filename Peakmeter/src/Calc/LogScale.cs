/*
 * Maps an input x to an output y along one of three curves fixed at construction from two points:
 * a straight line, a logarithmic curve through both points, or a composite that is linear up to a
 * transition point and logarithmic above it. The constructor precomputes the coefficients, and
 * GetY only evaluates them.
 */
using System;
using System.Windows;

namespace Peakmeter.Calc
{
    /// <summary>
    /// Логарифмическая шкала значений
    /// </summary>
    class LogScale
    {
        private enum TypeScale
        {
            Linear,
            Composite,
            Log
        }

        private double c;
        private double a;
        private double b;
        private double k;
        private double x1;
        private Point[] p;
        private TypeScale typeScale;

        public LogScale(Point[] pts, double TransitionPoint, double Coeff)
        {
            if ((pts == null) || (pts.Length != 2))
            {
                throw new ArgumentException("LogScale pts");
            }
            p = pts;
            // Shifts x so that x + c is 1 at the first point's X, making its logarithm zero there.
            c = -p[0].X + 1;
            // A NaN Coeff matches no branch, so typeScale stays Linear with k zero and GetY
            // returns 0.
            if ((Coeff > 0) && (Coeff < 1))
            {
                typeScale = TypeScale.Composite;
                // Example: points (0,0) and (100,1), Coeff 0.5 and TransitionPoint 10 give c = 1,
                // Y1 = 0.5, b ≈ 0.2255, a ≈ -0.0408 and k = 0.05, so GetY(10) = 0.5 and GetY(100)
                // = 1.
                var Y1 = Coeff * p[1].Y;
                x1 = TransitionPoint;
                b = (Y1 - p[1].Y) / (Math.Log(x1 + c) - Math.Log(p[1].X + c));
                a = Y1 - b * Math.Log(x1 + c);
                k = (Y1 - p[0].Y) / (x1 - p[0].X);
            }
            else if (Coeff >= 1)
            {
                typeScale = TypeScale.Linear;
                k = (p[1].Y - p[0].Y) / (p[1].X - p[0].X);
            }
            else if (Coeff <= 0)
            {
                typeScale = TypeScale.Log;
                // Solves a + b·ln(x + c) so the curve passes through both points.
                b = (p[0].Y - p[1].Y) / (Math.Log(p[0].X + c) - Math.Log(p[1].X + c));
                a = p[0].Y - b * Math.Log(p[0].X + c);
            }

        }
        public double GetY(double x)
        {
            double y = double.NaN;
            switch (typeScale)
            {
                case TypeScale.Linear:
                    y = (x - p[0].X) * k;
                    break;
                case TypeScale.Composite:
                    if (x <= x1)
                    {
                        y = (x - p[0].X) * k;
                    }
                    else
                    {
                        y = a + b * Math.Log(x + c);
                    }
                    break;
                case TypeScale.Log:
                    y = a + b * Math.Log(x + c);
                    break;
            }
            return y;
        }
    }
}
