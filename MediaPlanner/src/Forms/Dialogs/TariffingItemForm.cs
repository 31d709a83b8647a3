using System;
using System.Windows.Forms;
using MediaPlanner.Forms;

namespace MediaPlanner.StepTariffingGrid
{
    /// <summary>Edits a step of a step tariff scale: its durations (seconds) and ratio.</summary>
    public class TariffingItemForm : SimpleDialog
    {
        private readonly NumericUpDown from = new NumericUpDown { Maximum = short.MaxValue };
        private readonly NumericUpDown to = new NumericUpDown { Maximum = short.MaxValue };
        private readonly NumericUpDown ratio = new NumericUpDown { DecimalPlaces = 2, Maximum = 1000 };
        private readonly int offset;

        public TariffingItemForm(int rangeOffset) : this(0, short.MaxValue, rangeOffset) { }

        /// <summary>A step that must stay between leftRange and rightRange.</summary>
        public TariffingItemForm(int leftRange, int rightRange, int rangeOffset)
        {
            offset = rangeOffset;
            Text = "Step";
            from.Minimum = to.Minimum = leftRange;
            from.Maximum = to.Maximum = Math.Max(leftRange, rightRange);
            AddField("From, s:", from);
            AddField("To, s:", to);
            AddField("Ratio:", ratio);
        }

        public short PeriodFrom
        {
            get { return (short)from.Value; }
            set { from.Value = Math.Max(from.Minimum, Math.Min(from.Maximum, value)); }
        }

        public short PeriodTo
        {
            get { return (short)to.Value; }
            set { to.Value = Math.Max(to.Minimum, Math.Min(to.Maximum, value)); }
        }

        public decimal Ratio
        {
            get { return ratio.Value; }
            set { ratio.Value = Math.Max(ratio.Minimum, Math.Min(ratio.Maximum, value)); }
        }

        protected override bool ValidateInput()
        {
            return PeriodTo - PeriodFrom >= offset || Refuse("The step is too short.");
        }
    }
}
