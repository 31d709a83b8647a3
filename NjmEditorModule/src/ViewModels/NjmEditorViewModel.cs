/*
 * A view model that edits button layouts for an NJM manager and player. It saves the current
 * layout, exports and imports layout archives, copies selected pages between layouts, resets
 * phonograms and deletes buttons. Long operations run on worker tasks while WaitingPanelMessage
 * shows progress text and is cleared in a finally block. Database work goes through a short-lived
 * IDBApi from the imported provider, wrapped in an ExportImportManager. Import conflicts are
 * resolved per entry type through dialogs that can remember one choice per kind for the rest of an
 * import.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Contracts;
using Contracts.Settings;
using Controls;
using Controls.Helpers;
using Controls.ViewModels;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using Infrastructure.Plugin;
using Infrastructure.Prism;
using Microsoft.Win32;
using NJM.Model;
using NjmEditorModule.ImportExport;
using NjmEditorModule.ImportExport.Logic;
using NjmEditorModule.ImportExport.Logic.Support;
using NjmEditorModule.Properties;
using BriraVik;
using BriraVik.AnimationWork;
using BriraVik.CustomControls;
using BriraVik.NewDesign.Buttons.ViewModels;
using BriraVik.NewDesign.Layout.ViewModels;
using BriraVik.NewDesign.Layout.ViewModels.Support;
using BriraVik.NewDesign.Pages;
using BriraVik.NewDesign.UndoRedoManagers.Managers;
using BriraVik.NewDesign.Utils.ImageUtils;
using BriraVik.NewDesign.Utils.ImageUtils.ImageFileProviders.FileManagers;
using BriraVik.ViewModels.Support;
using ThemesViewModel = Controls.ViewModels.ThemesViewModel;
using IPlayer = NJM.Model.IPlayer;

namespace NjmEditorModule.ViewModels
{
    /// <summary>
    /// Exported to MEF both as a plain export and as a plugin under CONTRACT_NAME; the
    /// [ImportingConstructor] overload is the one MEF uses.
    /// </summary>
    [Export]
    [PluginExport(NjmEditorViewModel.CONTRACT_NAME)]
    public class NjmEditorViewModel : NotificationObjectEx, IPlugin, IWaitingPanel
    {
        #region fields
        private bool _switchChoosingButtonsModeVisible = true;
        /// <summary>
        /// One-shot timer: with AutoReset false it raises Elapsed once, 5000 ms after each start.
        /// The handler is attached in the importing constructor.
        /// </summary>
        private readonly Timer _timerSaving = new Timer(5000){AutoReset = false};
        /// <summary>
        /// Theme string passed with every log entry and exception this class writes about layout
        /// work, except the phonogram assignment entries.
        /// </summary>
        private const string LOG_THEME = "Saving layout from NJM-editor";
        public const string CONTRACT_NAME = "NjmEditorModule";
        private string _waitingPanelMessage;
        private bool _layoutEditorEnabled = true;
        private readonly LayoutViewModel _layout;
        /// <summary>
        /// Static, so all instances share these helpers and each run of the importing constructor
        /// overwrites them. The other constructor leaves them unchanged.
        /// </summary>
        public static IPropertyLayoutHelper PropertyLayoutHelper;
        public static IPropertyEditorWpfHelper PropertyEditorWpfHelper;
        #endregion

        #region imports
        /// <summary>
        /// Shared MEF imports set after construction, so the export, import, copy, reset and
        /// statistics methods depend on composition having finished.
        /// </summary>
        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        private IMdbProvider _mdbProvider;

        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        private SettingsManager _settingsManager;

        [Import(RequiredCreationPolicy = CreationPolicy.Shared)]
        private IMediaSystem _mediaSystem;
        #endregion

        public ICommand SwitchChoosingNextButtonsModeCommand { get; set; }

        public ICommand SwitchChoosingPreviousButtonsModeCommand { get; set; }

        public bool SwitchChoosingButtonsModeVisible
        {
            get { return _switchChoosingButtonsModeVisible; }
            set
            {
                SetProperty(ref _switchChoosingButtonsModeVisible, value, "SwitchChoosingButtonsModeVisible");
            }
        }

        #region Properties

        /// <summary>
        ///     NJM Manager object
        /// </summary>
        public IManager NjmManager { get; private set; }

        /// <summary>
        /// Set only by the importing constructor; under the three-argument constructor it stays
        /// null.
        /// </summary>
        public IDebugLogStream LogStream { get; private set; }

        public IPlayer NjmPlayer { get; private set; }

        public LayoutViewModel Layout { get { return _layout; } }

        /// <summary>
        ///     Если этот параметр установлен в False, пользователь не может перетаскивать кнопки, делать invisible, менять фразу для
        ///     воспроизведения и тд.
        /// </summary>
        public bool LayoutEditorEnabled
        {
            get { return _layoutEditorEnabled; }
            set
            {
                SetProperty(ref _layoutEditorEnabled, value, "LayoutEditorEnabled");
            }
        }

        public string WaitingPanelMessage
        {
            get { return _waitingPanelMessage; }
            set
            {
                SetProperty(ref _waitingPanelMessage, value, "WaitingPanelMessage");
            }
        }

        #endregion

        #region IPlugin

        /// <summary>
        /// Constructor for use outside MEF. It sets up the image factory from the given root,
        /// builds a layout without a save callback, and does not set LogStream, Name, plugin ids or
        /// store settings.
        /// </summary>
        public NjmEditorViewModel(IManager manager, IPlayer player, string root_path)
        {
            NjmManager = manager;
            InitImageFactory(root_path);   
            _layout = new LayoutViewModel(manager, player, LogStream, new UndoRedoManager(), false, null);
            InitBindingCommands();
        }

        [ImportingConstructor]
        public NjmEditorViewModel(IManager njm_manager, IDebugLog debug_log, SettingsManager settings_manager, IPropertyLayoutHelper property_layout_helper, IPropertyEditorWpfHelper property_editor_wpf_helper)
        {
            // Assigns and checks in one step. Each required argument throws NullReferenceException
            // when null, so a partly set up instance is never returned.
            if ((NjmManager = njm_manager) == null)
                throw new NullReferenceException("njm_manager is NULL");

            if (settings_manager == null)
                throw new NullReferenceException("settings_manager is NULL");

            if (property_layout_helper == null)
                throw new NullReferenceException("property_layout_helper is NULL");

            if (property_editor_wpf_helper == null)
                throw new NullReferenceException("property_editor_wpf_helper is NULL");

            if (debug_log == null)
                throw new NullReferenceException("debug_log is NULL");

            // The stream is requested under the "NjmEditor" name, and a null result is treated as
            // fatal like the null arguments.
            LogStream = debug_log.GetStream("NjmEditor");

            if (LogStream == null)
                throw new NullReferenceException("Не удалось получить IDebugLogStream.");

            Name = CONTRACT_NAME;
            Title = CONTRACT_NAME;
            // Appending a new Guid gives every instance a distinct PluginID even though Name and
            // Title are the same constant.
            PluginID = string.Format("{0}.{1}", Name, Guid.NewGuid());

            // Uses the first available player; First throws InvalidOperationException if the
            // manager lists none.
            NjmPlayer = NjmManager.GetPlayer(this.NjmManager.AvailablePlayers.First());

            PropertyLayoutHelper = property_layout_helper;
            PropertyEditorWpfHelper = property_editor_wpf_helper;

            // The image factory has to be set up before the LayoutViewModel is built, from the
            // D3Root setting.
            InitImageFactory(settings_manager.HardcodedSettingsInstance.D3Root);
            
            // SaveCurrentLayout is handed to the layout as its save callback, so saves started
            // from the layout follow the same path as direct calls.
            _layout = new LayoutViewModel(njm_manager, NjmPlayer, LogStream, new UndoRedoManager(), false, SaveCurrentLayout);

            // The waiting panel starts with the player's state text, and the handler below keeps
            // it in step when that text changes.
            WaitingPanelMessage = NjmPlayer.StateDescription;
            NjmPlayer.PropertyChanged += njm_player_PropertyChanged;

            StoreProperties.Instance.PropertyLayoutHelper = property_layout_helper;
            StoreProperties.Instance.PropertyEditorWpfHelper = property_editor_wpf_helper;
            // The settings container must be set before TryRestoreSettings, which runs last so it
            // sees the helpers, container and themes set just above.
            StoreProperties.Instance.SettingsContainer = settings_manager.GetContainer(CONTRACT_NAME, string.Empty);
            StoreProperties.Instance.ThemesViewModel = new ThemesViewModel(settings_manager);
            StoreProperties.Instance.TryRestoreSettings();

            // If the timer fires, the save is treated as timed out: the event is logged, the panel
            // goes back to the player state, and the current layout is reloaded with true.
            _timerSaving.Elapsed += delegate
            {
                LogStream.Write(LogLevelEnum.Info, "Saving layout is stopped by timeout.", LOG_THEME);
                WaitingPanelMessage = NjmPlayer.StateDescription;
                Layout.ReloadCurrentLayout(true);
            };
            InitBindingCommands();
        }

        private void InitImageFactory(string root_path)
        {
            // The file manager is initialised with the root before it is given to the ImageFactory
            // singleton, so every instance re-points the shared factory at its own root.
            var image_file_manager = new DirectRootImageFileManager();
            image_file_manager.Init(root_path);
            BriraVik.NewDesign.Utils.ImageUtils.ImageFactory.Instance.Init(image_file_manager);
        }

        private void njm_player_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only StateDescription changes are forwarded. The sender is cast to IPlayer, so the
            // handler expects to be attached to a player only.
            if (e.PropertyName == "StateDescription")
                WaitingPanelMessage = ((IPlayer)sender).StateDescription;
        }

        #endregion

        #region Additional methods

        public LayoutsEditorViewModel BuildLayoutsEditorVm()
        {
            return new LayoutsEditorViewModel(Layout);
        }

        private void InitBindingCommands()
        {
            // Both commands just flip the matching mode flag on Layout, so each press turns the
            // mode on or off.
            SwitchChoosingNextButtonsModeCommand = new BriraVik.ViewModels.Support.RelayCommand(SwitchChoosingNextButtonsModeClick);
            SwitchChoosingPreviousButtonsModeCommand = new BriraVik.ViewModels.Support.RelayCommand(SwitchChoosingPreviousButtonsModeClick);
        }

        private void SwitchChoosingNextButtonsModeClick(object obj)
        {
            Layout.ChoosingNextButtonsMode = !Layout.ChoosingNextButtonsMode;
        }

        private void SwitchChoosingPreviousButtonsModeClick(object obj)
        {
            Layout.ChoosingPreviousButtonsMode = !Layout.ChoosingPreviousButtonsMode;
        }
        
        /// <summary>
        /// async void, so callers cannot await it or see its errors. Every failure is caught here,
        /// logged without a message box, and the panel message is cleared in finally.
        /// </summary>
        public async void SaveCurrentLayout(bool need_to_reload_layout = true)
        {
            try
            {
                // The dummy placeholder layout is never saved; returning inside try still runs
                // finally and clears the panel message.
                if (Layout.SelectedLayoutInfo == Layout.DummyLayout)
                    return;

                WaitingPanelMessage = Resources.SavingLayout;

                // The selected page id is read on the worker right after the save, before the
                // reload replaces the pages, so the same page can be selected again afterwards.
                string page_id = null, id = null;
                await Task.Run(() =>
                {
                    Layout.PrepareForSaveLayout();
                    id = NjmManager.SaveLayout(Layout.CurrentLayout);
                    if (Layout.SelectedPage != null)
                        page_id = Layout.SelectedPage.OriginalPage.Id;
                });

                // An empty or null id from SaveLayout counts as failure and goes to the catch
                // below, which skips the reload and reselection.
                if (string.IsNullOrEmpty(id))
                    throw new Exception("Saving layout error. Id is null.");

                if (need_to_reload_layout)
                    Layout.ReloadCurrentLayout(false);

                if (Layout.SelectedPage != null)
                    StoreProperties.Instance.LastSelectedPageId = Layout.SelectedPage.OriginalPage.Id;

                // The page is matched by id in the reloaded pages, falling back to the first page;
                // with no pages the selection becomes null.
                if (page_id != null)
                    Layout.SelectedPage = Layout.Pages.FirstOrDefault(x => x.OriginalPage.Id == page_id) ?? Layout.Pages.FirstOrDefault();

                Layout.UpdatePlayingButtons();
            }
            catch (Exception ex)
            {
                var info = string.Format("Error while saving layout");
                LogStream.WriteException(ex, info, LOG_THEME);
            }
            finally
            {
                WaitingPanelMessage = null;
            }
        }

        private static string _njmFileExtension = "njm";
        /// <summary>
        /// Builds the dialog filter "NJM|*.njm" from the extension, shared by the export and import
        /// dialogs.
        /// </summary>
        private static string _njmFileFilter = _njmFileExtension.ToUpper() + "|*." + _njmFileExtension;

        public async void ExportLayouts()
        {
            try
            {
                var sfd = new SaveFileDialog
                              {
                                  AddExtension = true,
                                  CheckFileExists = false,
                                  CheckPathExists = true,
                                  DefaultExt = _njmFileExtension,
                                  Filter = _njmFileFilter,
                                  ValidateNames = true
                              };

                // ShowDialog returns bool?, so Cancel and a closed dialog (false or null) both end
                // the export silently.
                if ((sfd.ShowDialog() != true))
                    return;

                WaitingPanelMessage = Resources.exportingLayouts;

                try
                {
                    // The database service lives only for this export. The await is inside the
                    // using block, so the service is disposed after the export task completes.
                    using (var api = _mdbProvider.GetDbService<IDBApi>())
                    {
                        var layout_export_import = new ExportImportManager(NjmManager, api, _settingsManager, _mediaSystem);
                        // Only the current layout is exported, as a one-element id array; file
                        // conflicts go to ExportConflictResolver.
                        await Task.Run(() => layout_export_import.ExportLayouts(sfd.FileName, new[] { Layout.CurrentLayout.Id }, ExportConflictResolver, null));
                    }
                }
                finally
                {
                    WaitingPanelMessage = null;
                }
            }
            catch (Exception ex)
            {
                var info = string.Format("Error while exporting layout:\r\n{0}", ex);
                LogStream.Write(LogLevelEnum.Error, info, LOG_THEME);
                MessageBox.Show(info, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Used when export finds missing files: answering Yes returns Keep, any other answer
        /// returns Unknown. The entry and context are not read.
        /// </summary>
        private RestoreAction ExportConflictResolver(object entry, object context)
        {
            string title = Resources.exportMissedFilesTitle;
            string message = Resources.exportMissedFilesMessage;

            if (MessageBox.Show(message, title, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                return RestoreAction.Keep;

            return RestoreAction.Unknown;
        }

        /// <summary>
        /// Remembered conflict choices, one per entry kind. They are passed by ref to each conflict
        /// dialog, which may update them for later conflicts of the same kind.
        /// </summary>
        private RestoreAction _restoreLayoutAction, _restoreGroupAction, _restoreAttributeAction, _restoreAttributeValueAction, _restoreItemAction;

        public async void ImportLayouts()
        {
            string errors = null;

            // All remembered choices are reset to Unknown at the start of each import, so a choice
            // from an earlier import does not carry over.
            _restoreLayoutAction = _restoreGroupAction = _restoreAttributeAction = _restoreAttributeValueAction = _restoreItemAction = RestoreAction.Unknown;

            try
            {
                var ofd = new OpenFileDialog
                              {
                                  AddExtension = true,
                                  CheckFileExists = true,
                                  CheckPathExists = true,
                                  DefaultExt = _njmFileExtension,
                                  Filter = _njmFileFilter,
                                  Multiselect = false,
                                  ValidateNames = true
                              };

                if ((ofd.ShowDialog() != true))
                    return;

                WaitingPanelMessage = Resources.importingLayouts;

                try
                {
                    using (var api = _mdbProvider.GetDbService<IDBApi>())
                    {
                        var layout_export_import = new ExportImportManager(NjmManager, api, _settingsManager, _mediaSystem);
                        // The culture is captured on the calling thread and set as the worker
                        // thread's UI culture, so text produced during the import follows the
                        // caller's culture.
                        var ui_culture = CultureInfo.CurrentCulture;
                        var layout_info = await Task.Run(() =>
                                                     {
                                                         System.Threading.Thread.CurrentThread.CurrentUICulture = ui_culture;
                                                         // errors is an out value filled by the import. It is
                                                         // checked after the try block, so it is shown even
                                                         // if the code after the import threw.
                                                         return layout_export_import.ImportLayouts(ofd.FileName, null,
                                                                                                   ImportConflictResolver,
                                                                                                   api, out errors);
                                                     });
                        //Добавление layout, которые были импортированы, в список
                        foreach (var l in layout_info)
                            Layout.LayoutInfos.Add(new LayoutInfoExtended(l));
                    }

                    // The layout is reloaded after the new entries are added to LayoutInfos and
                    // the service is disposed.
                    Layout.ReloadCurrentLayout(true);
                }
                finally
                {
                    WaitingPanelMessage = null;
                }
            }
            catch (Exception ex)
            {
                var info = string.Format("Error while importing layout:\r\n{0}", ex);
                LogStream.Write(LogLevelEnum.Error, info, LOG_THEME);
                MessageBox.Show(info, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Import errors that did not throw are shown in a modal error window owned by View.
            if (!string.IsNullOrEmpty(errors))
            {
                var err_window = new ErrorsMessageBoxWindow(errors);
                VisualHelper.ShowModal(err_window, View);
            }
        }

        /// <summary>
        ///     Запроос действия при нахождении одинаковых ресурсов layout.
        /// </summary>
        /// <param name="entry">Элемент, находящийся в архиве.</param>
        /// <param name="context">Контекст восстановления. Обычно это IDBApi.</param>
        private RestoreAction ImportConflictResolver(object entry, object context)
        {
            // The context is cast to IDBApi without a check, so the attribute, attribute value and
            // item branches need the import to pass the database service as context.
            var api = (IDBApi)context;

            if (entry is ILayout)
            {
                var resour = (ILayout)entry;
                var name = resour.Title;
                var title = Resources.restoreConflictLayoutTitle;
                var message = string.Format(Resources.restoreConflictLayoutMessage, name);
                // The validator accepts a new name only if no existing layout has exactly that
                // title (case-sensitive Equals). A chosen rename is trimmed and written back onto
                // the archive entry before returning.
                var rev = new RestoreActionViewModel(title, message, name, (string a) => !NjmManager.GetLayouts(null).Any(b => b.Title.Equals(a)));
                var action = rev.ShowDialog(null, ref _restoreLayoutAction);

                if (action == RestoreAction.Rename)
                    resour.Title = rev.NewName.Trim();

                return action;
            }

            if (entry is GroupInfo)
            {
                var resour = (GroupInfo)entry;
                var name = resour.Title;
                var title = Resources.restoreConflictGroupTitle;
                var message = string.Format(Resources.restoreConflictGroupMessage, name);
                // Same pattern as layouts, checked against the manager's groups by title.
                var rev = new RestoreActionViewModel(title, message, name, (a) => !NjmManager.GetGroups().Any(b => b.Title.Equals(a)));
                var action = rev.ShowDialog(null, ref _restoreGroupAction);

                if (action == RestoreAction.Rename)
                    resour.Title = rev.NewName.Trim();

                return action;
            }

            if (entry is Attrib)
            {
                var attribute = (Attrib)entry;
                var name = attribute.Name;
                var title = Resources.restoreConflictAttributeTitle;
                var message = string.Format(Resources.restoreConflictAttributeMessage, name);
                // Attribute names are checked only among attributes in the same partition as the
                // imported one.
                var rev = new RestoreActionViewModel(title, message, name, a => !api.GetAttribses(attribute.Partition, true).Any(b => b.Name.Equals(a)));
                var action = rev.ShowDialog(null, ref _restoreAttributeAction);

                if (action == RestoreAction.Rename)
                    attribute.Name = rev.NewName.Trim();

                return action;
            }

            if (entry is MediaAttributeValue)
            {
                var attributevalue = (MediaAttributeValue)entry;
                var name = attributevalue.Name;
                var title = Resources.restoreConflictAttributeValueTitle;
                var message = string.Format(Resources.restoreConflictAttributeValueMessage, name);
                // A value name counts as free when FindByName under the same attribute id returns
                // an object with Id 0.
                var rev = new RestoreActionViewModel(title, message, name, (a) => api.FindByName(a, attributevalue.AttribId).Id == 0);
                var action = rev.ShowDialog(null, ref _restoreAttributeValueAction);

                if (action == RestoreAction.Rename)
                    attributevalue.Name = rev.NewName.Trim();

                return action;
            }

            if (entry is IDataBaseItem)
            {
                var item = (IDataBaseItem)entry;
                var name = item.MediaItem.Description.Title;
                var title = Resources.restoreConflictItemTitle;
                var message = string.Format(Resources.restoreConflictItemMessage, name);
                // An item title counts as free when no item ids are found for it in the item's
                // partition and archive.
                var rev = new RestoreActionViewModel(title, message, name, (a) => !api.LoadDataBaseItemIds(item.Partition, item.Archive, a).Any());
                var action = rev.ShowDialog(null, ref _restoreItemAction);

                if (action == RestoreAction.Rename)
                    item.MediaItem.Description.Title = rev.NewName.Trim();

                return action;
            }

            //если группа, в которой находится layout не найдена.
            if (entry is NotFoundData)
            {
                // A missing master page is not a conflict that can be resolved: a warning naming
                // the page and layout is shown and Unknown is returned.
                var ent = (NotFoundData)entry;
                var title = Resources.masterPageNotFoundTitle;
                var message = string.Format(Resources.masterPageNotFoundMessage, ent.PageTitle, ent.LayoutTitle);

                MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.ServiceNotification);
                return RestoreAction.Unknown;
            }

            // Entry types not handled above resolve to Keep without asking the user.
            return RestoreAction.Keep;
        }

        /// <summary>
        ///     Копирует страницы из текущего layout в указанный. Обычно используется для контента по расписанию.
        /// </summary>
        public async void CopySelectedPages(string id, string postfix)
        {
            try
            {
                Action<Action> ui_dispatcher_action = null;

                // The target id, postfix and this view model are bundled into one anonymous object
                // that the steps below and the worker lambda read from.
                var copy_to_layout_object = new { id, postfix, vm = this };

                WaitingPanelMessage = Resources.copyingPages;

                try
                {
                    // Copying into the layout being edited needs confirmation because undo and
                    // redo history is lost; declining returns, and finally clears the panel.
                    if ((copy_to_layout_object.vm.Layout.CurrentLayout.Id == copy_to_layout_object.id)
                        && (MessageBox.Show(Resources.mbUndoRedoWiilBeLost, Resources.titleInformation, MessageBoxButton.YesNo,
                                            MessageBoxImage.Information) != MessageBoxResult.Yes))
                        return;

                    List<string> page_ids;
                    List<IPage> pages;

                    // With unsaved changes, the selected page ids are taken before the
                    // confirmation and the save. After SaveLayout(false) the pages are looked up
                    // again by those ids, so the copy uses the pages present after saving.
                    if (copy_to_layout_object.vm.Layout.HasChanges)
                    {
                        page_ids = (from p in copy_to_layout_object.vm.Layout.Pages 
                                    where p.IsSelected 
                                    select p.OriginalPage.Id).ToList();
                        if (MessageBox.Show(BriraVik.Properties.Resources.mbReloadUnsavedLayout, BriraVik.Properties.Resources.mbTitleWarning, MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
                            return;

                        copy_to_layout_object.vm.Layout.SaveLayout(false);
                        pages = (from p in copy_to_layout_object.vm.Layout.Pages where page_ids.Contains(p.OriginalPage.Id) select p.OriginalPage).ToList();
                    }
                    else
                        pages = (from p in copy_to_layout_object.vm.Layout.Pages where p.IsSelected select p.OriginalPage).ToList();

                    // The UI dispatcher's Invoke is passed in as a delegate so the copy on the
                    // worker thread can run actions on the UI thread.
                    ui_dispatcher_action = copy_to_layout_object.vm.Layout.DispatcherUI.Invoke;

                    using (var api = _mdbProvider.GetDbService<IDBApi>())
                    {
                        var layout_export_import = new ExportImportManager(NjmManager, api, this._settingsManager, _mediaSystem);
                        await Task.Run(
                           () =>
                           layout_export_import.CopySelectedPages(pages, copy_to_layout_object.id, copy_to_layout_object.vm.Layout.CurrentLayout.Id, copy_to_layout_object.postfix, ui_dispatcher_action));
                    }
                    // Reloaded after the copy so the result shows in the editor, including when
                    // the target is the current layout.
                    copy_to_layout_object.vm.Layout.ReloadCurrentLayout(false);
                }
                finally
                {
                    WaitingPanelMessage = null;
                }
            }
            catch (Exception ex)
            {
                var info = string.Format("Error while exporting layout:\r\n{0}", ex);
                LogStream.Write(LogLevelEnum.Error, info, LOG_THEME);
                MessageBox.Show(info, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        ///     Обновлет фразы для воспроизведения у всех кнопок в выбранных лоукаутах.
        /// </summary>
        public async void ResetPhonograms(List<int> layouts)
        {
            try
            {
                // Editing is turned off while the database updates phonograms and turned back on
                // in finally, even when the update throws.
                LayoutEditorEnabled = false;
                WaitingPanelMessage = Resources.resettingPhonograms;
                try
                {
                    // The service is disposed only after the awaited update finishes, because the
                    // await is inside the using block.
                    using (var api = _mdbProvider.GetDbService<IDBApi>())
                        await Task.Run(() => api.UpdatLayoutPhonograms(layouts));
                }
                finally
                {
                    WaitingPanelMessage = null;
                    LayoutEditorEnabled = true;
                }
            }
            catch (Exception ex)
            {
                var info = string.Format("Error while resetting phonograms:\r\n{0}", ex);
                LogStream.Write(LogLevelEnum.Error, info, LOG_THEME);
                MessageBox.Show(info, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        internal IButton PhonogrammAddMdbItem(IButton btn)
        {
            // Runs AddPhonogram synchronously for the caller but keeps the UI pumping through
            // StartWithWaiting. A null return means the assignment failed and has been logged and
            // shown.
            try
            {
                IButton elem = null;

                Exception add_error = null;

                // An exception thrown inside the task is not rethrown by StartWithWaiting, so it is
                // captured inside the task and rethrown here for the catch below.
                StartWithWaiting(new Task(() => { try { elem = NjmManager.AddPhonogram(btn); } catch (Exception e) { add_error = e; } }));
                if (add_error != null)
                    throw new AggregateException(add_error);
                return elem;
            }
            catch (Exception ex)
            {
                var info = string.Format("Error while saving layout:\r\n{0}", ex);
                LogStream.Write(LogLevelEnum.Error, info, "Назначение элемента на кнопку");
                MessageBox.Show(info, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        /// <summary>
        /// Blocks the caller until the task ends while still processing dispatcher messages in a
        /// nested frame. The task must not be started yet, or Start throws.
        /// </summary>
        public static void StartWithWaiting(Task task)
        {
            using (task)
            {
                var nested_frame = new DispatcherFrame();
                // The continuation stops the nested frame when the task ends, whether it succeeded
                // or failed; PushFrame then returns and the task is disposed.
                task.ContinueWith(_ => nested_frame.Continue = false);
                task.Start();
                // Must run on a thread with a WPF dispatcher, normally the UI thread. Input is
                // still handled during the wait, so other handlers can run.
                Dispatcher.PushFrame(nested_frame);
            }
        }

        internal IButton PhonogrammEditItem(IButton btn, string editable_ph_id)
        {
            try
            {
                IButton elem = null;

                // A failure inside EditPhonogram leaves elem null
                // and does not reach the catch.
                StartWithWaiting(new Task(() => { elem = NjmManager.EditPhonogram(btn, editable_ph_id); }));
                return elem;
            }
            catch (Exception ex)
            {
                var info = string.Format("Error while saving layout:\r\n{0}", ex);
                LogStream.Write(LogLevelEnum.Error, info, "Назначение элемента на кнопку");
                MessageBox.Show(info, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }
        }

        /// <summary>
        ///     Удаление выделенных кнопок на лоукауте
        /// </summary>
        internal void DeleteSelectedButtons()
        {
            // With no selected page nothing is deleted, even if rendering buttons are marked
            // selected.
            if (Layout.SelectedPage == null)
                return;

            var selected_buttons = Layout.RenderingButtons.Where(c => c.Selected).ToList();

            // The page's button set is cast to ICollection so buttons can be removed from it; the
            // cast throws if the runtime type is not a collection, and a null stays null.
            var layout_buttons = (ICollection<IButton>)Layout.SelectedPage.OriginalPage.Buttons;

            var all_deleted_btns_ids = new HashSet<string>();

            // Each selected button is removed from the view model list and from the page model,
            // and its id is collected for the link cleanup that follows.
            foreach (var button_to_del in selected_buttons)
            {
                Layout.LayoutButtons.Remove(button_to_del);
                all_deleted_btns_ids.Add(button_to_del.OriginalButton.Id);
                if (layout_buttons != null)
                    layout_buttons.Remove(button_to_del.OriginalButton);
            }

            ClearNextButtonsAfterDeleting(all_deleted_btns_ids);
        }

        /// <summary>
        /// Removes next-button links that point to deleted ids from every remaining button, so no
        /// button keeps a link to a deleted one.
        /// </summary>
        private void  ClearNextButtonsAfterDeleting(HashSet<string> deleted_ids)
        {
            foreach (var currentButton in Layout.LayoutButtons)
            {
                if (currentButton.OriginalButton != null && currentButton.OriginalButton.NextButtons != null)
                {
                    // Iterates over a snapshot because RemoveNextButtonLink can change NextButtons
                    // during the loop.
                    foreach (var nextButton in currentButton.OriginalButton.NextButtons.ToArray())
                    {
                        if (deleted_ids.Contains(nextButton.BtnId))
                            currentButton.RemoveNextButtonLink(nextButton);
                    }
                }
            }
        }
        #endregion

        #region IPlugin Members
        public string Name { get; private set; }

        public string Title { get; private set; }

        public String PluginID { get; set; }

        public System.Windows.Controls.UserControl View { get; set; }

        /// <summary>
        /// Plugin command entry point; it ignores every command name and parameter.
        /// </summary>
        public void ExecuteCommand(string name, object param)
        {
        }

        #endregion

        public IEnumerable<LayoutUsage> GetMasterLayoutUsageStatistics()
        {
            // Statistics for all master layouts are requested by passing null instead of an id
            // list; the service is disposed when the method returns.
            using (var api = _mdbProvider.GetDbService<IDBApi>())
            {
                return MasterLayoutUsageStatistics.GetMasterLayoutUsageStatistics(LogStream, api, null);
            }
        }

        public LayoutUsage GetMasterLayoutUsageStatistics(string id)
        {
            using (var api = _mdbProvider.GetDbService<IDBApi>())
            {
                // Asks for statistics of one id; First throws InvalidOperationException if the
                // result is empty.
                var list = MasterLayoutUsageStatistics.GetMasterLayoutUsageStatistics(LogStream, api, new[] { id });
                var element = list.First();
                return element;
            }
        }
    }
}
