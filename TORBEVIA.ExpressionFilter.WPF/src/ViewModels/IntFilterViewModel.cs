/*
 * Exposes an IntFilter model's integer value to WPF bindings, writing through to the model and
 * notifying only when the value actually changes, and maps the Not menu option onto the inherited
 * Not flag.
 */
using System;
using System.Security.Permissions;


namespace TORBEVIA.ExpressionFilter.WPF.ViewModels
{
    public class IntFilterViewModel<T> : FilterBaseViewModel<IntFilterEnum?, T>
    {
        public IntFilterViewModel(IntFilter<T> model)
            : base(model)
        {


        }

        public IntFilter<T> IntFillter { get { return (IntFilter<T>)this.ModelT; } }

        public int IntValue
        {

            get { return IntFillter.IntValue; }

            set
            {

                if (IntFillter.IntValue != value)
                {

                    IntFillter.IntValue = value;
                    RaisePropertyChanged(() => IntValue);
                }


            }
        }



        protected override void OptionalHandler(MenuItemSelfUncheked<IntFilterEnum?> param)
        {

            // A null item or one with no enum value is ignored; a null IsChecked below counts as
            // unchecked, and any option other than Not throws ArgumentException.
            if (param == null || !param.Parameter.HasValue)
                return;

            switch (param.Parameter.Value)
            {

                case IntFilterEnum.Not:
                    Not = param.IsChecked ?? false;
                    break;

                default:

                    throw new ArgumentException();
            }
        }



    }
}
