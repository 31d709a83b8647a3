/*
 * Code-behind for a header view that adds "playback settings" and "properties" entries to a menu
 * model once loaded, and sends layout combo box, page list and menu button input to the editor
 * view model. It finds that view model through the nearest NjmEditor2 ancestor and caches it in
 * MainVm. Layout switching is checked in the preview selection handler, which offers to save,
 * discard or cancel unsaved layout changes before the plain selection handler assigns the new
 * layout. A static helper opens the settings window modally and, on OK, pushes new player
 * settings; otherwise it restores a serialized snapshot of the settings.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Contracts.Settings;
using Controls;
using Controls.AttachedProperties;
using Controls.Helpers;
using Microsoft.Practices.Prism.Commands;
using NetHelpers.Serialization;
using NJM.Model;
using NjmEditorModule.ViewModels;
using BriraVik;
using BriraVik.AnimationWork;
using BriraVik.NewDesign.Layout.ViewModels.Support;
using BriraVik.Properties;
using BriraVik.Views;
using Resources = BriraVik.Properties.Resources;

namespace NjmEditorModule.Views2
{
    /// <summary>
    /// Interaction logic for StandartHeaderView.xaml
    /// </summary>
    public partial class StandartHeaderView
    {
        #region MenuModel

        public IMenuItemBase MenuModel
        {
            get { return (IMenuItemBase)GetValue(MenuModelProperty); }
            set { SetValue(MenuModelProperty, value); }
        }

        /// <summary>
        /// Registered as attached, so XAML can also set it on other elements; the wrapper above
        /// reads the value set on this view.
        /// </summary>
        public static readonly DependencyProperty MenuModelProperty =
            DependencyProperty.RegisterAttached("MenuModel", typeof(IMenuItemBase), typeof(StandartHeaderView));

        #endregion

        #region PlayerMenuModel

        public IMenuItemBase PlayerMenuModel
        {
            get { return (IMenuItemBase)GetValue(PlayerMenuModelProperty); }
            set { SetValue(PlayerMenuModelProperty, value); }
        }

        public static readonly DependencyProperty PlayerMenuModelProperty =
            DependencyProperty.RegisterAttached("PlayerMenuModel", typeof (IMenuItemBase), typeof (StandartHeaderView));

        #endregion

        #region FilterOnAirItems

        public bool FilterOnAirItems
        {
            get { return (bool)GetValue(FilterOnAirItemsProperty); }
            set { SetValue(FilterOnAirItemsProperty, value); }
        }

        public static readonly DependencyProperty FilterOnAirItemsProperty =
            DependencyProperty.RegisterAttached("FilterOnAirItems", typeof (bool), typeof (StandartHeaderView));

        #endregion

        private NjmEditorViewModel _mainVm;
        /// <summary>
        /// Caches only a non-null result; while no NjmEditor2 ancestor is found, null is returned
        /// and the lookup runs again on the next access.
        /// </summary>
        public NjmEditorViewModel MainVm
        {
            get { return _mainVm ?? (_mainVm = GetMainEditorVm()); }
        }

        public StandartHeaderView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        public static void ShowNjmSettingsWindow(FrameworkElement parent, IPlayer njm_player)
        {
            // The window edits StoreProperties.Instance directly, so a data-contract snapshot is
            // taken first to undo the edits if the dialog is not confirmed.
            string old_settings = NetHelpers.Serialization.SerializationHelper.SerializeDataContractToString(
                StoreProperties.Instance);

            // Kept by reference so a theme switch made in the window can be detected and reverted
            // through ThemeManager.
            ThemeInfo old_theme = StoreProperties.Instance.ThemesViewModel.CurrentTheme;

            NjmSettingsWindow settings_window = new NjmSettingsWindow {
                DataContext = StoreProperties.Instance,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            settings_window.ShowModal(parent);

            // The outcome is read from an attached property on the window; any result other than
            // OK, including simply closing, takes the revert branch.
            MessageBoxResult save_settings = WindowAttachedProperties.GetMessageBoxResult(settings_window);

            if (save_settings == MessageBoxResult.OK) {
                SjmPlayerSettings new_settings = StoreProperties.Instance.ConstructSjmPlpayerSettings();
                // A null result means nothing is pushed and the player keeps its current settings.
                if (new_settings != null)
                {
                    njm_player.SetSjmPlayerSettings(new_settings);
                }
            }
            else {
                // Rebuilds the pre-dialog state from the snapshot, copies it onto the singleton,
                // then reloads player settings from the player itself, which was not changed on
                // this path.
                StoreProperties state = NetHelpers.Serialization.SerializationHelper.DeserializeDataContractFromString(
                    typeof (StoreProperties), old_settings) as StoreProperties;

                StoreProperties.Instance.ApplyPropertiesFrom(state);
                SjmPlayerSettings old = njm_player.GetSjmPlayerSettings();
                StoreProperties.Instance.UpdateSjmPLayerSettings(old);

                // ChangeTheme is called only when the current theme object differs from the
                // captured one.
                if (ReferenceEquals(StoreProperties.Instance.ThemesViewModel.CurrentTheme, old_theme))
                {
                    return;
                }
                StoreProperties.Instance.ThemesViewModel.CurrentTheme = old_theme;
                ThemeManager.Default.ChangeTheme(old_theme);
            }
        }

        /// <summary>
        /// MenuModel must be set before Loaded, as its Children are read directly. The name check
        /// stops the separator and both items from being added again when Loaded fires a second
        /// time, for example after the view re-enters the tree.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            bool has_menu = MenuModel.Children.Any(x => x.Name == BriraVik.Properties.Resources.menu_PlaybackSettings || x.Name == BriraVik.Properties.Resources.menu_Properties);
            if (has_menu)
            {
                return;
            }

            MenuModel.Children.Add(new SeparatorMenuItem("PropertiesSeparator", true));

            DelegateCommand pb_settings = new DelegateCommand(MenuItem_OnClickPlaybackSettings);
            CommonMenuItem item = new CommonMenuItem(BriraVik.Properties.Resources.menu_PlaybackSettings, null, null, pb_settings) { IsVisible = true };
            MenuModel.Children.Add(item);

            // The view model is resolved when the item is clicked, not when it is created.
            DelegateCommand properties = new DelegateCommand(() => ShowNjmSettingsWindow(this, GetMainEditorVm().NjmPlayer));
            item = new CommonMenuItem(BriraVik.Properties.Resources.menu_Properties, null, null, properties) { IsVisible = true };
            MenuModel.Children.Add(item);
        }

        private NjmEditorViewModel GetMainEditorVm()
        {
            NjmEditor2 main_editor = this.TryFindParent<NjmEditor2>();
            return main_editor == null ? null : main_editor.DataContext as NjmEditorViewModel;
        }

        private void MenuItem_OnClickPlaybackSettings()
        {
            // Expects an NjmEditor2 ancestor whose DataContext is an NjmEditorViewModel; the cast
            // throws otherwise.
            var main_editor = this.TryFindParent<NjmEditor2>();
            var layout_vm = (NjmEditorViewModel)main_editor.DataContext;
            IPlayer player = layout_vm.NjmPlayer;
            IManager manager = layout_vm.NjmManager;

            // The third argument is the inverse of the layout's PlayerMode flag.
            PlaybackSettingsWindow playback_settings_window = new PlaybackSettingsWindow(player, manager, !layout_vm.Layout.PlayerMode)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };
            playback_settings_window.ShowModal(this);
        }

        /// <summary>
        /// Runs before the new layout is committed, so unsaved changes in the current layout can be
        /// dealt with first.
        /// </summary>
        private void LayoutsComboBox_PreviewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combobox = sender as ComboBox;
            if (combobox == null)
                return;
            var current_item = combobox.SelectionBoxItem as ILayoutInfo;
            if (current_item == null)
                return;

            // A change that only removes a selection and adds none is not a switch to another
            // layout, so no prompt is shown.
            if (e.AddedItems.Count == 0 && e.RemovedItems.Count > 0)
            {
                return;
            }

            if (!MainVm.Layout.HasChanges)
            {
                return;
            }

            MessageBoxResult r = MessageBox.Show(BriraVik.Properties.Resources.questionHasChangesLayout, BriraVik.Properties.Resources.titleChangeLayout, 
                MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);

            // Yes saves the layout, No drops its change flag, and Cancel marks the event handled;
            // in each case the prompt is not shown again for this change.
            switch (r)
            {
                case MessageBoxResult.Yes:
                    MainVm.SaveCurrentLayout(true);
                    break;
                case MessageBoxResult.No:
                    MainVm.Layout.ResetHasChanges();
                    break;
                case MessageBoxResult.Cancel:
                    e.Handled = true;
                    break;
            }
        }

        private void LayoutsComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selected item that is not a LayoutInfoExtended sets the layout info to null.
            MainVm.Layout.SelectedLayoutInfo = LayoutsComboBox.SelectedItem as LayoutInfoExtended;
        }

        /// <summary>
        /// Raises LostFocus on the focused element without moving keyboard focus, so its LostFocus
        /// handlers run before the menu button handles the press.
        /// </summary>
        private void MenuButton_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var focused = Keyboard.FocusedElement;
            if (focused != null)
            {
                focused.RaiseEvent(new RoutedEventArgs(LostFocusEvent));
            }
        }

        /// <summary>
        /// Touch counterpart of the mouse handler above, with the same effect.
        /// </summary>
        private void MenuButton_OnPreviewTouchDown(object sender, TouchEventArgs e)
        {
            var focused = Keyboard.FocusedElement;
            if (focused != null)
            {
                focused.RaiseEvent(new RoutedEventArgs(LostFocusEvent));
            }
        }

        /// <summary>
        /// Selects the page as soon as its list item is pressed, taking the page from the item's
        /// DataContext.
        /// </summary>
        private void EventSetter_OnPreviewDown(object sender, EventArgs e)
        {
            var item = sender as System.Windows.Controls.ListViewItem;
            if (item == null)
                return;
            var page_vm = item.DataContext as BriraVik.NewDesign.Pages.PageViewModel;
            if (page_vm == null)
                return;
            MainVm.Layout.SelectedPage = page_vm;
        }

        /// <summary>
        /// A touch release on a combo box item sets the layout directly from that item's
        /// DataContext.
        /// </summary>
        private void UIElement_OnTouchUp(object sender, TouchEventArgs e)
        {
            var item = sender as System.Windows.Controls.ComboBoxItem;
            if (item == null)
                return;
            var layout = item.DataContext as LayoutInfoExtended;
            if (layout == null)
                return;
            MainVm.Layout.SelectedLayoutInfo = layout;
        }
    }
}
