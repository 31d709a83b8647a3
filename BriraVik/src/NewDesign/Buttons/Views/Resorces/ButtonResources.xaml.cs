/*
 * Code-behind for a resource dictionary whose thumbs resize or move the selected buttons on a
 * layout. On each drag delta, the thumb's element name is mapped to a resize variant and the
 * layout view model is found through the enclosing BaseButtonView. An undo/redo group is opened if
 * none is open, and then the deltas are forwarded. Mouse-up closes that group only when this
 * dictionary opened it, and _isDragTracking is the flag the two handlers share.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using BriraVik.NewDesign.Buttons.ViewModels;
using BriraVik.NewDesign.Layout.ViewModels;
using BriraVik.NewDesign.UndoRedoManagers;

namespace BriraVik.NewDesign.Buttons.Views.Resorces
{
    public partial class ButtonResources : ResourceDictionary
    {
        /// <summary>
        /// Set when this dictionary starts an undo/redo group and cleared on the next thumb
        /// mouse-up, so mouse-up never stops a group opened elsewhere.
        /// </summary>
        private bool _isDragTracking;

        public ButtonResources()
        {
            InitializeComponent();
        }

        private void Thumb_OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            // A thumb whose Name matches none of the cases below falls back to BottomLeft.
            var type = BaseButtonViewModel.ResizeVariants.BottomLeft;

            var name = ((FrameworkElement) sender).Name;
            switch (name)
            {
                case "TopLeft":
                    type = BaseButtonViewModel.ResizeVariants.TopLeft;
                    break;
                case "TopRight":
                    type = BaseButtonViewModel.ResizeVariants.TopRight;
                    break;
                case "BottomLeft":
                    type = BaseButtonViewModel.ResizeVariants.BottomLeft;
                    break;
                case "BottomRight":
                    type = BaseButtonViewModel.ResizeVariants.BottomRight;
                    break;
                case "MiddleBottom":
                    type = BaseButtonViewModel.ResizeVariants.MiddleBottom;
                    break;
                case "MiddleLeft":
                    type = BaseButtonViewModel.ResizeVariants.MiddleLeft;
                    break;
                case "MiddleRight":
                    type = BaseButtonViewModel.ResizeVariants.MiddleRight;
                    break;
                case "MiddleTop":
                    type = BaseButtonViewModel.ResizeVariants.MiddleTop;
                    break;
                case "Move":
                    type = BaseButtonViewModel.ResizeVariants.Move;
                    break;
                case "FigureParameter":
                    type = BaseButtonViewModel.ResizeVariants.FigureParameter;
                    break;
            }

            var horizontalChange = e.HorizontalChange;
            var verticalChange = e.VerticalChange;

            var viewModel = GetLayoutViewModel(e.OriginalSource as DependencyObject);
            if (viewModel == null)
            {
                return;
            }

            // Drags are ignored when the selected page has a MasterId, so no group is opened and
            // no size change is sent.
            if (viewModel.SelectedPage.OriginalPage.MasterId != null)
            {
                return;
            }

            string groupName;
            // Once a group is open, later deltas of the same drag start no new one, so the whole
            // drag becomes a single undo step.
            if (!viewModel.UndoRedoManager.GroupChangingMode)
            {
                // The caption depends on the selection: with more than one selected button the
                // group-move text is used.
                groupName =  viewModel.SelectedButtons.Count > 1 ? Properties.Resources.undoRedoGroupMoveButton : Properties.Resources.undoRedoMoveButton;
                ((IGroupChanging) viewModel.UndoRedoManager).StartGroupChanging(
                    groupName);
                    _isDragTracking = true;
            }

            viewModel.SelectedButtonSizeChanging(type, horizontalChange, verticalChange);
        }

        /// <summary>
        /// Recursively climbs the visual tree and returns the first element that is a T, the child
        /// itself included; reaching the root yields null because the parent there is null and the
        /// check above ends the recursion.
        /// </summary>
        private static T FindDependencyObjectByType<T>(DependencyObject child) where T : DependencyObject
        {
            if (child == null)
                return null;

            T parentObject;

            var viewModel = child as T;
            if (viewModel != null)
            {
                parentObject = viewModel;
            }
            else
            {
                var parent = VisualTreeHelper.GetParent(child);
                parentObject = FindDependencyObjectByType<T>(parent);
            }

            return parentObject;
        }

        private void Thumb_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!_isDragTracking)
            {
                return;
            }
            // The flag is cleared before the lookup, so a failed lookup still resets tracking for
            // the next drag.
            _isDragTracking = false;

            var viewModel = GetLayoutViewModel(e.OriginalSource as DependencyObject);
            if (viewModel == null)
            {
                return;
            }

            viewModel.UndoRedoManager.StopGroupChanging();
        }

        /// <summary>
        /// Returns null when there is no enclosing BaseButtonView or its DataContext is not a
        /// BaseButtonViewModel; both handlers then do nothing.
        /// </summary>
        private static LayoutViewModel GetLayoutViewModel(DependencyObject obj)
        {
            var view = FindDependencyObjectByType<BaseButtonView>(obj);
            if (view == null)
            {
                return null;
            }

            var model = view.DataContext as BaseButtonViewModel;
            if (model == null)
            {
                return null;
            }

            return model.Layout;
        }
    }
}
