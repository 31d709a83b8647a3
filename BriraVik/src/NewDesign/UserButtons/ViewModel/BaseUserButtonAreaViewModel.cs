/*
 * Holds the ordered list of user button slots for a layout and keeps it in step with store
 * settings. Assigned layout button ids live in a fixed 20-slot array, and UpdateItemsCount turns
 * the first configured number of them into signed or empty slot view models. Found layout buttons
 * are added to the layout's rendering list. Any change to the store's user button properties
 * triggers that rebuild. Selection and cleaning modes set flags on the slots, and leaving
 * selection mode after a change saves the layout config through the derived class.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using NJM.Model;
using BriraVik.AnimationWork;
using BriraVik.NewDesign.Buttons.ViewModels;
using BriraVik.NewDesign.Layout.ViewModels;
using BriraVik.NewDesign.UserButtons.Buttons.ViewModel;
using BriraVik.NewDesign.UserButtons.ConfigProvider;
using BriraVik.NewDesign.Utils;

namespace BriraVik.NewDesign.UserButtons.ViewModel
{
    public abstract class BaseUserButtonAreaViewModel : BaseNotifier, IDisposable
    {
        protected const int USER_BUTTONS_MAX_COUNT = 20;

        public ObservableCollection<BaseUserButtonViewModel> Items { get; set; }
        protected readonly object _itemsLock = new object();

        protected int _itemsCount;
        /// <summary>
        /// Index i holds the id of the layout button assigned to slot i, or null or empty for an
        /// unassigned slot.
        /// </summary>
        protected readonly string[] LayoutButtonUids = new string[USER_BUTTONS_MAX_COUNT];

        protected string _layoutID;

        /// <summary>
        /// Was were any changes in selection mode
        /// </summary>
        protected bool _needToSaveAfterSelectionMode;

        private bool _selectionMode;
        public bool SelectionMode
        {
            get { return _selectionMode; }
            protected set
            {
                // The config is saved only on a true-to-false transition with pending changes, and
                // the save runs before the flag changes and the notification is raised.
                if (_selectionMode && !value && _needToSaveAfterSelectionMode)
                {
                    SaveLayoutConfig();
                    _needToSaveAfterSelectionMode = false;
                }
                _selectionMode = value;
                OnPropertyChanged("SelectionMode");
            }
        }

        private bool _cleaningMode;
        public bool CleaningMode
        {
            get { return _cleaningMode; }
            set
            {
                _cleaningMode = value;
                OnPropertyChanged("CleaningMode");
            }
        }

        protected readonly LayoutViewModel Layout;
        protected readonly IUserButtonConfigProvider ConfigProvider;

        protected BaseUserButtonAreaViewModel(LayoutViewModel layout, IUserButtonConfigProvider config_provider)
        {
            Layout = layout;
            ConfigProvider = config_provider;
            // The subscription to the store singleton is removed in Dispose; while it stays
            // attached, the store holds a reference to this area and keeps triggering rebuilds.
            StoreProperties.Instance.PropertyChanged += StorePropertiesOnPropertyChanged;
            _itemsCount = StoreProperties.Instance.UserButtonsCount;
            Items = new ObservableCollection<BaseUserButtonViewModel>();
        }

        public abstract void LoadLayoutConfig(string layout_id);

        public abstract void SaveLayoutConfig();

        public abstract void UploadUserButtons();

        public abstract void UnloadUserButtons();

        public abstract void AsignButton(BaseButtonViewModel layout_button);

        public abstract void ClearSignedButton(SignedUserButtonViewModel user_button);

        public abstract void PlayNextUserButton();

        private void StorePropertiesOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null || e.PropertyName == null) { return; }
            // The match is a case-insensitive substring test, so any store property whose name
            // contains userbutton, such as UserButtonsCount, rebuilds the slots.
            if (!e.PropertyName.ToLower().Contains("userbutton")) { return;}
            _itemsCount = StoreProperties.Instance.UserButtonsCount;
            UpdateItemsCount();
        }
        
        protected void UpdateItemsCount()
        {
            // The count is clamped to the array size, so a store count of 25 gives 20 slots and a
            // count of -3 gives none.
            var user_buttons_count = _itemsCount;
            if (user_buttons_count < 0) { user_buttons_count = 0; }
            if (user_buttons_count > LayoutButtonUids.Length) { user_buttons_count = LayoutButtonUids.Length; }
            lock (_itemsLock)
            {
                Items.Clear();
                for (int i = 0; i < user_buttons_count; i++)
                {
                    BaseUserButtonViewModel user_button;
                    string id = LayoutButtonUids[i];
                    // An unassigned id, or an id with no matching layout button, yields an empty
                    // slot.
                    if (string.IsNullOrEmpty(id))
                    {
                        user_button = new UnsignedUserButtonViewModel(this);
                    }
                    else
                    {
                        var layout_button = Layout.LayoutButtons.FirstOrDefault(x => x.OriginalButton.Id == id);
                        if (layout_button == null)
                        {
                            user_button = new UnsignedUserButtonViewModel(this);
                        }
                        else
                        {
                            // A found button is added to the layout's rendering list only once and
                            // is sized to the layout's buttons area.
                            if (!Layout.RenderingButtons.Contains(layout_button))
                            {
                                Layout.RenderingButtons.Add(layout_button);
                                layout_button.SetButtonsAreaSize(Layout.GetButtonsAreaSize());
                            }
                            user_button = new SignedUserButtonViewModel(this, layout_button);
                        }
                    }
                    Items.Add(user_button);
                }
            }
            // Runs after the lock is released, once the rendering list contains every signed
            // slot's button.
            Layout.UpdateRenderingButtonsVisibility();
        }

        /// <summary>
        /// Resets mode to default
        /// </summary>
        public void ResetSelectionMode()
        {
            SelectionMode = false;
            ResetSelectedEmptyButton();
        }

        /// <summary>
        /// Sets selection mode and selection for unsigned user button
        /// </summary>
        /// <param name="user_button"></param>
        public void SetSelection(UnsignedUserButtonViewModel user_button)
        {
            // Every other selected empty slot is cleared first, so at most one empty slot stays
            // selected.
            ResetSelectedEmptyButton(user_button);
            user_button.Selected = true;
            SelectionMode = true;
        }

        protected UnsignedUserButtonViewModel GetSelectedEmptyButton()
        {
            // Returns the first selected empty slot in list order, or null when none is selected.
            return Items.Where(b => b is UnsignedUserButtonViewModel).Cast<UnsignedUserButtonViewModel>().FirstOrDefault(b => b.Selected);
        }

        /// <summary>
        /// Deselect buttons that are in selected state
        /// </summary>
        /// <param name="skipping_button"></param>
        private void ResetSelectedEmptyButton(UnsignedUserButtonViewModel skipping_button = null)
        {
            if (skipping_button == null)
            {
                Items.Where(b => b is UnsignedUserButtonViewModel).Cast<UnsignedUserButtonViewModel>()
                    .Where(b => b.Selected)
                    .ToList()
                    .ForEach(b =>
                    {
                        b.Selected = false;
                    });
            }
            else
            {
                Items.Where(b => b is UnsignedUserButtonViewModel).Cast<UnsignedUserButtonViewModel>()
                    .Where(b => b != skipping_button && b.Selected)
                    .ToList()
                    .ForEach(b =>
                    {
                        b.Selected = false;
                    });
            }
        }

        public virtual void ClearAllUserButtons()
        {
            // Signed slots are replaced in place with new empty ones, so the slot count stays the
            // same, and then all twenty stored ids are cleared.
            for (int i = 0; i < Items.Count; i++)
            {
                if (!(Items[i] is UnsignedUserButtonViewModel))
                {
                    Items[i] = new UnsignedUserButtonViewModel(this);
                }
            }

            for (int i = 0; i < LayoutButtonUids.Length; i++)
            {
                LayoutButtonUids[i] = null;
            }
        }

        public void SetCleaningMode()
        {
            // Selection mode is left first, which may save pending changes, and then each signed
            // slot is flagged so its view shows the cleaning highlight.
            ResetSelectionMode();
            CleaningMode = true;
            Items.Where(b => b is SignedUserButtonViewModel).Cast<SignedUserButtonViewModel>().ToList()
                .ForEach(b => { b.InCleaningMode = true; });
        }

        public void ResetCleaningMode()
        {
            CleaningMode = false;
            Items.Where(b => b is SignedUserButtonViewModel).Cast<SignedUserButtonViewModel>().ToList()
                .ForEach(b => { b.InCleaningMode = false; });
        }

        /// <summary>
        /// We need to play 1st Signed user button
        /// </summary>
        protected void PlayFirstButton()
        {
            // Finds the first slot in list order whose type is Signed; if there is none, nothing
            // is played.
            var firstSigned = Items.FirstOrDefault(x => x.Type == UserButtonType.Signed);
            if (firstSigned == null)
            {
                return;
            }

            var button = (SignedUserButtonViewModel) firstSigned;

            PlayUserButton(button);
        }

        protected SignedUserButtonViewModel _lastPlayedUserButton;

        public virtual void PlayUserButton(SignedUserButtonViewModel user_button)
        {
            // The button is recorded before the layout plays it by its original button id.
            _lastPlayedUserButton = user_button;
            Layout.PlayButton(user_button.LayoutButton.OriginalButton.Id);
        }

        public bool Disposed { get; private set; }

        public virtual void Dispose()
        {
            // Dispose only unsubscribes from the store; the slots and layout references are left
            // as they are.
            Disposed = true;
            StoreProperties.Instance.PropertyChanged -= StorePropertiesOnPropertyChanged;
        }
    }
}
