/*
 * Lets a button be dragged in the editor. A left press on a view whose DataContext is a
 * BaseButtonViewModel captures the mouse and subscribes to moves and release. Each move shifts the
 * model's X and Y by whole pixels, and release unsubscribes and frees the capture. The drag flag
 * is static, so it is shared by every attached instance.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using BriraVik.NewDesign.Buttons.ViewModels;

namespace BriraVik.NewDesign.Buttons.Views.Behaviors
{
    public class OnSelectButtonEditorBehaviors : Behavior<BaseButtonView>, System.ComponentModel.INotifyPropertyChanged
    {
        private BaseButtonViewModel _buttonViewModel;
        private Point _point;
        /// <summary>
        /// While any button is being dragged, presses on other buttons are ignored.
        /// </summary>
        private static bool _isDragging;

        protected override void OnAttached()
        {
            base.OnAttached();
            // Only the press handler stays subscribed; move and release handlers are added per
            // drag, so moves outside a drag are not handled.
            this.AssociatedObject.PreviewMouseDown += this.OnPreviewMouseDown;
        }

        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_isDragging)
                return;

            if (e.LeftButton != MouseButtonState.Pressed)
                return;

            _buttonViewModel = this.AssociatedObject.DataContext as BaseButtonViewModel;
            if (_buttonViewModel == null)
                return;

            _isDragging = true;
            // Positions are taken relative to the root rather than the button, so the reference
            // point stays stable while the button itself moves.
            _point = e.GetPosition(null);
            this.AssociatedObject.PreviewMouseUp += this.OnPreviewMouseUp;
            this.AssociatedObject.MouseMove += this.OnMouseMove;
            // Capture keeps the moves and the release arriving here even after the pointer leaves
            // the button.
            this.AssociatedObject.CaptureMouse();
        }

        private void OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            this.AssociatedObject.MouseMove -= this.OnMouseMove;
            this.AssociatedObject.PreviewMouseUp -= this.OnPreviewMouseUp;
            this.AssociatedObject.ReleaseMouseCapture();
            _isDragging = false;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            var newPoint = e.GetPosition(null);
            // Example: moving from (100, 50) to (103.7, 48.2) gives an offset of (3.7, -1.8), so X
            // grows by 3 and Y drops by 1.
            var offset = newPoint - _point;

            // The cast truncates toward zero; the dropped fraction stays in the reference point and
            // is applied on a later move.
            _buttonViewModel.X += (int)offset.X;
            _buttonViewModel.Y += (int)offset.Y;

            // Advancing the reference point by the applied amount stops the same offset being
            // applied twice.
            _point = new Point(_point.X + (int)offset.X, _point.Y + (int)offset.Y);
        }

        #region INotifyPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected virtual void OnPropertyChanged([CallerMemberName] string property_name = null)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(property_name));
            }
        }
        #endregion
    }
}
