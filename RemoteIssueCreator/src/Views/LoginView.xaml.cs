/*
 * Code-behind for the login form. Pressing Enter runs the login button's command when it can
 * execute. Once a LoginViewModel is attached, the view hands it a function that reads the password
 * box. It focuses the login field if the login text is empty and the password field otherwise.
 */
using System;
using System.Windows;
using System.Windows.Input;
using RemoteIssueCreator.ViewModels;
using WpfUtils.Windows.BaseViews;
using WpfUtils.Windows.Helpers;

namespace RemoteIssueCreator.Views
{
    public partial class LoginView : BaseView
    {
        public LoginView()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
            KeyDown += OnKeyDown;
            this.CloseWindowByEscape();
        }

        private void OnKeyDown(object sender, KeyEventArgs key_event_args)
        {
            if (key_event_args.Key == Key.Return)
            {
                // A missing command counts as unable to execute, and a null parameter goes to both
                // calls.
                if (LoginButton.Command?.CanExecute(null)??false)
                {
                    LoginButton.Command?.Execute(null);
                }
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            var view_model = DataContext as LoginViewModel;
            if (view_model == null)
            {
                return;
            }
            // A password box's text cannot be data-bound, so the view model reads it on demand
            // through this delegate.
            view_model.GetPasswordUnsecure = new Func<string>(GetPasswordUnsecure);

            if (string.IsNullOrEmpty(view_model.LoginText))
            {
                LoginTextBox.Focus();
            }
            else
            {
                FormPasswordBox.Focus();
            }
        }

        private string GetPasswordUnsecure()
        {
            return FormPasswordBox.Password;
        }
    }
}
