using System.Collections.Generic;
using MediaPlanner.ObjectModel;
using Xunit;

namespace MediaPlanner.Tests
{
    /// <summary>
    /// The price of a media plan: the tariffication turns the plan's discounts into one ratio that the
    /// cost of its spots is multiplied by, and rounds money as the plan's precision says.
    /// </summary>
    public class MediaPlanPriceTests
    {
        private static UsedDiscount Discount(double value, DiscountApplyType apply, DiscountCombinationType combination, int? baseDiscount = null, bool enabled = true)
        {
            var type = new DiscountType { BaseDiscountID = baseDiscount };
            var discount = new UsedDiscount(new DiscountValue { Type = type, DiscountCombinationType = combination, DefaultValue = value });
            discount.ApplyType = apply;
            discount.Enabled = enabled;
            return discount;
        }

        [Fact]
        public void A_plans_discounts_add_up_as_percents_then_multiply_the_rest()
        {
            var discounts = new List<UsedDiscount>
            {
                Discount(10, DiscountApplyType.Discount, DiscountCombinationType.Addition),
                Discount(5, DiscountApplyType.Margin, DiscountCombinationType.Addition),
                Discount(20, DiscountApplyType.Discount, DiscountCombinationType.Multiplication),
            };

            decimal ratio = Tariffication.GetCmnDiscountRatio(discounts);

            // The 10 % discount and the 5 % margin add up to -5 %, then the 20 % discount multiplies: 0.95 * 0.8.
            Assert.Equal(0.76m, ratio);
            Assert.Equal(760m, 1000m * ratio);
        }

        [Fact]
        public void Disabled_and_per_spot_discounts_stay_out_of_the_plans_ratio()
        {
            var discounts = new List<UsedDiscount>
            {
                Discount(10, DiscountApplyType.Discount, DiscountCombinationType.Addition, enabled: false),
                Discount(30, DiscountApplyType.Discount, DiscountCombinationType.Multiplication, baseDiscount: 1),
                Discount(15, DiscountApplyType.Margin, DiscountCombinationType.Multiplication),
            };

            // The given 2 % stands first; the per-spot (special) discount and the disabled one are not counted.
            Assert.Equal(1.173m, Tariffication.GetCmnDiscountRatio(discounts, null, 0, 2));
        }

        [Fact]
        public void Money_rounds_half_away_from_zero_by_default_and_to_even_otherwise()
        {
            Assert.Equal(2.35m, Tariffication.Round(2.345m, 2, PrecissionType.BankingPrecission));
            Assert.Equal(-2.35m, Tariffication.Round(-2.345m, 2, PrecissionType.BankingPrecission));
            Assert.Equal(2.34m, Tariffication.Round(2.345m, 2, (PrecissionType)1));
        }
    }
}
