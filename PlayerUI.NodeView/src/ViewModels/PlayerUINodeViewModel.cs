/*
 * Shows the player's current schedule interval as a list of rows under fixed columns, keeps that
 * list in step with player events, and sends operator toggles and commands back to the player
 * client. The importing constructor subscribes to the player's schedule, runtime-item, status and
 * schedule-state events. A schedule change without a diff rebuilds the whole list, a change with a
 * diff patches it in place, and runtime-item changes update status, progress and the scroll
 * offset. Selection drives the play, set-next and PFL commands and hands the selected object to
 * registered editors, whose sessions are wrapped in an edit operation on the schedule interval.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Controls.ViewModels;
using TORBEVIA.Core;
using TORBEVIA.Helpers.Settings;
using TORBEVIA.Media;
using TORBEVIA.Media.Contracts;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager.Editor;
using Infrastructure;
using Infrastructure.Events;
using Infrastructure.Plugin;
using Infrastructure.Prism;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Commands;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Collections.ObjectModel;
using Contracts.Settings;
using System.Collections.Generic;

namespace PlayerUI.NodeView.ViewModels
{
    /// <summary>
    /// MEF creates a separate instance for every import instead of sharing one.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    [PluginExport(PlayerUIProp)]
    public class PlayerUINodeViewModel : PluginBase, IPlayerStatus, ISwitchableController
    {
        /// <summary>
        /// One name string serves as the base-class argument, the plugin export key, the debug log
        /// stream name and part of the edit origin text.
        /// </summary>
        internal const string PlayerUIProp = "PlayerUINodeView";

        /// <summary>
        /// Captured in the parameterless constructor, so it is the dispatcher of the thread that
        /// creates the instance; player events are marshalled to it before rows or the scroll
        /// offset change.
        /// </summary>
        readonly Dispatcher _uiDispatcher;
        readonly IPlayer _playerClient;
        readonly IPreviewPlayer _previewPlayer;
        internal readonly IDebugLogStream debugLogStream;

        /// <summary>
        /// Passed by ref to SetProgressOnBlock, so whatever that call stores here carries over to
        /// the next runtime update.
        /// </summary>
        MediaBlockNodeItem _plBlkNodeItem;
        MediaBlockNodeItem _nextBlkNodeItem;

        /// <summary>
        /// Number of rows to keep above the tracked row when the scroll offset is computed.
        /// </summary>
        const int _offsetFromTop = 3;


        /// <summary>
        /// The importing constructor chains here, so the dispatcher and the view exist before any
        /// player event handler is attached.
        /// </summary>
        public PlayerUINodeViewModel()
            : base(PlayerUIProp)
        {
            _uiDispatcher = Dispatcher.CurrentDispatcher;

            // These column names are the keys that ScheduleNodeItem fills through SetInnerValue
            // and that PlayerUICellTemplateSelector switches on; renaming one means changing all
            // three places.
            var columns = new ObservableCollection<IListViewColumnModel>()
            {
                new ListViewColumnModel("Type") { Width=50 },
                new ListViewColumnModel("AirTime") { Width=130 },
                new ListViewColumnModel("Duration") { Width=70 },
                new ListViewColumnModel("Title") { Width=500 },
            };

            NodeView = new NodeCollectionView(columns);
        }


        [ImportingConstructor]
        public PlayerUINodeViewModel(IPlayerClient playerClient
            , IEventAggregator evtAggregator
            , IPreviewPlayer previewPlayer
            , IDebugLog debugLog)
            : this()
        {
            // All four services are required; the exception carries no parameter name.
            if (playerClient == null
                || evtAggregator == null
                || previewPlayer == null
                || debugLog == null)
            {
                throw new ArgumentNullException();
            }

            debugLogStream = debugLog.GetStream(PlayerUIProp);
            NodeItemProvider.SetDebugLog(debugLog);

            _previewPlayer = previewPlayer;
            _playerClient = playerClient;

            // Handlers are attached only after the services are stored, because each handler uses
            // _playerClient or NodeView.
            _playerClient.ScheduleIntervalChangedEvent += OnScheduleIntervalChangedEvent;
            _playerClient.CalculatableItemsChangedEvent += OnCalculatableItemsChangedEvent;

            _playerClient.StatusChanged += StatusChangedHandler;
            _playerClient.MediaScheduleStateEvent += OnMediaScheduleStateEvent;

            // Fetched once here and published on each selection that yields an editable object.
            _swControllerEvent = evtAggregator.GetEvent<SwitchableControllerEvent>();
        }


        void OnCalculatableItemsChangedEvent(object sender, RuntimeCalculatable e)
        {
            // Calls itself again through the blocking Invoke, so the remaining code always runs on
            // the UI thread and the event's caller waits until the rows are updated.
            if (!_uiDispatcher.CheckAccess())
            {
                _uiDispatcher.Invoke(new Action(() => OnCalculatableItemsChangedEvent(sender, e)));
                return;
            }

            // The source is set by a full rebuild in OnScheduleIntervalChangedEvent; until then
            // there are no rows to update.
            var nList = (NodeView.Source as NodeList);
            if (nList == null)
            {
                return;
            }
            var nodeItems = nList.Items;

            var blkCalc = e.CalculatableItem;
            if (blkCalc.PlayerInfo == null)
            {
                return;
            }
            // Copies the player items into a list so that both helper calls below work on the same
            // snapshot.
            IList<PlayerItemInfo> playerObjs = blkCalc.PlayerInfo.PlayerItems.ToList();

            // Order matters: the runtime diff is applied first, the progress positions are then
            // computed from the updated rows, and those positions drive the block progress and the
            // scroll.
            NodeItemProvider.SetRuntimeDiff(nodeItems, playerObjs);

            var scrollPoses = ScrollViewModelHelper.GetProgressPosition(nodeItems, playerObjs);

            NodeItemProvider.SetProgressOnBlock(nodeItems, scrollPoses
                , ref _plBlkNodeItem, ref _nextBlkNodeItem);

            // The view scrolls only when a next position exists, so the operator's scroll is left
            // alone while nothing is queued.
            if (!scrollPoses.NextPosition.IsDefault())
            {
                ScrollPosition scrollPos
                    = ScrollViewModelHelper.GetVerticallOffset(nodeItems, scrollPoses, _offsetFromTop, ViewPortHeight);
                SetVerticalOffset(scrollPos.SumIndex);
            }
        }

        /// <summary>
        /// A null Dif means a full rebuild; any other value is a diff to apply to the existing
        /// rows.
        /// </summary>
        void OnScheduleIntervalChangedEvent(object sender, ScheduleChangedEventArgs e)
        {
            var scheduleDif = e.Dif;

            if (scheduleDif == null)
            {
                ScrollPosition scrollPos;
                var blocks = GetMediaBlocks();
                if (blocks == null)
                {
                    return;
                }
                // The rows are built on the calling thread; only assigning the source and
                // scrolling go through the dispatcher. The out value is the position to scroll to
                // after the rebuild.
                var blkList = NodeItemProvider.CreateNodeItemsList(blocks, out scrollPos);
                var nodeList = new NodeList(blkList);

                _uiDispatcher.Invoke(new Action(() =>
                {
                    NodeView.SetSource(nodeList, false);

                    ScrollPosition scrolPos = ScrollViewModelHelper.GetVerticallOffset(blkList, scrollPos, _offsetFromTop, ViewPortHeight);
                    SetVerticalOffset(scrolPos.SumIndex);

                }));

                return;
            }

            // Without a source no full rebuild has happened yet, so there are no rows to patch and
            // the diff is ignored.
            if (NodeView.Source == null)
            {
                return;
            }
            
            var nList = (NodeView.Source as NodeList);
            var nodeItems = nList.Items;
            IDisposable cookie = null;

            // Only when blocks changed are updates locked and the blocks patched, then re-sorted
            // against the block order of the current interval.
            if (scheduleDif.ChangedBlocks.Any())
            {
                var blocks = GetMediaBlocks();

                cookie = NodeView.LockUpdate(true);

                NodeItemProvider.SetBlockDiff(nodeItems, scheduleDif.ChangedBlocks);

                NodeItemProvider.SortBlockItem(blocks, nodeItems);
            }

            // The finally block releases the update lock even when one of the early returns below
            // is taken.
            try
            {
                // Runtime state is read from the schedule itself, and only when it implements
                // IMediaScheduleRuntimeInfo; otherwise the rows keep the state they had before the
                // diff.
                var schedule = _playerClient.GetSchedule();
                var scheduleRtInfo = schedule as IMediaScheduleRuntimeInfo;

                if (scheduleRtInfo == null)
                {
                    return;
                }
                if (scheduleRtInfo.CalculatableItems == null)
                {
                    return;
                }

                var blkCalc = scheduleRtInfo.CalculatableItems.CalculatableItem;
                if (blkCalc == null)
                {
                    return;
                }
                if (blkCalc.PlayerInfo == null)
                {
                    return;
                }
                IList<PlayerItemInfo> playerObjs = blkCalc.PlayerInfo.PlayerItems.ToList();

                // Same runtime diff as in OnCalculatableItemsChangedEvent, so patched rows show
                // the current playback status again.
                NodeItemProvider.SetRuntimeDiff(nodeItems, playerObjs);
            }
            finally
            {
                if (cookie != null)
                {
                    cookie.Dispose();
                }
            }
        }


        public NodeCollectionView NodeView { get; private set; } = null as NodeCollectionView;

        NodeItemView _selectedItem = null as NodeItemView;
        /// <summary>
        /// Acts only when the value really changes: refreshes the three commands, closes previews
        /// in single-channel mode, then passes the editable object to every editor and notifies
        /// listeners. When nothing editable is selected, the editors keep their previous object and
        /// nothing is published.
        /// </summary>
        public NodeItemView SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (!SetProperty(ref _selectedItem, value))
                {
                    return;
                }

                foreach (var command in new[]{ PlayItemCommand, SetNextCommand, PFLCommand })
                {
                    command.RaiseCanExecuteChanged();
                }

                // In single-channel mode, moving the selection stops any running preview.
                if (!_previewPlayer.MultiChannelMode)
                {
                    _previewPlayer.CloseAllChannels();
                }

                var editObj = GetEditableSelectedObject();
                if (editObj == null)
                {
                    return;
                }

                // The keys of Editors are the registered editors; each one receives the new
                // object.
                foreach (var edt in _swController.Editors)
                {
                    var indicator = edt.Key;
                    indicator.SetObject(editObj);
                }

                _swControllerEvent.Publish(new SwitchableControllerNotification(this));
            }
        }


        /// <summary>
        /// Returns null when the player has no interval, otherwise a list copy of its blocks.
        /// </summary>
        IList<IMediaBlock> GetMediaBlocks()
        {
            var interval = _playerClient.GetScheduleInterval();
            if (interval == null)
            {
                return null;
            }
            var blocks = interval.Blocks.ToList();
            return blocks;
        }


        /// <summary>
        /// Only schedule rows carry a schedule item; block rows and empty selection give null.
        /// </summary>
        IScheduleItem GetSelectedScheduleItem()
        {
            if (SelectedItem == null)
            {
                return null;
            }
            var schNode = (SelectedItem.Source as ScheduleNodeItem);
            if (schNode == null)
            {
                return null;
            }
            return schNode.ScheduleItem;
        }

        /// <summary>
        /// Gives the in-schedule ID that PlayItem and SetNext send to the player, or null when no
        /// schedule row is selected.
        /// </summary>
        string GetShedulteItemID()
        {
            var selItem = GetSelectedScheduleItem();
            if (selItem == null)
            {
                return null;
            }
            var schID = selItem.GetInScheduleId();
            return schID;
        }

        /// <summary>
        /// A schedule row yields its schedule item and a block row its media block; anything else
        /// yields null.
        /// </summary>
        object GetEditableSelectedObject()
        {
            if (SelectedItem == null)
            {
                return null;
            }
            var schNode = (SelectedItem.Source as ScheduleNodeItem);
            if (schNode != null)
            {
                return schNode.ScheduleItem;
            }

            var blkNode = (SelectedItem.Source as MediaBlockNodeItem);
            if (blkNode != null)
            {
                return blkNode.MediaBlock;
            }
            return null;
        }

        /// <summary>
        /// Offsets within half a unit count as equal: with the current offset at 10.2, a target of
        /// 10.6 is skipped and a target of 11 is applied.
        /// </summary>
        void SetVerticalOffset(double verOffset)
        {
            var curOffset = NodeView.VerticalOffset;
            if (Math.Abs(curOffset - verOffset) < 0.5)
            {
                return;
            }

            NodeView.VerticalOffset = verOffset;
        }


        /// <summary>
        /// Set from outside and used to compute the scroll offset; it stays 0 until set.
        /// </summary>
        public double ViewPortHeight { get; set; } = 0.0;


        bool _IsTrackingEnabled = true;
        public bool IsTrackingEnabled
        {
            get { return _IsTrackingEnabled; }
            set
            {
                SetProperty(ref _IsTrackingEnabled, value);
            }
        }


        void StatusChangedHandler(object sender, EventArgs e)
        {
            var evtArgs = e as StatusChangedEventArgs;

            var status = evtArgs.Status;

            // Every IPlayerStatus property is copied from the status onto this object through its
            // setter. Setters here that forward changed values to the player client therefore call
            // it again whenever the reported value differs from the local one.
            var ifcProps = typeof(IPlayerStatus).GetProperties();

            foreach (var pInfo in ifcProps)
            {
                var value = pInfo.GetValue(status);
                pInfo.SetValue(this, value);
            }
        }

        void OnMediaScheduleStateEvent(object sender, MediaScheduleState e)
        {
            // Empties the rows but keeps the NodeList as the source, so later diffs still find a
            // list to patch.
            if (e.ScheduleState == CheckState.NotAvailable)
            {
                var nodeList = (NodeView.Source as NodeList);
                if (nodeList != null)
                {
                    nodeList.Items.Clear();
                }
            }
        }

        PlayerMode _mode;
        /// <summary>
        /// The local value is stored and notified first; the player is told only when the value
        /// actually changed.
        /// </summary>
        public PlayerMode Mode
        {
            get { return _mode; }
            set
            {
                if (!SetProperty(ref _mode, value))
                {
                    return;
                }

                _playerClient.SetMode(value);
            }
        }

        bool _autoTime;
        public bool AutoTime
        {
            get { return _autoTime; }
            set
            {
                if (!SetProperty(ref _autoTime, value))
                {
                    return;
                }

                _playerClient.SetAutoTime(value);
            }
        }


        bool _isAutoTimeEnabled;
        /// <summary>
        /// Enabled flags are only stored and notified; nothing is sent to the player.
        /// </summary>
        public bool IsAutoTimeEnabled
        {
            get { return _isAutoTimeEnabled; }
            set { SetProperty(ref _isAutoTimeEnabled, value); }
        }


        bool _autoNext;
        public bool AutoNext
        {
            get { return _autoNext; }
            set
            {
                if (!SetProperty(ref _autoNext, value))
                {
                    return;
                }

                _playerClient.SetAutoNext(value);
            }
        }

        bool _isAutoNextEnabled;
        public bool IsAutoNextEnabled
        {
            get { return _isAutoNextEnabled; }
            set { SetProperty(ref _isAutoNextEnabled, value); }
        }


        bool _playing;
        public bool Playing
        {
            get { return _playing; }
            set { SetProperty(ref _playing, value); }
        }


        bool _paused;
        public bool Paused
        {
            get { return _paused; }
            set { SetProperty(ref _paused, value); }
        }


        bool _autoLoad;
        public bool AutoLoad
        {
            get { return _autoLoad; }
            set
            {
                if (!SetProperty(ref _autoLoad, value))
                {
                    return;
                }

                _playerClient.SetAutoLoad(value);
            }
        }


        bool _isAutoLoadEnabled;
        public bool IsAutoLoadEnabled
        {
            get { return _isAutoLoadEnabled; }
            set { SetProperty(ref _isAutoLoadEnabled, value); }
        }


        bool _lockRemote;
        public bool LockRemote
        {
            get { return _lockRemote; }
            set
            {
                if (!SetProperty(ref _lockRemote, value))
                {
                    return;
                }

                _playerClient.SetLockRemote(value);
            }
        }


        bool _isLockRemoteEnabled;
        public bool IsLockRemoteEnabled
        {
            get { return _isLockRemoteEnabled; }
            set { SetProperty(ref _isLockRemoteEnabled, value); }
        }


        bool _commNonstop;
        public bool CommNonstop
        {
            get { return _commNonstop; }
            set
            {
                if (!SetProperty(ref _commNonstop, value))
                {
                    return;
                }

                _playerClient.SetCommNonstop(value);
            }
        }


        bool _isCommNonstopEnabled;
        public bool IsCommNonstopEnabled
        {
            get { return _isCommNonstopEnabled; }
            set { SetProperty(ref _isCommNonstopEnabled, value); }
        }


        /// <summary>
        /// Commands are created on first access and then reused; the SelectedItem setter touches
        /// PlayItem, SetNext and PFL, so it creates them too.
        /// </summary>
        DelegateCommand _stopCommand;
        public DelegateCommand StopCommand
        {
            get
            {
                if (_stopCommand == null)
                {
                    _stopCommand = new DelegateCommand(() =>
                        {
                            _playerClient.Stop();
                        });
                }
                return _stopCommand;
            }
        }


        DelegateCommand _playCommand;
        public DelegateCommand PlayCommand
        {
            get
            {
                if (_playCommand == null)
                {
                    _playCommand = new DelegateCommand(() =>
                    {
                        _playerClient.Play();
                    });
                }
                return _playCommand;
            }
        }


        DelegateCommand _playItemCommand;
        public DelegateCommand PlayItemCommand
        {
            get
            {
                if (_playItemCommand == null)
                {
                    // Does nothing when no schedule row is selected or the ID is empty.
                    _playItemCommand = new DelegateCommand(() =>
                    {
                        var schID = GetShedulteItemID();

                        if (!string.IsNullOrEmpty(schID))
                        {
                            _playerClient.PlayItem(schID);
                        }
                    }
                    , PlayItemCanExecute);
                }
                return _playItemCommand;
            }
        }
        /// <summary>
        /// Shared by PlayItem, SetNext and PFL: true only for a selected schedule row that has a
        /// schedule item.
        /// </summary>
        bool PlayItemCanExecute()
        {
            if (SelectedItem == null)
            {
                return false;
            }
            var schNode = (SelectedItem.Source as ScheduleNodeItem);
            if (schNode == null)
            {
                return false;
            }
            if (schNode.ScheduleItem == null)
            {
                return false;
            }
            return true;
        }


        DelegateCommand _setNextCommand;
        public DelegateCommand SetNextCommand
        {
            get
            {
                if (_setNextCommand == null)
                {
                    _setNextCommand = new DelegateCommand(() =>
                    {
                        var schID = GetShedulteItemID();

                        if (!string.IsNullOrEmpty(schID))
                        {
                            _playerClient.SetNext(schID);
                        }
                    }
                    , PlayItemCanExecute);
                }
                return _setNextCommand;
            }
        }


        DelegateCommand _pflCommand;
        public DelegateCommand PFLCommand
        {
            get
            {
                if (_pflCommand == null)
                {
                    // The cast relies on PlayItemCanExecute having found a schedule row. A row
                    // that already has a channel is left alone, and assigning PreviewChannel hooks
                    // its events and sets IsPFL before the channel starts.
                    _pflCommand = new DelegateCommand(() =>
                    {
                        var schNode = (ScheduleNodeItem)(SelectedItem.Source);
                        if (schNode.PreviewChannel != null)
                        {
                            return;
                        }
                        schNode.PreviewChannel = _previewPlayer.AddChannel(schNode.ScheduleItem.MediaItem);
                        schNode.PreviewChannel.Start();
                    }
                    , PlayItemCanExecute);
                }
                return _pflCommand;
            }
        }

        #region ISwitchableController

        /// <summary>
        /// Holds the registered editors and the edit state that the ISwitchableController members
        /// delegate to.
        /// </summary>
        SwitchableController _swController = new SwitchableController(true);
        SwitchableControllerEvent _swControllerEvent;

        /// <summary>
        /// Only an editor that TrySetEditor accepts receives the current selection, which may be
        /// null.
        /// </summary>
        public void SetEditor(ISwitchableEditor editor)
        {
            if (!_swController.TrySetEditor(editor))
            {
                return;
            }

            var editObj = GetEditableSelectedObject();
            editor.SetObject(editObj);
        }

        public void ReleaseEditor(ISwitchableEditor editor)
        {
            _swController.ReleaseEditor(editor);
        }

        public bool CanEdit
        {
            get { return _swController.CanEdit; }
        }

        /// <summary>
        /// Calls GetScheduleInterval again on each access and casts the result to the editor
        /// interface.
        /// </summary>
        IMediaScheduleIntervalEditor _schInvervalEditor
        {
            get { return (IMediaScheduleIntervalEditor)_playerClient.GetScheduleInterval(); }
        }

        //current edit session
        IEditOperation _editOperation;
        
        /// <summary>
        /// Unhooks the logger from any previous operation, opens a new operation on the interval
        /// and then hands over to the controller. For a source of type MediaBlock, for example, the
        /// description reads "BeginEdit MediaBlock".
        /// </summary>
        public object BeginEdit(ISwitchableEditor editor, object src)
        {
            var descr = string.Format("BeginEdit {0}", src.GetType().Name);
            var origin = string.Format("{0} called BeginEdit", PlayerUIProp);
            var editInfo = new EditOperationInfo(descr, origin, "", "OperatorUserName");
            if (_editOperation != null)
            {
                _editOperation.OnCheckOperationState -= EditOperationLogger;
            }
            _editOperation = _schInvervalEditor.BeginEdit(editInfo);
            _editOperation.OnCheckOperationState += EditOperationLogger;

            return _swController.BeginEdit(editor, src);
        }

        /// <summary>
        /// The edited object is added to the operation by type; an object that is neither a
        /// schedule item nor a block adds nothing, but the operation is still ended.
        /// </summary>
        public void EndEdit(ISwitchableEditor editor, object src)
        {
            if (src is IScheduleItem)
            {
                _editOperation.UpdateScheduleItem(src as IScheduleItem);
            }
            else
                if (src is IMediaBlock)
                {
                    _editOperation.UpdateBlock(src as IMediaBlock);
                }

            _schInvervalEditor.EndEdit(_editOperation);

            _swController.EndEdit(editor, src);
        }

        /// <summary>
        /// Cancels the interval operation before the controller restores its own state.
        /// </summary>
        public object CancelEdit(ISwitchableEditor editor, object src)
        {
            _schInvervalEditor.CancelEdit(_editOperation);
            return _swController.CancelEdit(editor, src);
        }
        #endregion ISwitchableController

        #region debuging
        /// <summary>
        /// When the state belongs to the current operation, the logger unhooks itself and clears
        /// _editOperation. Each command state is then logged, at Warning level for warnings and at
        /// Info level for everything else.
        /// </summary>
        void EditOperationLogger(IEditOperationState opState)
        {
            if (opState == null)
            {
                return;
            }

            if (_editOperation != null && _editOperation.Id == opState.OperationId)
            {
                _editOperation.OnCheckOperationState -= EditOperationLogger;
                _editOperation = null;
            }

            foreach (var edtCmdState in opState.EditCommandStates)
            {
                var logLvl = edtCmdState.CommandStateType == EditCommandStateType.Warning
                    ? LogLevelEnum.Warning
                    : LogLevelEnum.Info;
                var msg = edtCmdState.ToString();

                debugLogStream.Write(logLvl, msg);
            }
        }

        #endregion debuging

    }
}
