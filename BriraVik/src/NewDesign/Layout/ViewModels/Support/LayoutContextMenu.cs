/*
 * Backs the layout editor's context menu. Each command is a RelayCommand that pairs an action with
 * a guard reading the shared LayoutViewModel, and most guards refuse in player mode or on
 * master-page content. Copy stores references to the selected button view models. Paste clones
 * their underlying buttons, gives the clones fresh negative ids, rewires links among them, shifts
 * the group toward the grid cell recorded by SetLastClickPosition, and adds them as one undo
 * group. SetLastClickPosition should therefore run before Paste for the offset to follow the
 * click.
 */
using TORBEVIA.Core;
using NJM.Model;
using BriraVik.NewDesign.Buttons.Utils;
using BriraVik.NewDesign.Buttons.ViewModels;
using BriraVik.NewDesign.UndoRedoManagers;
using BriraVik.NewDesign.Utils;
using BriraVik.ViewModels.Support;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace BriraVik.NewDesign.Layout.ViewModels.Support
{
    public class LayoutContextMenu : BaseNotifier
    {
        #region Constants

        /// <summary>
        /// Owning layout view model; every command reads its mode, selection and page, and all
        /// changes go through it.
        /// </summary>
        private readonly LayoutViewModel _layoutViewModel;

        #endregion

        #region Variables

        /// <summary>
        /// Static, so it is shared by all instances and decremented atomically; pasted ids run -2,
        /// -3 and so on and stay distinct across menus within one process run.
        /// </summary>
        private static int _newButtonId = -1;
        private Visibility _visibility;

        /// <summary>
        /// Holds references, not clones. Cloning happens at paste time, so a paste reflects the
        /// buttons' state at that moment, and the same list can be pasted repeatedly.
        /// </summary>
        private ObservableCollection<BaseButtonViewModel> _copiedButtonsList;
        /// <summary>
        /// Last click in grid cells, not pixels, set by SetLastClickPosition and used as the paste
        /// target.
        /// </summary>
        private uint _mouseDownLocX;
        private uint _mouseDownLocY;

        #endregion

        #region Public properties

        public Visibility Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                OnPropertyChanged("Visibility");
            }
        }

        public ICommand SetCreateNewButtonsModeCommand { get; private set; }
        public ICommand CopyButtonsCommand { get; private set; }
        public ICommand PasteButtonsCommand { get; private set; }
        public ICommand DeleteButtonsCommand { get; private set; }
        public ICommand SelectAllPageButtonsCommand { get; private set; }
        public ICommand PlayButtonCommand { get; private set; }

        #endregion

        public LayoutContextMenu(LayoutViewModel layout_view_model)
        {
            _layoutViewModel = layout_view_model;
            Initialize();
        }

        #region Private functions

        private void Initialize()
        {
            SetCreateNewButtonsModeCommand = new RelayCommand(SetCreateNewButtonModeClick, CanSetCreateNewButtonModeClick);
            CopyButtonsCommand = new RelayCommand(CopyButtonsClick, CanCopyButtonsClick);
            PasteButtonsCommand = new RelayCommand(PasteButtonsClick, CanPasteButtonsClick);
            DeleteButtonsCommand = new RelayCommand(DeleteButtonsClick, CanDeleteButtonsClick);
            SelectAllPageButtonsCommand = new RelayCommand(SelectAllPageButtonsClick, CanSelectAllPageButtonsClick);
            PlayButtonCommand = new RelayCommand(PlayButtonClick, CanPlayButtonClick);
            _copiedButtonsList = new ObservableCollection<BaseButtonViewModel>();
        }

        #endregion

        #region Public functions

        public void UpdateVisibility()
        {
            // The menu shows only when a page is selected and the layout is in editing mode.
            Visibility = _layoutViewModel.SelectedPage != null && !_layoutViewModel.PlayerMode ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        #region SetCreateNewButtonMode region

        public void SetCreateNewButtonModeClick(object obj = null)
        {
            // Opens an undo group without closing it here, so buttons created in this mode can be
            // grouped; the mode flag is set afterwards.
            _layoutViewModel.UndoRedoManager.StartGroupChanging();
            _layoutViewModel.CreateNewButtonsMode = true;
        }

        public bool CanSetCreateNewButtonModeClick(object obj = null)
        {
            return (_layoutViewModel.SelectedPage != null && !_layoutViewModel.PlayerMode && !_layoutViewModel.SelectedButtonIsOnMasterPage());
        }

        #endregion

        #region Copy region

        public void CopyButtonsClick(object obj = null)
        {
            _copiedButtonsList.Clear();

            // Takes a snapshot of the selection; the list is cleared first, so a copy replaces the
            // earlier one rather than appending to it.
            foreach (var old in _layoutViewModel.SelectedButtons.ToList())
                _copiedButtonsList.Add(old);
        }

        public bool CanCopyButtonsClick(object obj = null)
        {
            if (_layoutViewModel.PlayerMode)
                return false;

            // Buttons without an Id cannot be copied; one such button in the selection disables
            // copy for all of them.
            if (_layoutViewModel.SelectedButtons.Any(x => x.OriginalButton.Id == null))
                return false;

            return _layoutViewModel.GetSelectedButtonsCount() > 0;
        }

        #endregion

        #region Paste region

        public void PasteButtonsClick(object obj = null)
        {
            try
            {
                var paste_buttons_list = new System.Collections.Generic.List<IButton>();

                foreach (var copy in _copiedButtonsList)
                {
                    // Clones every copied button first; if any clone fails, the method returns
                    // before the layout or selection is touched.
                    var original_button_copy = copy.OriginalButton.CreateCopy(_layoutViewModel.LogStream);
                    if (original_button_copy == null)
                        return;

                    paste_buttons_list.Add(original_button_copy);
                }
                
                // Maps each clone's old id to its new one. A repeated old id makes Add throw, and
                // the catch below logs it and the paste stops.
                var new_ids = new System.Collections.Generic.Dictionary<string, string>();

                foreach (var button in paste_buttons_list)
                {
                    if (button.Id != null)
                    {
                        var old_id = button.Id;
                        button.Id = GetNewButtonId();
                        new_ids.Add(old_id, button.Id);
                    }
                }

                foreach (var button in paste_buttons_list)
                {
                    // Links to buttons pasted in the same batch keep working by pointing at the
                    // new ids; links to anything outside the pasted set are dropped. Iterating a
                    // ToList copy lets Remove run mid-loop.
                    foreach (var link in button.NextButtons.ToList())
                        if (new_ids.ContainsKey(link.BtnId))
                            link.BtnId = new_ids[link.BtnId];
                        else
                            button.NextButtons.Remove(link);
                }

                IButton min_x = null;
                IButton min_y = null;

                // min_x is the leftmost clone and min_y the topmost, each picked independently.
                foreach(var button in paste_buttons_list)
                {
                    if (min_x == null || button.LocationX < min_x.LocationX)
                        min_x = button;

                    if (min_y == null || button.LocationY < min_y.LocationY)
                        min_y = button;
                }

                int? copies_offset_x = null;
                int? copies_offset_y = null;

                if(paste_buttons_list.Count > 0 && min_x != null && min_y != null)
                {
                    // The offset moves the group's top-left toward the click. Example: click at
                    // cell (10,4), leftmost button at (2,3), topmost at (5,1) gives an x offset of
                    // 10 - min(2,5) = 8 and a y offset of 4 - min(3,1) = 3.
                    copies_offset_x = (int)(_mouseDownLocX - Math.Min(min_x.LocationX, min_y.LocationX));
                    copies_offset_y = (int)(_mouseDownLocY - Math.Min(min_x.LocationY, min_y.LocationY));
                }

                // The old selection is cleared so that only the pasted buttons end up selected.
                _layoutViewModel.ClearSelectedButtons();

                var buttons_area = _layoutViewModel.GetButtonsAreaSize();
                // All additions below fall into one undo group, so a single undo removes the whole
                // paste.
                _layoutViewModel.UndoRedoManager.StartGroupChanging();

                foreach(var button in paste_buttons_list)
                {
                    // With an empty list the offsets stay null and fall back to 0.
                    CorrectPasteCoordinates(button, copies_offset_x ?? 0, copies_offset_y ?? 0);
                    var button_viewmodel = new JingleButtonViewModel(button, _layoutViewModel.SelectedPage, _layoutViewModel);
                    button_viewmodel.SetButtonsAreaSize(buttons_area);
                    _layoutViewModel.AddButtonToCurrentPage(button_viewmodel, true);
                    _layoutViewModel.AddToSelectedButtons(button_viewmodel);
                    button_viewmodel.Selected = true;
                }

                _layoutViewModel.UndoRedoManager.StopGroupChanging();
            }
            catch (Exception exc)
            {
                _layoutViewModel.LogStream.WriteException(exc, "Error while pasting buttons", "PasteButtonsClick");   
            }
        }

        public bool CanPasteButtonsClick(object obj = null)
        {
            if (_layoutViewModel.PlayerMode)
                return false;

            if (_layoutViewModel.SelectedButtonIsOnMasterPage())
                return false;

            return _copiedButtonsList.Any();
        }

        #endregion

        #region Delete region

        public void DeleteButtonsClick(object obj = null)
        {
            try
            {
                // Uses a snapshot, so the loop is unaffected if deleting changes SelectedButtons;
                // every deletion sits inside one undo group.
                var selected_buttons = _layoutViewModel.SelectedButtons.ToList();

                _layoutViewModel.UndoRedoManager.StartGroupChanging();

                // The second argument is true only when more than one button is deleted at once.
                foreach (var button in selected_buttons)
                    _layoutViewModel.DeleteButtonFromCurrentPage(button, selected_buttons.Count > 1);
                
                _layoutViewModel.UndoRedoManager.StopGroupChanging();
            }
            catch (Exception exc)
            {
                _layoutViewModel.LogStream.WriteException(exc, "Error while deleting buttons", "DeleteButtonsClick");   
            }
        }

        public bool CanDeleteButtonsClick(object obj = null)
        {
            if (_layoutViewModel.PlayerMode)
                return false;

            if (_layoutViewModel.SelectedButtonIsOnMasterPage())
                return false;
          
            return _layoutViewModel.GetSelectedButtonsCount() > 0;
        }

        #endregion

        #region Select all page buttons region

        public void SelectAllPageButtonsClick(object obj = null)
        {
            try
            {
                var selected_page_buttons = _layoutViewModel.GetSelectedPageButtons();
                // A null result leaves the current selection unchanged.
                if (selected_page_buttons == null)
                    return;

                // Clears first so the resulting selection is exactly this page's buttons.
                _layoutViewModel.ClearSelectedButtons();

                foreach (var button in selected_page_buttons)
                {
                    button.Selected = true;
                    _layoutViewModel.AddToSelectedButtons(button);
                }
            }
            catch (Exception exc)
            {
                _layoutViewModel.LogStream.WriteException(exc, "Error while selecting all buttons", "SelectAllPageButtonsClick");   
            }
        }

        public bool CanSelectAllPageButtonsClick(object obj = null)
        {
            if (_layoutViewModel == null || _layoutViewModel.PlayerMode || _layoutViewModel.SelectedPage == null || _layoutViewModel.SelectedPage.OriginalPage == null)
                return false;

            // Select-all is refused on pages tied to a master, which have MasterId set.
            return !_layoutViewModel.SelectedPage.OriginalPage.MasterId.HasValue;
        }

        #endregion

        #region Play button region

        private void PlayButtonClick(object obj = null)
        {
            try
            {
                var selected_button = _layoutViewModel.GetSelectedButton();
                if (selected_button == null)
                    return;

                // Plays by the underlying button's Id, not by the view model.
                _layoutViewModel.PlayButton(selected_button.OriginalButton.Id);
            }
            catch (Exception exc)
            {
                _layoutViewModel.LogStream.WriteException(exc, "Error while playing button", "PlayButtonClick");
            }
        }

        private bool CanPlayButtonClick(object obj = null)
        {
            var selected_button = _layoutViewModel.GetSelectedButton();
            if (selected_button == null)
                return false;

            // Play needs a selected button that has an Id, and is off while multi-editing mode is
            // on.
            return selected_button.OriginalButton.Id != null && !selected_button.Layout.MultiEditingButtonModeEnabled;
        }

        #endregion

        public void SetLastClickPosition(double position_x, double position_y)
        {
            // Converts pixels to grid cells by dividing by the cell size and truncating: 250 px
            // with 40-px cells gives cell 6.
            _mouseDownLocX = (uint)(position_x / _layoutViewModel.GridCellWidth);
            _mouseDownLocY = (uint)(position_y / _layoutViewModel.GridCellHeight);
        }

        private void CorrectPasteCoordinates(IButton button, int offset_x, int offset_y)
        {
            var x_loc = (int)button.LocationX;
            var y_loc = (int)button.LocationY;

            x_loc += offset_x;
            y_loc += offset_y;

            // Without a page the method returns before writing back, so the button keeps its
            // unshifted location.
            if (_layoutViewModel.SelectedPage == null || _layoutViewModel.SelectedPage.OriginalPage == null)
                return;

            // Past the right edge, the button is placed so its right side meets the grid edge:
            // grid width 20, button width 3 and x 22 give x 17. Negative values clamp to 0, and
            // the same rule applies vertically.
            if (x_loc >= _layoutViewModel.SelectedPage.OriginalPage.GridWidth)
                x_loc = (int)(_layoutViewModel.SelectedPage.OriginalPage.GridWidth - button.Width);
            else if (x_loc < 0)
                x_loc = 0;

            if (y_loc >= _layoutViewModel.SelectedPage.OriginalPage.GridHeight)
                y_loc = (int)(_layoutViewModel.SelectedPage.OriginalPage.GridHeight - button.Height);
            else if (y_loc < 0)
                y_loc = 0;

            button.LocationX = (uint)x_loc;
            button.LocationY = (uint)y_loc;
        }

        private static string GetNewButtonId()
        {
            // Interlocked keeps ids unique even if pastes run on several threads.
            var unique_id = Interlocked.Decrement(ref _newButtonId);
            return unique_id.ToString();
        }
    }
}
