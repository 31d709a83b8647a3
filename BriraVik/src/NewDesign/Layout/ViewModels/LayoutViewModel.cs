/*
 * Loads broadcast button layouts from a manager and turns them into page and button view models
 * for a WPF view that has a player mode and an editor mode. The constructor wires the collections,
 * the undo/redo manager and the commands, then starts InitLayouts on a worker thread. InitLayouts
 * waits until the manager is initialized and then fills LayoutInfos on the UI thread. Setting
 * SelectedLayoutInfo runs ReloadCurrentLayout, which tears down and rebuilds Pages, LayoutButtons
 * and RenderingButtons. Selection, multi-button editing, link markers, the creation of new buttons
 * and undo/redo registration all work on those shared collections. Player events and background
 * work are marshalled back through the dispatcher captured in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using D23Common;
using TORBEVIA.Core;
using TORBEVIA.Diagnostics;
using NJM.Model;
using BriraVik.AnimationWork;
using BriraVik.NewDesign.Buttons.Model;
using BriraVik.NewDesign.Buttons.Utils;
using BriraVik.NewDesign.Buttons.ViewModels;
using BriraVik.NewDesign.CommandManagers;
using BriraVik.NewDesign.Layout.ConfigProvider;
using BriraVik.NewDesign.Layout.ViewModels.Support;
using BriraVik.NewDesign.Pages;
using BriraVik.NewDesign.UndoRedoManagers;
using BriraVik.NewDesign.UndoRedoManagers.Managers.Support;
using BriraVik.NewDesign.UserButtons.ViewModel;
using BriraVik.NewDesign.UserButtons.ViewModel.Support;
using BriraVik.NewDesign.Utils;
using BriraVik.NewDesign.Utils.ImageUtils;
using BriraVik.Properties;
using BriraVik.ViewModels.Support;
using Application = System.Windows.Application;
using ButtonLink = NJM.Model.ButtonLink;
using Timer = System.Timers.Timer;

namespace BriraVik.NewDesign.Layout.ViewModels
{
    using Resources = BriraVik.Properties.Resources;
	/// <summary>
	/// Property setters raise notifications by literal string names, so renaming a property also
	/// means changing the string passed to OnPropertyChanged.
	/// </summary>
	public class LayoutViewModel : BaseNotifier, IUndoRedoChangeable
	{
		private bool _choosingNextButtonsMode;
		/// <summary>
		/// Link markers are shown only when exactly one button is selected. With no selection, or
		/// with two or more selected buttons, every page and button link marker is cleared.
		/// </summary>
		public void UpdateButtonsLinksView()
		{
			if (GetSelectedButtonsCount() == 1)
			{
				ShowButtonLinks(GetSelectedButton());
				return;
			}

			HideAllButtonLinks();
		}
		private void ShowButtonLinks(BaseButtonViewModel button_view_model)
		{
			// A null button returns here before any flags are reset, so the markers from the
			// previous call stay in place.
			if (button_view_model == null) return;
			// The link editing controls appear only when the button's own page has no MasterId.
			button_view_model.LinkButtonsVisibility = button_view_model.OriginalPage.MasterId == null
				? Visibility.Visible
				: Visibility.Collapsed;

			string button_id = button_view_model.OriginalButton.Id;

			// current_page is the page that owns the button, which can differ from the page being
			// displayed. If either page is missing, the method leaves before resetting anything.
			var selected_page = SelectedPage;
			var current_page = Pages.FirstOrDefault(p => p.OriginalPage == button_view_model.OriginalPage);
			if (selected_page == null || current_page == null) return;

			var next_button_links = button_view_model.OriginalButton.NextButtons;

			// Previous buttons are found by scanning every loaded button on every page for a
			// NextButtons link whose BtnId equals this button's id.
			var previos_button_ids = LayoutButtons
				.Where(b => b.OriginalButton.NextButtons.Any(link_to_next => link_to_next.BtnId == button_id))
				.Select(b => b.OriginalButton.Id).ToList();

			// Next buttons may sit on any page. Only targets that have a loaded view model are
			// matched.
			var next_button_view_models = LayoutButtons
				.Where(b => next_button_links.Any(l => l.BtnId == b.OriginalButton.Id)).ToList();

			var previos_button_view_models = LayoutButtons.Where(b => previos_button_ids.Contains(b.OriginalButton.Id)).ToList();

			//Reset "NextButton" and "PreviousButton" settings
			foreach (PageViewModel page in Pages)
			{
				page.HasNextButtons = false;
				page.HasPreviosButtons = false;
			}
			foreach (BaseButtonViewModel b in GetSelectedPageButtons())
			{
				b.LinkArea.IsNextButton = false;
				b.LinkArea.IsPreviousButton = false;
			}

			// HasParrentLinkButton is set only when the button has at least one link in either
			// direction.
			if (!(next_button_view_models.Any() || previos_button_view_models.Any())) return;


			current_page.HasParrentLinkButton = true;

			// A target on the displayed page gets its own marker and its autostart flag. A target
			// on another page marks that page instead, so the page list shows a link leading
			// elsewhere.
			foreach (BaseButtonViewModel button in next_button_view_models)
			{
				if (button.OriginalPage == selected_page.OriginalPage)
				{
					button.LinkArea.IsNextButton = true;
					// With duplicate links to the same id, the autostart value comes from the
					// first one.
					var link_on_next_button = button_view_model.OriginalButton.NextButtons.FirstOrDefault(
						x => x.BtnId == button.OriginalButton.Id);
					if (link_on_next_button != null)
					{
						button.LinkArea.LinkAutoStart = link_on_next_button.AutoStart; //Restore 'autostart' settings for selected button
					}

					// The displayed page is flagged only when it is not the page that owns the
					// selected button, which happens when the user browses to another page while
					// the button stays selected.
					if (selected_page != current_page)
					{
						selected_page.HasNextButtons = true;
					}
				}
				else
				{
					var page_with_next_button =
						Pages.FirstOrDefault(p => p.OriginalPage == button.OriginalPage);

					if (page_with_next_button != null)
					{
						page_with_next_button.HasNextButtons = true;
					}
				}
			}

			// Previous buttons are handled the same way as next buttons, but no autostart value
			// applies to them.
			foreach (BaseButtonViewModel button in previos_button_view_models)
			{
				if (button.OriginalPage == selected_page.OriginalPage)
				{
					button.LinkArea.IsPreviousButton = true;
					if (selected_page != current_page)
					{
						selected_page.HasPreviosButtons = true;
					}
				}
				else
				{
					var page_with_previous_button =
						Pages.FirstOrDefault(p => p.OriginalPage == button.OriginalPage);

					if (page_with_previous_button != null)
					{
						page_with_previous_button.HasPreviosButtons = true;
					}
				}
			}
		}
		/// <summary>
		/// Clears the flags on all pages, then only on rendered buttons that still carry a marker
		/// or visible link controls, so buttons already cleared are not written again.
		/// </summary>
		private void HideAllButtonLinks()
		{
			foreach (var pageViewModel in Pages)
			{
				pageViewModel.HasNextButtons = false;
				pageViewModel.HasPreviosButtons = false;
				pageViewModel.HasParrentLinkButton = false;
			}

			foreach (BaseButtonViewModel rb in RenderingButtons.Where(b => b.LinkArea.IsNextButton || b.LinkArea.IsPreviousButton || b.LinkButtonsVisibility != Visibility.Collapsed))
			{
				rb.LinkButtonsVisibility = Visibility.Collapsed;
				rb.LinkArea.IsNextButton = false;
				rb.LinkArea.IsPreviousButton = false;
			}
		}

		/// <summary>
		/// The setter notifies on every assignment, including one that does not change the value.
		/// </summary>
		public bool ChoosingPreviousButtonsMode
		{
			get { return _choosingPreviousButtonsMode; }
			set
			{
				_choosingPreviousButtonsMode = value;
				OnPropertyChanged("ChoosingPreviousButtonsMode");
			}
		}
		private bool _choosingPreviousButtonsMode;

		public bool ChoosingNextButtonsMode
		{
			get { return _choosingNextButtonsMode; }
			set
			{
				_choosingNextButtonsMode = value;
				OnPropertyChanged("ChoosingNextButtonsMode");
			}
		}

		/// <summary>
		/// A new link always starts with autostart off. The link object itself is the undo item:
		/// undo deletes the link by its id, and redo adds the same instance back.
		/// </summary>
		public void CreateButtonLink(BaseButtonViewModel button, string next_button_id)
		{
			var new_button_link = new ButtonLink(next_button_id, false);
			button.AddNextButtonLink(new_button_link);
			button.HasInternalChanges = true;
			UndoRedoManager.UpdateItemChanges(new_button_link, button, Resources.undoRedoAddButtonLink, ChangeType.Add, button, (bl, bvm) => DeleteButtonLink(bl as ButtonLink, bvm as BaseButtonViewModel), (bl, bvm) => RestoreButtonLink(bl as ButtonLink, bvm as BaseButtonViewModel));
		}

		/// <summary>
		/// Called from undo/redo. The button's page is opened and the button selected before the
		/// markers are refreshed, so the restored link appears at once.
		/// </summary>
		private void RestoreButtonLink(ButtonLink button_link, BaseButtonViewModel button)
		{
			button.AddNextButtonLink(button_link);
			BaseButtonViewModel.OpenParentPageAndSelectCurrentButton(button);
			UpdateButtonsLinksView();
		}

		/// <summary>
		/// Matches by BtnId rather than by reference, because the link held by the undo entry may
		/// not be the instance now in the list. Only the first match is removed.
		/// </summary>
		private void DeleteButtonLink(ButtonLink button_link, BaseButtonViewModel button)
		{
			ButtonLink link_to_delete = button.OriginalButton.NextButtons.FirstOrDefault(x => x.BtnId == button_link.BtnId);
			if (link_to_delete == null) return;
			button.RemoveNextButtonLink(link_to_delete);
			BaseButtonViewModel.OpenParentPageAndSelectCurrentButton(button);
			UpdateButtonsLinksView();
		}

		/// <summary>
		/// Changes the first link to the target. No undo entry is recorded here and
		/// HasInternalChanges is not touched.
		/// </summary>
		public void SetButtonLinkAutoStart(BaseButtonViewModel button, string next_button_id, bool value)
		{
			var link = button.OriginalButton.NextButtons.FirstOrDefault(x => x.BtnId == next_button_id);
			if (link == null || link.AutoStart == value) return;
			link.AutoStart = value;
		}

		/// <summary>
		/// Removes every link to the target, so duplicates each get their own undo entry. The
		/// matches are copied to a list first because RemoveNextButtonLink changes NextButtons
		/// during the loop.
		/// </summary>
		public void DeleteButtonLink(BaseButtonViewModel button, string next_button_id)
		{
			var links_to_delete = button.OriginalButton.NextButtons.Where(l => l.BtnId == next_button_id).ToList();
			foreach (var link in links_to_delete)
			{
				button.RemoveNextButtonLink(link);
				UndoRedoManager.UpdateItemChanges(link, button, Resources.undoRedoRemoveButtonLink, ChangeType.Remove, button, (bl, bvm) => RestoreButtonLink(bl as ButtonLink, bvm as BaseButtonViewModel), (bl, bvm) => DeleteButtonLink(bl as ButtonLink, bvm as BaseButtonViewModel));
			}
		}

		public void ResetCreatingLinkMode()
		{
			ChoosingPreviousButtonsMode = false;
			ChoosingNextButtonsMode = false;
		}

		public event EventHandler<EventArgs> LayoutsLoaded;
		private bool _hasChanges;
		/// <summary>
		/// Any assignment of true arms _needToUpdatePlayerLayout, even when HasChanges was already
		/// true, so each new edit is sent to the player later. The notification fires only on a
		/// real change.
		/// </summary>
		public bool HasChanges
		{
			get { return _hasChanges; }
			private set
			{
				if (value)
				{
					_needToUpdatePlayerLayout = true;
				}

				if (_hasChanges == value) return;
				_hasChanges = value;

				OnPropertyChanged("HasChanges");
			}
		}

		private bool _hasInternalChanges;
		/// <summary>
		/// Every assignment recomputes HasChanges from this flag and from the pages' own flags.
		/// </summary>
		public bool HasInternalChanges
		{
			get
			{
				return _hasInternalChanges;
			}
			set
			{
				_hasInternalChanges = value;
				OnPropertyChanged("HasInternalChanges");
				UpdateHasChanges();
			}
		}

		/// <summary>
		/// Get or set the value indicating the loaded layout.
		/// </summary>
		private bool _layoutLoaded;

		/// <summary>
		/// The manager's last modification time for the loaded layout, taken at load or at the last
		/// poll. It is 0 when no real layout is loaded.
		/// </summary>
		private long _lastModificationStamp;
		/// <summary>
		/// A one-shot timer that the Elapsed handler restarts itself, so one check cannot overlap
		/// the next.
		/// </summary>
		private Timer _checkLayoutLastModificationTimer;
		/// <summary>
		/// Serializes UpdateLayoutLastModification with the timer callback, which
		/// System.Timers.Timer raises on a thread-pool thread.
		/// </summary>
		private readonly object _checkLayoutLastModificationTimerLock = new object();
		/// <summary>
		/// The last pixel size of the button area. It starts at 0 by 0 until the view reports its
		/// size.
		/// </summary>
		Size _buttonsAreaSize = new Size(0, 0);

		/// <summary>
		/// Supplied by the host. SaveLayout does nothing when it is null.
		/// </summary>
		private readonly Action<bool> _saveLayoutAction;

		public ObservableCollection<UndoActionDefinition> UndoActionDefinitionList
		{ get; set; }
		public ObservableCollection<UndoActionDefinition> RedoActionDefinitionList
		{ get; set; }
		public IPlayer OriginalPlayer { get; private set; }
		public IManager OriginalManager { get; private set; }
		public Dispatcher DispatcherUI { get; private set; }
		public IDebugLogStream LogStream { get; private set; }
		public IUndoRedoManager UndoRedoManager { get; private set; }
		private D23Common.IWpfHostRemote _wpfHostRemote;
		private ILayout _currentLayout;
		private LayoutInfoExtended _selectedLayoutInfo;
		private PageViewModel _selectedPage;
		/// <summary>
		/// While this is false, assigning SelectedLayoutInfo changes the selection without
		/// reloading the layout.
		/// </summary>
		private bool _allowToReloadLayout = true;
		/// <summary>
		/// Stays null until UpdateAllowedLayoutGroupIds first runs. An empty list means every
		/// layout is allowed.
		/// </summary>
		private List<string> _allowedLayoutGroupIds;
		private readonly ILayoutConfigProvider _layoutConfigProvider;

		public IReadOnlyCollection<string> AllowedLayoutGroupIds
		{
			get { return _allowedLayoutGroupIds; }
		}

		/// <summary>
		/// The order of steps matters. The final PlayerMode = true runs OnPlayerModeEnabled, which
		/// uses ContextMenu, SelectedButtons and CreatingButtons. With no layout yet, it selects
		/// DummyLayout, so ReloadCurrentLayout runs and calls UserButtons. That is why all of these
		/// are created before it. The layout group list is still null at that point, but that
		/// branch returns before reading it.
		/// </summary>
		public LayoutViewModel(IManager original_manager, IPlayer original_player
			, IDebugLogStream log_stream, IUndoRedoManager undo_redo_manager
			, bool demo_mode = false, Action<bool> save_layout_action = null)
		{
			_demoMode = demo_mode;
			_saveLayoutAction = save_layout_action;

			LogStream = log_stream;

			RenderingButtons = new ObservableCollection<BaseButtonViewModel>();
			LayoutButtons = new List<BaseButtonViewModel>();
			Pages = new ObservableCollection<PageViewModel>();
			UndoActionDefinitionList = new ObservableCollection<UndoActionDefinition>();
			RedoActionDefinitionList = new ObservableCollection<UndoActionDefinition>();

			UndoRedoManager = undo_redo_manager;
			UndoRedoManager.OnUndoRedo += OnUndoRedo;

			LayoutInfos = new ObservableCollection<LayoutInfoExtended>();

			// The timer is only configured here. It starts once a real layout is loaded.
			InitLayoutModificationTimeTimer();
			InitSelectedButtons();

			// A placeholder entry kept at index 0 of LayoutInfos. Selecting it unloads the current
			// layout.
			DummyLayout = new LayoutInfoExtended(new NJM.LayoutInfo("0", Resources.menu_DummyLayout, true, false));

			OriginalManager = original_manager;
			OriginalPlayer = original_player;

			// Captures the constructing thread's dispatcher, so the constructor must run on the UI
			// thread. Later worker callbacks are marshalled through it.
			DispatcherUI = Dispatcher.CurrentDispatcher;

			// A parameter that is not an int becomes null, and null stops all playback.
			StopCommand = new RelayCommand(obj => StopPlaying(obj as int?));

			// Remembers the page title, reloads with the unsaved-changes prompt, and reselects the
			// first page with the same title. If no page matches, the page chosen by LoadPages
			// stays selected.
			RefreshCommand = new RelayCommand(obj =>
			{
				var selected_page_title = (SelectedPage == null)
					? null
					: SelectedPage.OriginalPage.Title;

				LogStream.WriteInfo("NJM", "Reloading current layout from view (NJM)");
				ReloadCurrentLayout(true);
				UpdatePlayingButtons();

				if (selected_page_title != null)
				{
					SelectedPage = Pages.FirstOrDefault(p => p.OriginalPage.Title == selected_page_title);
				}

				// Clearing the flag at ContextIdle priority lets the pending binding and render
				// work from the reload finish first.
				DispatcherUI.BeginInvoke(new Action(() => ReloadingLayoutFromViewInProgress = false), DispatcherPriority.ContextIdle);
			});

			MainStationCommand = new RelayCommand(obj => ChangeMainStation());
			// Whether undo and redo can run is taken from the manager each time the command is
			// queried.
			UndoCommand = new RelayCommand(o => UndoRedoManager.Undo(), o => UndoRedoManager.CanUndo);
			RedoCommand = new RelayCommand(o => UndoRedoManager.Redo(), o => UndoRedoManager.CanRedo);
			ContextMenu = new LayoutContextMenu(this);
			InitNewButtonsCreation();
			InitPhonogrammCommands();

			PflLogic = new LayoutPflLogic(this);

			StoreProperties.Instance.PropertyChanged += StorePropertiesOnPropertyChanged;

			// Both user-button areas are created once. UpdateUserButtonMode picks which one
			// UserButtons exposes.
			_userButtonsDependent = new DependentUserButtonAreaViewModel(this, new BriraVik.NewDesign.UserButtons.ConfigProvider.LocalSettingUserButtonConfigProvider());
			_userButtonsIndependent = new BriraVik.NewDesign.UserButtons.ViewModel.IndependentUserButtonAreaViewModel(this, original_manager);
			UpdateUserButtonMode();

			OriginalPlayer.PropertyChanged += originalPlayer_PropertyChanged;
			_layoutConfigProvider = new LocalSettingLayoutConfigProvider(original_manager);
			PlayerMode = true;
			// Runs on a worker thread, so the constructor returns while the manager is still
			// initializing.
			Task.Factory.StartNew(InitLayouts);
		}

		private void StorePropertiesOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				// After switching areas, the newly active area loads the current layout's
				// configuration, then grid visibility is recalculated for the displayed page.
				case "UserButtonsMode":
					UpdateUserButtonMode();
					if (CurrentLayout != null)
					{
						UserButtons.LoadLayoutConfig(CurrentLayout.Id);
					}
					UpdateRenderingButtonsVisibility();
					break;
				case "OnAirDefaultMode":
					UpdateMainStationState();
					break;
			}
		}

        /// <summary>
        /// Set RenderingButtons visivility according to visible page
        /// </summary>
        internal void UpdateRenderingButtonsVisibility()
        {
            // A button is visible only when its model page is the same instance as the displayed
            // page. With no displayed page, all rendered buttons are collapsed.
            var selected_page = SelectedPage;
            if (selected_page == null || selected_page.OriginalPage == null)
            {
                foreach (var button_view_model in RenderingButtons)
                {
                    button_view_model.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                foreach (var button_view_model in RenderingButtons)
                {
                    button_view_model.Visibility = ReferenceEquals(button_view_model.OriginalPage, selected_page.OriginalPage)
                        ? Visibility.Visible
                        : Visibility.Collapsed;
                }
            }
        }

        private void UpdateUserButtonMode()
		{
			// Selection mode is ended on the outgoing area so it does not stay active after
			// another area replaces it.
			if (_userButtons != null && _userButtons.SelectionMode) _userButtons.ResetSelectionMode();

			UserButtons = StoreProperties.Instance.UserButtonsMode == UserButtonMode.Dependent
				? _userButtonsDependent
				: _userButtonsIndependent;
		}

		public UserButtonAreaType GetButtonAreaType()
		{
			var user_buttons = UserButtons;
			// None is returned only before the first area has been assigned.
			if (user_buttons == null) return UserButtonAreaType.None;
			var is_dependent = user_buttons is DependentUserButtonAreaViewModel;
			return is_dependent ? UserButtonAreaType.Dependent : UserButtonAreaType.Independent;
		}

		public void UpdateUndoActionDefinition()
		{
			// Rebuilds the bound list completely on each call, rather than merging it.
			UndoActionDefinitionList.Clear();
			UndoRedoManager.GetUndoActionDefinitionList().ForEach(UndoActionDefinitionList.Add);
		}

		public void UpdateRedoActionDefinition()
		{
			RedoActionDefinitionList.Clear();
			UndoRedoManager.GetRedoActionDefinitionList().ForEach(RedoActionDefinitionList.Add);
		}

		/// <summary>
		/// After any undo or redo, the displayed page re-reads its model. An active multi-edit
		/// proxy reloads its values with forwarding switched off, so the refreshed values are not
		/// written back to every selected button. It is then assigned again so the editor
		/// refreshes.
		/// </summary>
		void OnUndoRedo(IUndoRedoManager undo_redo_manager, UndoRedoAction type)
		{
			if (SelectedPage != null)
			{
				SelectedPage.UpdateOriginalPage();
			}

			var editing_button = _multiEditingButton;
			if (editing_button == null) return;
			_disableEditingButtonOnPropertyChanged = true;
			editing_button.UpdateFromModel();
			_disableEditingButtonOnPropertyChanged = false;
			SelectedOriginalButton = editing_button;
		}

		/// <summary>
		/// Polls every 500 ms until the manager is ready, then queues the UI work and exits. The
		/// try covers only the polling and the queuing: the queued delegate runs later on the UI
		/// thread, outside this handler. Exceptions while polling are logged and retried after one
		/// second.
		/// </summary>
		private void InitLayouts()
		{
			while (true)
			{
				try
				{
					while (!OriginalManager.IsInitialized())
					{
						Thread.Sleep(500);
					}

					DispatcherUI.BeginInvoke(new Action(() =>
					{
						ReloadLayoutInfos();
						OnLayoutsLoaded();
						StoreProperties.Instance.UpdateSjmPLayerSettings(OriginalPlayer.GetSjmPlayerSettings());
						UpdatePlayingButtons();
						PlayerMode = true;
						UpdatePermissions();
						if (!_demoMode) InitMainStation();
					}));
				}
				catch (Exception ex)
				{
					LogStream.WriteException(ex, "Error while initializing");
					Thread.Sleep(1000);
					continue;
				}
				break;
			}
		}
		/// <summary>
		/// Reconciles LayoutInfos with the manager's list. Entries whose id and timestamp are
		/// unchanged keep their object, and SelectedLayoutInfo compares by reference, so such
		/// entries do not trigger a reload. The reload_layout argument suppresses reloading only
		/// during this call.
		/// </summary>
		public void ReloadLayoutInfos(bool reload_layout = true)
		{
			_allowToReloadLayout = reload_layout;

			var new_layout_infos = OriginalManager.GetLayouts(null).ToList();
			// Picks every entry except DummyLayout that has no manager layout with the same id and
			// the same timestamp. For example, an entry with id 5 and stamp A is removed when the
			// manager reports id 5 with stamp B. The loop below then adds it again as a new
			// object.
			var layouts_to_remove = LayoutInfos.Where(layout => layout != DummyLayout &&
				new_layout_infos.All(li => layout.LayoutInfo.Id != li.Id || !TmStampIsSame(layout.LayoutInfo.TmStamp, li.TmStamp))).ToList();

			foreach (var layout_to_remove in layouts_to_remove)
			{
				LayoutInfos.Remove(layout_to_remove);
			}

			foreach (var layout_info in new_layout_infos)
			{
				var layout_info_ex = LayoutInfos.FirstOrDefault(x => x.LayoutInfo.Id == layout_info.Id);
				if (layout_info_ex == null)
				{
					LayoutInfos.Add(new LayoutInfoExtended(layout_info));
					continue;
				}

				var same_version = TmStampIsSame(layout_info.TmStamp, layout_info_ex.LayoutInfo.TmStamp);
				if (!same_version)
				{
					LayoutInfos.Remove(layout_info_ex);
					LayoutInfos.Add(new LayoutInfoExtended(layout_info));
				}
			}

			// With an allowed list such as {a}, a layout in groups {b, a} is marked allowed and
			// one in {b} is not. An empty list allows every layout.
			UpdateAllowedLayoutGroupIds();
			if (_allowedLayoutGroupIds.Any())
			{
				foreach (var layout_info in LayoutInfos)
				{
					layout_info.InAllowedGroup = layout_info.LayoutInfo.LayoutGroups.Any(x => _allowedLayoutGroupIds.Contains(x));
				}
			}
			else
			{
				foreach (var layout_info in LayoutInfos)
				{
					layout_info.InAllowedGroup = true;
				}
			}

			// Inserts the placeholder on the first pass. Later passes find it still at index 0,
			// because removals skip it and additions are appended.
			if (LayoutInfos.Count == 0 || LayoutInfos[0] != DummyLayout)
			{
				LayoutInfos.Insert(0, DummyLayout);
			}

			// Outside demo mode, the last used layout id is restored, with DummyLayout as the
			// fallback. In demo mode, the entry titled "Demo layout" is chosen, and that can be
			// null.
			if (!_demoMode)
			{
				var current_layout_info = LayoutInfos.FirstOrDefault(c => c.LayoutInfo.Id == StoreProperties.Instance.LastSelectedLayoutId);
				SelectedLayoutInfo = current_layout_info ?? DummyLayout;
			}
			else
			{
				var demo_layout_info = LayoutInfos.FirstOrDefault(c => c.LayoutInfo.Title == "Demo layout");
				SelectedLayoutInfo = demo_layout_info;
			}

			// Restored to true whatever was passed, so later selections reload normally again.
			_allowToReloadLayout = true;
		}

		/// <summary>
		/// Two null stamps count as equal and one null stamp as different. Otherwise the bytes are
		/// compared in order, so {1,2} and {1,2} match while {1,2} and {2,1} do not.
		/// </summary>
		private bool TmStampIsSame(byte[] array1, byte[] array2)
		{
			if (array1 == null && array2 == null) return true;
			return array1 != null
				&& array2 != null
				&& array1.SequenceEqual(array2);
		}

		/// <summary>
		/// Unloads everything and loads the layout named by SelectedLayoutInfo. With unsaved
		/// changes and ask_if_unsaved set, Yes saves through the host action first, No discards,
		/// and Cancel keeps the current layout.
		/// </summary>
		public void ReloadCurrentLayout(bool ask_if_unsaved = true)
		{
			if (HasChanges && ask_if_unsaved)
			{
				var result = MessageBox.Show(Resources.mbReloadUnsavedLayout, Resources.mbTitleWarning,
					MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation);

				if (result == MessageBoxResult.Cancel)
				{
					// On Cancel, if the selection points elsewhere, it is set back to the current
					// layout's entry with reloading switched off, then the previous flag is
					// restored.
					if (SelectedLayoutInfo.LayoutInfo.Id == CurrentLayout.Id) return;

					var allow_to_reload_layout = _allowToReloadLayout;
					_allowToReloadLayout = false;
					SelectedLayoutInfo = LayoutInfos.FirstOrDefault(x => x.LayoutInfo.Id == CurrentLayout.Id);
					_allowToReloadLayout = allow_to_reload_layout;
					return;
				}

				if (result == MessageBoxResult.Yes)
				{
					SaveLayout(true);
				}
			}

			// Change tracking and undo history are reset before teardown. Setting SelectedPage to
			// null also clears the selection before the page and button view models are disposed.
			ResetHasChanges();
			UndoRedoManager.Reset();
			UserButtons.UnloadUserButtons();
			ClearSelectedButtons();
			SelectedPage = null;

			foreach (PageViewModel page in Pages)
			{
				page.Dispose();
			}

			foreach (BaseButtonViewModel button in LayoutButtons)
			{
				button.Dispose();
			}

			Pages.Clear();
			LayoutButtons.Clear();
			RenderingButtons.Clear();
			ResetCreatingButtons();
			ImageFactory.Instance.ClearCache();

			// Choosing DummyLayout, or having no selection, leaves no layout loaded. The
			// CurrentLayout setter then turns LayoutLoaded off.
			if (SelectedLayoutInfo == null || SelectedLayoutInfo == DummyLayout)
			{
				CurrentLayout = null;
				return;
			}

			// In player mode a layout with no group in the allowed list is refused by switching to
			// DummyLayout. The setter then runs this method again. A layout with no groups at all
			// is also refused when the list is not empty, because All over an empty sequence is
			// true.
			var not_allowed_layout = PlayerMode
				&& _allowedLayoutGroupIds.Count != 0
				&& SelectedLayoutInfo.LayoutInfo.LayoutGroups.All(id => !_allowedLayoutGroupIds.Contains(id));
			if (not_allowed_layout)
			{
				SelectedLayoutInfo = DummyLayout;
				return;
			}

			CurrentLayout = OriginalManager.LoadLayout(SelectedLayoutInfo.LayoutInfo.Id);
			// The event is raised even when the manager returned null.
			OnLayoutsLoaded();
			if (CurrentLayout == null) return;

			// The layout, its pages, buttons, playing items and links are registered with the undo
			// manager before any editing can happen.
			UndoRedoManager.AddToTrackedItems(CurrentLayout);
			// Records the current modification stamp and starts polling for changes made
			// elsewhere.
			UpdateLayoutLastModification();
			LoadPages();
			// LoadPages has already selected a page, but LayoutButtons was still empty at that
			// moment. The RenderSelectedPageButtons call below renders that page once every button
			// exists.
			Pages.ToList().ForEach(LoadButtons);
			UserButtons.LoadLayoutConfig(CurrentLayout.Id);
			UserButtons.UploadUserButtons();
			RenderSelectedPageButtons();
			this.UpdatePlayerLayout();
		}

		/// <summary>
		/// Saves and unloads the user-button configuration, and commits buttons still being drawn
		/// so that they are included in the saved layout.
		/// </summary>
		public void PrepareForSaveLayout()
		{
			UserButtons.SaveLayoutConfig();
			UserButtons.UnloadUserButtons();
			if (CreateNewButtonsMode)
			{
				ApplyCreatingButtons();
			}
		}

		public void SaveLayout(bool need_to_reload_layout = true)
		{
			if (_saveLayoutAction != null)
			{
				_saveLayoutAction(need_to_reload_layout);
			}
		}

		private void OnLayoutsLoaded()
		{
			// The handler is copied to a local so that an unsubscribe between the check and the
			// call cannot leave a null.
			var handler = LayoutsLoaded;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Builds one page view model per model page, in layout order, and hides pages that are not
		/// ready for air in player mode. The first load after start-up restores the last selected
		/// page id. Later loads select the first page.
		/// </summary>
		private void LoadPages()
		{
			foreach (IPage page in CurrentLayout.Pages)
			{
				var page_view_model = new PageViewModel(page, this);
				Pages.Add(page_view_model);
				UndoRedoManager.AddToTrackedItems(page);
			}

			if (PlayerMode)
			{
				foreach (PageViewModel page_view_model in Pages.Where(p => !p.OriginalPage.ReadyForAir))
				{
					page_view_model.Visibility = Visibility.Collapsed;
				}
			}

			if (_firstLayoutLoading)
			{
				var last_selected_page = Pages.FirstOrDefault(p => p.OriginalPage != null
					&& p.OriginalPage.Id == StoreProperties.Instance.LastSelectedPageId);
				// FirstOrDefault may pick a collapsed page. In player mode
				// RenderSelectedPageButtons then shows no buttons for it.
				SelectedPage = last_selected_page ?? Pages.FirstOrDefault();
				_firstLayoutLoading = false;
				return;
			}

			SelectedPage = Pages.FirstOrDefault();
		}

		/// <summary>
		/// Creates a button view model for each model button on the page. It registers the button,
		/// its PlayingItems collection, each link and each playing item for undo tracking, then
		/// hands the page its own list.
		/// </summary>
		internal void LoadButtons(PageViewModel page)
		{
			var button_view_models = new List<BaseButtonViewModel>();
			foreach (IButton button in page.OriginalPage.Buttons)
			{
				var button_view_model = new JingleButtonViewModel(button, page, this);
				LayoutButtons.Add(button_view_model);
				UndoRedoManager.AddToTrackedItems(button);
				UndoRedoManager.AddToTrackedItems(button.PlayingItems);
				button_view_models.Add(button_view_model);

				foreach (ButtonLink button_link in button.NextButtons)
				{
					UndoRedoManager.AddToTrackedItems(button_link);
				}

				foreach (PlayingItem playing_item in button.PlayingItems)
				{
					UndoRedoManager.AddToTrackedItems(playing_item);
				}
			}

			page.SetButtonViewModels(button_view_models);
		}

		/// <summary>
		/// RenderingButtons keeps the buttons of every page visited since the last reload. This
		/// method adds the displayed page's buttons if they are missing and sizes them, then the
		/// visibility pass shows only that page.
		/// </summary>
		private void RenderSelectedPageButtons()
		{
			foreach (BaseButtonViewModel rb in RenderingButtons)
			{
				rb.IsVisible = false;
			}

			if (SelectedPage == null) return;
			// In player mode, a page that is not ready for air renders nothing.
			if (PlayerMode && !SelectedPage.OriginalPage.ReadyForAir) return;

			foreach (BaseButtonViewModel button in GetSelectedPageButtons())
			{
				if (!RenderingButtons.Contains(button))
				{
					RenderingButtons.Add(button);
				}

				button.SetButtonsAreaSize(_buttonsAreaSize);
			}

			UpdateRenderingButtonsVisibility();
		}

		/// <summary>
		/// Converts the pixel area into cell sizes for the displayed page's grid. For example, 800
		/// by 600 pixels on an 8 by 6 grid gives 100 by 100 pixel cells, which CreateNewButton and
		/// OnMouseMoveCreatingButton use to map mouse positions.
		/// </summary>
		public void UpdateButtonsAreaSize(Size size)
		{
			_buttonsAreaSize = size;

			if (SelectedPage != null && SelectedPage.OriginalPage != null)
			{
				GridCellHeight = size.Height / SelectedPage.OriginalPage.GridHeight;
				GridCellWidth = size.Width / SelectedPage.OriginalPage.GridWidth;
			}

			foreach (BaseButtonViewModel rb in RenderingButtons)
			{
				rb.SetButtonsAreaSize(size);
			}
		}

		public Size GetButtonsAreaSize()
		{
			var size = _buttonsAreaSize;
			return new Size(size.Width, size.Height);
		}

		/// <summary>
		/// Merges changed layout metadata into the existing entries in place, keeping their
		/// objects, and mirrors the changes onto CurrentLayout when the ids match. It does nothing
		/// while no layout is loaded. ToDictionary throws if two entries share an id.
		/// </summary>
		public void UpdateLayoutsInfo(List<ILayoutInfo> layouts_new)
		{
			if (CurrentLayout == null || layouts_new == null) return;

			var existing_layouts = LayoutInfos
				.Where(layout_info_extended => layout_info_extended != DummyLayout
					&& !string.IsNullOrEmpty(layout_info_extended.LayoutInfo.Id))
				.ToDictionary(k => k.LayoutInfo.Id, v => v.LayoutInfo);

			foreach (ILayoutInfo layout_new in layouts_new)
			{
				ILayoutInfo existing_layout;
				if (!existing_layouts.TryGetValue(layout_new.Id, out existing_layout))
				{
					LayoutInfos.Add(new LayoutInfoExtended(layout_new));
					continue;
				}

				existing_layout.Title = layout_new.Title;
				existing_layout.ReadyForAir = layout_new.ReadyForAir;
				existing_layout.Master = layout_new.Master;
				existing_layout.Type = layout_new.Type;

				if (CurrentLayout.Id == layout_new.Id)
				{
					CurrentLayout.Title = layout_new.Title;
					CurrentLayout.ReadyForAir = layout_new.ReadyForAir;
					CurrentLayout.Master = layout_new.Master;
					CurrentLayout.Type = layout_new.Type;
				}
			}

			// Entries missing from the new list are removed, except an entry whose LayoutInfo is
			// the same object as CurrentLayout. The array snapshot allows removal during the loop.
			var layouts_to_remove = LayoutInfos
				.Where(c => c != DummyLayout && layouts_new.All(ln => ln.Id != c.LayoutInfo.Id))
				.ToArray();

			foreach (var layout_to_remove in layouts_to_remove)
			{
				if (layout_to_remove.LayoutInfo != CurrentLayout)
				{
					LayoutInfos.Remove(layout_to_remove);
				}
			}
		}

		public void OnMouseButtonClick(BaseButtonViewModel button_view_model)
		{
		}

		public void OnMouseEmptySpaceClick()
		{
		}

		public ICommand StopCommand { get; private set; }
		public ICommand RefreshCommand { get; private set; }
		public ICommand MainStationCommand { get; private set; }
		public ICommand UndoCommand { get; private set; }
		public ICommand RedoCommand { get; private set; }
		/// <summary>
		/// Holds the view models of all pages of the loaded layout plus any buttons still being
		/// drawn. RenderingButtons holds only the buttons of pages visited so far.
		/// </summary>
		public List<BaseButtonViewModel> LayoutButtons { get; private set; }
		public ObservableCollection<BaseButtonViewModel> RenderingButtons { get; private set; }

		internal void UpdateSelectedButtonView()
		{
			OnPropertyChanged("SelectedButton");
		}

		private BaseUserButtonAreaViewModel _userButtons;
		private readonly BaseUserButtonAreaViewModel _userButtonsDependent;
		private readonly BaseUserButtonAreaViewModel _userButtonsIndependent;
		/// <summary>
		/// Makes only the first load after start-up restore the last selected page.
		/// </summary>
		private bool _firstLayoutLoading = true;

		public BaseUserButtonAreaViewModel UserButtons
		{
			get { return _userButtons; }
			private set
			{
				_userButtons = value;
				OnPropertyChanged("UserButtons");
			}
		}

		/// <summary>
		/// Pixels per grid cell for the displayed page, set by UpdateButtonsAreaSize. No change
		/// notification is raised.
		/// </summary>
		public double GridCellHeight { get; private set; }
		public double GridCellWidth { get; private set; }

		public ObservableCollection<PageViewModel> Pages { get; private set; }

		/// <summary>
		/// Assigning the same instance does nothing. Otherwise it re-renders and refreshes link
		/// markers when there is a selection, then recomputes the cell sizes for the new page's
		/// grid.
		/// </summary>
		public PageViewModel SelectedPage
		{
			get { return _selectedPage; }
			set
			{
				if (_selectedPage == value) return;
				_selectedPage = value;

				// Selecting a page with a MasterId clears the button selection.
				if (_selectedPage != null && _selectedPage.OriginalPage != null && _selectedPage.OriginalPage.MasterId != null)
				{
					ClearSelectedButtons();
				}

				RenderSelectedPageButtons();

				if (GetSelectedButtonsCount() > 0)
				{
					UpdateButtonsLinksView();
				}

				// A null page leaves SelectedPageIsMaster at its previous value.
				if (_selectedPage != null && _selectedPage.OriginalPage != null)
				{
					SelectedPageIsMaster = _selectedPage.OriginalPage.MasterId != null;
				}

				UpdateButtonsAreaSize(_buttonsAreaSize);
				ContextMenu.UpdateVisibility();
				OnPropertyChanged("SelectedPage");
			}
		}

		private bool _selectedPageIsMaster;

		public bool SelectedPageIsMaster
		{
			get { return _selectedPageIsMaster; }
			set
			{
				_selectedPageIsMaster = value;
				OnPropertyChanged("SelectedPageIsMaster");
			}
		}

		public LayoutInfoExtended DummyLayout { get; set; }

		public ObservableCollection<LayoutInfoExtended> LayoutInfos { get; private set; }

		/// <summary>
		/// Compares by reference. The reload runs before the notification, and it can assign this
		/// property again, either when Cancel restores the entry or when a refused layout switches
		/// to DummyLayout. The inner notification then fires first.
		/// </summary>
		public LayoutInfoExtended SelectedLayoutInfo
		{
			get { return _selectedLayoutInfo; }
			set
			{
				if (_selectedLayoutInfo == value) return;
				_selectedLayoutInfo = value;

				if (_allowToReloadLayout) ReloadCurrentLayout();

				OnPropertyChanged("SelectedLayoutInfo");
			}
		}

		/// <summary>
		/// LayoutLoaded is true only when a real entry is selected and the manager returned a
		/// layout. Outside demo mode, the id is stored as the last selected layout, or null when
		/// unloaded. Errors are logged instead of thrown.
		/// </summary>
		public ILayout CurrentLayout
		{
			get { return _currentLayout; }
			set
			{
				_currentLayout = value;

				try
				{
					LayoutLoaded = SelectedLayoutInfo != null
						&& SelectedLayoutInfo != DummyLayout
						&& CurrentLayout != null;


					if (_demoMode) return;

					StoreProperties.Instance.LastSelectedLayoutId = _currentLayout == null ? null : _currentLayout.Id;
				}
				catch (Exception ex)
				{
					LogStream.WriteException(ex, "Error while loading layout");
				}
			}
		}

		public bool LayoutLoaded
		{
			get { return _layoutLoaded; }
			set
			{
				_layoutLoaded = value;
				OnPropertyChanged("LayoutLoaded");
			}
		}
		public LayoutContextMenu ContextMenu { get; set; }
		internal LayoutPflLogic PflLogic { get; set; }

		/// <summary>
		/// No notification is raised for this flag.
		/// </summary>
		public bool ReloadingLayoutFromViewInProgress { get; set; }

		/// <summary>
		/// A 3000 ms one-shot timer. The Elapsed handler restarts it each time.
		/// </summary>
		private void InitLayoutModificationTimeTimer()
		{
			_checkLayoutLastModificationTimer = new Timer
			{
				Interval = 3000,
				AutoReset = false,
			};

			_checkLayoutLastModificationTimer.Elapsed += CheckLayoutLastModificationTimerOnElapsed;
		}

		/// <summary>
		/// Stops polling, then under the lock clears NeedToRefresh and records the new baseline.
		/// Polling restarts only when a real layout is loaded.
		/// </summary>
		private void UpdateLayoutLastModification()
		{
			_checkLayoutLastModificationTimer.Stop();
			lock (_checkLayoutLastModificationTimerLock)
			{
				NeedToRefresh = false;

				if (CurrentLayout == null || SelectedLayoutInfo == DummyLayout)
				{
					_lastModificationStamp = 0;
				}
				else
				{
					_lastModificationStamp = OriginalManager.GetLastModificationTime(CurrentLayout.Id);
					_checkLayoutLastModificationTimer.Start();
				}
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread. A newer stamp from the manager sets NeedToRefresh and
		/// becomes the baseline. For example, with a baseline of 100, a reading of 105 flags a
		/// refresh, and a later 105 does not flag it again.
		/// </summary>
		private void CheckLayoutLastModificationTimerOnElapsed(object sender, ElapsedEventArgs e)
		{
			lock (_checkLayoutLastModificationTimerLock)
			{
				try
				{
					if (SelectedLayoutInfo == null || SelectedLayoutInfo == DummyLayout || CurrentLayout == null) return;
					var current_modification_stamp = OriginalManager.GetLastModificationTime(CurrentLayout.Id);

					if (current_modification_stamp > _lastModificationStamp)
					{
						_lastModificationStamp = current_modification_stamp;
						NeedToRefresh = true;
					}
				}
				catch (Exception ex)
				{
					Debug.Assert(false, ex.ToString());
				}
				finally
				{
					// Runs on every exit, including the early return, so the timer keeps ticking
					// every three seconds after each check.
					_checkLayoutLastModificationTimer.Start();
				}
			}
		}

		public void UpdateHasChanges()
		{
			// The layout counts as changed if its own flag or any page flag is set.
			HasChanges = HasInternalChanges || Pages.Any(p => p.HasChanges);
		}

		public void ResetHasChanges()
		{
			// The current undo state becomes the baseline, then the page and layout flags are
			// cleared.
			UndoRedoManager.SetCurrentStateAsDefault();
			foreach (PageViewModel page in Pages)
			{
				page.ResetHasChanges();
			}
			HasInternalChanges = false;
			UpdateHasChanges();
		}

		private bool _needToRefresh;
		public bool NeedToRefresh
		{
			get { return _needToRefresh; }
			set
			{
				_needToRefresh = value;
				OnPropertyChanged("NeedToRefresh");
			}
		}

		public void SetWpfHostRemote(IWpfHostRemote wpf_host_remote)
		{
			_wpfHostRemote = wpf_host_remote;
		}

		public void SaveLayoutGroupIds(List<string> allowed_layout_groups)
		{
			// Ignored in demo mode. Otherwise the list is stored, read back, and LayoutInfos is
			// reconciled so InAllowedGroup and the selection reflect the new groups.
			if (_demoMode) return;

			_layoutConfigProvider.SaveAllowedLayoutGroupIds(allowed_layout_groups);
			UpdateAllowedLayoutGroupIds();

			ReloadLayoutInfos();
		}

		private void UpdateAllowedLayoutGroupIds()
		{
			_allowedLayoutGroupIds = _layoutConfigProvider.GetAllowedLayoutGroupIds();
		}

		public void ResetSelectedPages()
		{
			foreach (PageViewModel page in Pages)
			{
				page.IsSelected = false;
			}
		}

		//Creating buttons
		private bool _createNewButtonsMode;
		public bool CreateNewButtonsMode
		{
			get { return _createNewButtonsMode; }
			set
			{
				_createNewButtonsMode = value;
				OnPropertyChanged("CreateNewButtonsMode");
			}
		}

		/// <summary>
		/// Buttons drawn in create mode but not yet added to the page model. CreatingButton is the
		/// last one, the button being dragged.
		/// </summary>
		public List<BaseButtonViewModel> CreatingButtons { get; set; }

		public BaseButtonViewModel CreatingButton
		{
			get { return CreatingButtons.LastOrDefault(); }
		}

		private void InitNewButtonsCreation()
		{
			CreatingButtons = new List<BaseButtonViewModel>();
		}

		/// <summary>
		/// Truncates the pixel position to a cell index. For example, x = 250 with 100 pixel cells
		/// gives column 2. The new 1 by 1 rectangle is shown and listed in LayoutButtons, but it
		/// joins the page model only in ApplyCreatingButtons.
		/// </summary>
		public void CreateNewButton(double position_x, double position_y)
		{
			if (SelectedPage == null) return;
			uint start_x = (uint)(position_x / GridCellWidth);
			uint start_y = (uint)(position_y / GridCellHeight);
			var new_button = new NJM.CommonJmButton(start_x, start_y, 1, 1,
				Figures.Rectangle, string.Empty, null, 1, 0);
			var button_view_model = new JingleButtonViewModel(new_button, SelectedPage, this);
			button_view_model.HasInternalChanges = true;
			CreatingButtons.Add(button_view_model);
			CreatingButton.SetButtonsAreaSize(_buttonsAreaSize);

			RenderingButtons.Add(CreatingButton);
			LayoutButtons.Add(CreatingButton);
		}

		/// <summary>
		/// Requires a prior CreateNewButton. The size is the cell under the cursor minus the start
		/// cell, with a minimum of 1. For example, start column 2 and cursor x 550 with 100 pixel
		/// cells gives column 5 and width 3. A cursor left of the start gives width 1.
		/// </summary>
		public void OnMouseMoveCreatingButton(double position_x, double position_y)
		{
			if (SelectedPage == null) return;
			int x = (int)(position_x / GridCellWidth);
			int y = (int)(position_y / GridCellHeight);

			var width = x - (int)CreatingButton.OriginalButton.LocationX;
			var height = y - (int)CreatingButton.OriginalButton.LocationY;
			CreatingButton.OriginalButton.Width = (uint)(width < 1 ? 1 : width);
			CreatingButton.OriginalButton.Height = (uint)(height < 1 ? 1 : height);
		}

		/// <summary>
		/// More than one pending button makes each addition use the group undo description.
		/// StopGroupChanging then ends grouped undo recording.
		/// </summary>
		public void ApplyCreatingButtons()
		{
			int count = CreatingButtons.Count;

			foreach (var b in CreatingButtons)
			{
				// The button is removed from RenderingButtons and LayoutButtons first because
				// AddButtonToCurrentPage adds it again.
				if (RenderingButtons.Contains(b))
				{
					RenderingButtons.Remove(b);
				}
				LayoutButtons.Remove(b);

				b.HasInternalChanges = true;
				AddButtonToCurrentPage(b, count > 1);
			}
			CreatingButtons.Clear();
			CreateNewButtonsMode = false;
			UndoRedoManager.StopGroupChanging();
		}

		/// <summary>
		/// Discards the pending buttons without touching the page model. The deferred queries
		/// enumerate CreatingButtons, which is not modified until Clear, so removing items from the
		/// other collections inside the loops is allowed.
		/// </summary>
		public void ResetCreatingButtons()
		{
			var creatingButtons = CreatingButtons.Where(b => RenderingButtons.Contains(b));
			foreach (var b in creatingButtons)
			{
				RenderingButtons.Remove(b);
			}

			var creatting_layout_buttons = CreatingButtons.Where(b => LayoutButtons.Contains(b));

			foreach (var b in creatting_layout_buttons)
			{
				LayoutButtons.Remove(b);
			}
			CreatingButtons.Clear();
			CreateNewButtonsMode = false;
			UndoRedoManager.StopGroupChanging();
		}

		internal List<BaseButtonViewModel> GetSelectedPageButtons()
		{
			var selected_page = SelectedPage;

			// Matches by model page reference and returns a new list each time, so callers may
			// change the list freely.
			return selected_page != null
				? LayoutButtons.Where(b => b.OriginalPage == selected_page.OriginalPage).ToList()
				: new List<BaseButtonViewModel>();
		}

		public List<BaseButtonViewModel> GetAllPageButtonsInArea(Point top_left_point, Point bottom_right_point)
		{
			var selected_page_buttons = GetSelectedPageButtons();
			// Only each button's top-left cell is tested, with inclusive bounds, and width and
			// height are ignored. With corners (1,1) and (3,3), a wide button starting at (3,2) is
			// included, while one starting at (0,2) is left out even if it overlaps.
			var buttons_in_area = selected_page_buttons.Where(b => b.OriginalButton.LocationX >= top_left_point.X
				&& b.OriginalButton.LocationY >= top_left_point.Y
				&& b.OriginalButton.LocationX <= bottom_right_point.X
				&& b.OriginalButton.LocationY <= bottom_right_point.Y).ToList();

			return buttons_in_area;
		}

		/// <summary>
		/// Requires a selected page. The button goes into that page's model even if the view model
		/// names another page, and nothing happens when Buttons is not an
		/// ICollection&lt;IButton&gt;. Buttons with a UserButtonPosition are kept out of the grid
		/// rendering.
		/// </summary>
		internal void AddButtonToCurrentPage(BaseButtonViewModel button, bool group_action = false)
		{
			if (button == null || button.OriginalButton == null) return;
			var main_collection = SelectedPage.OriginalPage.Buttons as ICollection<IButton>;
			if (main_collection == null) return;
			main_collection.Add(button.OriginalButton);

			if (button.OriginalButton.UserButtonPosition == null)
			{
				RenderingButtons.Add(button);
			}

			LayoutButtons.Add(button);

			// Undo removes the button from its own page, and redo adds it again. Both use the view
			// model passed as the last argument.
			UndoRedoManager.UpdateItemChanges(button.OriginalButton, button.ParrentPageViewModel,
				group_action ? Resources.undoRedoGroupAddButton : Resources.undoRedoAddButton,
				ChangeType.Add, button, (b, p) => DeleteButtonFromUndoRedo(p as BaseButtonViewModel),
				(b, p) => AddButtonFromUndoRedo(p as BaseButtonViewModel));

			button.UpdateHasChanges();
		}

		/// <summary>
		/// Removes the button from the selected page's model and from both view collections and the
		/// selection. Each step checks for presence first, so a button that is already partly
		/// removed is handled.
		/// </summary>
		internal void DeleteButtonFromCurrentPage(BaseButtonViewModel button, bool group_action = false)
		{
			if (button == null) return;

			if (button.OriginalButton != null)
			{
				var main_collection = SelectedPage.OriginalPage.Buttons as ICollection<IButton>;
				if (main_collection != null && main_collection.Contains(button.OriginalButton))
				{
					main_collection.Remove(button.OriginalButton);
				}
			}

			if (RenderingButtons.Contains(button))
			{
				RenderingButtons.Remove(button);
			}

			if (LayoutButtons.Contains(button))
			{
				LayoutButtons.Remove(button);
			}

			RemoveFromSelectedButtons(button);

			UndoRedoManager.UpdateItemChanges(button.OriginalButton, button.ParrentPageViewModel,
				group_action ? Resources.undoRedoGroupRemoveButton : Resources.undoRedoRemoveButton,
				ChangeType.Remove, button, (b, p) => AddButtonFromUndoRedo(p as BaseButtonViewModel),
				(b, p) => DeleteButtonFromUndoRedo(p as BaseButtonViewModel));
		}

		/// <summary>
		/// Used by undo and redo. It restores the button into its own page rather than the
		/// displayed one, and opens that page first. The presence checks stop repeated redos from
		/// adding duplicates.
		/// </summary>
		private void AddButtonFromUndoRedo(BaseButtonViewModel button)
		{
			if (button == null || button.OriginalButton == null) return;
			var page_view_model = Pages.FirstOrDefault(p => p.OriginalPage == button.OriginalPage);
			if (page_view_model == null) return;
			BaseButtonViewModel.OpenParentPageAndSelectCurrentButton(button);
			var main_collection = page_view_model.OriginalPage.Buttons as ICollection<IButton>;
			if (main_collection == null) return;
			if (!main_collection.Contains(button.OriginalButton))
			{
				main_collection.Add(button.OriginalButton);
			}

			if (!LayoutButtons.Contains(button))
			{
				LayoutButtons.Add(button);
			}

			button.Visibility = Visibility.Visible;

			if (button.OriginalButton.UserButtonPosition == null && !RenderingButtons.Contains(button))
			{
				RenderingButtons.Add(button);
			}

			UpdateRenderingButtonsVisibility();
		}

		/// <summary>
		/// Also used by undo and redo. The button's page is opened after removal so the user sees
		/// where the change happened.
		/// </summary>
		private void DeleteButtonFromUndoRedo(BaseButtonViewModel button)
		{
			if (button == null || button.OriginalButton == null) return;
			// This removes from the model of the button's own page.
			var main_collection = button.OriginalPage.Buttons as ICollection<IButton>;
			if (main_collection != null && main_collection.Contains(button.OriginalButton))
			{
				main_collection.Remove(button.OriginalButton);
			}

			if (RenderingButtons.Contains(button))
			{
				RenderingButtons.Remove(button);
			}

			if (LayoutButtons.Contains(button))
			{
				LayoutButtons.Remove(button);
			}

			RemoveFromSelectedButtons(button);
			BaseButtonViewModel.OpenParentPageAndSelectCurrentButton(button);
			UpdateRenderingButtonsVisibility();
		}

		public ICommand AddPhonogrammCommand { get; set; }
		public ICommand EditMainPhonogrammCommand { get; set; }
		public ICommand DeletePhonogrammsCommand { get; set; }
		public ICommand EditButtonTitleAreaCommand { get; set; }
		public ICommand EditButtonIconAreaCommand { get; set; }

		private void InitPhonogrammCommands()
		{
			// All five commands share the same enable rule.
			AddPhonogrammCommand = new RelayCommand(AddPhonogrammClick, SelectedOneNoneMasterButton);
			EditMainPhonogrammCommand = new RelayCommand(EditMainPhonogrammClick, SelectedOneNoneMasterButton);
			DeletePhonogrammsCommand = new RelayCommand(DeletePhonogrammsClick, SelectedOneNoneMasterButton);
			EditButtonTitleAreaCommand = new RelayCommand(EditButtonTitleAreaClick, SelectedOneNoneMasterButton);
			EditButtonIconAreaCommand = new RelayCommand(EditButtonIconAreaClick, SelectedOneNoneMasterButton);
		}

		private bool SelectedOneNoneMasterButton(object obj)
		{
			// Enabled when the displayed page has no MasterId and no multi-button edit is active.
			// The check looks at the page, not at the button.
			return !SelectedButtonIsOnMasterPage() && !MultiEditingButtonModeEnabled;
		}

		private void EditButtonTitleAreaClick(object o)
		{
			var selected_button = GetSelectedButton();
			if (selected_button == null) return;

			// The first manual edit switches the button to manual positioning and opens an undo
			// group. If the button is already manual, no group is opened.
			selected_button.ContentMoveMode = BaseButtonViewModel.ContentMoveModeEnum.MoveTitle;

			if (selected_button.OriginalButton.ContentPositioningMode != ContentPositioningModeEnum.Manual)
			{
				selected_button.OriginalButton.ContentPositioningMode = ContentPositioningModeEnum.Manual;
				selected_button.Layout.UndoRedoManager.StartGroupChanging();
			}
		}

		private void EditButtonIconAreaClick(object o)
		{
			var selected_button = GetSelectedButton();
			// A button without an icon image cannot enter icon move mode.
			if (selected_button == null || selected_button.IconImage == null) return;

			selected_button.ContentMoveMode = BaseButtonViewModel.ContentMoveModeEnum.MoveIcon;

			if (selected_button.OriginalButton.ContentPositioningMode != ContentPositioningModeEnum.Manual)
			{
				selected_button.OriginalButton.ContentPositioningMode = ContentPositioningModeEnum.Manual;
				selected_button.Layout.UndoRedoManager.StartGroupChanging();
			}
		}

		/// <summary>
		/// Открывает окно выбора атоматических фонограмм СЖМ. 
		/// </summary>
		/// <param name="o">параметр команды кнопки меню</param>
		private void AddPhonogrammClick(object o)
		{
			try
			{
				var selected_button = GetSelectedButton();
				if (selected_button == null) return;
				// The manager dialog runs inside StartWithWaiting. A null result means nothing was
				// chosen, and the button is left unchanged.
				var edited_button = PhonogrammAddMdbItem(selected_button.OriginalButton);
				if (edited_button != null)
				{
					UpdateButtonPlayingItems(selected_button, edited_button);
				}
			}
			catch (Exception ex)
			{
				LogStream.WriteException(ex, "Error while adding phonogramm");
			}
		}

		/// <summary>
		/// Открывает окно редактирования главной фонограммы.
		/// Если её нет - открывает окно добавления автоматической фонограммы.
		/// </summary>
		/// <param name="o">параметр команды кнопки меню</param>
		private void EditMainPhonogrammClick(object o)
		{
			try
			{
				var selected_button = GetSelectedButton();
				if (selected_button == null) return;
				// Uses the main item, or the first item when none is marked main. A button with no
				// items returns without opening any dialog.
				var phonogramm_playing_item =
					selected_button.OriginalButton.PlayingItems.FirstOrDefault(x => x.Main) ??
					selected_button.OriginalButton.PlayingItems.FirstOrDefault();
				if (phonogramm_playing_item == null) return;
				var edited_button = PhonogrammEditItem(selected_button.OriginalButton, phonogramm_playing_item.Id);
				if (edited_button == null) return;
				UpdateButtonPlayingItems(selected_button, edited_button);
			}
			catch (Exception ex)
			{
				LogStream.WriteException(ex, "Error while editing phonogramm");
			}
		}

		private void DeletePhonogrammsClick(object o)
		{
			try
			{
				var selected_button = GetSelectedButton();
				if (selected_button == null) return;
				if (selected_button.OriginalButton.PlayingItems == null) return;
				// Re-selecting the button refreshes the editor. The same action is passed to each
				// undo and redo closure.
				Action update_action = () =>
				{
					ClearSelectedButtons();
					SetSelectedButton(selected_button);
				};

				// A snapshot lets the loop remove items from the live collection. A group
				// description is given only when more than one item is removed.
				var playing_items = selected_button.OriginalButton.PlayingItems.ToList();
				var description = playing_items.Count > 1 ? Resources.undoRedoGrouRemovePlayItem : null;
				UndoRedoManager.StartGroupChanging(description);

				foreach (var playing_item in playing_items)
				{
					selected_button.OriginalButton.PlayingItems.Remove(playing_item);
					UndoRedoManager.UpdateItemChanges(playing_item, selected_button,
						Resources.undoRedoRemovePlayItem, ChangeType.Remove,
						selected_button, (pi, bvm) => AddButtonPlayingItem(playing_item, selected_button, update_action),
						(pi, bvm) => RemoveButtonPlayingItem(playing_item, selected_button, update_action));
				}

				selected_button.OriginalButton.Duration = 0;

				UndoRedoManager.StopGroupChanging();
				update_action();
			}
			catch (Exception ex)
			{
				LogStream.WriteException(ex, "Error while deleting phonogramm");
			}
		}
		public bool SelectedButtonIsOnMasterPage()
		{
			var selected_page = SelectedPage;
			if (selected_page == null) return false;
			return selected_page.OriginalPage.MasterId != null;
		}

		/// <summary>
		/// Replaces all playing items with those of the edited button inside one undo group. A
		/// missing collection is created first. Labels are re-applied with
		/// UpdateMainPhFromBeatSetting off. The editor is refreshed even after a logged error.
		/// </summary>
		public void UpdateButtonPlayingItems(BaseButtonViewModel selected_button, IButton new_button, Action update_view_action = null)
		{
			try
			{
				UndoRedoManager.StartGroupChanging();
				if (selected_button.OriginalButton.PlayingItems != null)
				{
					foreach (NJM.Model.PlayingItem playing_item in selected_button.OriginalButton.PlayingItems.ToList())
					{
						selected_button.OriginalButton.PlayingItems.Remove(playing_item);
						UndoRedoManager.UpdateItemChanges(playing_item, selected_button, Resources.undoRedoRemovePlayItem,
							ChangeType.Remove, selected_button, (pi, bvm) => AddButtonPlayingItem(playing_item, selected_button, update_view_action),
							(pi, bvm) => RemoveButtonPlayingItem(playing_item, selected_button, update_view_action));
					}
				}

				if (selected_button.OriginalButton.PlayingItems == null)
				{
					selected_button.OriginalButton.PlayingItems = new ObservableCollection<NJM.Model.PlayingItem>();
				}

				if (new_button.PlayingItems != null)
				{
					foreach (NJM.Model.PlayingItem playing_item in new_button.PlayingItems)
					{
						selected_button.OriginalButton.PlayingItems.Add(playing_item);
						UndoRedoManager.UpdateItemChanges(playing_item, selected_button, Resources.undoRedoAddPlayItem,
							ChangeType.Add, selected_button, (pi, bvm) => RemoveButtonPlayingItem(playing_item, selected_button, update_view_action),
							(pi, bvm) => AddButtonPlayingItem(playing_item, selected_button, update_view_action));
					}
				}

				selected_button.OriginalButton.Duration = new_button.Duration;
				selected_button.UpdateMainPhFromBeatSetting = false;
				LabelsInfoHelper.UpdateButtonFromLabelsInfo(selected_button.OriginalButton);
				selected_button.UpdateMainPhFromBeatSetting = true;

				if (update_view_action != null) update_view_action();
				UndoRedoManager.StopGroupChanging();
			}
			catch (Exception ex)
			{
				LogStream.WriteException(ex, "Error while updating button playing items");
			}

			UpdateSelectedOriginalButtonView();
		}

		private void UpdateSelectedOriginalButtonView()
		{
			// Setting null and then the same object makes bindings re-read it, which assigning the
			// same reference alone would not do.
			var tmp_selectedOriginalButton = SelectedOriginalButton;
			SelectedOriginalButton = null;
			SelectedOriginalButton = tmp_selectedOriginalButton;
		}

		/// <summary>
		/// An undo and redo helper that adds the item, navigates to the button, runs the optional
		/// callback and redraws the button's content.
		/// </summary>
		public void AddButtonPlayingItem(PlayingItem playing_item, BaseButtonViewModel button, Action update_view_action)
		{
			button.OriginalButton.PlayingItems.Add(playing_item);
			BaseButtonViewModel.OpenParentPageAndSelectCurrentButton(button);
			if (update_view_action != null) update_view_action();
			button.InvokeUpdateViewInteractiveContent();
		}

		public void RemoveButtonPlayingItem(PlayingItem playing_item, BaseButtonViewModel button, Action update_view_action)
		{
			button.OriginalButton.PlayingItems.Remove(playing_item);
			BaseButtonViewModel.OpenParentPageAndSelectCurrentButton(button);
			if (update_view_action != null) update_view_action();
			button.InvokeUpdateViewInteractiveContent();
		}

		public IButton PhonogrammAddMdbItem(IButton button)
		{
			try
			{
				IButton elem = null;
				// An exception thrown inside the task stays on the task and leaves elem null. The
				// catch handles only failures while starting or waiting.
				StartWithWaiting(new Task(() => { elem = OriginalManager.AddPhonogram(button); }));
				return elem;
			}
			catch (Exception ex)
			{
				var str = String.Format("Error while saving layout:\r\n{0}", ex);
				LogStream.Write(LogLevelEnum.Error, str, "Назначение элемента на кнопку");
				MessageBox.Show(str, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
				return null;
			}
		}

		/// <summary>
		/// Must run on a dispatcher thread with an unstarted task. The nested frame keeps the UI
		/// pumping until the continuation clears Continue, then the task is disposed.
		/// </summary>
		public static void StartWithWaiting(Task task)
		{
			using (task)
			{
				var nested_frame = new DispatcherFrame();
				task.ContinueWith(_ => nested_frame.Continue = false);
				task.Start();
				Dispatcher.PushFrame(nested_frame);
			}
		}

		public IButton PhonogrammEditItem(IButton btn, string editable_ph_id)
		{
			try
			{
				IButton elem = null;
				StartWithWaiting(new Task(() => { elem = OriginalManager.EditPhonogram(btn, editable_ph_id); }));
				return elem;
			}
			catch (Exception ex)
			{
				var str = string.Format("Error while saving layout:\r\n{0}", ex);
				MessageBox.Show(str, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
				return null;
			}
		}

		public bool MultiEditingButtonModeEnabled => _multiEditingButton != null;

		/// <summary>
		/// Selected buttons in layout (on current page)
		/// </summary>
		public ObservableCollection<BaseButtonViewModel> SelectedButtons { get; private set; }

		/// <summary>
		/// Points to the single selected button's model, or to the multi-edit proxy when several
		/// buttons are selected. The property editor binds to it.
		/// </summary>
		private INotifyPropertyChanged _selectedOriginalButton;
		public INotifyPropertyChanged SelectedOriginalButton
		{
			get { return _selectedOriginalButton; }
			set
			{
				_selectedOriginalButton = value;
				OnPropertyChanged("SelectedOriginalButton");
			}
		}

		/// <summary>
		/// While true, changes raised by the proxy are not copied to the selected buttons.
		/// </summary>
		private bool _disableEditingButtonOnPropertyChanged;
		private MultiEditingButtonModel _multiEditingButton;

		private void InitSelectedButtons()
		{
			SelectedButtons = new ObservableCollection<BaseButtonViewModel>();
			SelectedButtons.CollectionChanged += SelectedButtonsOnCollectionChanged;
		}

		private void SelectedButtonsOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Clearing an ObservableCollection raises Reset without listing the removed items, so
			// every rendered button is deselected instead.
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
			{
				foreach (BaseButtonViewModel rb in RenderingButtons)
				{
					rb.Selected = false;
				}
			}

			if (e.NewItems != null)
			{
				foreach (var x in e.NewItems)
				{
					var button = (BaseButtonViewModel)x;

					if (button != null)
					{
						button.Selected = true;
					}
				}
			}

			if (e.OldItems != null)
			{
				foreach (var x in e.OldItems)
				{
					var button = (BaseButtonViewModel)x;

					if (button != null)
					{
						button.Selected = false;
					}
				}
			}

			// Runs inside the caller's lock. GetSelectedButtonsCount takes the same lock again,
			// and Monitor allows that on the same thread.
			UpdateButtonsLinksView();
			OnPropertyChanged("SelectedButton");
		}

		/// <summary>
		/// Guards SelectedButtons and the multi-edit state. Collection handlers run while it is
		/// held.
		/// </summary>
		private readonly object _selectedButtonsLock = new object();

		/// <summary>
		/// Change size of selected buttons
		/// </summary>
		public bool SelectedButtonSizeChanging(BaseButtonViewModel.ResizeVariants variant, double x, double y)
		{
			var can_change = true;
			lock (_selectedButtonsLock)
			{
				foreach (BaseButtonViewModel button in SelectedButtons.ToList())
				{
					can_change &= button.OnSizeChanging(variant, x, y);
				}
			}

			return can_change;
		}

		public void SetSelectedButton(BaseButtonViewModel button)
		{
			lock (_selectedButtonsLock)
			{
				if (SelectedButtons.Count != 0)
				{
					SelectedButtons.Clear();
				}

				// Multi-editing ends before the single button is added, so the editor targets that
				// button's own model.
				ResetMultiEditing();
				SelectedButtons.Add(button);
				SelectedOriginalButton = button.OriginalButton;
			}
		}

		public void AddToSelectedButtons(BaseButtonViewModel button)
		{
			lock (_selectedButtonsLock)
			{
				// Adds the button without checking for duplicates. With one button the editor
				// targets its model. With more, a proxy built from the first selected button takes
				// over, unless one already exists.
				SelectedButtons.Add(button);
				if (SelectedButtons.Count == 1)
				{
					ResetMultiEditing();
					SelectedOriginalButton = button.OriginalButton;
				}
				else if (SelectedButtons.Count > 1)
				{
					SetMultiEditing();
				}
			}
		}

		public void AddGroupToSelectedButtons(BaseButtonViewModel start_button, List<BaseButtonViewModel> group)
		{
			// An empty group selects only the start button.
			if (group.Count == 0)
			{
				SetSelectedButton(start_button);
				return;
			}

			if (group.Contains(start_button))
			{
				group.Remove(start_button);
			}
			// Modifies the caller's list, putting the start button at its head.
			group.Insert(0, start_button);

			lock (_selectedButtonsLock)
			{
				// SetMultiEditing runs before Clear, so its proxy is built from the button
				// currently first in SelectedButtons. With an empty selection it creates nothing.
				if (SelectedButtons.Count < 2)
				{
					SetMultiEditing();
				}

				SelectedButtons.Clear();
				foreach (var button_view_model in group)
				{
					SelectedButtons.Add(button_view_model);
				}
			}
		}

		/// <summary>
		/// Creates at most one proxy, seeded from the first selected button. Its changes are copied
		/// to every selected button by EditingButtonOnPropertyChanged.
		/// </summary>
		private void SetMultiEditing()
		{
			if (_multiEditingButton != null) return;

			var button = SelectedButtons.FirstOrDefault();
			if (button == null) return;

			_multiEditingButton = new MultiEditingButtonModel(button.OriginalButton, UndoRedoManager);
			_multiEditingButton.PropertyChanged += EditingButtonOnPropertyChanged;
			SelectedOriginalButton = _multiEditingButton;
		}

		private void ResetMultiEditing()
		{
			if (_multiEditingButton == null) return;

			// Unsubscribes before dropping the proxy, so later changes to it reach no button.
			_multiEditingButton.PropertyChanged -= EditingButtonOnPropertyChanged;
			_multiEditingButton = null;
			var button = SelectedButtons.FirstOrDefault();
			SelectedOriginalButton = button == null ? null : button.OriginalButton;
		}

		/// <summary>
		/// Copies only the property that changed from the proxy to each selected button's model.
		/// The case strings must match the names the proxy raises. Loop maps to LoopAll, and any
		/// unlisted name is ignored.
		/// </summary>
		private void EditingButtonOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_disableEditingButtonOnPropertyChanged) return;

			var editing_button = SelectedOriginalButton as MultiEditingButtonModel;
			if (editing_button == null) return;

			lock (_selectedButtonsLock)
			{
				foreach (var x in SelectedButtons)
				{
					switch (e.PropertyName)
					{
						case "TimeStretch":
							x.OriginalButton.TimeStretch = editing_button.TimeStretch;
							break;
						case "ButtonType":
							x.OriginalButton.ButtonType = editing_button.ButtonType;
							break;
						case "Loop":
							x.OriginalButton.LoopAll = editing_button.Loop;
							break;
						case "BackColor":
							x.OriginalButton.BackColor = editing_button.BackColor;
							break;
						case "Width":
							x.OriginalButton.Width = editing_button.Width;
							break;
						case "Height":
							x.OriginalButton.Height = editing_button.Height;
							break;
						case "FigureType":
							x.OriginalButton.FigureType = editing_button.FigureType;
							break;
						case "FigureParameter":
							x.OriginalButton.FigureParameter = editing_button.FigureParameter;
							break;
						case "IconPath":
							x.OriginalButton.IconPath = editing_button.IconPath;
							break;
						case "ContentPositioningMode":
							x.OriginalButton.ContentPositioningMode = editing_button.ContentPositioningMode;
							break;
						case "IconTitlePosition":
							x.OriginalButton.IconTitlePosition = editing_button.IconTitlePosition;
							break;
						case "TitleHorizontalAlignment":
							x.OriginalButton.TitleHorizontalAlignment = editing_button.TitleHorizontalAlignment;
							break;
						case "IconHorizontalAlignment":
							x.OriginalButton.IconHorizontalAlignment = editing_button.IconHorizontalAlignment;
							break;
						case "IconVerticalAlignment":
							x.OriginalButton.IconVerticalAlignment = editing_button.IconVerticalAlignment;
							break;
						case "IconStretch":
							x.OriginalButton.IconStretch = editing_button.IconStretch;
							break;
						case "IconColor":
							x.OriginalButton.IconColor = editing_button.IconColor;
							break;
						case "StartType":
							x.OriginalButton.StartType = editing_button.StartType;
							break;
						case "Bpm":
							x.OriginalButton.Bpm = editing_button.Bpm;
							break;
						case "AllowedBeats":
							x.OriginalButton.AllowedBeats = editing_button.AllowedBeats;
							break;
					}
				}
			}
		}

		/// <summary>
		/// When one button is left after a removal, the editor targets the button that remains.
		/// </summary>
		public void RemoveFromSelectedButtons(BaseButtonViewModel button)
		{
			lock (_selectedButtonsLock)
			{
				// Removing a button that is not selected does nothing.
				if (!SelectedButtons.Contains(button)) return;
				SelectedButtons.Remove(button);

				if (SelectedButtons.Count == 1)
				{
					ResetMultiEditing();
					SelectedOriginalButton = SelectedButtons[0].OriginalButton;
				}
				else if (SelectedButtons.Count > 1)
				{
					SetMultiEditing();
				}
			}
		}

		public void ClearSelectedButtons()
		{
			lock (_selectedButtonsLock)
			{
				if (SelectedButtons.Any())
				{
					SelectedButtons.Clear();
				}

				ResetMultiEditing();
				SelectedOriginalButton = null;
			}
		}

		public BaseButtonViewModel GetSelectedButton()
		{
			lock (_selectedButtonsLock)
			{
				// The last added button counts as the current selection.
				return SelectedButtons.LastOrDefault();
			}
		}

		public int GetSelectedButtonsCount()
		{
			lock (_selectedButtonsLock)
			{
				return SelectedButtons.Count;
			}
		}

		/// <summary>
		/// The mode hooks run on every assignment, even when the value does not change, and before
		/// the notification.
		/// </summary>
		public bool PlayerMode
		{
			get { return _playerMode; }
			set
			{
				_playerMode = value;
				if (_playerMode)
				{
					OnPlayerModeEnabled();
				}
				else
				{
					OnPlayerModeDisabled();
				}

				OnPropertyChanged("PlayerMode");
			}
		}

		public bool AllowEditorMode
		{
			get { return _allowEditorMode; }
			set
			{
				_allowEditorMode = value;
				OnPropertyChanged("AllowEditorMode");
			}
		}

		public bool AllowEditPlybackDevice
		{
			get { return _allowEditPlybackDevice; }
			set
			{
				_allowEditPlybackDevice = value;
				OnPropertyChanged("AllowEditPlybackDevice");
			}
		}

		private bool _playerMode;
		private readonly bool _demoMode;

		/// <summary>
		/// Clears editing state, then refuses to show a layout that is not ready for air or has no
		/// allowed group by switching to DummyLayout. Otherwise it hides pages that are not ready,
		/// moves to a ready page, turns PFL and the player's editor mode off, and pushes pending
		/// layout edits.
		/// </summary>
		void OnPlayerModeEnabled()
		{
			ContextMenu.UpdateVisibility();
			ClearSelectedButtons();
			ResetCreatingLinkMode();
			ResetCreatingButtons();

			if (CurrentLayout == null || !CurrentLayout.ReadyForAir)
			{
				SelectedLayoutInfo = DummyLayout;
				return;
			}

			if (_allowedLayoutGroupIds.Count != 0
				&& CurrentLayout.LayoutGroups.All(id => !_allowedLayoutGroupIds.Contains(id)))
			{
				MessageBox.Show(Resources.mbTextNotAllowedLayout, Resources.mbTitleInformation);
				SelectedLayoutInfo = DummyLayout;
				return;
			}

			foreach (PageViewModel page in Pages.Where(p => !p.OriginalPage.ReadyForAir))
			{
				page.Visibility = Visibility.Collapsed;
			}

			var selected_page = SelectedPage;
			if (selected_page == null || !selected_page.OriginalPage.ReadyForAir)
			{
				SelectedPage = Pages.FirstOrDefault(p => p.OriginalPage.ReadyForAir);
			}

			OriginalPlayer.IsPFL = false;
			OriginalPlayer.SetNjmEditorMode(false);

			if (_needToUpdatePlayerLayout)
			{
				_needToUpdatePlayerLayout = false;
				this.UpdatePlayerLayout();
			}

			if (SelectedPage != null && !SelectedPage.OriginalPage.ReadyForAir)
			{
				RenderSelectedPageButtons();
			}
		}

		/// <summary>
		/// Shows all pages, selects the first page if none is selected, turns on PFL and the
		/// player's editor mode, and cancels user-button selection and cleaning modes.
		/// </summary>
		void OnPlayerModeDisabled()
		{
			ContextMenu.UpdateVisibility();

			foreach (PageViewModel page in Pages)
			{
				page.Visibility = Visibility.Visible;
			}

			if (SelectedPage == null)
			{
				SelectedPage = Pages.FirstOrDefault();
			}

			OriginalPlayer.IsPFL = true;
			OriginalPlayer.SetNjmEditorMode(true);

			UserButtons.ResetSelectionMode();
			UserButtons.ResetCleaningMode();
			// In player mode a page that is not ready for air was never rendered, so its buttons
			// are rendered now that editing is allowed.
			if (SelectedPage != null && !SelectedPage.OriginalPage.ReadyForAir)
			{
				RenderSelectedPageButtons();
			}
		}

		/// <summary>
		/// This flag and the B, C and D flags are set from the named device count in
		/// UpdateDeviceStopButtonsVisibility.
		/// </summary>
		public bool CanStopDeviceA
		{
			get { return _canStopDeviceA; }
			set
			{
				_canStopDeviceA = value;
				OnPropertyChanged("CanStopDeviceA");
			}
		}

		public bool CanStopDeviceB
		{
			get { return _canStopDeviceB; }
			set
			{
				_canStopDeviceB = value;
				OnPropertyChanged("CanStopDeviceB");
			}
		}

		public bool CanStopDeviceC
		{
			get { return _canStopDeviceC; }
			set
			{
				_canStopDeviceC = value;
				OnPropertyChanged("CanStopDeviceC");
			}
		}

		public bool CanStopDeviceD
		{
			get { return _canStopDeviceD; }
			set
			{
				_canStopDeviceD = value;
				OnPropertyChanged("CanStopDeviceD");
			}
		}

		/// <summary>
		/// Limits syncing PFL mode from the player to the first IsPFL notification.
		/// </summary>
		private bool _isPflTriggered;
		private bool _playerInitialized;
		private bool _allowEditorMode;
		private bool? _onAirMode;
		private bool _allowEditPlybackDevice;
		private bool _canStopDeviceA;
		private bool _canStopDeviceB;
		private bool _canStopDeviceC;
		private bool _canStopDeviceD;
		/// <summary>
		/// Maps a button id to the player's entry for that button while it plays. It mirrors
		/// OriginalPlayer.PlayingButtons.
		/// </summary>
		private readonly Dictionary<string, IPlayingButton> _playingButtons = new Dictionary<string, IPlayingButton>();
		/// <summary>
		/// Starts true and is set again whenever HasChanges is set to true. Entering player mode or
		/// PlayButton consumes it.
		/// </summary>
		private bool _needToUpdatePlayerLayout = true;

		void originalPlayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Player events may arrive on any thread. Handling is queued asynchronously, so the
			// handler reads the player's state at handling time.
			DispatcherUI.BeginInvoke(new Action(() => OnNotifyPropertyChanged(e)));
		}

		private void OnNotifyPropertyChanged(PropertyChangedEventArgs e)
		{
			// A non-empty state description marks the player as not ready, and every event is
			// ignored until it is empty again. The next StateDescription event then sets up the
			// stop buttons once.
			if (!String.IsNullOrEmpty(OriginalPlayer.StateDescription))
			{
				_playerInitialized = false;
				return;
			}

			switch (e.PropertyName)
			{
				case "StateDescription":
					if (!_playerInitialized)
					{
						UpdateDeviceStopButtonsVisibility();
						_playerInitialized = true;
					}
					break;

				case "PlayingButtons":
					UpdatePlayingButtons();
					break;

				case "SliderPosition":
					OnPropertyChanged("SliderPos");
					break;

				case "IsPFL":
					if (_isPflTriggered) break;
					PflLogic.UpdatePlayerPflMode();
					_isPflTriggered = true;
					break;

				case "AirDevices":
					UpdateDeviceStopButtonsVisibility();
					break;
			}
		}

		/// <summary>
		/// Only Reset, Remove and Add are applied, so Replace and Move leave the map unchanged. An
		/// id already present keeps its existing entry.
		/// </summary>
		private void PlayingButtonsOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
			{
				_playingButtons.Clear();
			}

			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove && e.OldItems != null)
			{
				foreach (var b in e.OldItems.Cast<IPlayingButton>())
				{
					if (_playingButtons.ContainsKey(b.ButtonId))
					{
						_playingButtons.Remove(b.ButtonId);
					}
				}
			}

			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add && e.NewItems != null)
			{
				foreach (var b in e.NewItems.Cast<IPlayingButton>())
				{
					if (!_playingButtons.ContainsKey(b.ButtonId))
					{
						_playingButtons.Add(b.ButtonId, b);
					}
				}
			}

			UpdateButtonsNowPlaying();
		}

		/// <summary>
		/// Permissions are checked on a worker thread. Without a host both are granted, and a
		/// failed check denies both. If editing is not allowed, unsaved changes are resolved
		/// through ReloadCurrentLayout, which may prompt, and player mode is forced.
		/// </summary>
		public void UpdatePermissions()
		{
			Task.Run(() =>
			{
				var allow_editor_mode = false;
				var allow_edit_plyback_device = false;
				try
				{
					allow_editor_mode = _wpfHostRemote == null || _wpfHostRemote.CheckPermission("18");
					allow_edit_plyback_device = _wpfHostRemote == null || _wpfHostRemote.CheckPermission("3");
				}
				catch (Exception ex)
				{
					LogStream.WriteException(ex, "Error while check edit permission");
				}

				DispatcherUI.Invoke((Action)(() =>
				{
					AllowEditorMode = allow_editor_mode;
					AllowEditPlybackDevice = allow_edit_plyback_device;

					if (AllowEditorMode) return;

					if (HasChanges)
					{
						ReloadCurrentLayout();
					}

					if (!PlayerMode) PlayerMode = true;
				}));
			});
		}

		public void UpdatePlayingButtons()
		{
			_playingButtons.Clear();
			if (OriginalPlayer.PlayingButtons != null)
			{
				// Unsubscribing before subscribing keeps a single handler on this collection
				// across repeated calls.
				OriginalPlayer.PlayingButtons.CollectionChanged -= PlayingButtonsOnCollectionChanged;
				foreach (IPlayingButton b in OriginalPlayer.PlayingButtons)
				{
					_playingButtons.Add(b.ButtonId, b);
				}

				OriginalPlayer.PlayingButtons.CollectionChanged += PlayingButtonsOnCollectionChanged;
			}

			UpdateButtonsNowPlaying();
		}

		/// <summary>
		/// Assigns each loaded button its playing entry by id, or null. Only pages with a button
		/// whose entry changed by reference get their highlight refreshed.
		/// </summary>
		private void UpdateButtonsNowPlaying()
		{
			var pages_to_update = new List<IPage>();
			foreach (BaseButtonViewModel button_view_model in LayoutButtons)
			{
				IPlayingButton playing_button = _playingButtons.ContainsKey(button_view_model.OriginalButton.Id)
					? _playingButtons[button_view_model.OriginalButton.Id]
					: null;

				if (button_view_model.OriginalPlayingButton != playing_button)
				{
					button_view_model.OriginalPlayingButton = playing_button;

					if (!pages_to_update.Contains(button_view_model.OriginalPage))
					{
						pages_to_update.Add(button_view_model.OriginalPage);
					}
				}
			}

			var page_view_models = Pages.Where(x => pages_to_update.Contains(x.OriginalPage)).ToList();
			foreach (var page_view_model in page_view_models)
			{
				page_view_model.UpdatePlayingHighlight();
			}
		}

		public void PlayButton(string button_id)
		{
			try
			{
				// Pending edits are pushed to the player before the click, so the edited version
				// is the one that plays.
				if (_needToUpdatePlayerLayout)
				{
					_needToUpdatePlayerLayout = false;
					this.UpdatePlayerLayout();
				}

				// Writes the backing field directly, so no NeedToRefresh notification is raised.
				_needToRefresh = false;
				OriginalPlayer.ClickButton(button_id);
			}
			catch (Exception ex)
			{
				LogStream.WriteException(ex, "Error wile start playing button");
			}
		}

		public float SliderPos
		{
			get
			{
				// Reads 0 when there is no player. The setter notifies even then.
				var value = OriginalPlayer != null ? OriginalPlayer.SliderPosition : 0;
				return value;
			}
			set
			{
				if (OriginalPlayer != null)
				{
					OriginalPlayer.SetSliderPosition(value);
				}
				OnPropertyChanged("SliderPos");
			}
		}

		public void StopPlaying(int? id = null)
		{
			if (OriginalPlayer == null) return;
			// Ids 0 to 3 stop that device. Any other id, or null, stops everything.
			if (id != null)
			{
				switch (id)
				{
					case 0:
						OriginalPlayer.StopDev(0);
						break;
					case 1:
						OriginalPlayer.StopDev(1);
						break;
					case 2:
						OriginalPlayer.StopDev(2);
						break;
					case 3:
						OriginalPlayer.StopDev(3);
						break;
					default:
						OriginalPlayer.Stop();
						break;
				}
			}
			else
			{
				OriginalPlayer.Stop();
			}

			// In editor mode with PFL off, PflLogic's timer is started with 30.
			if (PlayerMode || OriginalPlayer.IsPFL) return;
			PflLogic.StartTimer(30);
		}
		public void PlayNextUserButton()
		{
			UserButtons.PlayNextUserButton();
		}

		/// <summary>
		/// Null means the station state is unknown.
		/// </summary>
		public bool? OnAirMode
		{
			get { return _onAirMode; }
			set
			{
				_onAirMode = value;
				OnPropertyChanged("OnAirMode");
			}
		}

		private void InitMainStation()
		{
			// Other default modes leave the station state as it is.
			switch (StoreProperties.Instance.OnAirDefaultMode)
			{
				case OnAirChangeMode.OnAir:
					D2CommandManager.Instance.SetMainStationStatus(StationStates.Main);
					break;

				case OnAirChangeMode.NotOnAir:
					D2CommandManager.Instance.SetMainStationStatus(StationStates.NotMain);
					break;
			}
		}

		public void ChangeMainStation()
		{
			// Requests the opposite of the known state, so on air true asks for NotMain. With an
			// unknown state nothing is sent. OnAirMode itself changes only through
			// UpdateMainStationState.
			if (OnAirMode != null) D2CommandManager.Instance.SetMainStationStatus(OnAirMode.Value ? StationStates.NotMain : StationStates.Main);
		}

		public void UpdateMainStationState()
		{
			// Queries the station on a worker thread and applies the result on the UI thread. Any
			// state other than Main or NotMain becomes null.
			Task.Run(() =>
			{
				var station_states = D2CommandManager.Instance.GetMainStationStatus();

				DispatcherUI.Invoke(new Action(() =>
				{
					switch (station_states)
					{
						case StationStates.Main:
							OnAirMode = true;
							break;
						case StationStates.NotMain:
							OnAirMode = false;
							break;
						default:
							OnAirMode = null;
							break;
					}
				}));
			});
		}

		public void UpdateDeviceStopButtonsVisibility()
		{
			// Counts only devices with a non-empty name. A and B both need more than one device.
			// For example, three named devices enable A, B and C but not D, and a single device
			// enables none of them.
			var devices_count = OriginalPlayer == null || OriginalPlayer.AirDevices == null
				? 0
				: OriginalPlayer.AirDevices.Count(x => !String.IsNullOrEmpty(x.Name));

			CanStopDeviceA = devices_count > 1;
			CanStopDeviceB = devices_count > 1;
			CanStopDeviceC = devices_count > 2;
			CanStopDeviceD = devices_count > 3;
		}
	}
}
