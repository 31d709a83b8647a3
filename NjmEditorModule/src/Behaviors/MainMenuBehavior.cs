/*
 * Builds and drives the editor's main menu as a WPF behavior attached to the editor view. It fills
 * two parallel menu trees, MenuRoot and MenuInlineRoot, whose items either raise routed
 * NjmEditorCommands handled through command bindings on the view, or run Prism DelegateCommands
 * that call private handlers here. Setting MainVm subscribes to the layout's PropertyChanged, and
 * the StoreProperties singleton is watched for HeaderView; both paths end in
 * UpdateMenuItemsVisibility, which shows or hides each item by its Name according to player mode
 * and user-button state. Visibility can only be refreshed once MainVm.Layout and both menu roots
 * exist, so the bound VM and OnAttached each try the refresh. Most handlers open a modal window
 * centred on the view and log exceptions to MainVm.LogStream instead of rethrowing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interactivity;
using Controls;
using Controls.AttachedProperties;
using Controls.Helpers;
using Microsoft.Practices.Prism.Commands;
using BriraVik;
using BriraVik.AnimationWork;
using BriraVik.NewDesign.Layout.ViewModels;
using BriraVik.NewDesign.Layout.ViewModels.Support;
using System.Collections.Generic;
using BriraVik.NewDesign.Pages;
using TORBEVIA.Core;
using Microsoft.Win32;
using NJM.Model;
using BriraVik.ViewModels;
using BriraVik.Views;
using NjmEditorModule.ViewModels;
using NjmEditorModule.Views;
using GroupSelector = NjmEditorModule.Views.GroupSelector;
using GroupsEditor = NjmEditorModule.Views.GroupsEditor;
using BriraVik.NewDesign.UndoRedoManagers;

namespace NjmEditorModule.Behaviors
{
   public class MainMenuBehavior : Behavior<Views2.NjmEditor2>
    {
      #region Properties

      private GridLength _previousPropertiesGridLength;

      public MainMenuBehavior()
        {
         // Subscribes in the constructor rather than in OnAttached, so HeaderView changes reach
         // this instance from the moment it is created.
         StoreProperties.Instance.PropertyChanged += StorePropertiesPropertyChanged;
        }

       /// <summary>
       /// The change callback runs each time the bound view model changes, and it is what hooks the
       /// layout's PropertyChanged to menu visibility.
       /// </summary>
       public static readonly DependencyProperty MainVmProperty =
         DependencyProperty.Register( "MainVm", typeof (NjmEditorViewModel), typeof (MainMenuBehavior), 
         new PropertyMetadata( null, PropertyChangedCallback ) );

        public NjmEditorViewModel MainVm
        {
            get { return (NjmEditorViewModel)GetValue( MainVmProperty ); }
            set { SetValue( MainVmProperty, value ); }
        }

        /// <summary>
        /// Assigned by PrepareMenuItems during OnAttached. It has no change callback, so nothing
        /// here reacts when it is replaced from outside.
        /// </summary>
        public static readonly DependencyProperty MenuRootProperty =
         DependencyProperty.Register( "MenuRoot", typeof (IMenuItemBase), typeof (MainMenuBehavior) );

        public IMenuItemBase MenuRoot
        {
            get { return (IMenuItemBase)GetValue( MenuRootProperty ); }
            set { SetValue( MenuRootProperty, value ); }
        }

        /// <summary>
        /// Same item set as MenuRoot, plus a MasterLayoutSeparator, for the inline header view; it
        /// is built alongside MenuRoot so both show the same visibility state.
        /// </summary>
        public static readonly DependencyProperty MenuInlineRootProperty =
         DependencyProperty.Register("MenuInlineRoot", typeof(IMenuItemBase), typeof(MainMenuBehavior));

        public IMenuItemBase MenuInlineRoot
        {
            get { return (IMenuItemBase)GetValue(MenuInlineRootProperty); }
            set { SetValue(MenuInlineRootProperty, value); }
        }


      #endregion

      /// <summary>
      /// Menus are built before the command bindings and before any visibility refresh. If MainVm
      /// was bound before attaching, its callback ran while both roots were still null and skipped
      /// the refresh, so the refresh is repeated here whenever the layout is already available.
      /// </summary>
      protected override void OnAttached()
        {
            base.OnAttached();

            PrepareMenuItems();
            PrepareCommandBindings();

            if (MainVm != null && MainVm.Layout != null)
               UpdateMenuItemsVisibility();
        }

        /// <summary>
        /// Every binding shares OnCanExecute, so enabling rules live in one place. Commands raised
        /// from elements inside the associated view route up to these bindings.
        /// </summary>
        private void PrepareCommandBindings()
        {
            AssociatedObject.CommandBindings.Add( new CommandBinding( NjmEditorCommands.SaveLayout, SaveLayout, OnCanExecute ) );
            AssociatedObject.CommandBindings.Add( new CommandBinding( NjmEditorCommands.ExportLayouts, ExportLayouts, OnCanExecute ) );
            AssociatedObject.CommandBindings.Add( new CommandBinding( NjmEditorCommands.ImportLayouts, ImportLayouts, OnCanExecute ) );
            AssociatedObject.CommandBindings.Add( new CommandBinding( NjmEditorCommands.CreatePage, CreatePage, OnCanExecute ) );
            AssociatedObject.CommandBindings.Add( new CommandBinding( NjmEditorCommands.InsertMasterPage, ShowInsertMasterPage, OnCanExecute ) );
            AssociatedObject.CommandBindings.Add( new CommandBinding( NjmEditorCommands.CreateCopySelectePages, CreateCopySelectePages, OnCanExecute ) );
            AssociatedObject.CommandBindings.Add( new CommandBinding( NjmEditorCommands.DeleteSelectedPages, DeleteSelectedPages, OnCanExecute ) );
        }

        /// <summary>
        /// The roots are containers with no text or command. Items are later matched by Name
        /// against the same strings passed here as the first constructor argument, so renaming a
        /// resource or separator string here must be matched in UpdateMenuItemVisibility.
        /// </summary>
        private void PrepareMenuItems()
        {
         MenuRoot = new MenuItemBase( null, null, null, null) { IsVisible = true };


         MenuRoot.Children.Add( new MenuItemBase( Properties.Resources.menuSaveLayout, null, null, NjmEditorCommands.SaveLayout ) { IsVisible = true } );
            MenuRoot.Children.Add(new MenuItemBase(Properties.Resources.menuCreatePage, null, null, NjmEditorCommands.CreatePage) { IsVisible = true });

            MenuRoot.Children.Add(new MenuItemBase(Properties.Resources.menuCreateCopySelectePages, null, null, NjmEditorCommands.CreateCopySelectePages) { IsVisible = true });
            MenuRoot.Children.Add(new MenuItemBase(Properties.Resources.menuDeleteSelectedPages, null, null, NjmEditorCommands.DeleteSelectedPages) { IsVisible = true });
            MenuRoot.Children.Add( new MenuItemBase( Properties.Resources.menuShowMasterPageSelector, null, null, NjmEditorCommands.InsertMasterPage ) { IsVisible = true } );
            // Items built from a DelegateCommand with only an action can always execute, so
            // OnCanExecute never disables them; only visibility limits them.
            MenuRoot.Children.Add(new MenuItemBase(Properties.Resources.menuMasterLayoutUsageStatistics, null, null, new DelegateCommand(ShowMasterLayoutUsageStatistics)) { IsVisible = true });
            MenuRoot.Children.Add(new SeparatorMenuItem("EditorMenuSeparator", true));
            MenuRoot.Children.Add( new MenuItemBase( Properties.Resources.menuLayoutsEditor, null, null, new DelegateCommand( ShowLayoutsEditor ) ) { IsVisible = true });
            MenuRoot.Children.Add( new MenuItemBase( Properties.Resources.menuGroupsEditor, null, null, new DelegateCommand(ShowGroupsEditor)) { IsVisible = true });

            MenuRoot.Children.Add(new MenuItemBase( Properties.Resources.menuGroupsSelector, null, null, new DelegateCommand(ShowGroupsSelector)) { IsVisible = true });
            MenuRoot.Children.Add(new SeparatorMenuItem("GroupsSelectorSeparator", true));

            MenuRoot.Children.Add(new SeparatorMenuItem("ExportMenuSeparator", true));

            MenuRoot.Children.Add( new MenuItemBase( Properties.Resources.menuExportLayouts, null, null, NjmEditorCommands.ExportLayouts ) { IsVisible = true });
            MenuRoot.Children.Add(new MenuItemBase(Properties.Resources.menuImportLayouts, null, null, NjmEditorCommands.ImportLayouts) { IsVisible = true });

         // The four user-button items start hidden. UpdateMenuItemVisibility decides their real
         // state from PlayerMode and IsUserButtonsVisible.
         MenuRoot.Children.Add( new MenuItemBase( BriraVik.Properties.Resources.menu_ShowUserButtons, null, null, new DelegateCommand(ShowUserButtons)) { IsVisible = false });
         MenuRoot.Children.Add( new MenuItemBase( BriraVik.Properties.Resources.menu_CleaningModeUserButtons, null, null, new DelegateCommand( CleaningModeUserButtons ) ) { IsVisible = false } );
         MenuRoot.Children.Add( new MenuItemBase( BriraVik.Properties.Resources.menu_ClearAllUserButtons, null, null, new DelegateCommand( ClearAllUserButtons ) ) { IsVisible = false } );
         MenuRoot.Children.Add( new MenuItemBase( BriraVik.Properties.Resources.menu_CollapseUserButtons, null, null, new DelegateCommand(CollapseUserButtons)) { IsVisible = false });

         // No visibility rule names ChangeLayoutSeparator, so its visibility is fixed here from
         // the header view in effect at build time: shown in the standard view for this menu.
         MenuRoot.Children.Add(new SeparatorMenuItem("ChangeLayoutSeparator", StoreProperties.Instance.HeaderView == JinglesHeaderView.StandartView));
         MenuRoot.Children.Add(new MenuItemBase(BriraVik.Properties.Resources.titleChangeLayout, null, null, new DelegateCommand(LoadLayout)) { IsVisible = true });

         MenuInlineRoot = new MenuItemBase( null, null, null, null) { IsVisible = true };


         MenuInlineRoot.Children.Add( new MenuItemBase( Properties.Resources.menuSaveLayout, null, null, NjmEditorCommands.SaveLayout ) { IsVisible = true } );
         MenuInlineRoot.Children.Add(new MenuItemBase(Properties.Resources.menuCreatePage, null, null, NjmEditorCommands.CreatePage) { IsVisible = true });
         MenuInlineRoot.Children.Add(new MenuItemBase(Properties.Resources.menuCreateCopySelectePages, null, null, NjmEditorCommands.CreateCopySelectePages) { IsVisible = true });
         MenuInlineRoot.Children.Add(new MenuItemBase(Properties.Resources.menuDeleteSelectedPages, null, null, NjmEditorCommands.DeleteSelectedPages) { IsVisible = true });
         // Only the inline menu has this separator, which is hidden with the editing items outside
         // player mode.
         MenuInlineRoot.Children.Add(new SeparatorMenuItem("MasterLayoutSeparator", true));
         MenuInlineRoot.Children.Add(new MenuItemBase(Properties.Resources.menuShowMasterPageSelector, null, null, NjmEditorCommands.InsertMasterPage) { IsVisible = true });
         MenuInlineRoot.Children.Add(new MenuItemBase(Properties.Resources.menuMasterLayoutUsageStatistics, null, null, new DelegateCommand(ShowMasterLayoutUsageStatistics)) { IsVisible = true });
         MenuInlineRoot.Children.Add(new SeparatorMenuItem("EditorMenuSeparator", true));
         MenuInlineRoot.Children.Add(new MenuItemBase(Properties.Resources.menuLayoutsEditor, null, null, new DelegateCommand(ShowLayoutsEditor)) { IsVisible = true });
         MenuInlineRoot.Children.Add(new MenuItemBase(Properties.Resources.menuGroupsEditor, null, null, new DelegateCommand(ShowGroupsEditor)) { IsVisible = true });
         MenuInlineRoot.Children.Add(new MenuItemBase(Properties.Resources.menuGroupsSelector, null, null, new DelegateCommand(ShowGroupsSelector)) { IsVisible = true });
         MenuInlineRoot.Children.Add(new SeparatorMenuItem("GroupsSelectorSeparator", true));
         MenuInlineRoot.Children.Add(new SeparatorMenuItem("ExportMenuSeparator", true));
         MenuInlineRoot.Children.Add( new MenuItemBase( Properties.Resources.menuExportLayouts, null, null, NjmEditorCommands.ExportLayouts ) { IsVisible = true });
         MenuInlineRoot.Children.Add(new MenuItemBase(Properties.Resources.menuImportLayouts, null, null, NjmEditorCommands.ImportLayouts) { IsVisible = true });

         MenuInlineRoot.Children.Add(new MenuItemBase(BriraVik.Properties.Resources.menu_ShowUserButtons, null, null, new DelegateCommand(ShowUserButtons)) { IsVisible = false });
         MenuInlineRoot.Children.Add(new MenuItemBase(BriraVik.Properties.Resources.menu_CleaningModeUserButtons, null, null, new DelegateCommand(CleaningModeUserButtons)) { IsVisible = false });
         MenuInlineRoot.Children.Add(new MenuItemBase(BriraVik.Properties.Resources.menu_ClearAllUserButtons, null, null, new DelegateCommand(ClearAllUserButtons)) { IsVisible = false });
         MenuInlineRoot.Children.Add(new MenuItemBase(BriraVik.Properties.Resources.menu_CollapseUserButtons, null, null, new DelegateCommand(CollapseUserButtons)) { IsVisible = false });

         // The mirror of the MenuRoot separator. It is visible only when the header view was
         // Inline when the menu was built.
         MenuInlineRoot.Children.Add(new SeparatorMenuItem("ChangeLayoutSeparator", StoreProperties.Instance.HeaderView == JinglesHeaderView.Inline));
         MenuInlineRoot.Children.Add(new MenuItemBase(BriraVik.Properties.Resources.titleChangeLayout, null, null, new DelegateCommand(LoadLayout)) { IsVisible = true });
      }

        /// <summary>
        /// True only when the view model, its layout and a current layout all exist and at least
        /// one entry in Layout.Pages is selected. Any missing link yields false rather than an
        /// exception.
        /// </summary>
        private bool CheckSelectedPages()
        {
         if ( MainVm != null && MainVm.Layout != null && MainVm.Layout.CurrentLayout != null)
            {
                return MainVm.Layout.Pages.Any(c => c.IsSelected);
            }

            return false;
        }

        private void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Commands whose test is false leave CanExecute at its default false, so a dummy
            // layout disables save, create and insert; before MainVm and its Layout are bound
            // every command stays disabled.
            if (MainVm == null || MainVm.Layout == null)
                return;

            if (e.Command == NjmEditorCommands.SaveLayout)
            {
                if (MainVm.Layout.SelectedLayoutInfo != MainVm.Layout.DummyLayout)
                    e.CanExecute = true;
            }
            else if (e.Command == NjmEditorCommands.CreatePage)
            {
                if (MainVm.Layout.SelectedLayoutInfo != MainVm.Layout.DummyLayout)
                {
                   e.CanExecute = true;
                }
            }
            else if (e.Command == NjmEditorCommands.InsertMasterPage)
            {
                // Inserting a master page also needs a current layout that is not itself a master
                // layout.
                if (MainVm.Layout.SelectedLayoutInfo != MainVm.Layout.DummyLayout && MainVm.Layout.CurrentLayout != null && !MainVm.Layout.CurrentLayout.Master)
                    e.CanExecute = true;
            }
            else if (e.Command == NjmEditorCommands.CreateCopySelectePages)
            {
                // Checks every page in Layout.Pages, not only the selected ones. For example, with
                // two selected pages and one unselected page whose OriginalPage.Id is null,
                // copying stays disabled.
                e.CanExecute = CheckSelectedPages() && MainVm.Layout.Pages.All(p => p.OriginalPage.Id != null);
            }
            else if (e.Command == NjmEditorCommands.SaveSelectedPages)
            {
                e.CanExecute = CheckSelectedPages();
            }
            else if (e.Command == NjmEditorCommands.DeleteSelectedPages)
            {
                e.CanExecute = CheckSelectedPages();
            }
            else if (e.Command == NjmEditorCommands.ExportLayouts)
            {
                // Export follows the same dummy-layout test as save.
                e.CanExecute = MainVm.Layout.SelectedLayoutInfo != MainVm.Layout.DummyLayout;
            }
            else if (e.Command == NjmEditorCommands.ImportLayouts)
            {
                // Import needs no selected layout, only a bound layout, which the early return
                // above guarantees.
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Master usage is fetched only when the current layout is a master, so the per-page link
        /// check below runs only for master layouts.
        /// </summary>
        private void DeleteSelectedPages(object sender, ExecutedRoutedEventArgs e)
        {
            var masterLayoutUsage = (LayoutUsage)null;
            var currentLayout = MainVm.Layout.CurrentLayout;
            if (currentLayout.Master)
            {
                masterLayoutUsage = MainVm.GetMasterLayoutUsageStatistics(currentLayout.Id);
            }

            var selectedPageVms = MainVm.Layout.GetSelectedPages();
            // Returns before applying pending buttons or opening an undo group, so an empty
            // selection changes nothing.
            if (!selectedPageVms.Any())
                return;

            // Pending new-button creation is applied before any page is removed.
            if (MainVm.Layout.CreateNewButtonsMode)
            {
                MainVm.Layout.ApplyCreatingButtons();
            }

            // All removals are recorded in one undo group, so a multi-page delete undoes as one
            // step. The finally block closes the group even after an exception.
            MainVm.Layout.UndoRedoManager.StartGroupChanging(null);
            try
            {

            // Counted before any page is skipped. With three pages selected and two blocked as
            // linked master pages, the single removal still uses the group label.
            var oneElementChanging = selectedPageVms.Count;
            foreach (var pageVm in selectedPageVms)
            {
                if (masterLayoutUsage != null)
                {
                    // Single throws unless exactly one usage entry has this page id. Such an
                    // exception, or a failed int.Parse, stops the loop, is logged below, and
                    // leaves pages already removed in the group.
                    var pageId = int.Parse(pageVm.OriginalPage.Id);
                    if (masterLayoutUsage.MasterPages.Single(a => a.PageId == pageId).TotalLinks != 0)
                    {
                        // A master page that other layouts still link to is kept. The warning
                        // names it, and the remaining selected pages are still processed.
                        var message = string.Format(Properties.Resources.textCantDeleteMasterPage, pageVm.OriginalPage.Title);
                        MessageBox.Show(message, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                        continue;
                    }
                }

                // The index is captured before DeletePage so undo can put the page back at its old
                // position.
                var index = MainVm.Layout.Pages.IndexOf(pageVm);

                MainVm.Layout.DeletePage(pageVm);
                // Undo restores the page view model at the captured index; redo deletes it again.
                MainVm.Layout.UndoRedoManager.UpdateItemChanges(pageVm.OriginalPage, MainVm.Layout,
                                                                 oneElementChanging == 1 ? BriraVik.Properties.Resources.undoRedoRemovePage : BriraVik.Properties.Resources.undoRedoGroupRemovePage,
                                                                 ChangeType.Remove, pageVm,
                                                                 (op, pvm) => MainVm.Layout.RestorePage(pvm as PageViewModel, index),
                                                                 (op, pvm) => MainVm.Layout.DeletePage(pvm as PageViewModel));

            }
            }
            catch (Exception ex)
            {
                MainVm.LogStream.WriteException(ex, "Error while deleting pages", "DeleteSelectedPages");
            }
            finally
            {
                MainVm.Layout.UndoRedoManager.StopGroupChanging();
            }
        }

        /// <summary>
        /// Passes the id of the selected layout so the dialog knows which layout the copies come
        /// from.
        /// </summary>
        private void CreateCopySelectePages(object sender, ExecutedRoutedEventArgs e)
        {
         var window = new CreateCopySelectedPages
         {
            DataContext = MainVm,
            WindowStartupLocation = WindowStartupLocation.CenterOwner,
            CurrentLayoutId = MainVm.Layout.SelectedLayoutInfo.LayoutInfo.Id
         };
            VisualHelper.ShowModal( window, AssociatedObject );
        }

        private void CreatePage(object sender, ExecutedRoutedEventArgs e)
        {
            CreatePageWindow window = new CreatePageWindow
            {
                DataContext = MainVm,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            VisualHelper.ShowModal(window, AssociatedObject);
        }

        /// <summary>
        /// Save failures are logged rather than rethrown, so the command handler always returns
        /// normally.
        /// </summary>
        private void SaveLayout(object sender, ExecutedRoutedEventArgs e)
        {
         try
         {
            MainVm.SaveCurrentLayout( true );
         }
         catch ( Exception ex )
         {
            MainVm.LogStream.WriteException( ex, "Error while saving layout", "SaveLayout" );
         }
        }

        /// <summary>
        /// Same log-and-continue pattern as SaveLayout, here for exporting.
        /// </summary>
        private void ExportLayouts(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                MainVm.ExportLayouts();
            }
            catch(Exception ex)
            {
                MainVm.LogStream.WriteException(ex, "Error while exporting layout", "ExportLayouts");
            }
        }

        /// <summary>
        /// Same log-and-continue pattern, here for importing.
        /// </summary>
        private void ImportLayouts(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                MainVm.ImportLayouts();
            }
            catch (Exception ex)
            {
                MainVm.LogStream.WriteException(ex, "Error while importing layout", "ImportLayouts");
            }
        }

        #region LayoutsEditor

        /// <summary>
        /// Opens the layouts editor modally, so the refresh below runs only after the window
        /// closes.
        /// </summary>
        private void ShowLayoutsEditor()
        {
         try
         {
            var window = new LayoutsEditorWindow { DataContext = MainVm, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            VisualHelper.ShowModal( window, AssociatedObject );

            //HACK for update comboBox
            var viewSource = CollectionViewSource.GetDefaultView( AssociatedObject.jHeader.LayoutsComboBox.ItemsSource );
            // Refreshing the default view re-reads the header's layout list. Setting
            // DisplayMemberPath to null and back then makes the ComboBox re-apply it to each item,
            // so edits from the editor window appear in the header.
            viewSource.Refresh();
            var memberPath = AssociatedObject.jHeader.LayoutsComboBox.DisplayMemberPath;
            AssociatedObject.jHeader.LayoutsComboBox.DisplayMemberPath = null;
            AssociatedObject.jHeader.LayoutsComboBox.DisplayMemberPath = memberPath;
         }
         catch (Exception ex)
         {
            MainVm.LogStream.WriteException(ex, "Error while showing layouts editor", "ShowLayoutsEditor");
         }
        }

        #endregion LayoutsEditor

      #region Master page command handlers

      /// <summary>
      /// Logs instead of rethrowing, like the other dialog handlers.
      /// </summary>
      private void ShowInsertMasterPage( object sender, ExecutedRoutedEventArgs e )
      {
       try
       {
          var window = new InsertMasterPageWindow { DataContext = MainVm, WindowStartupLocation = WindowStartupLocation.CenterOwner };
          VisualHelper.ShowModal( window, AssociatedObject );
       }
       catch ( Exception ex )
       {
          MainVm.LogStream.WriteException( ex, "Error while inserting master page", "ShowInsertMasterPage" );
       }
      }

      #endregion Master layout command handlers

      #region User buttons, select layout

        private void LoadLayout()
        {
         try
         {
            // The dialog opens with the current layout preselected. Its own view model wraps the
            // same layout view model.
            var window = new SelectLayoutWindow()
            {
               WindowStartupLocation = WindowStartupLocation.CenterOwner,
               DataContext = new SelectLayoutViewModel( MainVm.Layout ),
               SelectedValue = MainVm.Layout.CurrentLayout
            };
            VisualHelper.ShowModal( window, AssociatedObject );

            var dialogResult = WindowAttachedProperties.GetMessageBoxResult( window );
            // Only an OK result whose selected value is a LayoutInfoExtended changes the layout.
            // Cancel, or any other value type, leaves SelectedLayoutInfo as it was.
            if ( dialogResult == MessageBoxResult.OK )
            {
               var layoutExtendedInfo = window.SelectedValue as LayoutInfoExtended;
               if ( layoutExtendedInfo == null ) return;
               MainVm.Layout.SelectedLayoutInfo = layoutExtendedInfo;
            }
         }
         catch ( Exception ex )
         {
            MainVm.LogStream.WriteException( ex, "Error while load layout", "LoadLayout" );
         }
        }

        private void ShowUserButtons()
        {
         try
         {
            // The flag lives on the shared StoreProperties singleton, so the refresh that follows
            // swaps the Show item for the clean, clear and collapse items in both menus.
            StoreProperties.Instance.IsUserButtonsVisible = true;
            UpdateMenuItemsVisibility();
         }
         catch ( Exception ex )
         {
            MainVm.LogStream.WriteException( ex, "Error while showing user buttons", "ShowUserButtons" );
         }
        }

        private void CleaningModeUserButtons()
        {
         try
         {
            // Delegated entirely to the layout's user-button set; visibility is not recalculated
            // here.
            MainVm.Layout.UserButtons.SetCleaningMode();
         }
         catch ( Exception ex )
         {
            MainVm.LogStream.WriteException( ex, "Error while cleaning user buttons", "CleaningModeUserButtons" );
         }
        }

        private void ClearAllUserButtons()
        {
         try
         {
            // Clears every user button through the layout's user-button set; the menu is not
            // refreshed afterwards.
            MainVm.Layout.UserButtons.ClearAllUserButtons();
         }
         catch ( Exception ex )
         {
            MainVm.LogStream.WriteException( ex, "Error while cleaning all user buttons", "ClearAllUserButtons" );
         }
        }

        private void CollapseUserButtons()
        {
         try
         {
            // The reverse of ShowUserButtons: the flag becomes false and the refresh shows the
            // Show item again.
            StoreProperties.Instance.IsUserButtonsVisible = false;
            UpdateMenuItemsVisibility();
         }
         catch ( Exception ex )
         {
            MainVm.LogStream.WriteException( ex, "Error while collapsing user buttons", "CollapseUserButtons" );
         }
        }

        #endregion User buttons, select layout

        #region Group methods

        private void ShowGroupsEditor()
        {
         try
         {
            // A fresh layouts-editor view model is built on each call, so the window starts from
            // the model's current state.
            var lvm = MainVm.BuildLayoutsEditorVm();
            var window = GroupsEditor.GetGroupsEditorWindow( lvm, null );
            VisualHelper.ShowModal( window, AssociatedObject );
         }
         catch ( Exception ex )
         {
            MainVm.LogStream.WriteException( ex, "Error while group editing", "ShowGroupsEditor" );
         }
        }

        private void ShowGroupsSelector()
        {
         try
         {
            var lvm = MainVm.BuildLayoutsEditorVm();
            var window = GroupSelector.GetGroupsSelectorWindow( lvm, null );
            VisualHelper.ShowModal( window, AssociatedObject );

            var dialogResult = WindowAttachedProperties.GetMessageBoxResult(window);
            // Group choices are saved only after OK; any other result discards what was changed in
            // the dialog.
            if (dialogResult != MessageBoxResult.OK) return;

            // Saves the ids of the groups left allowed in the dialog's view model as the layout's
            // group list.
            MainVm.Layout.SaveLayoutGroupIds( lvm.GroupsAllowed.Select(x => x.Id).ToList() );
         }
         catch ( Exception ex )
         {
            MainVm.LogStream.WriteException( ex, "Error while group selecting", "ShowGroupsSelector" );
         }
        }

        #endregion

        #region Master layouts

      /// <summary>
      /// Show usage statistics of master layouts
      /// </summary>
      private void ShowMasterLayoutUsageStatistics()
      {
       try
       {
          // An empty layoutId and a pageId of -1 mean no filter, so the first linked layout found
          // will be preselected.
          var layoutId = "";
          var pageId = -1;

          // Filters are set only when pages are selected and the current layout contains
          // master-linked pages. pageId comes from MainVm.Layout.SelectedPage, the single selected
          // page, not from the whole selection.
          if ( CheckSelectedPages() )
          {
             var curLayout = MainVm.Layout.CurrentLayout;
             if ( curLayout.Pages != null && curLayout.Pages.Any( a => a.MasterId.HasValue ) )
             {
                layoutId = MainVm.Layout.CurrentLayout.Id;
                var selPageId = MainVm.Layout.SelectedPage.OriginalPage.MasterId;
                if ( selPageId.HasValue )
                   pageId = selPageId.Value;
             }
          }

          // The statistics cover all master layouts. The filters above only choose what the window
          // preselects.
          var res = MainVm.GetMasterLayoutUsageStatistics();
          var selected = new List<object>();

          if (res != null)
          {
            foreach (var layout in res)
            {
               foreach (var page in layout.MasterPages)
               {
                  foreach (ILayoutInfo linkedLayout in page.LinkedLayouts)
                  {
                     // Walks master layouts, then master pages, then their linked layouts, and
                     // stops at the first match. With pageId 7, only a master page with PageId 7
                     // can match, and it must link to a layout whose Id equals the current
                     // layout's id.
                     if (pageId == -1 || pageId == page.PageId)
                     {
                        if (string.IsNullOrEmpty(layoutId) || layoutId.Equals(linkedLayout.Id))
                        {
                           selected.Add( layout );
                           selected.Add( page );
                           selected.Add( linkedLayout );
                           // The window opens only when a match is found, preselecting that
                           // layout, master page and linked layout. A null result or no match
                           // opens nothing.
                           var window = new MasterLayoutUsageStatisticsWindow( res, selected );
                           VisualHelper.ShowModal( window, AssociatedObject );
                           return;
                        }
                     }
                  }
               }
            }
          }
       }
       catch ( Exception ex )
       {
          MainVm.LogStream.WriteException( ex, "Error while showing master layout usage statistics", "ShowMasterLayoutUsageStatistics" );
       }
      }

      #endregion

      #region Methods

        /// <summary>
        /// Runs for every MainVm change, including the first binding, and forwards to the instance.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
         ((MainMenuBehavior)dependencyObject).PrepareGridSplitter();
        }

        /// <summary>
        /// Hooks the new view model's layout so player-mode changes update the menus. The refresh
        /// waits until OnAttached has built both roots.
        /// </summary>
        private void PrepareGridSplitter()
        {
         if ( MainVm == null)
            return;

         MainVm.Layout.PropertyChanged += LayoutOnPropertyChanged;

         if ( MenuRoot != null && MenuInlineRoot != null )
            UpdateMenuItemsVisibility();
        }

      private void LayoutOnPropertyChanged( object sender, PropertyChangedEventArgs e )
      {
         // Only these two layout properties affect visibility rules; other layout changes are
         // ignored.
         if ( e.PropertyName == nameof( LayoutViewModel.PlayerMode ) ||
            e.PropertyName == nameof( LayoutViewModel.AllowEditPlybackDevice ) )
            UpdateMenuItemsVisibility();

        }

        private void StorePropertiesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A HeaderView change reruns the visibility rules. ChangeLayoutSeparator keeps its
            // build-time value because no rule names it.
            if (e.PropertyName == "HeaderView")
            {                
                UpdateMenuItemsVisibility();
                // Writes each MenuRoot item's visibility back unchanged. The inline menu gets no
                // such pass.
                foreach (var item in MenuRoot.Children.Cast<IMenuItemBase>())
                    item.IsVisible = item.IsVisible;
            }
        }

      /// <summary>
      /// Show or hide menu items accordding to Editor Mode/Player Mode state selection
      /// </summary>
      private void UpdateMenuItemsVisibility()
      {
         // Only the direct children of each root are visited; nested items are not.
         foreach ( IMenuItemBase menuItem in MenuRoot.Children.Cast<IMenuItemBase>() )        
            UpdateMenuItemVisibility( menuItem );

         foreach ( IMenuItemBase menuItem in MenuInlineRoot.Children.Cast<IMenuItemBase>() )
            UpdateMenuItemVisibility( menuItem );
      }

      /// <summary>
      /// Show ro hide not used in Player or Editor mode menu items accordding to LayoutViewModel.PlayerMode value
      /// </summary>
      /// <param name="menuItem"></param>
      private void UpdateMenuItemVisibility( IMenuItemBase menuItem )
      {
         // Each item name falls under at most one rule, so order does not matter. Items that no
         // rule matches, such as Change Layout, keep their current visibility.
         if ( menuItem.Name == "UserButtonsSeparator" )
            menuItem.IsVisible = MainVm.Layout.PlayerMode;

         // Editing, master-page, export and import items, and their separators, show only outside
         // player mode.
         if ( menuItem.Name == Properties.Resources.menuSaveLayout ||
            menuItem.Name == Properties.Resources.menuCreatePage ||
            menuItem.Name == Properties.Resources.menuCreateCopySelectePages ||
            menuItem.Name == Properties.Resources.menuDeleteSelectedPages ||
            menuItem.Name == Properties.Resources.menuLayoutsEditor ||
            menuItem.Name == Properties.Resources.menuGroupsEditor ||
            menuItem.Name == Properties.Resources.menuExportLayouts ||
            menuItem.Name == Properties.Resources.menuImportLayouts ||
            menuItem.Name == Properties.Resources.menuShowMasterPageSelector ||
            menuItem.Name == Properties.Resources.menuMasterLayoutUsageStatistics ||
            menuItem.Name == "MasterLayoutSeparator" ||
            menuItem.Name == "EditorMenuSeparator" ||
            menuItem.Name == "ExportMenuSeparator" )
            menuItem.IsVisible = !MainVm.Layout.PlayerMode;

         // The group selector and its separator do the opposite: they show only in player mode.
         if ( menuItem.Name == Properties.Resources.menuGroupsSelector ||
            menuItem.Name == "GroupsSelectorSeparator" )
            menuItem.IsVisible = MainVm.Layout.PlayerMode;

         if ( menuItem.Name == BriraVik.Properties.Resources.menu_Properties )
            menuItem.IsVisible = true;

         // Shown only while the layout allows editing of the playback device.
         if ( menuItem.Name == BriraVik.Properties.Resources.menu_PlaybackSettings )
            menuItem.IsVisible = MainVm.Layout.AllowEditPlybackDevice;

         // In player mode, Show appears only while user buttons are hidden. With PlayerMode true
         // and IsUserButtonsVisible false, Show is visible and the next three are hidden; outside
         // player mode all four are hidden.
         if ( menuItem.Name == BriraVik.Properties.Resources.menu_ShowUserButtons )
            menuItem.IsVisible = !StoreProperties.Instance.IsUserButtonsVisible && MainVm.Layout.PlayerMode;

         if ( menuItem.Name == BriraVik.Properties.Resources.menu_CleaningModeUserButtons ||
            menuItem.Name == BriraVik.Properties.Resources.menu_ClearAllUserButtons ||
            menuItem.Name == BriraVik.Properties.Resources.menu_CollapseUserButtons )
            menuItem.IsVisible = StoreProperties.Instance.IsUserButtonsVisible && MainVm.Layout.PlayerMode;
      }

        #endregion
   }
}
