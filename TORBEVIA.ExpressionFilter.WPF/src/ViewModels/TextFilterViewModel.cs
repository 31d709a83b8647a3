/*
 * Binds a text filter model's search string, case option and extended parameters for WPF, each
 * property reading and writing the model directly. Menu options for IgnoreCase and Not are routed
 * through OptionalHandler, which sets the matching property so the IgnoreCase change check and
 * notification still apply.
 */
using System;


namespace TORBEVIA.ExpressionFilter.WPF.ViewModels
{
    public class TextFilterViewModel<T> : FilterBaseViewModel<TextFilterEnum?, T>
    {
        public TextFilterViewModel(TextFilterBase<T> model)
            : base(model)
        {


        }

        public TextFilterBase<T> TextFilter { get { return ((TextFilterBase<T>)this.ModelT); } }


        /// <summary>
        /// Passes straight through to the model with no equality check and no change notification,
        /// so bound views are not told when it is set.
        /// </summary>
        public IConvertible ExtendedParams
        {
            get { return this.TextFilter.ExtendedParams; }
            set { this.TextFilter.ExtendedParams = value; }
        }

        public bool IgnoreCase
        {
            get { return TextFilter.IgnoreCase; }
            set
            {
                if (TextFilter.IgnoreCase != value)
                {
                    TextFilter.IgnoreCase = value;
                    RaisePropertyChanged(() => IgnoreCase);
                }
            }
        }

        public string StringValue
        {


            get { return TextFilter.StringValue; }
            set
            {


                // Comparing first means setting the same string again neither touches the model
                // nor raises a notification.
                if (TextFilter.StringValue != value)
                {
                    TextFilter.StringValue = value;
                    RaisePropertyChanged(() => StringValue);
                }

            }
        }


        protected override void OptionalHandler(MenuItemSelfUncheked<TextFilterEnum?> param)
        {

            if (param == null || !param.Parameter.HasValue)
                return;

            // Matches on the nullable value itself; after the HasValue check only a defined option
            // reaches here, and anything besides IgnoreCase or Not throws ArgumentException.
            switch (param.Parameter)
            {

                case TextFilterEnum.IgnoreCase:
                    IgnoreCase = param.IsChecked ?? false;
                    break;
                case TextFilterEnum.Not:
                    Not = param.IsChecked ?? false;
                    break;
                default:

                    throw new ArgumentException();
            }
        }

    }
}
