/*
 * Drives the schedule screen: it loads the schedule list from a client-side schedule manager,
 * opens a one-day interval of the selected schedule in the background, and feeds the interval's
 * blocks into a data provider whose node view the UI binds to. Changing the selected schedule or
 * date reopens the interval through UpdateDataAdapter, whose completion callback returns to the
 * dispatcher captured at the call to rebuild nodes and clear the loading and busy flags. Block
 * diffs raised by the open interval are applied to the provider, and state reports from it are
 * shown as an error dialog. Selecting a tree node pushes its tag to the registered switchable
 * editors, and their edit calls are wrapped in an edit operation on the interval when the interval
 * supports editing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Controls.DialogsNs.StandartDialogs;
using Controls.Helpers;
using Controls.Services;
using Controls.ViewModels;
using Contracts;
using Contracts.Editors;
using Contracts.Settings;
using TORBEVIA.Core;
using TORBEVIA.Helpers.Settings;
using TORBEVIA.Media.Contracts;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager;
using TORBEVIA.ScheduleManager.Editor;
using Infrastructure.Events;
using Infrastructure.Plugin;
using Microsoft.Practices.Prism.Events;
using PlayerContract;
using ScheduleUIModule.Model;
using System.Collections;

namespace ScheduleUIModule.ViewModels
{
  /// <summary>
  /// Exported under the plugin contract name and as its own type; the view imports it with a shared
  /// creation policy, so every view gets the same instance.
  /// </summary>
  [PluginExport(ContractName)]
  [Export]
  internal class ScheduleModuleViewModel : PluginBase, ISwitchableController, IDisposable
  {
    #region public const
    public const string ContractName = "ScheduleUI";
    #endregion

    #region private field
    /// <summary>
    /// Shared by both interval event handlers through DbgLock.
    /// </summary>
    private readonly object _syncUpdates = new object();
    /// <summary>
    /// Locked by the background step of UpdateDataAdapter while it moves event subscriptions from
    /// the old interval to the new one.
    /// </summary>
    private readonly object _syncInterval = new object();

    private MediaScheduleClientManager _scheduleManager;
    /// <summary>
    /// Starts true, so ReadyForUse stays false until the first interval load completes.
    /// </summary>
    private bool _nowLoading = true;
    private readonly ObservableCollection<IMediaSchedule> _lstSchedules = new ObservableCollection<IMediaSchedule>();
    private readonly ObservableCollection<IMediaBlock> _currentBlocks = new ObservableCollection<IMediaBlock>();

    /// <summary>
    /// Always holds a midnight value, because the setter and the init handler both store only the
    /// date part.
    /// </summary>
    private DateTime _selectedDate;
    private IMediaSchedule _selectedSchedule;
    /// <summary>
    /// The interval open for the selected schedule and day; its events stay subscribed while it is
    /// held here, and it is replaced on each reload that has a schedule selected.
    /// </summary>
    private IMediaScheduleInterval _selectedScheduleInterval;

    private SwitchableController _swController = new SwitchableController(true);

    private SwitchableControllerEvent _controllerEvent;
    private BusyIndicatorEvent _busyIndicatorEvent;

    private readonly SchedulesDataProvider _dataProvider;

    private readonly IDebugLog _debugLog;
    #endregion

    #region public fields 
    public readonly IScheduleTypesFactory ScheduleTypesFactory;
    public readonly IWindowService WindowService;

    public readonly IPropertyLayoutHelper LayoutHelper;
    public readonly IPropertyEditorWpfHelper PropertyEditorWpfHelper;

    public readonly IPreviewPlayer PreviewPlayer;
    #endregion

    #region public properties

    //Список расписаний
    public IList<IMediaSchedule> CurrentSchedules
    {
      get { return _lstSchedules; }
    }

    public bool ReadyForUse
    {
      get { return !_nowLoading; }
    }

    public bool NowLoading
    {
      get { return _nowLoading; }
      set
      {
        _nowLoading = value;
        // ReadyForUse is derived from this flag, so both notifications are raised together.
        RaisePropertyChanged("NowLoading");
        RaisePropertyChanged("ReadyForUse");
      }
    }

    //установленная дата
    public DateTime SelectedDate
    {
      get { return _selectedDate; }
      set
      {
        // The time of day is dropped, e.g. 14:30 on a day becomes 00:00 of that day, since the
        // interval opened later spans one whole day from this value.
        _selectedDate = value.Date;
        RaisePropertyChanged("SelectedDate");
        // Every assignment reloads the interval, even when the value is unchanged.
        UpdateDataAdapter();
      }
    }

    //установленное расписание
    public IMediaSchedule SelectedSchedule
    {
      get { return _selectedSchedule; }
      set
      {
        _selectedSchedule = value;
        RaisePropertyChanged("SelectedSchedule");
        // A null schedule leaves the current interval in place, but the completion step still
        // rebuilds nodes from it.
        UpdateDataAdapter();
      }
    }


    private object _itemForEdit;
    public object ItemForEdit
    {
      get { return _itemForEdit; }
      private set { _itemForEdit = value; }
    }

    public SchedulesOperationsViewModel OperationsVm { get; private set; }

    public NodeCollectionView NodesCollection
    {
      get { return _dataProvider.NodesSource; }
    }
    #endregion

    [ImportingConstructor]
    public ScheduleModuleViewModel(IDebugLog dbgLog,
      IEventAggregator evtAggregator,
      IEditorResolver editorResolver, IScheduleTypesFactory scheduleTypesFactory,
      SettingsManager settingsManager,
      IWindowService windowService,
      IDialogModelViewMappingService dialogMapService,

      IPropertyLayoutHelper layoutHelper,
       IPropertyEditorWpfHelper propertyEditorWpfHelper,
       IPreviewPlayer previewPlayer,
      IDebugLog debugLog)
      : base(ContractName)
    {
      // Nine dependencies are checked and six are stored by the assignment inside the condition; a
      // null one throws before events are fetched or services are created.
      if (editorResolver == null)
        throw new NullReferenceException("editorResolver не может быть равным NULL");
      if ((ScheduleTypesFactory = scheduleTypesFactory) == null)
        throw new NullReferenceException("scheduleTypesFactory не может быть равным NULL");
      if ((WindowService = windowService) == null)
        throw new NullReferenceException("windowService не может быть равным NULL");
      if (settingsManager == null)
        throw new NullReferenceException("settingsManager не может быть равным NULL");
      if ((_debugLog = debugLog) == null)
        throw new NullReferenceException("debugLog не может быть равным NULL");
      if (dialogMapService == null)
        throw new NullReferenceException("dialogMapService не может быть равным NULL");

      if ((LayoutHelper = layoutHelper) == null)
        throw new NullReferenceException("editorHelper не может быть равным NULL");

      if ((PreviewPlayer = previewPlayer) == null)
        throw new NullReferenceException("previewPlayer не может быть равным NULL");

      if ((PropertyEditorWpfHelper = propertyEditorWpfHelper) == null)
        throw new NullReferenceException("previewPlayer не может быть равным NULL");

      _controllerEvent = evtAggregator.GetEvent<SwitchableControllerEvent>();
      _busyIndicatorEvent = evtAggregator.GetEvent<BusyIndicatorEvent>();

      // Busy is raised here and cleared only after the schedule manager reports initialization.
      SetIsBusy(true);

      _dataProvider = new SchedulesDataProvider(editorResolver, settingsManager.GetContainer(ContractName, null));

      OperationsVm = new SchedulesOperationsViewModel(_dataProvider.NodesSource.Columns, this);
      var client = new D3Services.Clients.ScheduleClient(dbgLog, settingsManager);
      _scheduleManager = new MediaScheduleClientManager(client, dbgLog);

      // Nothing is loaded until this event fires; OnScheduleManagerInit then fills the list and
      // starts the first interval load.
      _scheduleManager.OnInit += OnScheduleManagerInit;

    }

    void OnScheduleManagerInit(object sender, EventArgs e)
    {
      // Backing fields are written directly below so the schedule and date changes cause only the
      // single UpdateDataAdapter call at the end instead of one reload per setter.
      Utils.Sync(() =>
      {
        List<IMediaSchedule> list = _scheduleManager.GetSchedules();

        // A null list leaves the previous list, selection and date untouched, but busy is still
        // cleared and a reload still runs.
        if (list != null)
        {
          _lstSchedules.Clear();

          foreach (var mediaSchedule in list)
          {
            _lstSchedules.Add(mediaSchedule);
          }

          if (_lstSchedules.Count > 0)
          {
            //устанавливаем первый список по умолчанию
            _selectedSchedule = _lstSchedules[0];
            RaisePropertyChanged("SelectedSchedule");
          }

          _selectedDate = DateTime.Now.Date;
          RaisePropertyChanged("SelectedDate");
        }

        SetIsBusy(false);

        UpdateDataAdapter();
      });

    }

    /// <summary>
    /// Flags are set on the calling thread, the interval swap runs as an asynchronous delegate call
    /// on the thread pool, and UpdateIntervalActionCompleted finishes the work on the dispatcher
    /// captured here.
    /// </summary>
    private void UpdateDataAdapter()
    {
      NowLoading = true;
      SetIsBusy(true);

      Action act = () =>
      {
        lock (_syncInterval)
        if (_selectedSchedule != null)
        {
          // Handlers are detached from the old interval before it is replaced, so its diffs and
          // state reports stop reaching this view model.
          if (_selectedScheduleInterval != null)
          {
            _selectedScheduleInterval.ScheduleBlockChanged -= IntervalOnScheduleChanged;
            _selectedScheduleInterval.ScheduleStateChanged -= IntervalOnScheduleStateChanged;
          }
          // The selection handler is detached during the load and attached again in the completion
          // step after the nodes are rebuilt.
          if (_dataProvider.NodesSource.Source != null)
            _dataProvider.NodesSource.Source.SelectedItemsChanged -= SourceOnSelectedItemsChanged;


          
          // The interval covers the selected day from 00:00:00 to 23:59:59, e.g. a date of the 5th
          // gives the 5th 00:00:00 through the 5th 23:59:59.
          _selectedScheduleInterval = _selectedSchedule.OpenScheduleInterval(_selectedDate, _selectedDate.Add(new TimeSpan(0, 23, 59, 59)));
          if(_selectedScheduleInterval != null)
          {
            _selectedScheduleInterval.ScheduleBlockChanged += IntervalOnScheduleChanged;
            _selectedScheduleInterval.ScheduleStateChanged += IntervalOnScheduleStateChanged;
          }
        }
      };

      // CurrentDispatcher is read on the calling thread and passed as the async state, so the
      // completion callback can return to that thread.
      act.BeginInvoke(UpdateIntervalActionCompleted, System.Windows.Threading.Dispatcher.CurrentDispatcher); 
    }

    /// <summary>
    /// Runs on a thread-pool thread as the BeginInvoke callback.
    /// </summary>
    private void UpdateIntervalActionCompleted(IAsyncResult ar)
    {
      Exception loadError = null;
      // EndInvoke rethrows any exception from the background step; it is logged as a warning and
      // kept so the nodes are not rebuilt.
      try
      {
        ((Action)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate).EndInvoke(ar);
      }
      catch (Exception ex)
      {
        loadError = ex;
        IDebugLogStream st = _debugLog.GetStream(ContractName);
        if (st != null)
          st.Write(LogLevelEnum.Warning, ex.ToString(), "UpdateIntervalActionCompleted");
      }
      var disp = ar.AsyncState as System.Windows.Threading.Dispatcher;
      if (disp != null)
      {
        // Invoke waits for this work to finish; after an error the old nodes remain, but the
        // selection handler is attached and both flags are cleared either way.
        disp.Invoke(new Action(() =>
        {
          if (loadError == null)
            _dataProvider.UpdateNodes(_selectedScheduleInterval);

          _dataProvider.NodesSource.Source.SelectedItemsChanged += SourceOnSelectedItemsChanged;
          
          NowLoading = false;
          SetIsBusy(false);
        }));
      }
    }

    private void SetIsBusy(bool isBusy)
    {
      if (_busyIndicatorEvent != null)
        _busyIndicatorEvent.Publish(isBusy);
    }



    private void SourceOnSelectedItemsChanged(object sender, SelectedItemsEventArgs e)
    {
      // Only the first selected item is used; an empty selection or an item without a source tag
      // changes nothing.
      if (e.SelectedItems.Count > 0)
      {
        var item = e.SelectedItems[0] as NodeItemView;

        if (item == null || item.Source == null || item.Source.Tag == null)
          return;

        ItemForEdit = item.Source.Tag;

        // Each editor registered in the switchable controller receives the same tag, and then a
        // notification naming this controller is published.
        foreach (var editor in _swController.Editors)
        {
          ISwitchableEditor ed = editor.Key;
          ed.SetObject(item.Source.Tag);
        }
        _controllerEvent.Publish(new SwitchableControllerNotification(this));
      }
    }

    private void IntervalOnScheduleStateChanged(object sender, MediaScheduleState mediaScheduleState)
    {
      // Dispatcher.Invoke below is synchronous, so the lock stays held until the dialog call
      // returns.
      using (new DbgLock(_syncUpdates))
      {
        // A null state is ignored; otherwise the text lists the overall state, its message, a
        // localized connection-error line and one line per day state when any exist.
        if (mediaScheduleState != null)
        {
          var sb = new StringBuilder();
          sb.AppendLine(String.Format("ScheduleState: {0}", mediaScheduleState.ScheduleState));
          sb.AppendLine(String.Format("MessageText: {0}", mediaScheduleState.MessageText));
          sb.AppendLine(ModuleLocalizer.Instance.TryGetLocalizedValue("Message_ConnectionError"));
          if (mediaScheduleState.MediaDayStates != null &&
            mediaScheduleState.MediaDayStates.Count > 0)
          {
            sb.AppendLine("DayStates:");
            foreach (var mediaDayState in mediaScheduleState.MediaDayStates)
            {
              sb.AppendLine(String.Format("{0}; DayState: {1}; MessageCode:{2}, MessageText: {3}", mediaDayState.ScheduleDate, mediaDayState.DayState,
                mediaDayState.MessageCode, mediaDayState.MessageText));
            }
          }
          var dlg = new ErrorDialog(ModuleLocalizer.Instance.TryGetLocalizedValue("Message_ErrorTitle"), sb.ToString());
          System.Windows.Application.Current.Dispatcher.Invoke((Action)(()=>WindowService.ShowDialog(dlg)));
        }
      }
    }

    private void IntervalOnScheduleChanged(object sender, ScheduleChangedEventArgs e)
    {
      // A diff without a change list is rejected with NullReferenceException.
      if (e.Dif == null || e.Dif.ChangedBlocks == null)
        throw new NullReferenceException("ScheduleChangedEventArgs is incorrect");
      using (new DbgLock(_syncUpdates))
      {
        // Changes are grouped by state so each kind reaches the provider in one call; e.g. Added,
        // Removed, Added gives an Added group of two, processed first, then a Removed group of
        // one.
        foreach (var difGoup in e.Dif.ChangedBlocks.GroupBy(c => c.State))
        {
          switch (difGoup.Key)
          {
            case DifState.Added:
              // Added blocks are passed together with the interval's full current block list.
              _dataProvider.AddBlocks(difGoup.Select(c => c.NewItem), _selectedScheduleInterval.Blocks);
              break;
            case DifState.Changed:
              _dataProvider.UpdateBlocks(difGoup.Select(c => c.NewItem));
              break;
            case DifState.Removed:
              // Removed entries are identified by their old item.
              _dataProvider.RemoveBlocks(difGoup.Select(c => c.OldItem));
              break;
            case DifState.Undefined:             
              break;
          }
        }
     
      }
    }

    #region ISwitchableController
    /// <summary>
    /// Null when no interval is open or the open interval does not implement the editor interface;
    /// the edit methods then skip the interval-side operation.
    /// </summary>
    public IMediaScheduleIntervalEditor ScheduleIntervalEditor
    {
      get { return _selectedScheduleInterval as IMediaScheduleIntervalEditor; }
    }

    public void SetEditor(ISwitchableEditor editor)
    {
      // The current item is handed over only if the controller accepts the editor.
      if (_swController.TrySetEditor(editor))
      {
        editor.SetObject(ItemForEdit);
      }
    }

    public void ReleaseEditor(ISwitchableEditor editor)
    {
      _swController.ReleaseEditor(editor);
    }

    public bool CanEdit
    {
      get { return _swController.CanEdit; }
    }

    private IEditOperation _editOperation;

    /// <summary>
    /// Opens a new edit operation on the interval, detaching the logger from the previous operation
    /// first; the switchable controller's BeginEdit result is returned in every case.
    /// </summary>
    public object BeginEdit(ISwitchableEditor editor, object src)
    {
      var opInfo = new EditOperationInfo(ContractName, "Редактирование элемента", "", "FentetorUserName");

      if (_editOperation != null)
        _editOperation.OnCheckOperationState -= EditOperationLogger;
      if (ScheduleIntervalEditor != null)
      {
        _editOperation = ScheduleIntervalEditor.BeginEdit(opInfo);
        _editOperation.OnCheckOperationState += EditOperationLogger;
      }
      return _swController.BeginEdit(editor, src);
    }

    private void EditOperationLogger(IEditOperationState opState)
    {
      if (opState == null)
        return;

      // When the reported state belongs to the current operation, that operation is dropped, so a
      // later EndEdit will not commit it.
      if (_editOperation != null && _editOperation.Id == opState.OperationId)
      {
        _editOperation.OnCheckOperationState -= EditOperationLogger;
        _editOperation = null;
      }

      IDebugLogStream st = _debugLog.GetStream(ContractName);
      if (st != null)
      {
        foreach (var cmdSt in opState.EditCommandStates)
        {
          // Only failed commands are logged as warnings; every other state is written at level
          // Trace, the lowest.
          LogLevelEnum lvl = cmdSt.CommandStateType == EditCommandStateType.Error
            ? LogLevelEnum.Warning
            : LogLevelEnum.Trace;
          var msg = cmdSt.ToString();
          st.Write(lvl, msg, "EditOperationLogger");
        }
      }
    }

    public void EndEdit(ISwitchableEditor editor, object src)
    {
      if (_editOperation != null && ScheduleIntervalEditor != null)
      {
        // The edited object must be an IScheduleItem; any other type makes this cast throw before
        // the operation is ended.
        _editOperation.UpdateScheduleItem((IScheduleItem)src);
        ScheduleIntervalEditor.EndEdit(_editOperation);
      }

      // Reached whether or not an interval operation existed to commit.
      _swController.EndEdit(editor, src);
    }

    public object CancelEdit(ISwitchableEditor editor, object src)
    {
      // Cancelling only informs the controller; any open edit operation is left as it is.
      return _swController.CancelEdit(editor, src);
    }
    #endregion

    #region Dispose

    private bool IsDisposed;

    public void Dispose()
    {
      // Repeated calls return early; only the schedule manager is disposed.
      if (IsDisposed)
        return;

      IsDisposed = true;

      if (_scheduleManager != null)
        _scheduleManager.Dispose();
    }

    #endregion

  }
}
