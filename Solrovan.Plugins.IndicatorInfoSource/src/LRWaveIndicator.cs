using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Solrovan.Plugins
{
    /// <summary>
    /// A left/right level meter: one bar and peak mark per channel, levels in dBFS from
    /// -LevelMargin up to 0. It is grey while not active and framed red while its source is silent
    /// (Error).
    /// </summary>
    public class LRWaveIndicator : Control
    {
        float _barL, _peakL, _barR, _peakR;

        public bool Active { get; set; }
        public bool Error { get; set; }
        public bool EmptyLeft { get; set; }
        public bool EmptyRight { get; set; }
        public float LevelMargin { get; set; }
        public DateTime UpdateTime { get; set; }

        public LRWaveIndicator()
        {
            LevelMargin = 60f;
            EmptyLeft = EmptyRight = true;
            DoubleBuffered = true;
        }

        public void SetL(float bar, float peak)
        {
            _barL = bar;
            _peakL = peak;
            EmptyLeft = false;
        }

        public void SetR(float bar, float peak)
        {
            _barR = bar;
            _peakR = peak;
            EmptyRight = false;
        }

        public void SetEmpty()
        {
            EmptyLeft = EmptyRight = true;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics, ClientRectangle);
        }

        /// <summary>
        /// Draws the meter into the rectangle: the left channel in the upper half, the right one below.
        /// </summary>
        internal void Draw(Graphics g, Rectangle r)
        {
            g.FillRectangle(Brushes.Black, r);
            int half = r.Height / 2;
            Brush bar = Active ? Brushes.LimeGreen : Brushes.Gray;
            if (!EmptyLeft)
                DrawChannel(g, bar, new Rectangle(r.X + 1, r.Y + 1, r.Width - 2, half - 2), _barL, _peakL);
            if (!EmptyRight)
                DrawChannel(g, bar, new Rectangle(r.X + 1, r.Y + half + 1, r.Width - 2, half - 2), _barR, _peakR);
            if (Error)
                using (var pen = new Pen(Color.Red, 2))
                    g.DrawRectangle(pen, r.X + 1, r.Y + 1, r.Width - 2, r.Height - 2);
        }

        void DrawChannel(Graphics g, Brush bar, Rectangle r, float level, float peak)
        {
            g.FillRectangle(bar, r.X, r.Y, Width(r, level), r.Height);
            int x = r.X + Width(r, peak);
            g.DrawLine(Pens.Yellow, x, r.Y, x, r.Bottom);
        }

        int Width(Rectangle r, float db)
        {
            float part = (Math.Min(0f, db) + LevelMargin) / LevelMargin;
            return (int)(r.Width * Math.Max(0f, part));
        }
    }

    /// <summary>
    /// A grid column that shows in each row the meter of the row's setting item.
    /// </summary>
    public class LRWaveIndicatorDataGridViewColumn : DataGridViewColumn
    {
        public LRWaveIndicatorDataGridViewColumn() : base(new LRWaveIndicatorDataGridViewCell())
        {
        }
    }

    public class LRWaveIndicatorDataGridViewCell : DataGridViewCell
    {
        public override Type ValueType { get { return typeof(object); } }

        public override Type FormattedValueType { get { return typeof(string); } }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            var item = rowIndex >= 0 ? DataGridView.Rows[rowIndex].DataBoundItem as SettingItem : null;
            if (item != null)
                item.IndControl.Draw(graphics, new Rectangle(cellBounds.X + 2, cellBounds.Y + 2, cellBounds.Width - 4, cellBounds.Height - 4));
        }
    }

    /// <summary>
    /// The property grid's converters and editors of the setting item's names and addresses: the
    /// texts are edited as they are.
    /// </summary>
    public class ValueNameConverter : StringConverter { }

    public class ValueServerAddressConverter : StringConverter { }

    public class SourceAddressConverter : StringConverter { }

    public class ValueServerAddressEditor : UITypeEditor { }

    public class SourceAddressEditor : UITypeEditor { }
}

namespace System.Windows.Forms
{
    /// <summary>
    /// A text column of numbers with the limits and step that its editor keeps to.
    /// </summary>
    public class DataGridViewNumericColumn : DataGridViewTextBoxColumn
    {
        public decimal Maximum { get; set; }
        public decimal Minimum { get; set; }
        public decimal Increment { get; set; }
        public int DecimalPlaces { get; set; }
    }
}
