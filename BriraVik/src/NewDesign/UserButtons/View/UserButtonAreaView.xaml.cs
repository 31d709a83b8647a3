/*
 * Routes left mouse clicks in the user button area to the area view model. The DataContextChanged
 * handler stores the view model in a field. The click handler finds the button view that was hit,
 * reads that button's view model, and picks one action from the button type and the area's current
 * mode. A click outside any button only ends cleaning mode. A click on an unsigned button either
 * ends cleaning mode or selects the button. A click on any other button type ends selection mode,
 * clears the button in cleaning mode, or plays it.
 */
namespace BriraVik.NewDesign.UserButtons.View
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using BriraVik.NewDesign.UserButtons.Buttons.View;
    using BriraVik.NewDesign.UserButtons.Buttons.ViewModel;
    using BriraVik.NewDesign.UserButtons.ViewModel;
    using BriraVik.NewDesign.Utils.ViewHelpers;

    /// <summary>
    ///     Interaction logic for UserButtonAreaView.xaml
    /// </summary>
    public partial class UserButtonAreaView
    {
        /// <summary>
        /// Refreshed on every DataContext change. It is null while the DataContext is not a
        /// BaseUserButtonAreaViewModel, and then every click is ignored.
        /// </summary>
        private BaseUserButtonAreaViewModel _model;

        #region Public Methods and Operators

        public UserButtonAreaView()
        {
            this.InitializeComponent();
            this.DataContextChanged += this.OnDataContextChanged;
        }

        #endregion

        #region Methods

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this._model = this.DataContext as BaseUserButtonAreaViewModel;
        }


        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this._model == null)
            {
                return;
            }

            // A null result means the click did not resolve to a button view, so no button action
            // runs.
            var view = DependencyObjectFinder.FindDependencyObjectByType<BaseUserButtonView>(e.OriginalSource as DependencyObject);
            if (view == null)
            {
                if (this._model.CleaningMode)
                {
                    this._model.ResetCleaningMode();
                }

                return;
            }

            var model = view.DataContext as BaseUserButtonViewModel;
            if (model == null)
            {
                return;
            }

            var viewModel = this.DataContext as BaseUserButtonAreaViewModel;
            if (viewModel == null)
            {
                return;
            }

            // In cleaning mode, a click on an unsigned button only leaves that mode and selects
            // nothing.
            if (model.Type == UserButtonType.Unsigned)
            {
                if (this._model.CleaningMode)
                {
                    this._model.ResetCleaningMode();
                    return;
                }

                var unsignedModel = model as UnsignedUserButtonViewModel;
                if (unsignedModel == null)
                {
                    return;
                }

                viewModel.SetSelection(unsignedModel);
            }
            else
            {
                // Selection mode takes priority here: the click only leaves it, so a signed button
                // is neither cleared nor played by the same click.
                if (this._model.SelectionMode)
                {
                    this._model.ResetSelectionMode();
                    return;
                }

                var signedModel = model as SignedUserButtonViewModel;
                if (signedModel == null)
                {
                    return;
                }

                // In cleaning mode the clicked signed button is cleared instead of played.
                if (this._model.CleaningMode)
                {
                    this._model.ClearSignedButton(signedModel);
                    return;
                }

                this._model.PlayUserButton(signedModel);
            }
        }

        #endregion
    }
}
