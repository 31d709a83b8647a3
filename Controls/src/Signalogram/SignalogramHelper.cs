/*
 * Turns stereo signalogram data into a frozen, filled outline inside a rectangle, or returns null
 * when there is nothing to draw.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Controls.Signalogram.Models;

namespace Controls.Signalogram
{
	public class SignalogramHelper
	{
		/// <summary>
		/// Может вернуть Null, если данных нет.
		/// </summary>
		public static Geometry CreateGeometry(SignalogramInfo info, Rect rc, double scaleX)
		{
			if (info == null || info.IsEmpty)
			{
				return null;
			}

			double w = rc.Width;
			double h = rc.Height;
			double x0 = rc.Left;
			double y0 = rc.Top;
			if (w <= 0 || h <= 0)
			{
				return null;
			}

			if (info.Channels != 2)
			{
				throw new Exception("Draw only stereo signalogram");
			}

			double ymin = -1; // -Low - принимает значения ymin
			double ymax = 1; // High - принимает значения ymax
			double scaleY = h/(ymax - ymin);

			long pointCount = info.Pixels*info.Channels;
			if (pointCount == 0)
			{
				return null;
			}

			var points = new Point[pointCount];

			// For each pixel, channel 0 fills the points from the front and negated channel 1
			// fills them from the back. The outline therefore runs rightward along the top and
			// returns along the bottom.
			long width3 = pointCount >> 1;
			if (info.Channels == 2)
			{
				for (int i = 0; i < width3; i++)
				{
					int j = i*2;
					points[i] = new Point(i, info.Data[j]);
					points[pointCount - i - 1] = new Point(i, -info.Data[j + 1]);
				}
			}

			// Value 1 maps to the top of rc and -1 to its bottom. Example: height 100 and top 0
			// give scaleY 50, so 0.5 lands at y 25.
			var matrix = new Matrix(scaleX, 0, 0, -scaleY, x0, y0 + h + ymin*scaleY);
			matrix.Transform(points);

			var streamGeometry = new StreamGeometry();
			streamGeometry.FillRule = FillRule.Nonzero;
			using (var context = streamGeometry.Open())
			{
				context.BeginFigure(points.First(), true, true);
				context.PolyLineTo(points, true, false);
			}

			// OffsetX is applied as a transform rather than added into the points; Freeze makes
			// the geometry read-only.
			streamGeometry.Transform = new TranslateTransform(info.OffsetX, 0);
			streamGeometry.Freeze();
			return streamGeometry;
		}
	}
}
