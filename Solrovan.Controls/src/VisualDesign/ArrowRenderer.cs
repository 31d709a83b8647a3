using System;
using System.Drawing;

namespace Solrovan.VisualDesign
{
    /// <summary>
    /// Draws a line with an arrowhead at its end point. The head is Width long along the line and
    /// opens by Theta (radians) to each side.
    /// </summary>
    public class ArrowRenderer
    {
        private float _Width;
        private float _Theta;
        private bool _FillArrowHead;

        public ArrowRenderer(float width, float theta, bool fillArrowHead)
        {
            _Width = width;
            _Theta = theta;
            _FillArrowHead = fillArrowHead;
        }

        public void SetThetaInDegrees(float degrees)
        {
            _Theta = (float)(degrees * Math.PI / 180.0);
        }

        public void DrawArrow(Graphics g, Pen pen, Brush brush, int x1, int y1, int x2, int y2)
        {
            g.DrawLine(pen, x1, y1, x2, y2);

            // Without a direction (both ends the same) there is no head to draw.
            if (x1 == x2 && y1 == y2)
                return;

            double angle = Math.Atan2(y2 - y1, x2 - x1);
            PointF tip = new PointF(x2, y2);
            PointF left = new PointF((float)(x2 - _Width * Math.Cos(angle - _Theta)), (float)(y2 - _Width * Math.Sin(angle - _Theta)));
            PointF right = new PointF((float)(x2 - _Width * Math.Cos(angle + _Theta)), (float)(y2 - _Width * Math.Sin(angle + _Theta)));
            PointF[] head = { left, tip, right };

            if (_FillArrowHead)
                g.FillPolygon(brush, head);
            else
                g.DrawLines(pen, head);
        }
    }
}
