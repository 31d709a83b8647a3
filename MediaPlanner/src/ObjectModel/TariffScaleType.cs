/*
 * Defines a closed set of three tarification kinds, with numeric values 0, 1 and 2 and localized
 * names. The constructor is private, so the static fields are the only instances and can be
 * compared by reference. FromValue maps a stored number back to one of them, and TariffScaleTypes
 * lists them in value order.
 */
using System;
using System.Collections.Generic;
using MediaPlanner.Collections;
using MediaPlanner.Properties;

namespace MediaPlanner.ObjectModel
{
    public class TariffScaleType
    {
        public static readonly TariffScaleType PerSecond;
        public static readonly TariffScaleType ForPlacement;
        public static readonly TariffScaleType ForStepping;

        /// <summary>
        /// Creates the list before the instances, so they can be added to it in value order.
        /// </summary>
        static TariffScaleType()
        {
            tariffScaleTypes = new List<TariffScaleType>();
            PerSecond = new TariffScaleType(0, () => Resources.Str_TarificationType_PerSecond);
            ForPlacement = new TariffScaleType(1, () => Resources.Str_TarificationType_PerShow);
            ForStepping = new TariffScaleType(2, () => Resources.Str_TarificationType_PerStep);
            tariffScaleTypes.Add(PerSecond);
            tariffScaleTypes.Add(ForPlacement);
            tariffScaleTypes.Add(ForStepping);
        }

        /// <summary>
        /// Invoked on every ToString call, so the text is read from resources at that time rather
        /// than fixed when the type loads.
        /// </summary>
        private readonly Fun<string> description;
        private readonly int value;
        private static List<TariffScaleType> tariffScaleTypes;

        private TariffScaleType(int value, Fun<string> description)
        {
            this.value = value;
            this.description = description;
        }

        public int Value
        {
            get { return value; }
        }

        /// <summary>
        /// Any value other than 0, 1 or 2 throws ArgumentException.
        /// </summary>
        public static TariffScaleType FromValue(int value)
        {
            switch (value)
            {
                case 0:
                    return PerSecond;
                case 1:
                    return ForPlacement;
                case 2:
                    return ForStepping;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Returns the shared list itself, not a copy.
        /// </summary>
        public static List<TariffScaleType> TariffScaleTypes
        {
            get { return tariffScaleTypes; }
        }


        public override string ToString()
        {
            return description();
        }
    }
}
