/*
 * Backs a test screen for a schedule service. It joins a ScheduleClient to a
 * MediaScheduleClientManager and fills ScheduleItems once the manager reports initialisation.
 * Selections cascade from schedule to the blocks of today's interval, then to media items, then to
 * the matching schedule item, which is pushed to the switchable editors. Edits and deletions of
 * the selected block go through the open interval as IMediaScheduleIntervalEditor operations, and
 * the interval's change events feed back into BlockItems and MediaItems. The current interval is
 * shared state that is replaced on every schedule selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.ComponentModel.Composition;

using Microsoft.Practices.Prism.Commands;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.TypesFactory;
using TORBEVIA.ScheduleManager;
using TORBEVIA.ScheduleManager.Editor;
using TORBEVIA.Helpers.Settings;
using Contracts;
using D3Services.Clients;
using Controls.Services;
using Infrastructure.Plugin;
using Contracts.Settings;
using Infrastructure.Events;
using Microsoft.Practices.Prism.Events;

namespace ScheduleServiceTest.ViewModel
{
    [Export]
    [PluginExport(ScheduleServiceViewModel.ContractName)]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    class ScheduleServiceViewModel : Infrastructure.Prism.NotificationObjectEx, IPlugin, ISwitchableController, IDisposable
    {
        /// <summary>
        /// Used as the plugin Name, as the PluginID prefix and as the metadata key the view is
        /// exported under, so all three must stay in step.
        /// </summary>
        public const string ContractName = "ScheduleServiceTest";
        private IMediaSchedule selectedSchedule = null;
        private IList selectedBlocks = new List<object>();
        private MediaBlock selectedBlock = null;
        private IMediaItem selectedMediaItem = null;
        private IList selectedMediaItems = new List<object>();
        private MediaScheduleClientManager scheduleManager;
        private IMediaScheduleInterval currentScheduleInterval = null;
        private DelegateCommand createBlockCommand;
        private DelegateCommand editBlockCommand;
        private DelegateCommand deleteBlockCommand;
        private IWindowService windowService;
        private SwitchableControllerEvent _controllerEvent;
        private bool _isDisposed;
        private SwitchableController _swController = new SwitchableController(true);

        [ImportingConstructor]
        public ScheduleServiceViewModel(IWindowService wndService, IDebugLog dbgLog, IEventAggregator evtAggregator, IScheduleTypesFactory scheduleTypesFactory, SettingsManager manager)
        {
            this.Name = ContractName;
            this.Title = "Schedule Service Test";
            // Appending a fresh GUID gives each non-shared instance its own ID, for example
            // "ScheduleServiceTest." followed by the GUID text.
            this.PluginID = ContractName + "." + Guid.NewGuid();

            this.ScheduleItems = new ObservableCollection<IMediaSchedule>();
            this.BlockItems = new ObservableCollection<IMediaBlock>();
            this.MediaItems = new ObservableCollection<IMediaItem>();

            IWcfScheduleClient client = new ScheduleClient(dbgLog, manager);
            // Schedules are only read once the manager raises OnInit, so ScheduleItems stays empty
            // until then.
            scheduleManager = new MediaScheduleClientManager(client, dbgLog);
            scheduleManager.OnInit += this.OnScheduleManagerInit;

            createBlockCommand = new DelegateCommand(this.OnCreateBlockCommand);
            editBlockCommand = new DelegateCommand(this.OnEditBlockCommand);
            deleteBlockCommand = new DelegateCommand(this.OnDeleteBlockCommand);

            this.windowService = wndService;

            // The aggregator is required because _controllerEvent is published on every change of
            // SelectedMediaItem.
            if (evtAggregator == null)
                throw new ArgumentNullException();

            _controllerEvent = evtAggregator.GetEvent<SwitchableControllerEvent>();
        }

        #region properties
        public ICommand CreateBlockCommand
        {
            get { return this.createBlockCommand; }
        }

        public ICommand EditBlockCommand
        {
            get { return this.editBlockCommand; }
        }

        public ICommand DeleteBlockCommand
        {
            get { return this.deleteBlockCommand; }
        }

        public ObservableCollection<IMediaSchedule> ScheduleItems { get; private set; }

        public ObservableCollection<IMediaBlock> BlockItems { get; private set; }

        public ObservableCollection<IMediaItem> MediaItems { get; private set; }

        public IMediaSchedule SelectedSchedule
        {
            get { return this.selectedSchedule; }
            set
            {
                this.selectedSchedule = value;

                // The old interval is unsubscribed before it is disposed, so its late change
                // events can no longer rewrite BlockItems for a schedule that is no longer
                // selected.
                if (this.currentScheduleInterval != null)
                {
                    this.currentScheduleInterval.ScheduleStateChanged -= this.OnScheduleStateChanged;
                    this.currentScheduleInterval.ScheduleBlockChanged -= this.OnScheduleChanged;
                    this.currentScheduleInterval.Dispose();
                    this.currentScheduleInterval = null;
                }

                // Clearing the selection leaves no interval open and an empty block list.
                if (this.selectedSchedule == null)
                {
                    this.BlockItems.Clear();
                    return;
                }

                // The interval spans today from midnight to one second before the next midnight,
                // for example 00:00:00 to 23:59:59 of the same date.
                DateTime startTime = DateTime.Now.Date;

                this.currentScheduleInterval = this.selectedSchedule.OpenScheduleInterval(startTime, startTime.AddDays(1).AddSeconds(-1));
                this.BlockItems.Clear();

                // If no interval can be opened, BlockItems stays empty and no events are wired, so
                // the block commands and OnScheduleChanged do nothing for this schedule.
                if (this.currentScheduleInterval != null)
                {
                    foreach (IMediaBlock block in this.currentScheduleInterval.Blocks)
                    {
                        this.BlockItems.Add(block);
                    }

                    // From here on, OnScheduleChanged keeps BlockItems in line with the
                    // server-side interval.
                    this.currentScheduleInterval.ScheduleBlockChanged += this.OnScheduleChanged;
                    this.currentScheduleInterval.ScheduleStateChanged += this.OnScheduleStateChanged;
                }

                this.RaisePropertyChanged("SelectedSchedule");
            }
        }

        public IList SelectedBlockItems
        {
            get { return this.selectedBlocks; }
            set { this.selectedBlocks = value; }
        }

        public MediaBlock SelectedBlock
        {
            get { return this.selectedBlock; }
            set 
            { 
                this.selectedBlock = value;
                // MediaItems is rebuilt on every assignment, holding one entry per schedule item
                // of the new block, in block order.
                this.MediaItems.Clear();

                if (this.selectedBlock == null)
                    return;

                foreach (IScheduleItem scheduleItem in this.selectedBlock.ScheduleItems)
                {
                    this.MediaItems.Add(scheduleItem.MediaItem);
                }

                this.RaisePropertyChanged("SelectedBlock");
            }
        }

        public IList SelectedMediaItems
        {
            get { return this.selectedMediaItems; }
            set { this.selectedMediaItems = value; }
        }

        public IMediaItem SelectedMediaItem
        {
            get { return this.selectedMediaItem; }
            set
            {
                // Re-selecting the same item skips the editor refresh and the notification.
                if (this.selectedMediaItem == value)
                    return;

                this.selectedMediaItem = value;
                // Each editor currently held by _swController receives the schedule item that
                // wraps the chosen media item, or null if none matches. Other listeners are then
                // told through the event aggregator that this controller's object changed.
                IScheduleItem scheduleItem = this.GetSelScheduleItem();

				// set current item to inspector
				foreach (var editor in _swController.Editors.Keys)
                {
                    editor.SetObject(scheduleItem);
                }
                this._controllerEvent.Publish(new SwitchableControllerNotification(this));
            }
        }

        /// <summary>
        /// Resolves the selected media item back to its schedule item within the selected block. It
        /// returns null when no media item or block is selected, or when the block has no schedule
        /// items.
        /// </summary>
        private IScheduleItem GetSelScheduleItem()
        {
            if (this.selectedMediaItem == null)
                return null;

            MediaBlock sBlock = this.SelectedBlock;
            IMediaBlock mBlock = sBlock;

            if (sBlock == null || this.selectedBlock.ScheduleItems == null)
                return null;

            // On interface types the == operator compares references, so only the exact media item
            // instance held by the block matches, and the first such item wins.
            IScheduleItem scheduleItem = mBlock.ScheduleItems.FirstOrDefault(o => o.MediaItem == this.selectedMediaItem);

            return scheduleItem;
        }
        #endregion


        /// <summary>
        /// The list is replaced inside Utils.Sync, the same wrapper OnScheduleChanged uses for its
        /// collection updates.
        /// </summary>
        private void OnScheduleManagerInit(object sender, EventArgs e)
        {
            this.scheduleManager.GetSchedules();

            Controls.Helpers.Utils.Sync(() =>
            {
                this.ScheduleItems.Clear();

                foreach (IMediaSchedule sc in this.scheduleManager.GetSchedules())
                {
                    this.ScheduleItems.Add(sc);
                }
            });
        }

        public string Name { get; set; }

        public string Title { get; set; }

        public string PluginID { get; set; }

        public void ExecuteCommand(string name, object param)
        {
        }

        private void OnCreateBlockCommand()
        {
        }

        /// <summary>
        /// The dialog edits a clone, so the displayed block is unchanged if the user cancels. The
        /// clone is sent only when the dialog returns true and the open interval supports editing.
        /// </summary>
        private void OnEditBlockCommand()
        {
            if (this.selectedBlock == null)
                return;

            MediaBlock blockClone = (MediaBlock)this.selectedBlock.Clone();

            BlockDataViewModel viewModel = new BlockDataViewModel(blockClone);
            if (!this.windowService.ShowDialog(viewModel))
                return;

            IMediaScheduleIntervalEditor blockEditor = this.currentScheduleInterval as IMediaScheduleIntervalEditor;
            if (blockEditor == null) 
                return;

            EditOperationInfo editInfo = new EditOperationInfo("Block changed", "Block was changed from client", "", "ScheduleTestUser");
            // The update is wrapped in a BeginEdit and EndEdit pair on the interval editor.
            // CheckOperationState is attached before the update so it receives the operation's
            // state reports.
            IEditOperation editOp = blockEditor.BeginEdit(editInfo);
            editOp.OnCheckOperationState += this.CheckOperationState;
            editOp.UpdateBlock(blockClone);
            blockEditor.EndEdit(editOp);
        }

        /// <summary>
        /// Deletion follows the same edit sequence as editing but needs no dialog. The removal
        /// reaches BlockItems only through the Removed change that the interval later reports.
        /// </summary>
        private void OnDeleteBlockCommand()
        {
            if (this.selectedBlock == null) return;

            IMediaScheduleIntervalEditor blockEditor = this.currentScheduleInterval as IMediaScheduleIntervalEditor;
            if (blockEditor == null) return;

            EditOperationInfo editInfo = new EditOperationInfo("Block deleted", "Block was deleted from client", "", "ScheduleTestUser");
            IEditOperation editOp = blockEditor.BeginEdit(editInfo);
            editOp.OnCheckOperationState += this.CheckOperationState;
            editOp.RemoveBlock(this.selectedBlock);
            blockEditor.EndEdit(editOp);
        }

        /// <summary>
        /// Looks the reported operation up by its ID in the current interval's editor and walks its
        /// command states. Reports for operations the editor no longer knows are ignored.
        /// </summary>
        private void CheckOperationState(IEditOperationState operationSate)
        {
            IMediaScheduleIntervalEditor blockEditor = this.currentScheduleInterval as IMediaScheduleIntervalEditor;
            if (blockEditor == null) return;

            IEditOperation operation = blockEditor.Find(operationSate.OperationId);
            if (operation == null) return;

            foreach (EditCommandState cmState in operationSate.EditCommandStates)
            {
                if (cmState.CommandStateType == EditCommandStateType.Success)
                {
                    IEditCommand command = operation.Find(cmState.EditCmdId);
                }
            }
        }

        /// <summary>
        /// Applies each block difference from the interval to the bound lists.
        /// </summary>
        private void OnScheduleChanged(object sender, ScheduleChangedEventArgs e)
        {
            Controls.Helpers.Utils.Sync(() =>
            {
                foreach (IMediaBlockDif blockDif in e.Dif.ChangedBlocks)
                {
                    // Added blocks are appended at the end of BlockItems, whatever their position
                    // in the schedule.
                    if (blockDif.State == DifState.Added)
                    {
                        this.BlockItems.Add(blockDif.NewItem as IMediaBlock);
                        this.RaisePropertyChanged("BlockItems");
                    }
                    else if (blockDif.State == DifState.Changed)
                    {
                        // A change to the selected block replaces its entry in BlockItems and is
                        // routed through SelectedBlock so its media list is rebuilt.
                        if (this.SelectedBlock != null && this.SelectedBlock.Id == blockDif.NewItem.Id)
                        {
                            int selIndex = this.BlockItems.IndexOf(this.BlockItems.FirstOrDefault(x => x.Id == blockDif.NewItem.Id));
                            if (selIndex >= 0)
                                this.BlockItems[selIndex] = blockDif.NewItem as IMediaBlock;
                            this.SelectedBlock = blockDif.NewItem as MediaBlock;
                        }
                        else
                        {
                            // Other changed blocks replace their entry by Id in place. A block
                            // that is not in the list is not added.
                            if (this.BlockItems.Count > 0)
                            {
                                IMediaBlock oldBlock = this.BlockItems.FirstOrDefault(x => x.Id == blockDif.NewItem.Id);
                                int index = this.BlockItems.IndexOf(oldBlock);

                                if (index >= 0)
                                {
                                    this.BlockItems[index] = blockDif.NewItem as IMediaBlock;
                                }

                                this.RaisePropertyChanged("MediaItems");
                            }
                        }
                    }
                    else if (blockDif.State == DifState.Removed)
                    {
                        // The entry is located by the old item's Id. Any current block selection
                        // is then cleared, which also empties MediaItems, even when a different
                        // block was removed.
                        IMediaBlock oldBlock = this.BlockItems.FirstOrDefault(x => x.Id == blockDif.OldItem.Id);
                        this.BlockItems.Remove(oldBlock);
                        if(this.SelectedBlock != null)
                        {
                            this.SelectedBlock = null;
                        }
                        this.RaisePropertyChanged("BlockItems");
                    }
                }
            });
        }

        private void OnScheduleStateChanged(object sender, MediaScheduleState e)
        {
        }

        #region ISwitchableController

        /// <summary>
        /// The editor receives the current selection only if _swController accepts it. After that,
        /// SelectedMediaItem keeps it updated.
        /// </summary>
        public void SetEditor(ISwitchableEditor editor)
        {
            if (!this._swController.TrySetEditor(editor)) return;
            IScheduleItem selected = GetSelScheduleItem();
            editor.SetObject(selected);
        }
        
        /// <summary>
        /// Edit permission and the edit lifecycle below are delegated unchanged to _swController,
        /// created with true in its constructor.
        /// </summary>
        public void ReleaseEditor(ISwitchableEditor editor)
        {
            this._swController.ReleaseEditor(editor);
        }
        
        public Boolean CanEdit
        {
            get
            {
                return this._swController.CanEdit;
            }
        }
        
        public Object BeginEdit(ISwitchableEditor editor, Object src)
        {
            return this._swController.BeginEdit(editor, src);
        }
        
        public void EndEdit(ISwitchableEditor editor, Object src)
        {
            this._swController.EndEdit(editor, src);
        }
        
        public Object CancelEdit(ISwitchableEditor editor, Object src)
        {
            return this._swController.CancelEdit(editor, src);
        }
        
        #endregion

	    #region Dispose pattern
	    
	    /// <summary>
	    /// The flag makes repeated calls harmless, and the schedule manager is disposed at most
	    /// once.
	    /// </summary>
	    public void Dispose()
	    {
	    	if (_isDisposed) return;
	    	_isDisposed = true;
	    	if (this.scheduleManager != null) this.scheduleManager.Dispose();
	    }
	    
	    #endregion
    }
}
