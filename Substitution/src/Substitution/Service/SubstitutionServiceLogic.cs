/*
 * Runs a timer-driven service that fills substitution placeholders in media schedules and deletes
 * expired database items, keeping a per-substitution-type status in States. The cleaner timer
 * starts at construction. The substitution timer starts only once the schedule client manager
 * raises its init event, and a disconnect stops it. Each substitution tick opens a schedule
 * interval around the current time and finds the placeholder with its optional previous and next
 * neighbours as a three-slot array. It then builds replacement items from the database or a
 * rotator, and applies them through one edit batch whose completion callback it awaits. Both
 * timers are one-shot and re-arm themselves at the end of each run until Dispose sets the disposed
 * flag.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using D23API;
using D23API.Fields;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager.Editor;
using TORBEVIA.ScheduleManager.Extensions;
using TORBEVIA.Substitution.Base;
using D3Services.Base;
using D3Services.Clients;
using DBApi;
using TORBEVIA.ScheduleManager;
using Timer = System.Timers.Timer;

namespace Substitution.Service
{
  #region SubstitutionLogic
  internal class SubstitutionServiceLogic : IDisposable
  {
    #region IMPORTANT Constants

    /// <summary>
    /// Millisecond-precision timestamp format used when date field values are turned into strings
    /// for database filter expressions.
    /// </summary>
    private const string DateTimeFmt = "yyyy-MM-dd HH:mm:ss.fff";

    #endregion

    #region Fields

    /// <summary>
    /// Non-repeating timer; each run re-arms it in its finally block, so runs never overlap.
    /// </summary>
    private readonly Timer _SubstitutionCleanerTimer;
    private readonly Timer _SubstitutionServiceTimer;
    private IDBApi _MyDbApi;

    private IDebugLogStream _UserLogStream;
    private IDebugLogStream _DebugLogStream;
    /// <summary>
    /// Set at the start of every substitution tick; the search window properties below are derived
    /// from it.
    /// </summary>
    private DateTime _currentSubstTime;
    private IScheduleTypesFactory _scheduleTypesFactory;
    private MediaScheduleClientManager _clientManager;
    private ScheduleClient _scheduleClient;
    private CancellationTokenSource _source;

    /// <summary>
    /// Status per substitution type id. Entries appear only once a tick has recorded something for
    /// that type; the SetAll helpers overwrite existing keys and add none.
    /// </summary>
    public readonly ConcurrentDictionary<int, SubstitutionStateContainer> States =
      new ConcurrentDictionary<int, SubstitutionStateContainer>();

    /// <summary>
    /// Picks the next database item from a category for default and surrounding items; its position
    /// is persisted through Save.
    /// </summary>
    private ElementsRotator _rotator;
    private DbConverterPh _converter;

    /// <summary>
    /// Hours after the current substitution time within which placeholders are searched
    /// </summary>
    private int AddHours;

    
    /// <summary>
    /// Minutes before the current substitution time within which placeholders are searched
    /// </summary>
    private int SubMinutes;

    private int _cleanerTimeout;
    private int _sisTimeout;

    private DBEntities DbContext
    {
      get { return (DBEntities)_MyDbApi.Context; }
    }

    /// <summary>
    /// Start of the placeholder search window: with SubMinutes = 5 and a tick at 10:00 this is
    /// 09:55.
    /// </summary>
    private DateTime EarlierSubstTime
    { get { return _currentSubstTime.AddMinutes(-SubMinutes); } }

    /// <summary>
    /// End of the search window (exclusive in FoundPlaceHolders): with AddHours = 2 and a tick at
    /// 10:00 this is 12:00.
    /// </summary>
    private DateTime LaterSubstTime
    { get { return _currentSubstTime.AddHours(AddHours); } }

    private bool _isDisposed = false;

    #endregion

    #region Constructors

    public SubstitutionServiceLogic(
      IDebugLogStream userLogStream, IDebugLogStream debugLogStream, IDBApi dbApi, IScheduleTypesFactory scheduleTypesFactory,
      SettingsManager settingsManager, int cleanerTimer, int sisTimeout, bool startImmediately
       , int addHours, int subMinutes)
    {
      AddHours = addHours;
      SubMinutes = subMinutes;
      _UserLogStream = userLogStream;
      _DebugLogStream = debugLogStream;
      _MyDbApi = dbApi;
      _scheduleTypesFactory = scheduleTypesFactory;
      _source = new CancellationTokenSource();
      _scheduleClient = new ScheduleClient(debugLogStream.Parent, settingsManager);
      _scheduleClient.Connected += _scheduleClient_OnConnected;
      _scheduleClient.Disconnected += _scheduleClient_OnDisconnected;
      _clientManager = new MediaScheduleClientManager(_scheduleClient, debugLogStream.Parent);
      _clientManager.OnInit += _clientManager_OnInit;
      _rotator = new ElementsRotator(_MyDbApi, _DebugLogStream);
      _converter = new DbConverterPh(_scheduleTypesFactory);
      
      _cleanerTimeout = cleanerTimer;
      // System.Timers.Timer() with no argument uses a 100 ms interval, so with startImmediately
      // the first run comes almost at once; later runs use the configured interval set in the
      // finally block.
      _SubstitutionCleanerTimer = startImmediately ? new Timer() : new Timer(cleanerTimer);
      _SubstitutionCleanerTimer.Elapsed += SubstitutionCleanerTimerOnElapsed;
      _SubstitutionCleanerTimer.AutoReset = false;
      _SubstitutionCleanerTimer.Start();
      _sisTimeout = sisTimeout;
      // Built here but not started; _clientManager_OnInit starts it once the schedule client is
      // ready.
      _SubstitutionServiceTimer = startImmediately ? new Timer() : new Timer(sisTimeout);
      _SubstitutionServiceTimer.Elapsed += SubstitutionServiceTimerOnElapsed;
      _SubstitutionServiceTimer.AutoReset = false;
    }

    void _scheduleClient_OnConnected(object sender, EventArgs e)
    {
      _DebugLogStream.Write(LogLevelEnum.Trace, "_scheduleClient OnConnected. Wait for _clientManager_OnInit",
                            "_scheduleClient_OnConnected");
    }

    void _scheduleClient_OnDisconnected(object sender, EventArgs e)
    {
      // Pauses placeholder processing while the transport is down; the next init event starts the
      // timer again.
      _SubstitutionServiceTimer.Stop();
      _UserLogStream.Write(LogLevelEnum.Error, "Schedule client Disconnected. Some problem with transport. Check network state",
        "_scheduleClient_OnDisconnected");
      // When the database link is also down, the connection error message is reported to every
      // type in preference to the transport message.
      if (!_MyDbApi.IsConnected)
      {
        SetAllError(new D3Services.Base.ConnectionException().Message);
        return;
      }
      SetAllError("Schedule client Disconnected. Some problem with transport. Check network state");
    }

    void _clientManager_OnInit(object sender, EventArgs e)
    {
      _UserLogStream.Write(LogLevelEnum.Trace, "Substitution service started", "_clientManager_OnInit");
      // Sets every existing state to Error using the start message as its text.
      SetAllError("Substitution service started");
      _SubstitutionServiceTimer.Start();
    }

    #endregion
    
    #region private methods
    
    private void SubstitutionCleanerTimerOnElapsed(object sender, ElapsedEventArgs elapsed_event_args)
    {
      // A tick already queued when Dispose runs exits here without touching disposed resources.
      if (_isDisposed)
        return;
      DBEntities db_context = null;
      try
      {
        // Fails fast into the catch so all states show the connection error instead of a query
        // failure.
        if (!_MyDbApi.IsConnected)
        {
          throw new D3Services.Base.ConnectionException();
        }
        db_context = DbContext;
        var idsForDelete = FindExpiredDBItemsId(db_context);
        // Each id is looked up again only to log its name before deletion.
        foreach (var item in idsForDelete)
        {
          _UserLogStream.Write(LogLevelEnum.Trace, String.Format("Item with id {0}:{1} will be deleted", item,
            db_context.PH.Find(item).Name), "SubstitutionCleanerTimerOnElapsed");
        }
        // The delete result decides whether every state becomes OK or a shared warning.
        if (_MyDbApi.DeleteItems(idsForDelete, db_context))
        {
          SetAllOk();
        }
        else
        {
          SetAllWarning("Couldn't delete all items");
        }
      }
      catch (Exception ex)
      {
        _UserLogStream.WriteException(ex, null, "SubstitutionCleanerTimerOnElapsed");
        SetAllError(ex.Message);
      }
      finally
      {
        if (db_context != null)
          db_context.Dispose();
        // Re-arms with the configured interval, which also replaces the 100 ms startup interval
        // after the first run.
        if (!_isDisposed)
        {
          _SubstitutionCleanerTimer.Interval = _cleanerTimeout;
          _SubstitutionCleanerTimer.Start();
        } 
      }
    }

    /// <summary>
    /// async void because it is a timer event handler; exceptions from awaited work land in the
    /// catch below and become error states.
    /// </summary>
    private async void SubstitutionServiceTimerOnElapsed(object sender, ElapsedEventArgs elapsed_event_args)
    {
      if (_isDisposed)
        return;
      // Fixed once per tick so every interval and placeholder search in this run uses the same
      // window.
      _currentSubstTime = DateTime.Now;
      try
      {
        if (!_MyDbApi.IsConnected)
        {
          throw new D3Services.Base.ConnectionException();
        }
        using (var db_context = DbContext)
        {
          // Only enabled types that are linked to at least one schedule are processed.
          foreach (var substitution_type in db_context.SUBSTITUTION_TYPES.Where(types =>
            types.Enable == 1 && types.SUBSTITUTION_TO_SCHEDULES.Any()))
          {
            // Despite the name, this flag is set when an error or warning was stored for the type,
            // so the OK state at the end does not overwrite it.
            var isOk = false;
            foreach (var substitution_to_schedule in substitution_type.SUBSTITUTION_TO_SCHEDULES)
            {
              var sch_name = substitution_to_schedule.SCHEDULES.name;
              // A null interval means the schedule name was not found; the type is marked Error
              // and the remaining schedules are still tried.
              using (var interval = OpenInterval(sch_name))
              {
                if (interval == null)
                {
                  States[substitution_type.id] =
                    CreateError(String.Format("Couldn't find schedule with name {0}", sch_name));
                  isOk = true;
                  continue;
                }
                var placeholder = FoundPlaceHolders(interval, substitution_type.id);
                // Slot 1 is the main placeholder; without it there is nothing to replace in this
                // schedule.
                if (placeholder[1] == null)
                {
                  continue;//no placeholders no schedule. Continue find
                }
                var remove_items = new List<IScheduleItem>();
                bool need_to_update;
                var new_items = FindReplacement(db_context, substitution_type, placeholder, substitution_type,
                  remove_items, out need_to_update);
                // False when the replacement equals what is already there, or when the placeholder
                // is still too far off to fall back to the default category.
                if (!need_to_update)
                  continue;
                var replaced = await ReplacePlaceHolder(interval, new_items, remove_items);
                if (replaced)
                {
                  // Logs each inserted or updated slot by position: previous, main, next.
                  for (int i = 0; i < 3; i++)
                  {
                    var item = new_items[i];
                    if (item != null)
                    {
                      _UserLogStream.Write(LogLevelEnum.Trace,
                        String.Format("Pos {1:H:mm:ss} insert {2} item {0} by {3}", 
                        item.MediaItem, placeholder[1].EstimateStartTime, SubstItemNames[i], substitution_type.Name),
                        "SubstitutionServiceTimerOnElapsed");
                    }
                  }
                }
                else
                {
                  // Reached also when FindReplacement returned null, in which case the message
                  // reports that no items were found.
                  var msg = BuildErrMsg(new_items, placeholder, sch_name);
                  _DebugLogStream.Write(LogLevelEnum.Warning, msg, "SubstitutionServiceTimerOnElapsed");
                  isOk = true;
                  States[substitution_type.id] = CreateWarning(msg);
                }
              }
            }
            if (!isOk)
            {
              States[substitution_type.id] =
                CreateOk("The service is working correctly ");
            }
          }
        }
      }
      catch (Exception ex)
      {
        SetAllError(ex.Message);
      }
      finally
      {
        if (!_isDisposed)
        {
          _SubstitutionServiceTimer.Interval = _sisTimeout;
          _SubstitutionServiceTimer.Start();
        }
      }
    }
    /// <summary>
    /// Slot names indexed like the three-element placeholder and replacement arrays: 0 previous, 1
    /// main, 2 next.
    /// </summary>
    static readonly string[] SubstItemNames = { "previous", "main", "next" };
    /// <summary>
    /// Builds database filters for a type. replace = false selects items older than the lifetime
    /// (used for cleanup); replace = true selects newer ones (used to pick replacements).
    /// </summary>
    private List<FieldOperation> CreateFilter(SUBSTITUTION_TYPES substitution_type, bool replace = false)
    {
      var filter = new List<FieldOperation>();
      if (!String.IsNullOrEmpty(substitution_type.Regex))
      {
        var regex_filter = new FieldOperation
        {
          FieldName = "Name",
          Argument = substitution_type.Regex,
          Operation = "Contains"
        };
        filter.Add(regex_filter);
      }
      // A null or zero LifeTime adds no time filter.
      if (substitution_type.LifeTime.HasValue && substitution_type.LifeTime != 0)
      {
        // With LifeTime = 48 the cutoff is two days back from now, compared against StartField as
        // a date-only string, so the time of day is dropped.
        var dt = DateTime.Now.AddHours(-substitution_type.LifeTime.Value);
        var time_filter = new FieldOperation
        {
          FieldName = substitution_type.StartField,
          Argument = dt.ToString("yyyy-MM-dd"),
          Operation = replace ? ">" : "<="
        };
        filter.Add(time_filter);
      }
      return filter;
    }

    /// <summary>
    /// Lists each non-null replacement with the placeholder time it replaces; a slot with no
    /// placeholder of its own is described relative to the main placeholder time.
    /// </summary>
    private string BuildErrMsg(IScheduleItem[] schedule_items, IScheduleItem[] placeholders_schedule_items, string sch_name)
    {
      // Null replacements mean no candidate was found; the message then uses the main placeholder
      // start and its block start.
      if (schedule_items == null)
      {
        return string.Format("No items found for placeholder {0:H:mm:ss} in block {1}", placeholders_schedule_items[1].EstimateStartTime,
          placeholders_schedule_items[1].Block.StartTime);
      }
      var msg = new StringBuilder();
      for (int i = 0; i < schedule_items.Length; i++)
      {
        var item = schedule_items[i];
        if (item != null)
        {
          var substitution = "";
          if (placeholders_schedule_items[i] == null)
          {
            if (placeholders_schedule_items[1] != null)
            {
              substitution = string.Format("{0:HH:mm:ss} soround placeholder", placeholders_schedule_items[1].EstimateStartTime);
            }
          }
          else
          {
            substitution = string.Format("{0:HH:mm:ss} replace placeholder",
                                         placeholders_schedule_items[i].EstimateStartTime);
          }
          msg.AppendLine(string.Format("{0} by {1}", substitution, item.MediaItem));
        }
      }
      return string.Format("Couldn't update in {0}: \r\n {1}", sch_name, msg);
    }

    private void SetAllError(string text)
    {
      if (_isDisposed)
        return;
      var now = DateTime.Now;
      // Writes over the existing entries only; with an empty States this does nothing.
      foreach (var key in States.Keys)
      {
        States[key] =
          CreateError(text, now);
      }
    }

    private void SetAllOk()
    {
      if (_isDisposed)
        return;
      foreach (var key in States.Keys)
      {
        States[key] =
          CreateOk("The service is working correctly ");
      }
    }

    private void SetAllWarning(string text)
    {
      if (_isDisposed)
        return;
      foreach (var key in States.Keys)
      {
        States[key] =
          CreateWarning(text);
      }
    }

    private static SubstitutionStateContainer CreateWarning(string text)
    {
      var date_time = DateTime.Now;
      var state = new SubstitutionStateContainer
            {
              DateTime = date_time,
              State = SubstitutionState.Warning,
              Text = text
            };
      return state;
    }

    /// <summary>
    /// An optional timestamp lets SetAllError give every entry the same time.
    /// </summary>
    private static SubstitutionStateContainer CreateError(string text, DateTime? date_time = null)
    {
      var dt = date_time == null ? DateTime.Now : (DateTime)date_time;
      var state = new SubstitutionStateContainer
      {
        DateTime = dt,
        State = SubstitutionState.Error,
        Text = text
      };
      return state;
    }

    private static SubstitutionStateContainer CreateOk(string msg = "The service is working correctly ")
    {
      var date_time = DateTime.Now;
      var state = new SubstitutionStateContainer
      {
        DateTime = date_time,
        State = SubstitutionState.OK,
        Text = msg
      };
      return state;
    }

    /// <summary>
    /// Collects ids of expired items across enabled types that have a LifeTime value, using the
    /// "&lt;=" lifetime filter; ids from several types may repeat.
    /// </summary>
    private List<int> FindExpiredDBItemsId(DBEntities context)
    {
      var ids = new List<int>();
      foreach (var substitution_type in context.SUBSTITUTION_TYPES.Where(types => types.LifeTime.HasValue && types.Enable != 0))
      {
        var filter = CreateFilter(substitution_type);
        var ids_to_delete = _MyDbApi.GetItemsId(PartitionEnum.MT_UNDEFINED, substitution_type.SearchCatID, 0, filter, context);
        ids.AddRange(ids_to_delete);
      }
      return ids;
    }

    /// <summary>
    /// Scans from the first element that has not aired yet for the first item that has no air time,
    /// is not skipped, carries this type id and starts inside the search window. The preceding item
    /// is taken only if it has a previous mark, and the following item only if it has a next mark.
    /// The result always has three slots, and slot 1 is null when no match exists.
    /// </summary>
    private IScheduleItem[] FoundPlaceHolders(IMediaScheduleInterval interval, int sub_type_id)
    {
      IScheduleItem main = null;
      IScheduleItem previous_place_holder = null;
      IScheduleItem next_place_holder = null;
      var list_schedule_item = interval.GetScheduleItems();
      var itemsCount = list_schedule_item.Count;
      var idxFirstElem = list_schedule_item.FindIndexFirstNotAirElem();
      for (int i = idxFirstElem; i < itemsCount; ++i)
      {
        var item = list_schedule_item[i];
        var air_time = item.GetAirTime();
        if (air_time != DateTime.MinValue || item.Skip || !item.CompareSubstitutionTypeId(sub_type_id) || item.EstimateStartTime < EarlierSubstTime
          || item.EstimateStartTime >= LaterSubstTime)
        {
          continue;
        }
        main = item;
        if (i != 0)
        {
          var prev_item = list_schedule_item[i - 1];
          if (!String.IsNullOrEmpty(prev_item.GetPrevSubstitution()))
          {
            previous_place_holder = prev_item;
          }
        }
        // The match is the last item in the list, so there is no next neighbour.
        if (i + 1 == itemsCount)
          break;
        var next_item = list_schedule_item[i + 1];
        if (String.IsNullOrEmpty(next_item.GetNextSubstitution()))
        {
          break;
        }
        next_place_holder = next_item;
        break;
      }
      var result = new[] { previous_place_holder, main, next_place_holder };
      return result;
    }

    /// <summary>
    /// Returns null and logs when the schedule name is unknown; otherwise opens the interval
    /// spanning the current search window.
    /// </summary>
    private IMediaScheduleInterval OpenInterval(string sch_name)
    {
      var schedule = _clientManager.FindScheduleById(sch_name);
      if (schedule == null)
      {
        _UserLogStream.Write(LogLevelEnum.Error, String.Format("Couldn't find schedule with name {0}", sch_name),
                             "OpenInterval");
        return null;
      }
      var interval = schedule.OpenScheduleInterval(EarlierSubstTime, LaterSubstTime);
      return interval;
    }

    private IDataBaseItem RotateElems(int cat_id)
    {
      _rotator.Load(cat_id);
      var db_item = _rotator.Schedule();
      return db_item;
    }

    /// <summary>
    /// Finds the latest StartField value among the given PH rows and returns it in millisecond
    /// format for use as an equality filter.
    /// </summary>
    private string FindMaxDateField(DBEntities db_context, Expression<Func<PH, bool>> contains_expr, string start_field)
    {
      Expression<Func<PH, DateTime>> field_expr = DBApi.QueryableExtensions.Field<PH, DateTime>(start_field);
      var max_dt = db_context.PH.Where(contains_expr).Max(field_expr);
      var dt_today = max_dt.ToString(DateTimeFmt);
      return dt_today;
    }

    /// <summary>
    /// Chooses among candidate ids the row whose StartField equals the latest value. If ActualTime
    /// is non-zero it must also be no older than ActualTime seconds before the planned air time:
    /// with ActualTime = 600 and a placeholder at 10:30, StartField must be at or after 10:20. Ties
    /// go to the newest TmStamp.
    /// </summary>
    private PH FindActualPh(DBEntities db_context, IEnumerable<int> ids, SUBSTITUTION_TYPES sub_type, DateTime plan_air_time)
    {
      Expression<Func<PH, bool>> contains_expr = ph => ids.Contains(ph.id);
      Expression<Func<PH, bool>> last_expr = contains_expr.FilterbyFieldExt(sub_type.StartField, FindMaxDateField(db_context, contains_expr, sub_type.StartField), "==");
      if (sub_type.ActualTime != 0)
      {
        var db_now = plan_air_time.AddSeconds(-sub_type.ActualTime);
        last_expr = last_expr.FilterbyFieldExt(sub_type.StartField, db_now.ToString(DateTimeFmt), ">=");
      }
      var dbph = db_context.PH.OrderByDescending(ph => ph.TmStamp).FirstOrDefault(last_expr);
      return dbph;
    }

    /// <summary>
    /// Two modes: with a type and planned time it searches the category for the latest matching
    /// row; otherwise it takes the next item from the rotator. Either mode returns null when
    /// nothing is found.
    /// </summary>
    private IScheduleItem CreateScheduleItem(DBEntities db_context, int cat_id, List<FieldOperation> fltrs, SUBSTITUTION_TYPES sub_type = null, DateTime? plan_air_time = null)
    {
      IDataBaseItem db_item;
      if (sub_type != null && plan_air_time != null)
      {
        var ids = _MyDbApi.GetItemsId(PartitionEnum.MT_UNDEFINED, cat_id, 0, fltrs, db_context);
        // An empty id list returns here before FindMaxDateField runs its Max query.
        if (!ids.Any())
          return null;
        var dbph = FindActualPh(db_context, ids, sub_type, plan_air_time.Value);
        if (dbph == null)
        {
          return null;
        }
        db_item = _converter.CreateDataBaseItem(dbph, db_context);
      }
      else
      {
        db_item = RotateElems(cat_id);
        if (db_item == null)
          return null;
      }
      var item = _scheduleTypesFactory.CreateScheduleItemFromDataBase(db_item);
      return item;
    }

    /// <summary>
    /// Decides one neighbour slot. If a neighbour placeholder already exists it is kept, or flagged
    /// for removal when its category is unset or surroundings are not wanted, and nothing new is
    /// created. Only an empty slot with a category and surroundings wanted gets a rotated item.
    /// </summary>
    private IScheduleItem CheckForSuroundings(int? cat_id, DBEntities db_context, List<FieldOperation> fltrs, string pattern, IScheduleItem inplace_item, bool is_need_to_surround, out bool remove_old)
    {
      remove_old = false;
      if (inplace_item != null)
      {
        if (cat_id == null || !is_need_to_surround)
        {
          remove_old = true;
          _DebugLogStream.Write(LogLevelEnum.Trace,
            String.Format("{1} substitution settings change. Item {0} must be removed from schedule",
            inplace_item.MediaItem, pattern), "CheckForSuroundings");
          return null;
        }
        _DebugLogStream.Write(LogLevelEnum.Debug,
            String.Format("{1} Item already exists {0}. Skip creating {1}",
            inplace_item.MediaItem, pattern), "CheckForSuroundings");
        return null;
      }
      if (!cat_id.HasValue)
        return null;
      if (!is_need_to_surround)
      {
        return null;
      }
      var new_item = CreateScheduleItem(db_context, cat_id.Value, fltrs);
      if (new_item == null)
      {
        // Looked up only to put the category name in the warning.
        var cat = _MyDbApi.FindById(cat_id.Value);
        _DebugLogStream.Write(LogLevelEnum.Warning,
    String.Format("{2} ScheduleItem is null after finding in {2}ID: {0} {1}", cat_id.Value, cat.Name, pattern), "CheckForSuroundings");
        return null;
      }
      new_item.Block = new_item.Block;
      _DebugLogStream.Write(LogLevelEnum.Trace,
              String.Format("{2} ScheduleItem in block {0} is {1}", new_item.Block, new_item.MediaItem, pattern), "CheckForSuroundings");
      return new_item;
    }

    /// <summary>
    /// Reports whether two items stand for the same live database content, used to skip needless
    /// edits. Both need non-deleted PH rows and, when a category is given, membership in it. They
    /// then match on a shared non-empty default, next or previous mark, or on equal identity and
    /// modification time.
    /// </summary>
    private bool Equal(DBEntities db_context, IScheduleItem schedule_item, IScheduleItem schedule_item_second, int? cat_id)
    { 
      if (schedule_item_second == null || schedule_item == null)
        return false;
      if (schedule_item.DataBaseItem == null || schedule_item_second.DataBaseItem == null)
        return false;
      if (schedule_item.DataBaseItem.Identity == 0 || schedule_item_second.DataBaseItem.Identity == 0)
        return false;
      var dbph = db_context.PH.Find(schedule_item.DataBaseItem.Identity);
      var dbph_second = db_context.PH.Find(schedule_item_second.DataBaseItem.Identity);
      if (dbph == null || dbph_second == null)
        return false;
      if (dbph.Deleted == 1 || dbph_second.Deleted == 1)
        return false;
      if (cat_id != null)
      {
        if (dbph.PH_TO_ATTRVALS.All(attrvals => attrvals.attrval_id != cat_id.Value)
      || dbph_second.PH_TO_ATTRVALS.All(attrvals => attrvals.attrval_id != cat_id.Value))
          return false;
      }
      var previousSubst = schedule_item.GetDefaultSubstitution();
      var previousSubst_second = schedule_item_second.GetDefaultSubstitution();
      if (previousSubst == previousSubst_second && !string.IsNullOrEmpty(previousSubst))
        return true;
      previousSubst = schedule_item.GetNextSubstitution();
      previousSubst_second = schedule_item_second.GetNextSubstitution();
      if (previousSubst == previousSubst_second && !string.IsNullOrEmpty(previousSubst))
        return true;
      previousSubst = schedule_item.GetPrevSubstitution();
      previousSubst_second = schedule_item_second.GetPrevSubstitution();
      if (previousSubst == previousSubst_second && !string.IsNullOrEmpty(previousSubst))
        return true;
      if (schedule_item.DataBaseItem.Identity == schedule_item_second.DataBaseItem.Identity && schedule_item.DataBaseItem.ModifycationTime == schedule_item_second.DataBaseItem.ModifycationTime)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Fills neighbour slot 0 from PrevCatID or slot 2 from NextCatID. A new item gets the type id
    /// as its previous or next mark, so later ticks recognise it, and is placed in the main
    /// placeholder block. A flagged removal adds the existing neighbour to remove_items.
    /// </summary>
    private IScheduleItem CreateSurround(DBEntities db_context, SUBSTITUTION_TYPES substitution_type, IMediaBlock block_pos, IScheduleItem placeholder, List<FieldOperation> fltrs, bool is_need_to_surround, List<IScheduleItem> remove_items, int index)
    {
      bool remove;
      int? cat_id = null;
      switch (index)
      {
        case 0:
          cat_id = substitution_type.PrevCatID;
          break;
        case 2:
          cat_id = substitution_type.NextCatID;
          break;
      }
      var item = CheckForSuroundings(cat_id, db_context, fltrs, SubstItemNames[index], placeholder, is_need_to_surround, out remove);
      if (item != null)
      {
        // Here placeholder is the existing neighbour, which is null whenever a new item was
        // created, so Equal returns false and the new item is kept.
        if (Equal(db_context, item, placeholder, cat_id))
        {
          item = null;
        }
        else
        {
          switch (index)
          {
            case 0:
              item.SetPrevSubstitution(substitution_type.id.ToString());
              break;
            case 2:
              item.SetNextSubstitution(substitution_type.id.ToString());
              break;
          }
          item.Block = block_pos;
          // Saves the rotator position after using it, so the next rotation moves on.
          if (!_rotator.Save())
          {
            _UserLogStream.CreateError("Can not save rotation information.", "CreateSurround");
          }
        }
      }
      if(remove)
        remove_items.Add(placeholder);
      return item;
    }

    /// <summary>
    /// Builds the three-slot replacement for a found placeholder and sets need_to_update to false
    /// when no edit should happen. The main item comes from SearchCatID using the
    /// newer-than-lifetime filter and the placeholder start time. Without a candidate it may fall
    /// back to DefaultCatID, and then the neighbour slots are filled.
    /// </summary>
    private IScheduleItem[] FindReplacement(DBEntities db_context, SUBSTITUTION_TYPES substitution_type, IScheduleItem[] placeholder, SUBSTITUTION_TYPES sub_type, List<IScheduleItem> remove_items, out bool need_to_update)
    {
      need_to_update = true;
      if (placeholder.Length != 3)
      {
        _UserLogStream.Write(LogLevelEnum.Error,
          "The structure of the placeholder elements is broken IScheduleItem[].Length == 3", "FindReplacement");
        return null;
      }
      if (placeholder[1] == null)
      {
        _UserLogStream.Write(LogLevelEnum.Error, "Main element of the placeholder is not found", "FindReplacement");
        return null;
      }
      var filter = CreateFilter(substitution_type, true);
      IScheduleItem new_item = CreateScheduleItem(db_context, substitution_type.SearchCatID, filter, sub_type, placeholder[1].EstimateStartTime);
      bool cat_id_is_default = true;
      string default_prefix = substitution_type.id.ToString();
      bool used_default = false;
      
      var cat_id = substitution_type.SearchCatID;
      // The fallback needs both DefaultCatID and SubTimeout.
      if (new_item == null && substitution_type.DefaultCatID != null && substitution_type.SubTimeout != null)
      {
        var total_seconds = (placeholder[1].EstimateStartTime - DateTime.Now).TotalSeconds;
        // With SubTimeout = 300 and the placeholder 600 s away, the fallback waits for a later
        // tick. At 120 s away, or once the start time has passed (negative), the default category
        // is used.
        if (total_seconds >= 0 && total_seconds > substitution_type.SubTimeout.Value)
        {
          need_to_update = false;
          return null;
        }
        cat_id = substitution_type.DefaultCatID.Value;
        new_item = CreateScheduleItem(db_context, cat_id, filter);
        used_default = true;
        // When the default is used, neighbours are created only if DefaultWithoutEnvironment is 1.
        cat_id_is_default = substitution_type.DefaultWithoutEnvironment == 1;
        if (new_item != null)
          new_item.SetDefaultSubstitution(default_prefix);
      }
      if (new_item == null)
        return null;
      // The replacement matches the current main placeholder, so no edit is sent.
      if (Equal(db_context, new_item, placeholder[1], cat_id))
      {
        need_to_update = false;
        return null;
      }
      if (used_default && !_rotator.Save())
      {
        _UserLogStream.CreateError("Can not save rotation information.", "FindReplacement");
      }
      var block_pos = placeholder[1].Block;
      // Copying block and in-block id makes the edit update the placeholder in place rather than
      // add a new item.
      new_item.Block = block_pos;
      new_item.InBlockId = placeholder[1].InBlockId;
      // Carries the type id onto the new item so FoundPlaceHolders still matches it on later
      // ticks.
      if (!new_item.SetSubstitutionTypeId(default_prefix))
      {
        _DebugLogStream.Write(LogLevelEnum.Warning, "After replcae substitute elem lose placeholder mark", "FindReplacement");
      }
      _DebugLogStream.Write(LogLevelEnum.Trace, String.Format("Place {2} schedule item {1} in block {0}", new_item.Block, new_item.MediaItem, !String.IsNullOrEmpty(new_item.GetDefaultSubstitution()) ? "default" : "main"), "FindReplacement");
      var index = 0;
      var previous_place_holder = CreateSurround(db_context, substitution_type, block_pos, placeholder[index], filter, cat_id_is_default, remove_items, index);
      index = 2;
      var next_place_holder = CreateSurround(db_context, substitution_type, block_pos, placeholder[index], filter, cat_id_is_default, remove_items, index);
      var result = new[] {previous_place_holder, new_item, next_place_holder};
      return result;
    }
    
    /// <summary>
    /// Sends one edit batch: update the main item, insert the neighbours around the main in-block
    /// id (the third argument is true only for the next item), and remove flagged items. It then
    /// waits up to 10 seconds for the state callback. The result is false on any non-success
    /// command, on timeout, or on bad input.
    /// </summary>
    private async Task<bool> ReplacePlaceHolder(IMediaScheduleInterval interval, IScheduleItem[] schedule_item, List<IScheduleItem> remove_list)
    {
      if (schedule_item == null)
        return false;
      if (schedule_item.Length != 3)
      {
        _UserLogStream.Write(LogLevelEnum.Error, "The structure of the substitution elements is broken IScheduleItem[].Length == 3", "ReplacePlaceHolder");
        return false;
      }
      if (schedule_item[1] == null)
      {
        _UserLogStream.Write(LogLevelEnum.Error, "Main element substitution is not found", "ReplacePlaceHolder");
        return false;
      }
      var reset_event = new ManualResetEventSlim(false);
      var result = true;
      var operation = new TORBEVIA.ScheduleManager.Editor.EditOperationInfo("Replace placeholder", "SubstitutionServiceTimer", "", "FentetorUserName");
      var interval_edit = interval as IMediaScheduleIntervalEditor;
      if (interval_edit == null)
      {
        _DebugLogStream.Write(LogLevelEnum.Error, "IMediaScheduleIntervalEditor not found and equals null", "ReplacePlaceHolder");
        return false;
      }
      var operation_queue = interval_edit.BeginEdit(operation);

      // Registered before EndEdit so the completion callback cannot be missed.
      operation_queue.OnCheckOperationState += (state) =>
      {
        foreach (var item in state.EditCommandStates)
        {
          if (item.CommandStateType != EditCommandStateType.Success)
          {
            result = false;
            _UserLogStream.Write(LogLevelEnum.Error,
              String.Format("Failed to update through IMediaScheduleIntervalEditor {0}", item.EditCmdId),
              "ReplacePlaceHolder");
          }
        }
        reset_event.Set();
      };
      for (int i = 0; i < 3; i++)
      {
        var item = schedule_item[i];
        if (item != null)
        {
          if (i == 1)
          {
            operation_queue.UpdateScheduleItem(schedule_item[1]);
            continue;
          }
          operation_queue.InsertScheduleItem(item, schedule_item[1].InBlockId, i == 2);
        }
      }
      foreach (var item in remove_list)
      {
        operation_queue.RemoveScheduleItem(item);
        _UserLogStream.Write(LogLevelEnum.Trace, String.Format("Remove item {0}", item.MediaItem), "ReplacePlaceHolder");
      }
      interval_edit.EndEdit(operation_queue);
      // The blocking wait runs on a worker task. Dispose cancels _source, which ends the wait with
      // an exception that reaches the caller's catch.
      await Task.Factory.StartNew(() =>
      {
        var received = reset_event.Wait(10000, _source.Token);
        reset_event.Dispose();
        if (!received)
        {
          _DebugLogStream.Write(LogLevelEnum.Error, String.Format("Have not received a signal from the scheduleservice by Edit"), "ReplacePlaceHolder");
          result = false;
        }
      }, _source.Token);
      return result;
    }

    #endregion

    #region Closing

    public void Dispose()
    {
      if (_isDisposed)
        return;
      // Set first so timer handlers that are running stop re-arming and skip state updates.
      _isDisposed = true;
      // Cancelling before the clients are disposed releases any edit wait still pending.
      if (_source != null)
        _source.Cancel();
      if (_clientManager != null)
      {
        _clientManager.OnInit -= _clientManager_OnInit;
        _clientManager.Dispose();
      }
      if (_scheduleClient != null)
      {
        _scheduleClient.Connected -= _scheduleClient_OnConnected;
        _scheduleClient.Disconnected-= _scheduleClient_OnDisconnected;
        _scheduleClient.Dispose();
      }
      if (_SubstitutionCleanerTimer != null)
      {
        _SubstitutionCleanerTimer.Stop();
        _SubstitutionCleanerTimer.Dispose();
      }
      if (_SubstitutionServiceTimer != null)
      {
        _SubstitutionServiceTimer.Stop();
        _SubstitutionServiceTimer.Dispose();
      }
      if (_source != null)
        _source.Dispose();
    }

    #endregion
  }
    #endregion
}
