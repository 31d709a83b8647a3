/*
 * Keeps user-button slots as button ids stored per layout through the config provider, pointing at
 * buttons that already live in the main layout. Loading fills up to 20 slots of LayoutButtonUids
 * from the stored array, and assigning or clearing a slot writes Items and LayoutButtonUids at the
 * same index, so the two must stay aligned. Clearing saves at once, while assigning only sets
 * _needToSaveAfterSelectionMode. Upload and unload are empty because the buttons are never copied
 * out of the layout.
 */
using NJM.Model;
using BriraVik.NewDesign.Buttons.ViewModels;
using BriraVik.NewDesign.Layout.ViewModels;
using BriraVik.NewDesign.UserButtons.ConfigProvider;
using BriraVik.NewDesign.UserButtons.Buttons.ViewModel;
using System.Linq;

namespace BriraVik.NewDesign.UserButtons.ViewModel
{
    /// <summary>
    /// Use this class when user buttons has been configured in original layout.
    /// </summary>
    public class DependentUserButtonAreaViewModel : BaseUserButtonAreaViewModel
    {
        public DependentUserButtonAreaViewModel(LayoutViewModel layout, IUserButtonConfigProvider config_provider) : base(layout, config_provider)
        {
        }

        public override void LoadLayoutConfig(string layout_id)
        {
            // Remembered so that SaveLayoutConfig writes back under the same layout id.
            _layoutID = layout_id;

            var config = ConfigProvider.GetConfig(layout_id);
            // With no stored config every slot is cleared, so ids from a previously loaded layout
            // do not survive.
            if (config == null)
            {
                for (var i = 0; i < LayoutButtonUids.Length; i++)
                    LayoutButtonUids[i] = null;
                UpdateItemsCount();
                return;
            }

            // Copies at most 20 entries and pads short arrays with null: a 3-entry config gives
            // ids in slots 0 to 2 and null in 3 to 19. LayoutButtonUids must hold at least 20
            // entries or this loop throws.
            for (var i = 0; i < 20; i++)
                LayoutButtonUids[i] = config.Length > i ? config[i] : null;

            UpdateItemsCount();
        }

        public override void SaveLayoutConfig()
        {
            ConfigProvider.SaveConfig(_layoutID, LayoutButtonUids.ToArray());
        }

        public override void UploadUserButtons()
        {
        }

        public override void UnloadUserButtons()
        {
        }

        public override void AsignButton(BaseButtonViewModel layout_button)
        {
            if (!SelectionMode)
                return;

            var item = GetSelectedEmptyButton();
            if (item == null)
                return;

            // Items and LayoutButtonUids share the same index, so the slot's view model and stored
            // id change together.
            var index = Items.IndexOf(item);
            Items[index] = new SignedUserButtonViewModel(this, layout_button);
            LayoutButtonUids[index] = (layout_button.OriginalButton as INamedUnique).Id;
            _needToSaveAfterSelectionMode = true;

            // Moves the selection to the next unsigned slot after the one just filled. For
            // example, with five slots and slot 2 filled, an unsigned slot 3 becomes selected; if
            // slots 3 and 4 are signed, selection mode ends.
            for (var i = index; i < Items.Count; i++)
            {
                var unsigned_item = Items[i] as UnsignedUserButtonViewModel;
                if (unsigned_item == null)
                    continue;

                unsigned_item.Selected = true;
                return;
            }

            SelectionMode = false;
        }

        public override void ClearSignedButton(SignedUserButtonViewModel user_button)
        {
            if (!Items.Contains(user_button))
                return;

            var index = Items.IndexOf(user_button);
            Items[index] = new UnsignedUserButtonViewModel(this);
            LayoutButtonUids[index] = null;
            // Unlike assignment, clearing persists immediately.
            SaveLayoutConfig();

            if (Items.All(x => x.Type == UserButtonType.Unsigned))
                ResetCleaningMode();
        }

        public override void ClearAllUserButtons()
        {
            base.ClearAllUserButtons();
            SaveLayoutConfig();
        }

        /// <summary>
        /// Plays the first signed slot after the last played one, falling back to PlayFirstButton
        /// when nothing has been played, the button is gone, or no later slot is signed.
        /// </summary>
        public override void PlayNextUserButton()
        {
            if (_lastPlayedUserButton == null || !Items.Contains(_lastPlayedUserButton))
            {
                PlayFirstButton();
                return;
            }

            int index = Items.IndexOf(_lastPlayedUserButton);
            if (index < 0)
                return;

            lock (_itemsLock)
            {
                for (var i = index + 1; i < Items.Count; ++i)
                {
                    var user_button = Items[i] as SignedUserButtonViewModel;
                    if (user_button == null)
                        continue;

                    PlayUserButton(user_button);
                    return;
                }
            }

            PlayFirstButton();
        }
    }
}
