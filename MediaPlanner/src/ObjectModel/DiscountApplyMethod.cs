/*
 * Defines three fixed apply methods, Auto, Manual and NotApply. Each pairs a numeric value with a
 * localized title shown by ToString, and FromValue turns a stored number back into the shared
 * instance.
 */
using System;
using MediaPlanner.Properties;

namespace MediaPlanner.ObjectModel
{
    public class DiscountApplyMethod
    {
        public static DiscountApplyMethod Auto;
        public static DiscountApplyMethod Manual;
        public static DiscountApplyMethod NotApply;

        private readonly string title;
        private readonly int value;

        static DiscountApplyMethod()
        {
            // Titles are read from resources once, when the type is first initialized.
            Auto = new DiscountApplyMethod(0, Resources.Str_DiscountApplyMethod_Auto);
            Manual = new DiscountApplyMethod(1, Resources.Str_DiscountApplyMethod_Manual);
            NotApply = new DiscountApplyMethod(2, Resources.Str_DiscountApplyMethod_NotApply);
        }

        private DiscountApplyMethod(int value, string title)
        {
            this.value = value;
            this.title = title;
        }

        public int Value
        {
            get { return value; }
        }

        public string Title
        {
            get { return title; }
        }

        public static DiscountApplyMethod FromValue(int value)
        {           
            switch (value)
            {
                case 0:
                    return Auto;
                case 1:
                    return Manual;
                case 2:
                    return NotApply;
                default:
                    // Only 0, 1 and 2 map to instances; any other number throws ArgumentException.
                    throw new ArgumentException();
            }
        }

        public override string ToString()
        {
            return title;
        }
    }
}
