/*
 * Describes a discount kind and derives its category, display name and apply type from
 * BaseDiscountID or Id. BaseDiscountID drives category, name and the special check, while Id
 * drives CanChange and ApplyType. Ids from 0 up to the numeric value of
 * BaseDiscounts.CovenanteeDiscount are fixed. For Ids from 1 in that range the code decides the
 * apply type; every other Id keeps the stored one. Several flags return constants.
 */
using System;

namespace MediaPlanner.ObjectModel
{
    public class DiscountType : BusinessEntity
    {
        private DiscountApplyType _applyType;

        public DiscountType()
        {
            _applyType = DiscountApplyType.Discount;
        }

        public DiscountType(int id) : base(id)
        {
            _applyType = DiscountApplyType.Discount;
        }

        public int? BaseDiscountID { get; set; }
       
        public BaseDiscountType BaseDiscountType
        {
            get
            {
                // A missing BaseDiscountID counts as a volume discount, and so does any id outside
                // the spot kinds listed below.
                if (BaseDiscountID == null) return BaseDiscountType.VolumeDiscount;
                switch ((BaseDiscounts) BaseDiscountID)
                {
                    case BaseDiscounts.CustomSpotDiscount:
                    case BaseDiscounts.FreePositionDiscount:
                    case BaseDiscounts.FirstPositionMarkup:
                    case BaseDiscounts.SecondPositionMarkup:
                    case BaseDiscounts.ThirdPositionMarkup:
                    case BaseDiscounts.LastPositionMarkup:
                    case BaseDiscounts.BonusDiscount:
                        return BaseDiscountType.SpotDiscount;
                    default:
                        return BaseDiscountType.VolumeDiscount;
                }
            }
        }

        public string Name { get; set; }

        public string LocalizeName
        {
            get
            {
                if (BaseDiscountID == null) return Name;
                // Id 5 and any unlisted id fall through to Name, as does a missing BaseDiscountID.
                switch (BaseDiscountID.Value)
                {
                    case 1:
                        return Properties.Resources.Str_FreePositionDiscount;
                    case 2:
                        return Properties.Resources.Str_FirstPositionMarkup;
                    case 3:
                        return Properties.Resources.Str_AmountDiscount;
                    case 4:
                        return Properties.Resources.Str_SeasonDiscount;
                    case 6:
                        return Properties.Resources.Str_SecondPositionMarkup;
                    case 7:
                        return Properties.Resources.Str_ThirdPositionMarkup;
                    case 8:
                        return Properties.Resources.Str_LastPositionMarkup;
                    case 9:
                        return Properties.Resources.Str_BonusDiscount;
                    case 10:
                        return Properties.Resources.Str_CovenanteeDiscount;
                }
                return Name;
            }
        }

        public bool IsSpecialDiscount()
        {
            // Special discounts are BaseDiscountID 1, 2, 6, 7, 8 and 9. A missing id is not
            // special.
            if (BaseDiscountID == null) return false;
            switch (BaseDiscountID)
            {
                case 1: 
                case 2:
                case 6:
                case 7:
                case 8:
                case 9:
                    return true;                
            }   
            return false;
        }     

        public DiscountApplyMethod ApplyMethod { get; set; }
 
        public override string ToString()
        {
            return LocalizeName;
        }

        /// <summary>
        /// This flag and the three like it below return true for every instance.
        /// </summary>
        public bool CanSetApplyMethod
        {
            get { return true; }
        }

        public bool CanChange
        {
            get
            {
                // Ids from 0 through the numeric value of CovenanteeDiscount cannot be changed;
                // negative and larger Ids can.
                return Id < 0 || Id > Convert.ToInt32(BaseDiscounts.CovenanteeDiscount);
            }
        }

        public bool ShowInReport
        {
            get { return true; }
        }

        public bool ApplyAlways
        {
            get { return true; }
        }

        public bool ApplyAfterCostComputation
        {
            get { return true; }
        }

        public DiscountApplyType ApplyType
        {
            get
            {
                // For Ids from 1 up to CovenanteeDiscount, the getter recomputes and overwrites
                // _applyType, so a value given to the setter is replaced on the next read. For
                // example, an Id equal to SeasonDiscount always reads as Discount, and any other
                // listed-out id in range reads as Margin.
                if (Id <= 0 || Id > Convert.ToInt32(BaseDiscounts.CovenanteeDiscount))
                    return _applyType;
                switch ((BaseDiscounts) Id)
                {
                    case BaseDiscounts.FreePositionDiscount:
                    case BaseDiscounts.AmountDiscount:
                    case BaseDiscounts.SeasonDiscount:
                    case BaseDiscounts.BonusDiscount:
                        _applyType = DiscountApplyType.Discount;
                        break;
                    default:
                        _applyType = DiscountApplyType.Margin;
                        break;
                }
                return _applyType;
            }
            set { _applyType = value; }
        }
    }
}
