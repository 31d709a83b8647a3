/*
 * Keeps user buttons in a separate layout owned by the manager, found by the machine name or
 * created as a Jukebox layout with one page. Assigned buttons are copies of layout buttons with a
 * new id and UserButtonPosition set to their slot. They are added to both the page's model buttons
 * and the page view model, then merged into the current layout through the LayoutViewModel
 * extensions so the player sees them. A "next" slot index is advanced cyclically on each play and
 * highlighted. Page styling follows StoreProperties, subscribed in the constructor and
 * unsubscribed in Dispose.
 */
using System;
using System.ComponentModel;
using System.Linq;
using NJM;
using NJM.Model;
using BriraVik.AnimationWork;
using BriraVik.NewDesign.Buttons.ViewModels;
using BriraVik.NewDesign.Buttons.Utils;
using BriraVik.NewDesign.Layout.ViewModels;
using BriraVik.NewDesign.Pages;
using BriraVik.NewDesign.UserButtons.Buttons.ViewModel;
using BriraVik.NewDesign.UserButtons.ViewModel.Support;
using IButton = NJM.Model.IButton;
using IPage = NJM.Model.IPage;
using CommonJmLayout = NJM.CommonJmLayout;

namespace BriraVik.NewDesign.UserButtons.ViewModel
{
    /// <summary>
    /// Use this class when user buttons stores independent from main layout.
    /// </summary>
    public class IndependentUserButtonAreaViewModel : BaseUserButtonAreaViewModel
    {
        /// <summary>
        /// Set after the first LoadLayoutConfig call; later calls do not reload.
        /// </summary>
        private bool _layoutLoaded;
        private readonly IManager _originalManager;
        private ILayout _userButtonLayout;
        private PageViewModel _pageViewModel;
        /// <summary>
        /// Slot played by PlayNextUserButton; -1 when FindNextButtonIndex finds no signed slot.
        /// </summary>
        private int _selectedButtonIndex;

        /// <summary>
        /// No config provider is passed to the base; storage goes through original_manager instead.
        /// </summary>
        public IndependentUserButtonAreaViewModel(LayoutViewModel layout, IManager original_manager) : base(layout, null)
        {
            if (original_manager == null)
                throw new ArgumentNullException("original_manager");

            _originalManager = original_manager;
            StoreProperties.Instance.PropertyChanged += InstanceOnPropertyChanged;
        }

        private void LoadIndependentLayout()
        {
            // The first layout whose title equals the machine name is used; without one a new
            // unsaved layout is built.
            var layout_info = _originalManager.GetUserButtonLayouts().FirstOrDefault(x => x.Title == Environment.MachineName);
            _userButtonLayout = layout_info != null ? _originalManager.LoadLayout(layout_info.Id) : new CommonJmLayout { Title = Environment.MachineName, Type = LayoutType.Jukebox };

            if (_userButtonLayout.Pages == null)
                _userButtonLayout.Pages = new System.Collections.Generic.List<IPage>();

            // Guarantees at least one page, so the FirstOrDefault below has a page to wrap.
            if (_userButtonLayout.Pages.Count == 0)
                _userButtonLayout.Pages.Add(new CommonJmPage
                {
                    GridHeight = 50,
                    GridWidth = 50,
                    ButtonsCornerRound = 4,
                    ButtonTextFont = new FontInfo(),
                    ButtonCounterFont = new FontInfo(),
                });

            var page = _userButtonLayout.Pages.FirstOrDefault();
            if (page == null)
                return;

            // The old page view model is detached before disposal so its PropertyChanged no longer
            // triggers uploads.
            if (_pageViewModel != null)
            {
                _pageViewModel.PropertyChanged -= PageViewModelOnPropertyChanged;
                _pageViewModel.Dispose();
            }

            _pageViewModel = new PageViewModel(page, Layout);
            UpdateOriginalPage(_pageViewModel.OriginalPage);

            foreach (var btn in page.Buttons)
                _pageViewModel.ButtonViewModels.Add(new JingleButtonViewModel(btn, _pageViewModel, Layout));

            _pageViewModel.PropertyChanged += PageViewModelOnPropertyChanged;

            lock (_itemsLock)
            {
                Items.Clear();

                // At most 20 slots are built. Slot i is signed when a stored button has
                // UserButtonPosition equal to i; buttons at higher positions get no slot but stay
                // on the page.
                var visible_items = Math.Min(_itemsCount, 20);
                BaseButtonViewModel matched_button;
                for (var i = 0; i < visible_items; i++)
                {
                    matched_button = _pageViewModel.ButtonViewModels.FirstOrDefault(b => b.OriginalButton.UserButtonPosition == i);
                    if (matched_button == null)
                        Items.Add(new UnsignedUserButtonViewModel(this));
                    else
                    {
                        // The matched layout button is hidden and shown through its
                        // SignedUserButtonViewModel wrapper.
                        matched_button.Visibility = System.Windows.Visibility.Hidden;
                        Items.Add(new SignedUserButtonViewModel(this, matched_button));
                        LayoutButtonUids[i] = ((INamedUnique)matched_button.OriginalButton).Id;
                    }
                }
            }

            if (HasAnySignedButton())
            {
                // Starts the next-play pointer at slot 0 when it is signed, otherwise at the
                // following signed slot.
                _selectedButtonIndex = Items[0] is SignedUserButtonViewModel ? 0 : FindNextButtonIndex();
                SetNextButtonHighlight(_selectedButtonIndex);
            }
        }

        public override void SaveLayoutConfig()
        {
            // The independent layout is saved only once it has been loaded, but the player is
            // reloaded in every case.
            if (_userButtonLayout != null)
                _originalManager.SaveLayout(_userButtonLayout);

            // always update current layout
            this.Layout.UpdatePlayerLayout();
        }

        public override void UploadUserButtons()
        {
            if (_pageViewModel == null)
                return;

            // add buttons to current layout.
            Layout.UploadIndependentUserButtons(_pageViewModel);
        }

        public override void UnloadUserButtons()
        {
            // remove buttons from current layout.
            Layout.UnloadIndependentUserButtons();
        }

        public override void LoadLayoutConfig(string layout_id)
        {
            // layout_id is ignored here; the independent layout is the same for every main layout.
            if (!_layoutLoaded)
            {
                LoadIndependentLayout();
            }
            _layoutLoaded = true;
        }

        /// <summary>
        /// Any page property change re-uploads the page so the layout view and player pick it up.
        /// </summary>
        private void PageViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // force update layout view to render button changes.
            Layout.UploadIndependentUserButtons(_pageViewModel);
        }

        public override void AsignButton(BaseButtonViewModel layout_button)
        {
            if (!SelectionMode)
                return;

            var item = GetSelectedEmptyButton();
            if (item == null)
                return;

            var index = Items.IndexOf(item);
            // Works on a copy so the original layout button is left unchanged.
            var btn_model = layout_button.OriginalButton.CreateCopy(null);
            if (btn_model == null)
                return;

            // A copy with the default channel takes its source page's channel, so it plays on the
            // same channel as before.
            if (btn_model.BeatPlayerChannel == BeatPlayerChannelEnum.BeatPlayerChannelDefault && layout_button.OriginalPage != null)
                btn_model.BeatPlayerChannel = layout_button.OriginalPage.BeatPlayerChannel;

            // A fresh id and an empty NextButtons list detach the copy from the source layout's
            // chaining; UserButtonPosition ties it to this slot on reload.
            btn_model.Id = BaseButtonViewModel.NewButtonID;
            btn_model.NextButtons.Clear();
            btn_model.UserButtonPosition = index;
            btn_model.TitleHorizontalAlignment = ButtonContentHorizontalAlignmentEnum.Center;

            // A zero back colour is replaced by the source page's button colour.
            if (btn_model.BackColor == 0 && layout_button.OriginalPage != null)
                btn_model.BackColor = layout_button.OriginalPage.ButtonBackColor;

            var buttonViewModel = new JingleButtonViewModel(btn_model, _pageViewModel, Layout);
            buttonViewModel.Visibility = System.Windows.Visibility.Hidden;
            // костыльный код по срочному заданию драйвения скорости цикла анимашек
            buttonViewModel.SetButtonsAreaSize(Layout.GetButtonsAreaSize());
            
            // If the page's button collection cannot be changed, nothing is assigned and the slot
            // stays empty.
            var mutable_btn_collection = _pageViewModel.OriginalPage.Buttons as System.Collections.Generic.ICollection<IButton>;
            if (mutable_btn_collection == null)
                return;

            if (!IndexInRange(index, Items.Count) && !IndexInRange(index, LayoutButtonUids.Length))
                return;

            Items[index] = new SignedUserButtonViewModel(this, buttonViewModel);
            LayoutButtonUids[index] = btn_model.Id;

            // The model is added to the page so it is saved, and the view model is added so the
            // layout shows it.
            mutable_btn_collection.Add(btn_model);
            _pageViewModel.ButtonViewModels.Add(buttonViewModel);
            Layout.UploadIndependentUserButtons(_pageViewModel);
            _needToSaveAfterSelectionMode = true;

            // As in the dependent area, the selection moves to the next unsigned slot or selection
            // mode ends.
            for (var i = index; i < Items.Count; i++)
            {
                if (!IndexInRange(i, Items.Count))
                    break;

                var unsigned_item = Items[i] as UnsignedUserButtonViewModel;
                if (unsigned_item == null)
                    continue;

                unsigned_item.Selected = true;
                return;
            }

            SelectionMode = false;
        }

        /// <summary>
        /// Removes the button from the slot, the page view model and the page model, disposes its
        /// view model and saves.
        /// </summary>
        public override void ClearSignedButton(SignedUserButtonViewModel user_button)
        {
            if (!Items.Contains(user_button))
                return;

            var index = Items.IndexOf(user_button);
            Items[index] = new UnsignedUserButtonViewModel(this);
            LayoutButtonUids[index] = null;

            // remove one button from internal layout
            if (_pageViewModel.ButtonViewModels.Contains(user_button.LayoutButton))
                _pageViewModel.ButtonViewModels.Remove(user_button.LayoutButton);

            if (_pageViewModel.OriginalPage.Buttons.Contains(user_button.LayoutButton.OriginalButton))
            {
                var mutable_btn_collection = _pageViewModel.OriginalPage.Buttons as System.Collections.Generic.ICollection<IButton>;
                if (mutable_btn_collection != null)
                    mutable_btn_collection.Remove(user_button.LayoutButton.OriginalButton);
            }

            user_button.LayoutButton.Dispose();
            SaveLayoutConfig();

            if (Items.All(x => x.Type == UserButtonType.Unsigned))
                ResetCleaningMode();
        }

        /// <summary>
        /// After the base clears the slots, the page's buttons and view models are emptied, the
        /// layout is saved and the next-play pointer returns to slot 0.
        /// </summary>
        public override void ClearAllUserButtons()
        {
            base.ClearAllUserButtons();

            // remove buttons from internal layout and config file
            var mutable_btn_collection = _pageViewModel.OriginalPage.Buttons as System.Collections.Generic.ICollection<IButton>;
            if (mutable_btn_collection != null)
                mutable_btn_collection.Clear();

            _pageViewModel.ButtonViewModels.ForEach(b => b.Dispose());
            _pageViewModel.ButtonViewModels.Clear();

            SaveLayoutConfig();
            _selectedButtonIndex = 0;
        }

        /// <summary>
        /// Plays the slot at _selectedButtonIndex; nothing happens when it is -1, out of range or
        /// unsigned.
        /// </summary>
        public override void PlayNextUserButton()
        {
            if (!IndexInRange(_selectedButtonIndex, Items.Count))
                return;

            var cur_button = Items[_selectedButtonIndex] as SignedUserButtonViewModel;
            if (cur_button != null)
                PlayUserButton(cur_button);
        }

        /// <summary>
        /// Clears every highlight, plays the button, then moves the pointer to the next signed slot
        /// and highlights it. With signed slots 1 and 3 of five, playing 3 moves the pointer to 1.
        /// </summary>
        public override void PlayUserButton(SignedUserButtonViewModel user_button)
        {
            ResetNextButtonHighlight();

            if (!Items.Contains(user_button))
                return;

            base.PlayUserButton(user_button);

            _selectedButtonIndex = Items.IndexOf(user_button);
            _selectedButtonIndex = FindNextButtonIndex();
            SetNextButtonHighlight(_selectedButtonIndex);
        }

        /// <summary>
        /// Searches cyclically from the slot after _selectedButtonIndex, checking each slot once,
        /// and returns -1 if none is signed. With one signed slot the search wraps back to it. An
        /// out-of-range start begins at 0, so slot 0 is checked last.
        /// </summary>
        private int FindNextButtonIndex()
        {
            var index = _selectedButtonIndex;
            if (!IndexInRange(index, Items.Count))
                index = 0;

            var count = Items.Count;
            for (var i = 0; i < count; i++)
            {
                if (++index >= count)
                    index = 0;

                var user_button = Items[index] as SignedUserButtonViewModel;
                if (user_button != null)
                    return index;
            }

            return -1;
        }

        private void SetNextButtonHighlight(int index)
        {
            if (index < 0)
                return;

            var user_button = Items[index] as SignedUserButtonViewModel;
            if (user_button == null)
                return;

            user_button.LayoutButton.SetForceNextHighlight();
        }

        private bool HasAnySignedButton()
        {
            return Items.Any(x => x is SignedUserButtonViewModel);
        }

        private void ResetNextButtonHighlight()
        {
            foreach (var item in Items)
            {
                var user_button = item as SignedUserButtonViewModel;
                if (user_button != null)
                    user_button.LayoutButton.ResetForceNextHighlight();
            }
        }

        private bool IndexInRange(int index, int count)
        {
            return index >= 0 && index < count;
        }

        /// <summary>
        /// Copies the StoreProperties style onto the page; the values are cast to int.
        /// </summary>
        private void UpdateOriginalPage(IPage page)
        {
            page.ButtonsCornerRound = (int)StoreProperties.Instance.UserButtonCornerRadius;
            page.ButtonTextColor = StoreProperties.Instance.UserButtonFontColor;
            page.ButtonCounterFont.FontSize = (int)StoreProperties.Instance.UserButtonCounterFontSize;
            page.ButtonTextFont.FontSize = (int)StoreProperties.Instance.UserButtonFontSize;
            page.ButtonCounterFont.FontSize = (int)StoreProperties.Instance.UserButtonFontSize;
        }

        /// <summary>
        /// Only these four properties are applied; other changes are ignored.
        /// </summary>
        private void InstanceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_pageViewModel == null)
                return;

            switch (e.PropertyName)
            {
                case nameof(StoreProperties.UserButtonFontColor):
                    _pageViewModel.OriginalPage.ButtonTextColor = StoreProperties.Instance.UserButtonFontColor;
                    break;

                case nameof(StoreProperties.UserButtonCornerRadius):
                    _pageViewModel.OriginalPage.ButtonsCornerRound = (int)StoreProperties.Instance.UserButtonCornerRadius;
                    break;

                case nameof(StoreProperties.UserButtonCounterFontSize):
                    _pageViewModel.OriginalPage.ButtonCounterFont.FontSize = (int)StoreProperties.Instance.UserButtonCounterFontSize;
                    break;

                case nameof(StoreProperties.UserButtonFontSize):
                    _pageViewModel.OriginalPage.ButtonTextFont.FontSize = (int)StoreProperties.Instance.UserButtonFontSize;
                    _pageViewModel.OriginalPage.ButtonCounterFont.FontSize = (int)StoreProperties.Instance.UserButtonFontSize;
                    _pageViewModel.UpdateView(); // Update view explicitly for font size changes.
                    break;
            }
        }

        /// <summary>
        /// Unsubscribing from the StoreProperties singleton stops it from keeping this instance
        /// alive.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            StoreProperties.Instance.PropertyChanged -= InstanceOnPropertyChanged;
        }
    }
}
