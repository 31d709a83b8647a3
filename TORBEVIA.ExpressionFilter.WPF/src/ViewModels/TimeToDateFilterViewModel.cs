/*
 * Exposes a TimeToDateFilter model's FromTime and ToTime TimeSpan values for WPF binding, writing
 * to the model and notifying only on change. Unlike the date view model, no value is filtered out,
 * so TimeSpan.Zero is stored like any other value.
 */
using System;


namespace TORBEVIA.ExpressionFilter.WPF.ViewModels
{
    public class TimeToDateFilterViewModel<T> : FilterBaseViewModel<DataFilterEnum?, T>
    {

        public TimeToDateFilterViewModel(TimeToDateFilter<T> model)
            : base(model)
        {


        }

        /// <summary>
        /// Typed view of the base ModelT; both properties go through this cast on every read and
        /// write.
        /// </summary>
        public TimeToDateFilter<T> TimeToDateFilter { get { return (TimeToDateFilter<T>)base.ModelT; } }

        public TimeSpan FromTime
        {
            get { return TimeToDateFilter.FromTime; }
            set
            {
                if (TimeToDateFilter.FromTime != value)
                {
                    TimeToDateFilter.FromTime = value;
                    RaisePropertyChanged(() => FromTime);
                }
            }
        }

        /// <summary>
        /// The two setters are independent: nothing here keeps ToTime at or after FromTime, so the
        /// model receives whatever order is entered.
        /// </summary>
        public TimeSpan ToTime
        {
            get { return TimeToDateFilter.ToTime; }
            set
            {
                if (TimeToDateFilter.ToTime != value)
                {
                    TimeToDateFilter.ToTime = value;
                    RaisePropertyChanged(() => ToTime);
                }

            }
        }


        protected override void OptionalHandler(MenuItemSelfUncheked<DataFilterEnum?> param)
        {

            if (param == null || !param.Parameter.HasValue)
                return;

            // Only Not is handled; a null IsChecked clears it, and any other DataFilterEnum option
            // throws ArgumentException.
            switch (param.Parameter.Value)
            {

                case DataFilterEnum.Not:
                    Not = param.IsChecked ?? false;
                    break;

                default:

                    throw new ArgumentException();
            }
        }

    }
}
