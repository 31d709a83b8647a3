/*
 * Backs a WPF player view. It listens to events from the injected player client, rebuilds an
 * observable list of schedule rows from the current schedule interval, and exposes delegate
 * commands that play, stop, cue items and edit blocks or schedule items. Each edit wraps its
 * change in a BeginEdit/EndEdit pair on an interval editor, obtained by casting the interval the
 * player returns. SelectedIndex decides which schedule item the commands and the attached
 * switchable editors work on. Edit sessions started by editors keep one pending operation in a
 * field, which the logger clears when that operation's state is reported.
 */
using System;
using Infrastructure.Plugin;
using System.ComponentModel.Composition;
using Infrastructure.Prism;
using System.Collections.ObjectModel;
using TORBEVIA.Schedule.Types;
using Microsoft.Practices.Prism.Events;
using D3Services.Base.Interfaces;
using Contracts.Settings;
using System.Collections.Generic;
using System.Collections;
using Controls.Services;
using TORBEVIA.Core;
using Infrastructure.Events;
using Microsoft.Practices.Prism.Commands;
using System.Windows;
using TORBEVIA.Helpers.Settings;
using Dialogs.StandartDialogs;
using TORBEVIA.ScheduleManager.Editor;
using Controls.DialogsNs.Common;
using ItemProperties.ViewModel;
using Microsoft.Win32;
using TORBEVIA.Media;

namespace Player.ViewModels
{
	/// <summary>
	/// Exported both as itself and as a plugin under ContractName. That name also names the debug
	/// log stream and appears in the message of every edit operation this class opens.
	/// </summary>
	[Export]
	[PluginExport(ContractName)]
	public class PlayerViewModel
		: PluginBase
		, ISwitchableController
	{
		public const string ContractName = "PlayerTest";

		private IDebugLogStream _debugLogStream;
		private SwitchableControllerEvent _controllerEvent;
		private IPlayer _playerClient;
		private IEventAggregator _evtAggregator;
		private IWindowService _windowService;
		private IScheduleTypesFactory _schTypesFactory;
		private IPropertyLayoutHelper _layoutHelper;
		private IPropertyEditorWpfHelper _propEditorWpfHelper;
		/// <summary>
		/// Schedule item most recently pushed to the switchable editors. SelectedPlayerItems
		/// compares it by reference to skip unchanged selections, and SetEditor hands it to each
		/// newly attached editor.
		/// </summary>
		private IScheduleItem _lastSchItem;
		/// <summary>
		/// Pending operation opened by BeginEdit and used by EndEdit or CancelEdit.
		/// EditOperationLogger sets it to null when a state report for its id arrives.
		/// </summary>
		private IEditOperation _editOperation;

		private string _statusText;
		public string StatusText
		{
			get { return _statusText; }
			set { SetProperty<string>(ref _statusText, value, "StatusText"); }
		}

		private string _contentText;
		public string ContentText
		{
			get { return _contentText; }
			set { SetProperty<string>(ref _contentText, value, "ContentText"); }
		}

		/// <summary>
		/// Row wrapper pairing a schedule item with the runtime info taken when the list was built.
		/// Each property formats one column as a string and returns an empty string when its data
		/// is missing, undefined or zero.
		/// </summary>
		public class ScheduleListItem
		{
			public IScheduleItem _Item;
			public IMediaScheduleRuntimeInfo _RuntimeInfo;

			public ScheduleListItem(IScheduleItem item, IMediaScheduleRuntimeInfo runtimeInfo)
			{
				_Item = item;
				_RuntimeInfo = runtimeInfo;
			}

			public IScheduleItem Item { get { return _Item; } }

			public string PlanAirTime
			{
				get
				{
					// DateTime.MinValue marks a start that has not been estimated and is shown
					// blank; otherwise, for example, five past two in the afternoon and nine
					// seconds reads 14:05:09.
					if (Item.EstimateStartTime == DateTime.MinValue)
					{ return string.Empty; }
					return Item.EstimateStartTime.ToString("HH:mm:ss");
				}
			}

			public string AirTime
			{
				get
				{
					ITiming timing = Item.Timing;
					if (timing == null)
					{ return string.Empty; }
					if (timing.LastAirTimeItem == null)
					{ return string.Empty; }
					return timing.LastAirTimeItem.AirTime.ToString("HH:mm:ss");
				}
			}

			public string Id { get { return Item.GetInScheduleId(); } }

			public string Status
			{
				get
				{
					// Live player state takes priority. When the player reports an entry for this
					// row, its ItemStatus is shown; otherwise the stored air-time status is used.
					IPlayerItemInfo itemInfo = GetPlayerItemInfo();
					if (itemInfo != null)
					{
						return itemInfo.ItemStatus.ToString();
					}

					IAirTime airTimeInfo = Item.GetAirTimeInfo();
					if (airTimeInfo == null)
					{ return string.Empty; }

					return airTimeInfo.GetAirTimeStatus().ToString();
				}
			}

			public string AirDuration
			{
				get
				{
					IAirTime at = Item.GetAirTimeInfo();
					if (at == null)
					{ return string.Empty; }
					if (!at.Duration.IsDefined || at.Duration.IsZero)
					{ return string.Empty; }
					return at.Duration.ToString(@"mm\:ss\.f");
				}
			}

			public string AirFadeOut
			{
				get
				{
					IAirTime at = Item.GetAirTimeInfo();
					if (at == null)
					{ return string.Empty; }
					if (!at.FadeOut.IsDefined || at.FadeOut.IsZero)
					{ return string.Empty; }
					return at.FadeOut.ToString(@"ss\.f");
				}
			}

			public string BlockTime
			{
				get
				{
					// The block's start time is filled in only on the block's first row, so each
					// block's time is shown once.
					if (!Item.IsFirstInBlock())
					{ return string.Empty; }
					return Item.Block.StartTime.ToString("HH:mm:ss");
				}
			}

			public string Duration
			{
				get
				{
					MediaTime mtl = Item.MediaItem.Marks.Duration;
					if (!mtl.IsDefined || mtl.IsZero)
					{return string.Empty;}
					return mtl.ToString(@"mm\:ss\.f");
				}
			}

			public string PlaybackPos
			{
				get
				{
					IPlayerItemInfo itemInfo = GetPlayerItemInfo();
					if(itemInfo == null)
					{ return string.Empty; }
					// A position is shown only while the player marks this item as playing and the
					// position is both defined and non-zero.
					if(!itemInfo.Playing)
					{ return string.Empty;}
					if(!itemInfo.PlaybackPos.IsDefined || itemInfo.PlaybackPos.IsZero)
					{ return string.Empty; }
					return itemInfo.PlaybackPos.ToString(@"mm\:ss\.f");
				}
			}

			/// <summary>
			/// Finds the player's entry for this row by matching both the block id and the in-block
			/// id. It returns null when the runtime info, its calculatable items or the
			/// calculatable item is null, or when no entry matches, and callers then fall back to
			/// blank or stored values.
			/// </summary>
			private IPlayerItemInfo GetPlayerItemInfo()
			{
				if(_RuntimeInfo == null)
				{ return null; }
				if(_RuntimeInfo.CalculatableItems == null)
				{ return null; }
				ICalculatable calc = _RuntimeInfo.CalculatableItems.CalculatableItem;
				if (calc == null)
				{ return null; }

				foreach (IPlayerItemInfo pii in calc.PlayerInfo.PlayerItems)
				{
					if(pii.BlockId == Item.Block.Id &&
						pii.ScheduleItemId == Item.InBlockId)
					{
						return pii;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Bound to the grid. Only UpdateContentItems changes it, clearing and refilling it inside
		/// a dispatcher call.
		/// </summary>
		private readonly ObservableCollection<ScheduleListItem> _playerItemsObservable = new ObservableCollection<ScheduleListItem>();
		public ObservableCollection<ScheduleListItem> PlayerItemsObservable
		{
			get { return _playerItemsObservable; }
		}

		private int _selectedIndex;
		/// <summary>
		/// The setter stores the value without a change notification. It then re-queries CanExecute
		/// on each selection-dependent command that has already been created, so their enabled
		/// state follows the new row.
		/// </summary>
		public int SelectedIndex 
		{
			get { return _selectedIndex; }
			set 
			{
				//HACK: PropertyChanged не отсылается если DataGrid.ItemsSource = 
				// IЕnumerable и при запуске таймера IPlayerStatus события меняются
				// непрерывно делаем выделение объекта в DataGrid
				_selectedIndex = value;
				if (_removeBlockCommand != null) { _removeBlockCommand.RaiseCanExecuteChanged(); }
				if (_playItemCommand != null) { _playItemCommand.RaiseCanExecuteChanged(); }
				if (_setNextCommand != null) { _setNextCommand.RaiseCanExecuteChanged(); }
				if (_addSchItemCommand != null) { _addSchItemCommand.RaiseCanExecuteChanged(); }
				if (_insertSchItemCommand != null) { _insertSchItemCommand.RaiseCanExecuteChanged(); }
				if (_removeSchItemCommand != null) { _removeSchItemCommand.RaiseCanExecuteChanged(); }
			}
		}

		/// <summary>
		/// Forwards to UpdateContentItems, so an interval change rebuilds the whole row list.
		/// </summary>
		private void UpdateContentText()
		{
			UpdateContentItems();
		}

		/// <summary>
		/// Selection list last pushed by the view; it is only stored, because the current item
		/// itself is resolved from SelectedIndex.
		/// </summary>
		private IList _selectedPlayerItems = new List<object>();

		[ImportingConstructor]
		public PlayerViewModel(
			IEventAggregator eventAggregator
			, IPlayerClient player
			, IWindowService windowService
			, IScheduleTypesFactory schTypeFact
			, IPropertyLayoutHelper layoutHelper
			, IPropertyEditorWpfHelper propEditorWpfHelper
			, IDebugLog debugLog
			)
			: base(ContractName)
		{
			// All seven dependencies are required, and any null one aborts construction.
			if (player == null || eventAggregator == null || windowService == null
				|| schTypeFact == null || layoutHelper == null || propEditorWpfHelper == null
				|| debugLog == null)
			{ throw new ArgumentNullException(); }

			// EditOperationLogger writes the outcome of each edit command to this stream.
			_debugLogStream = debugLog.GetStream(ContractName);

			_playerClient = player;
			_evtAggregator = eventAggregator;
			_windowService = windowService;
			_schTypesFactory = schTypeFact;
			_layoutHelper = layoutHelper;
			_propEditorWpfHelper = propEditorWpfHelper;

			// Each list-related handler ends in UpdateContentItems, which performs the collection
			// update through the application dispatcher.
			_playerClient.ScheduleIntervalChangedEvent += (s, ea) => { UpdateContentText(); };
			_playerClient.StatusChanged += (s, ea) =>
			{
				// The args are cast without a type check, so StatusChanged has to be raised with
				// StatusChangedEventArgs. A null status clears the text.
				StatusChangedEventArgs statusEA = (StatusChangedEventArgs)ea;
				StatusText = statusEA.Status != null ? Utilities.Dumper.Dump(statusEA.Status, schTypeFact) : String.Empty;
			};

			_playerClient.ScheduleIntervalChangedEvent += (s, ea) => { UpdateContentText(); };
			_playerClient.CalculatableItemsChangedEvent += (s, ea) => { UpdateContentItems(); };
			_playerClient.MediaScheduleStateEvent += (s, ea) => { UpdateContentItems(); };

			// SelectedPlayerItems publishes on this event whenever the current schedule item
			// changes.
			_controllerEvent = _evtAggregator.GetEvent<SwitchableControllerEvent>();
		}

		/// <summary>
		/// Rebuilds the rows. A client that is an IServiceClient and is disconnected only sets
		/// ContentText and leaves the rows as they are; any other client is treated as connected.
		/// In that case every item of the current interval is wrapped in a row, and all rows share
		/// the same runtime info.
		/// </summary>
		private void UpdateContentItems()
		{
			IServiceClient sc = _playerClient as IServiceClient;
			if (sc != null && !sc.IsConnected)
			{
				ContentText = "Status=Disconnected";
				return;
			}

			IPlayerData pd = (IPlayerData)_playerClient;
			IMediaScheduleRuntimeInfo runtimeinfo = pd.GetSchedule() as IMediaScheduleRuntimeInfo;
			// Rows are built before the dispatcher call, so the observable list is touched only on
			// the UI thread.
			List<ScheduleListItem> tmpItems = new List<ScheduleListItem>();
			if (pd != null)
			{
				IMediaScheduleIntervalInfo intervalinfo = pd.GetScheduleInterval();
				if (intervalinfo != null)
				{
					List<IScheduleItem> items = intervalinfo.GetScheduleItems();
					foreach (IScheduleItem item in items)
					{
						tmpItems.Add(new ScheduleListItem(item, runtimeinfo));
					}
				}
			}

			// Invoke waits until the UI thread has applied the rows. The index is saved before
			// Clear and written back after the rows are re-added, which also refreshes the
			// commands' CanExecute. If the new list is shorter, the restored index may point past
			// its end, and GetScheduledItem then returns null.
			System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
			{
				int curSelInd = SelectedIndex;

				PlayerItemsObservable.Clear();
				foreach (ScheduleListItem item in tmpItems)
				{
					PlayerItemsObservable.Add(item);
				}

				SelectedIndex = curSelInd;
			}));
		}

		/// <summary>
		/// Commands are created on first access and cached. Play and Stop get no CanExecute
		/// delegate and so stay enabled regardless of selection.
		/// </summary>
		private DelegateCommand _playCommand;
		public DelegateCommand PlayCommand
		{
			get
			{
				if (_playCommand == null)
				{
					_playCommand = new DelegateCommand(
						() => { ((IPlayerCmd)_playerClient).Play(); }
					);
				}
				return _playCommand;
			}

		}

		private DelegateCommand _setNextCommand;
		public DelegateCommand SetNextCommand
		{
			get
			{
				if (_setNextCommand == null)
				{
					_setNextCommand =
					new DelegateCommand(
						() => 
						{
							// Guards against an index past the end: with 3 rows and SelectedIndex
							// 3, 2 < 3 holds and the command returns. An index of -1 passes this
							// check, but GetItemID then returns null.
							if (PlayerItemsObservable.Count - 1 < SelectedIndex )
							{return ;}

							string id = GetItemID();
							if (String.IsNullOrEmpty(id)) { return; }

							((IPlayerCmd)_playerClient).SetNext(id);
						}
						, ScheduledItemNotNull
					);
				}
				return _setNextCommand;
			}
		}


		private DelegateCommand _playItemCommand;
		public DelegateCommand PlayItemCommand
		{
			get
			{
				if (_playItemCommand == null)
				{
					_playItemCommand =
					new DelegateCommand(
						() => 
						{
							string id = GetItemID();
							if (String.IsNullOrEmpty(id)) { return; }

							((IPlayerCmd)_playerClient).PlayItem(id); 
						}
						, ScheduledItemNotNull
					);
				}
				return _playItemCommand;
			}
		}

		private DelegateCommand _stopCommand;
		public DelegateCommand StopCommand
		{
			get
			{
				if (_stopCommand == null)
				{
					_stopCommand = new DelegateCommand(
						() => { ((IPlayerCmd)_playerClient).Stop(); }
					);
				}
				return _stopCommand;
			}
		}

		#region Editors
		/// <summary>
		/// Casts the interval the player currently holds to its editor interface; if it does not
		/// implement IMediaScheduleIntervalEditor, the cast throws. The editor is fetched anew for
		/// every edit rather than cached.
		/// </summary>
		private IMediaScheduleIntervalEditor GetSchIntervalEditor()
		{
			return (IMediaScheduleIntervalEditor)((IPlayerData)_playerClient).GetScheduleInterval();
		}

		private DelegateCommand _addBlockCommand;
		public DelegateCommand AddBlockCommand
		{
			get
			{
				if (_addBlockCommand == null)
				{
					// A new block starting now is first shown in a property dialog. Cancelling
					// leaves the schedule untouched; only an accepted block is added, inside its
					// own edit operation. No selection is needed.
					_addBlockCommand = new DelegateCommand(
						() =>
						{
							IMediaBlock block = _schTypesFactory.CreateMediaBlock();
							block.StartTime = DateTime.Now;

							IDialogViewModel dialog = new ItemPropertiesDialogViewModel("Добавление IMediaBlock",
								new ItemPropertiesBaseViewModel(block, _layoutHelper, _propEditorWpfHelper));

							if (!_windowService.ShowDialog(dialog))
							{ return; }

							IMediaScheduleIntervalEditor ei = GetSchIntervalEditor();

							EditOperationInfo opInfo = new EditOperationInfo("Add IMediaBlock", String.Format("{0} called AddBlockCommand", ContractName));
							IEditOperation op = ei.BeginEdit(opInfo);
							op.AddBlock(block);
							ei.EndEdit(op);
						}
					);

				}
				return _addBlockCommand;
			}
		}

		private DelegateCommand _removeBlockCommand;
		public DelegateCommand RemoveBlockCommand
		{
			get
			{
				if (_removeBlockCommand == null)
				{
					_removeBlockCommand =
					new DelegateCommand(
						() =>
						{
							// Confirmation is asked before the selection is read. The whole block
							// that holds the selected row is removed, not just the row.
							IDialogViewModel dialog = new YesNoDialogViewModel("Подтверждение удаления",
								"Вы действительно хотите удалить выбранный IMediaBlock?");

							if (!_windowService.ShowDialog(dialog))
							{ return; }

							// The selection is resolved after the dialog closes, and a null result
							// ends the command without editing.
							IScheduleItem selItem = GetScheduledItem();
							if (selItem == null)
							{ return; }
							IMediaBlock block = selItem.Block;

							IMediaScheduleIntervalEditor ei = GetSchIntervalEditor();
							EditOperationInfo opInfo = new EditOperationInfo("Remove IMediaBlock", String.Format("{0} called RemoveBlockCommand", ContractName));
							IEditOperation op = ei.BeginEdit(opInfo);
							op.RemoveBlock(block);
							ei.EndEdit(op);

						}
						, ScheduledItemNotNull
					);
				}
				return _removeBlockCommand; 
			}
		}

		private DelegateCommand _addSchItemCommand;
		public DelegateCommand AddSchtemCommand
		{
			get
			{
				if (_addSchItemCommand == null)
				{
					_addSchItemCommand = new DelegateCommand(
						()=>
						{
							InsertScheduleItem(false);
						}
						, ScheduledItemNotNull
					);
				}
				return _addSchItemCommand;
			}
		}

		/// <summary>
		/// Shared by the add and insert commands. It picks an audio file, builds a schedule item
		/// from it, places the item in the selected row's block and, once the property dialog is
		/// accepted, inserts it in one edit operation. With inSelectedPlace the new item gets the
		/// selected item's in-block id; otherwise uint.MaxValue is passed as that id.
		/// </summary>
		private void InsertScheduleItem(bool inSelectedPlace)
		{
			OpenFileDialog fileDialog = new OpenFileDialog();
			fileDialog.Filter = "Audio files (*.wav, *.mp3, *.aiff)|*.wav;*.mp3;*.aiff";

			// Cancelling the file dialog ends the command here.
			if (fileDialog.ShowDialog() == false)
			{ return; }
			IScheduleItem si = _schTypesFactory.CreateScheduleItemFromFile(fileDialog.FileName);
			// A file the factory cannot turn into a schedule item ends the command without any
			// message.
			if (si == null)
			{ return; }


			// The selected item supplies the target block and, for an insert, the in-block
			// position.
			IScheduleItem indicatedItem = GetScheduledItem();

			uint newInBlockID;
			string opTitle;
			string opMessage;
			if (inSelectedPlace)
			{
				newInBlockID = indicatedItem.InBlockId;
				opTitle = "Insert IScheduleItem";
				opMessage = String.Format("{0} called InsertSchItemCommand", ContractName);
			}
			else
			{
				newInBlockID = uint.MaxValue;
				opTitle = "Add IScheduleItem";
				opMessage = String.Format("{0} called AddSchtemCommand", ContractName);
			}

			//может упасть если в плэйлисте 0 айтемов, но это не баг
			si.Block = indicatedItem.Block;


			// The user can edit the new item before it is committed. Cancelling discards it
			// without opening an edit operation.
			IDialogViewModel dialog = new ItemPropertiesDialogViewModel(String.Empty,
				new ItemPropertiesBaseViewModel(si, _layoutHelper, _propEditorWpfHelper));

			if (!_windowService.ShowDialog(dialog))
			{ return; }

			IMediaScheduleIntervalEditor ei = GetSchIntervalEditor();

			EditOperationInfo opInfo = new EditOperationInfo(opTitle, opMessage);
			IEditOperation op = ei.BeginEdit(opInfo);
			op.InsertScheduleItem(si, newInBlockID);
			ei.EndEdit(op);
		}

		private DelegateCommand _insertSchItemCommand;
		public DelegateCommand InsertSchItemCommand
		{
			get
			{
				if (_insertSchItemCommand == null)
				{
					_insertSchItemCommand = new DelegateCommand(
						()=>
						{
							InsertScheduleItem(true);
						},
						ScheduledItemNotNull
					);
				}
				return _insertSchItemCommand;
			}
		}

		private DelegateCommand _removeSchItemCommand;
		public DelegateCommand RemoveSchItemCommand
		{
			get
			{
				if(_removeSchItemCommand == null)
				{
					// Follows the same confirm-then-resolve order as RemoveBlockCommand, but
					// removes only the selected schedule item.
					_removeSchItemCommand =
						new DelegateCommand(
							() =>
							{
								IDialogViewModel dialog = new YesNoDialogViewModel("Подтверждение удаления",
									"Вы действительно хотите удалить выбранный IScheduleItem?");

								if (!_windowService.ShowDialog(dialog))
								{return;}

								IScheduleItem item = GetScheduledItem();
								if (item == null)
								{return;}

								IMediaScheduleIntervalEditor ei = GetSchIntervalEditor();
								EditOperationInfo opInfo = new EditOperationInfo("Remove IScheduleItem", String.Format("{0} called RemoveSchItemCommand", ContractName));
								IEditOperation op = ei.BeginEdit(opInfo);
								op.RemoveScheduleItem(item);
								ei.EndEdit(op);
							},
							ScheduledItemNotNull
						);
				}
				return _removeSchItemCommand; 
			}
		}
		#endregion

		/// <summary>
		/// The setter stores the view's selection, then resolves the current item from
		/// SelectedIndex. Only when that item differs by reference from _lastSchItem does it push
		/// the item to every attached editor and publish a SwitchableControllerNotification. When
		/// nothing is selected, the item pushed is null.
		/// </summary>
		public IList SelectedPlayerItems
		{
			get{ return _selectedPlayerItems; } 
			set
			{
				_selectedPlayerItems = value;

				IScheduleItem curSchItem = GetScheduledItem();
				if (_lastSchItem == curSchItem)
				{ return; }
				_lastSchItem = curSchItem;
				
				foreach (KeyValuePair<ISwitchableEditor, DataContainer> kv in _swController.Editors)
				{
					ISwitchableEditor editor = kv.Key;
					editor.SetObject(curSchItem);
				}

				((CompositePresentationEvent<SwitchableControllerNotification>)_controllerEvent).Publish(
					new SwitchableControllerNotification(this));
			}
		}

		/// <summary>
		/// Returns null when no valid row is selected; the callers treat that the same as an empty
		/// id.
		/// </summary>
		private string GetItemID()
		{
			IScheduleItem si =  GetScheduledItem();
			if (si == null)
			{ return null; }
			return si.GetInScheduleId();
		}

		/// <summary>
		/// Returns null for SelectedIndex -1, for an index at or past the end (for example 5 with 5
		/// rows), and for a row whose item is null.
		/// </summary>
		private IScheduleItem GetScheduledItem()
		{
			if (SelectedIndex == -1 || SelectedIndex >= PlayerItemsObservable.Count)
			{ return null; }
			ScheduleListItem itemView = PlayerItemsObservable[SelectedIndex];
			if (itemView == null)
			{ return null; }
			IScheduleItem item = itemView.Item;
			if (item == null)
			{ return null; }

			return item;
		}

		/// <summary>
		/// Serves as CanExecute for every selection-dependent command and is re-evaluated whenever
		/// SelectedIndex is set.
		/// </summary>
		private bool ScheduledItemNotNull() { return (!(GetScheduledItem() == null)); }

		#region ISwitchableController
		/// <summary>
		/// Holds the editors attached through SetEditor; SelectedPlayerItems walks its Editors map
		/// to push each new item.
		/// </summary>
		private SwitchableController _swController = new SwitchableController(true);

		/// <summary>
		/// An editor the controller accepts gets the current item at once instead of waiting for
		/// the next selection change. A rejected editor is left untouched.
		/// </summary>
		public void SetEditor(ISwitchableEditor editor)
		{
			bool isSet = _swController.TrySetEditor(editor);
			if (!isSet) return;

			editor.SetObject(_lastSchItem);
		}

		public void ReleaseEditor(ISwitchableEditor editor)
		{
			_swController.ReleaseEditor(editor);
		}

		public bool CanEdit { get { return _swController.CanEdit; } }

		/// <summary>
		/// Opens a new interval edit operation before handing off to the controller. The logger is
		/// moved from any previous pending operation to the new one, so only the newest operation
		/// reports through it. src must not be null, because its type name goes into the operation
		/// title.
		/// </summary>
		public object BeginEdit(ISwitchableEditor editor, object src)
		{
			EditOperationInfo opInfo = 
				new EditOperationInfo(string.Format("BeginEdit {0}", src.GetType().Name), String.Format("{0} called BeginEdit", ContractName));

			if (_editOperation != null)
			{
				_editOperation.OnCheckOperationState -= EditOperationLogger;
			}
			IMediaScheduleIntervalEditor ei = GetSchIntervalEditor();
			_editOperation = ei.BeginEdit(opInfo);
			_editOperation.OnCheckOperationState += EditOperationLogger;

			return _swController.BeginEdit(editor, src);
		}

		/// <summary>
		/// Records src in the pending operation as an item update or a block update; other types
		/// add nothing. It then commits the operation through the interval editor and lets the
		/// controller finish the editor's session. It relies on the operation opened by BeginEdit.
		/// </summary>
		public void EndEdit(ISwitchableEditor editor, object src)
		{
			if (src is IScheduleItem)
			{ _editOperation.UpdateScheduleItem((IScheduleItem)src); }
			else if(src is IMediaBlock)
			{ _editOperation.UpdateBlock((IMediaBlock)src); }

			IMediaScheduleIntervalEditor ei = GetSchIntervalEditor();
			ei.EndEdit(_editOperation);

			_swController.EndEdit(editor, src);
		}

		/// <summary>
		/// Cancels the pending operation on the interval editor first, then returns whatever the
		/// controller's CancelEdit yields.
		/// </summary>
		public object CancelEdit(ISwitchableEditor editor, object src)
		{
			IMediaScheduleIntervalEditor schIntEditor = GetSchIntervalEditor();
			schIntEditor.CancelEdit(_editOperation);

			return _swController.CancelEdit(editor, src);
		}
		#endregion

		/// <summary>
		/// A state report for the pending operation unsubscribes the logger and clears the
		/// operation, so the next BeginEdit starts fresh. Every command state in the report is
		/// logged, successes at Debug level and all others at Error level.
		/// </summary>
		private void EditOperationLogger(IEditOperationState opState)
		{
			if (opState == null) { return; }

			if (_editOperation != null && _editOperation.Id == opState.OperationId)
			{
				_editOperation.OnCheckOperationState -= EditOperationLogger;
				_editOperation = null;
			}

			foreach (EditCommandState cs in opState.EditCommandStates)
			{
				LogLevelEnum loglevel = cs.CommandStateType == EditCommandStateType.Success ? LogLevelEnum.Debug : LogLevelEnum.Error;
				string logMessage = cs.ToString();
				_debugLogStream.Write(loglevel, logMessage, "EditOperationLogger");
			}
		}
	}
}
