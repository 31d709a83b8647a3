/*
 * View model for an unsigned user button that tracks a Selected flag. Each actual change raises a
 * property notification and posts the registered view-update callback to the WPF dispatcher.
 */
using System;
using System.Windows;
using BriraVik.NewDesign.UserButtons.ViewModel;

namespace BriraVik.NewDesign.UserButtons.Buttons.ViewModel
{
    public class UnsignedUserButtonViewModel : BaseUserButtonViewModel
    {
        private bool _selected;
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Assigning the current value returns early, so neither the notification nor a
                // view update fires.
                if (_selected == value)
                    return;
                _selected = value;
                OnPropertyChanged("Selected");
                InvokeUpdateView();
            }
        }

        private Action<UnsignedUserButtonViewModel> _updateAction;
        public UnsignedUserButtonViewModel(BaseUserButtonAreaViewModel user_button_area)
            : base(user_button_area, UserButtonType.Unsigned)
        {
        }

        /// <summary>
        /// Only one callback is held; a later call replaces it, and null turns view updates off.
        /// </summary>
        public void SetUpdateViewActions(Action<UnsignedUserButtonViewModel> update_action)
        {
            _updateAction = update_action;
        }

        private void InvokeUpdateView()
        {
            // The callback is copied to a local, so the posted work uses the one registered at the
            // time of the change, even if it is replaced before the dispatcher runs.
            var update_action = _updateAction;
            if (update_action != null)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    update_action(this);
                }));
            }
        }
    }
}
