/*
 * Represents a user button slot bound to a layout button and tracks whether it is shown in
 * cleaning mode. Setting InCleaningMode to a new value raises a property change. It also queues a
 * call to the registered view callback on the application dispatcher.
 */
using System;
using System.Windows;
using BriraVik.NewDesign;
using BriraVik.NewDesign.Buttons.ViewModels;
using BriraVik.NewDesign.UserButtons.ViewModel;

namespace BriraVik.NewDesign.UserButtons.Buttons.ViewModel
{
    public class SignedUserButtonViewModel : BaseUserButtonViewModel
    {
        public BaseButtonViewModel LayoutButton { get; private set; }
        
        public SignedUserButtonViewModel(
            BaseUserButtonAreaViewModel user_button_area,
            BaseButtonViewModel layout_button)
            : base(user_button_area, UserButtonType.Signed)
        {
            LayoutButton = layout_button;
        }

        private Action<SignedUserButtonViewModel> _updateAction;
        public void SetUpdateViewActions(Action<SignedUserButtonViewModel> update_action)
        {
            _updateAction = update_action;
        }

        private void InvokeUpdateView()
        {
            // The callback is copied into a local before being queued. It runs asynchronously, so
            // the view reads the model's state when the call executes, not when it was queued.
            var action = _updateAction;
            if (action != null)
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() => action(this)));
            }
        }

        private bool _inCleaningMode;
        public bool InCleaningMode
        {
            get { return _inCleaningMode; }
            set
            {
                if (_inCleaningMode == value) { return; }
                _inCleaningMode = value;
                OnPropertyChanged("InCleaningMode");
                InvokeUpdateView();
            }
        }
    }
}
