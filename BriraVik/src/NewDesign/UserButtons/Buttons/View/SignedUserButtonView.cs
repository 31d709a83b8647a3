/*
 * Hosts the button view for a user button slot that has a layout button assigned. When the data
 * context becomes a SignedUserButtonViewModel, the grid registers its update callback with that
 * model. It then builds a jingle-style rectangle view if the slot belongs to an independent area,
 * or a small button view otherwise, and binds it to the model's layout button. Later resizes and
 * cleaning-mode updates are forwarded to whichever of the two views was built.
 */
using System.Windows;
using System.Windows.Controls;
using BriraVik.NewDesign.Buttons.ViewModels;
using BriraVik.NewDesign.Buttons.Views;
using BriraVik.NewDesign.UserButtons.Buttons.ViewModel;
using BriraVik.NewDesign.UserButtons.ViewModel;

namespace BriraVik.NewDesign.UserButtons.Buttons.View
{
    public class SignedUserButtonView : BaseUserButtonView
    {
        private BaseButtonView _buttonView;
        private BaseButtonViewModel _buttonViewModel;

        public SignedUserButtonView()
        {
            Margin = new Thickness(5);
            DataContextChanged += OnDataContextChanged;
            SizeChanged += OnSizeChanged;
        }

        /// <summary>
        /// Until a SignedUserButtonViewModel data context arrives, _buttonView is null, so both
        /// casts fail and the resize is ignored.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var small_button_view = _buttonView as SmallButtonView;
            if (small_button_view != null)
            {
                small_button_view.UpdateShapePathData(e.NewSize);
                return;
            }
            var small_jingle_button_view = _buttonView as SmallJingleRectangleButton;
            if (small_jingle_button_view != null)
            {
                small_jingle_button_view.UpdateShapePathData(e.NewSize);
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any other data context, including null, leaves the current child view and callback
            // untouched.
            var my_data_context = DataContext as SignedUserButtonViewModel;
            if (my_data_context == null) { return; }
            // Registering replaces any callback the model already held, so only this view receives
            // its cleaning-mode updates.
            my_data_context.SetUpdateViewActions(UpdateAction);


            // Since user buttons for independent user button area are special, we need to create specific view for them
            if (my_data_context.UserButtonArea is IndependentUserButtonAreaViewModel)
            {
                _buttonView = new SmallJingleRectangleButton();
            }
            else
            {
                _buttonView = new SmallButtonView {Margin = new Thickness(2)};
            }

            _buttonViewModel = my_data_context.LayoutButton;
            _buttonView.DataContext = _buttonViewModel;
            // Clearing first keeps a single child when the data context changes more than once.
            Children.Clear();
            Children.Add(_buttonView);
        }


        /// <summary>
        /// Runs on the dispatcher after the view model's InCleaningMode value changes, and passes
        /// the new value to the built view.
        /// </summary>
        private void UpdateAction(SignedUserButtonViewModel model)
        {
            var small_button_view = _buttonView as SmallButtonView;
            if (small_button_view != null)
            {
                small_button_view.UpdateCleaningModeHighlight(model.InCleaningMode);
                return;
            }
            var small_jingle_button_view = _buttonView as SmallJingleRectangleButton;
            if (small_jingle_button_view != null)
            {
                small_jingle_button_view.UpdateCleaningModeHighlight(model.InCleaningMode);
            }
        }
    }
}
