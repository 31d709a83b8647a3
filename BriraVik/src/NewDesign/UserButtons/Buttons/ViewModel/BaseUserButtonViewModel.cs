/*
 * Base for user-button view models. It holds the owning button area and the button type, both set
 * once in the constructor; a null area is rejected with ArgumentNullException.
 */
using System;
using BriraVik.NewDesign.UserButtons.ViewModel;
using BriraVik.NewDesign.Utils;

namespace BriraVik.NewDesign.UserButtons.Buttons.ViewModel
{
    public abstract class BaseUserButtonViewModel : BaseNotifier
    {
        internal BaseUserButtonAreaViewModel UserButtonArea { get; private set; }
        public UserButtonType Type { get; private set; }

        protected BaseUserButtonViewModel(BaseUserButtonAreaViewModel user_button_area, UserButtonType type)
        {
            if (user_button_area == null)
                throw new ArgumentNullException("user_button_area");

            UserButtonArea = user_button_area;
            Type = type;
        }
    }
}
