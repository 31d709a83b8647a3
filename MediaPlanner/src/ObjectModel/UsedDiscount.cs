/*
 * Records a discount applied to a media plan or schedule: it wraps a DiscountValue, holds the
 * percentage actually used and an on/off flag, and turns them into display strings and a
 * multiplier. The apply type can be overridden per use, otherwise it follows the wrapped
 * discount's type.
 */
using System;
using System.ComponentModel;

namespace MediaPlanner.ObjectModel
{
    public class UsedDiscount : BusinessEntity, ICloneable
    {
        private int _mediaplanId;
        protected DiscountApplyType? _applyType;

        public UsedDiscount(DiscountValue discount)
        {
            this.Discount = discount;
            this.Value = discount.DefaultValue;
        }

        /// <summary>
        /// Leaves Discount null, so Name, CombinationType and an unoverridden ApplyType throw until
        /// Discount is assigned.
        /// </summary>
        public UsedDiscount(int id) : base(id) { }

        [Browsable(false)]
        public DiscountValue Discount { get; set; }

        public double Value { get; set; }

        [Browsable(false)]
        public MediaPlan MediaPlan { get; set; }

        [Browsable(false)]
        public bool Enabled { get; set; }

        public string Name
        {
            get { return Discount.Name; }
        }

        public string UseDiscount {
            get
            {
                if (!Enabled)
                    return Properties.Resources.Str_No;
                return Properties.Resources.Str_Yes;
            }
        }

        public string DiscountType
        {
            get
            {
                switch (ApplyType)
                {
                    case DiscountApplyType.Discount:
                        return Properties.Resources.Str_Discount;
                    case DiscountApplyType.Margin:
                        return Properties.Resources.Str_Margin;
                    default:
                        return "";
                }
            }
        }

        public string CombinationType
        {
            get
            {
                switch (Discount.DiscountCombinationType)
                {
                    case DiscountCombinationType.Addition:
                        return Properties.Resources.Str_Addition;
                    case DiscountCombinationType.Multiplication:
                        return Properties.Resources.Str_Multiplication;
                    default:
                        return "";
                }
            }
        }

        public int MediaplanId
        {
            get
            {
                // While a plan is attached its Id wins and is cached, overwriting any value set
                // directly.
                if (MediaPlan != null)
                {
                    _mediaplanId = MediaPlan.Id;
                }
                return _mediaplanId;
            }
            set { _mediaplanId = value; }
        }

        public int ScheduleId { get; set; }

        public DiscountApplyType ApplyType
        {
            // A null override falls back to the wrapped discount's own apply type.
            get { return _applyType ?? Discount.Type.ApplyType; }
            set { _applyType = value; }
        }

        public decimal DiscountRate
        {
            get
            {
                // Value is a percentage; 15 gives 0.85 for Discount and 1.15 for any other apply
                // type. The double-to-decimal cast throws OverflowException for NaN, infinity or
                // out-of-range values.
                decimal discountValue = (decimal)Value / 100;
                return ApplyType == DiscountApplyType.Discount ? 1 - discountValue : discountValue + 1;
            }
        }

        public object Clone()
        {
            UsedDiscount disc = new UsedDiscount(this.Id);
            // The plan is shared by reference while the discount is copied.
            disc.MediaPlan = this.MediaPlan;
            disc.Discount = (DiscountValue)this.Discount.Clone();
            // Set explicitly so the copy carries the source discount's Id.
            disc.Discount.Id = this.Discount.Id;
            disc.Value = this.Value;
            disc.Enabled = this.Enabled;
            disc.MediaplanId = this.MediaplanId;
            disc.ScheduleId = this.ScheduleId;
            // Copies the field rather than the property so an unset override stays unset and keeps
            // following the discount.
            disc._applyType = this._applyType;
            return disc;
        }
    }
}
