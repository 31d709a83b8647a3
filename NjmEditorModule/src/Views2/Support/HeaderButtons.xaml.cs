/*
 * Code-behind for a header strip of buttons that act on the LayoutViewModel taken from the
 * DataContext. The undo and redo buttons open popups that list actions. Hovering an entry
 * highlights every entry up to it, and clicking an entry runs Undo or Redo that many times. The
 * refresh, PFL and player-mode buttons each accept both touch and mouse presses. A press of one
 * kind blocks the other kind until that button's Up handler clears both flags, so one physical
 * press acts only once. Handlers that reach the view model return early while no LayoutViewModel
 * is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriraVik.NewDesign.Layout.ViewModels;
using BriraVik.NewDesign.UndoRedoManagers.Managers.Support;

namespace NjmEditorModule.Views2.Support
{
    public partial class HeaderButtons
    {
        /// <summary>
        /// Cached cast of DataContext. It is null whenever the DataContext is not a
        /// LayoutViewModel, which turns the view-model actions into no-ops.
        /// </summary>
        LayoutViewModel _layout;
        /// <summary>
        /// Each button has a touch flag and a mouse flag. The opposite input's down handler sets
        /// the flag, and only the button's Up handler clears both.
        /// </summary>
        bool _disableRefreshButtonTouchDown;
        bool _disableRefreshButtonMouseDown;
        bool _disablePflButtonTouchDown;
        bool _disablePflButtonMouseDown;
        bool _disablePlayerModeButtonTouchDown;
        bool _disablePlayerModeButtonMouseDown;

        public HeaderButtons()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _layout = DataContext as LayoutViewModel;
        }

        #region UndoRedo

        private void UndoActionsButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (_layout == null)
            {
                return;
            }
            // Clears any highlight left from an earlier hover before the popup is shown again.
            UndoActionsListView.SelectedItems.Clear();
            UndoActionsPopup.IsOpen = true;

            _layout.UpdateUndoActionDefinition();
        }

        private void RedoActionsButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (_layout == null)
            {
                return;
            }
            RedoActionsListView.SelectedItems.Clear();
            RedoActionsPopup.IsOpen = true;

            _layout.UpdateRedoActionDefinition();
        }

        /// <summary>
        /// Runs in the preview phase, so the click acts before the ListView handles the item
        /// selection itself.
        /// </summary>
        private void UndoActionsListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_layout == null)
            {
                return;
            }
            var item = sender as ListViewItem;
            if (item == null)
            {
                return;
            }
            var undoActionDefinition = item.Content as UndoActionDefinition;
            if (undoActionDefinition != null)
            {
                // SequenceNumber is used as a step count. For example, 3 calls Undo three times,
                // while 0 or a negative value calls it never, but the popup still closes.
                for (int i = 0; i < undoActionDefinition.SequenceNumber; i++)
                {
                    _layout.UndoRedoManager.Undo();
                }
            }
            UndoActionsListView.SelectedItems.Clear();
            UndoActionsPopup.IsOpen = false;
        }

        private void RedoActionsListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_layout == null)
            {
                return;
            }
            var item = sender as ListViewItem;
            if (item == null)
            {
                return;
            }
            // Redo entries are also read as UndoActionDefinition. Content of any other type skips
            // the loop, but the popup still closes.
            var undoActionDefinition = item.Content as UndoActionDefinition;
            if (undoActionDefinition != null)
            {
                for (int i = 0; i < undoActionDefinition.SequenceNumber; i++)
                {
                    _layout.UndoRedoManager.Redo();
                }
            }
            RedoActionsListView.SelectedItems.Clear();
            RedoActionsPopup.IsOpen = false;
        }

        private void UndoActionsListViewItem_MouseEnter(object sender, MouseEventArgs e)
        {
            if (_layout == null)
            {
                return;
            }
            var item = sender as ListViewItem;
            if (item == null)
            {
                return;
            }
            // Selects items 0 through the hovered index to show how far the undo will go. Hovering
            // index 2 selects items 0, 1 and 2. If IndexOf returns -1, nothing is selected.
            var sequenceNumber = UndoActionsListView.Items.IndexOf(item.Content);
            UndoActionsListView.SelectedItems.Clear();
            for (int i = 0; i < UndoActionsListView.Items.Count; i++)
            {
                if (i <= sequenceNumber)
                {
                    UndoActionsListView.SelectedItems.Add(UndoActionsListView.Items[i]);
                }
            }
        }

        private void RedoActionsListViewItem_MouseEnter(object sender, MouseEventArgs e)
        {
            if (_layout == null)
            {
                return;
            }
            var item = sender as ListViewItem;
            if (item == null)
            {
                return;
            }
            // Same range highlight as the undo list, applied to the redo list.
            var sequenceNumber = RedoActionsListView.Items.IndexOf(item.Content);
            RedoActionsListView.SelectedItems.Clear();
            for (int i = 0; i < RedoActionsListView.Items.Count; i++)
            {
                if (i <= sequenceNumber)
                {
                    RedoActionsListView.SelectedItems.Add(RedoActionsListView.Items[i]);
                }
            }
        }

        #endregion

        private void StopButton_OnTouchDown(object sender, TouchEventArgs e)
        {
            if (_layout == null)
            {
                return;
            }
            // The command's CanExecute gates the stop. The event is marked handled either way, so
            // the touch goes no further.
            if (_layout.StopCommand.CanExecute(null))
            {
                _layout.StopCommand.Execute(null);
            }
            e.Handled = true;
        }

        private void RefreshButton_OnPreviewTouchDown(object sender, TouchEventArgs e)
        {
            if (_disableRefreshButtonTouchDown)
            {
                return;
            }
            // A touch can be promoted to mouse events. Blocking the mouse path here keeps the same
            // press from reloading twice.
            _disableRefreshButtonMouseDown = true;

            ReloadCurrentLayout();

            e.Handled = true;
        }

        private void RefreshButton_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_disableRefreshButtonMouseDown)
            {
                return;
            }
            // Mirrors the touch handler: a mouse press blocks touch-down until the button is
            // released.
            _disableRefreshButtonTouchDown = true;

            ReloadCurrentLayout();

            e.Handled = true;
        }

        private void ReloadCurrentLayout()
        {
            if (_layout == null)
            {
                return;
            }
            // Further presses are ignored while this flag is true. This method sets the flag but
            // never resets it.
            if (_layout.ReloadingLayoutFromViewInProgress)
            {
                return;
            }
            _layout.ReloadingLayoutFromViewInProgress = true;
            
            // The refresh is queued at Background priority, so it runs after pending input and
            // rendering rather than inside this input handler.
            Dispatcher.BeginInvoke(new Action(() => _layout.RefreshCommand.Execute(null)), System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// It takes EventArgs, so it can serve both touch-up and mouse-up. It clears both flags so
        /// the next press of either kind is accepted.
        /// </summary>
        private void RefreshButton_OnUp(object sender, EventArgs e)
        {
            _disableRefreshButtonTouchDown = false;
            _disableRefreshButtonMouseDown = false;
        }

        private void PflButton_OnTouchDown(object sender, TouchEventArgs e)
        {
            if (_disablePflButtonTouchDown)
            {
                return;
            }
            _disablePflButtonMouseDown = true;

            SwitchPfl();

            e.Handled = true;
        }

        private void PflButton_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_disablePflButtonMouseDown)
            {
                return;
            }
            _disablePflButtonTouchDown = true;

            SwitchPfl();

            e.Handled = true;
        }

        private void SwitchPfl()
        {
            if (_layout == null)
            {
                return;
            }
            // Flips the PFL state of the layout's OriginalPlayer on every accepted press.
            _layout.OriginalPlayer.IsPFL = !_layout.OriginalPlayer.IsPFL;
        }

        /// <summary>
        /// Re-enables both PFL input paths once the press ends.
        /// </summary>
        private void PflButton_OnUp(object sender, EventArgs e)
        {
            _disablePflButtonTouchDown = false;
            _disablePflButtonMouseDown = false;
        }

        /// <summary>
        /// Uses the same mutual-blocking scheme as refresh and PFL. Unlike those, it hooks the
        /// bubbling MouseDown rather than PreviewMouseDown.
        /// </summary>
        private void PlayerModeButton_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_disablePlayerModeButtonMouseDown)
            {
                return;
            }
            _disablePlayerModeButtonTouchDown = true;

            SwitchPlayerMode();

            e.Handled = true;
        }

        private void PlayerModeButton_OnTouchDown(object sender, TouchEventArgs e)
        {
            if (_disablePlayerModeButtonTouchDown)
            {
                return;
            }
            _disablePlayerModeButtonMouseDown = true;

            SwitchPlayerMode();

            e.Handled = true;
        }

        private void SwitchPlayerMode()
        {
            if (_layout == null)
            {
                return;
            }
            // Toggles player mode on the view model, so each accepted press switches between the
            // two modes.
            _layout.PlayerMode = !_layout.PlayerMode;
        }

        private void PlayerModeButton_OnUp(object sender, EventArgs e)
        {
            // Clears both player-mode flags so the next touch or mouse press switches the mode
            // again.
            _disablePlayerModeButtonTouchDown = false;
            _disablePlayerModeButtonMouseDown = false;
        }
    }
}
