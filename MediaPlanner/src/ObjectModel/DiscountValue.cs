/*
 * Holds the default value, bounds and combination rule of one discount for a tariff scale, and
 * copies itself through ICloneable.
 */
using System;

namespace MediaPlanner.ObjectModel
{
    public class DiscountValue : BusinessEntity, ICloneable
    {
        public DiscountValue()
        {
            // The id constructor skips these assignments, so DiscountCombinationType stays at its
            // enum default rather than Addition.
            DefaultValue = MinValue = MaxValue = 0;
            DiscountCombinationType = DiscountCombinationType.Addition;
        }

        public DiscountValue(int id) : base(id)
        {
            
        }

        public TariffScale TariffScale { get; set; }
        
        public string Name { get; set; }

        public DiscountApplyMethod ApplyMethod { get; set; }
        
        public double DefaultValue { get; set; }
        
        public double MinValue { get; set; }
        
        public double MaxValue { get; set; }
        
        public int TypeId { get; set; }

        public DiscountType Type { get; set; }

        public DiscountCombinationType DiscountCombinationType { get; set; }
        
        public bool UseInMaxDiscountCalculation { get; set; }

        public object Clone()
        {          
            // The copy shares the TariffScale, Type and ApplyMethod references with the source and
            // does not copy TypeId. Its Id comes from the parameterless constructor, not from the
            // source.
            var newObj = new DiscountValue
                             {
                                 ApplyMethod = ApplyMethod,
                                 DefaultValue = DefaultValue,
                                 MaxValue = MaxValue,
                                 MinValue = MinValue,
                                 Name = Name,
                                 TariffScale = TariffScale,
                                 Type = Type,
                                 DiscountCombinationType = DiscountCombinationType,
                                 UseInMaxDiscountCalculation= UseInMaxDiscountCalculation
                             };
            return newObj;
        }
    }
}
