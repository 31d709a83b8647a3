/*
 * Wraps a DateFilter model for WPF binding, exposing its start and end dates as properties that
 * write through to the model and raise change notifications. The Not option arrives through
 * OptionalHandler from a checkable menu item.
 */
using System;


namespace TORBEVIA.ExpressionFilter.WPF.ViewModels
{
    public class DateFilterViewModel<T> : FilterBaseViewModel<DataFilterEnum?, T>
    {

        public DateFilterViewModel(DateFilter<T> model)
            : base(model)
        {


        }

        /// <summary>
        /// Typed view of the base ModelT; every property below reads and writes the model through
        /// this cast, so the view model holds no date state of its own.
        /// </summary>
        public DateFilter<T> DateFilter { get { return (DateFilter<T>)this.ModelT; } }

        public DateTime DateTimeValue
        {
            get { return DateFilter.DateTimeValue; }
            set
            {
                if (DateFilter.DateTimeValue == value)
                    return;

                // A DateTime.MinValue value is not stored, but the notification below still fires,
                // so a bound control re-reads and shows the date the model kept; ToDateTimeValue
                // follows the same rule.
                if (DateTime.MinValue != value)
                    DateFilter.DateTimeValue = value;

                RaisePropertyChanged(() => DateTimeValue);
            }
        }

        public DateTime ToDateTimeValue
        {
            get { return DateFilter.ToDateTimeValue; }
            set
            {
                if (DateFilter.ToDateTimeValue == value)
                    return;

                if (value != DateTime.MinValue)
                    DateFilter.ToDateTimeValue = value;

                RaisePropertyChanged(() => ToDateTimeValue);
            }
        }

        protected override void OptionalHandler(MenuItemSelfUncheked<DataFilterEnum?> param)
        {

            // A null item or one with no enum value is ignored; a null IsChecked counts as
            // unchecked.
            if (param == null || !param.Parameter.HasValue)
                return;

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
