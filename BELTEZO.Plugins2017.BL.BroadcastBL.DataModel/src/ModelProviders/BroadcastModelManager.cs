/*
 * Reads and saves broadcast data through a database context built for each call by the injected
 * factory. Entity rows become models through ToModel with the shared cache. Most public methods
 * catch every exception, log it, and return null or false, so callers see failure only as that
 * value. Broadcast days are built by bulk-loading networks, broadcasts, releases and signed days
 * into the context, then assembling each day from those Local collections. Updates set an entity
 * state for each model, save once, then copy database ids back into the models and mark them
 * Actual.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using CommonUtils.Log;
using CommonUtils.Log.Helpers;
using CommonUtils.ModelProviders;
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Caches;
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Contexts;
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Converters;
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.ModelExtensions;
using BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.Support;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Managers;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models.Days;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models.D2;
using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models.Positions;
using D23API.Base;
using D23API.Broadcasts.Helpers;
using D23API.Broadcasts.Models;

namespace BELTEZO.Plugins2017.BL.BroadcastBL.DataModel.ModelProviders
{
    /// <summary>
    /// Every entity-to-model conversion here goes through the same cache instance, so models
    /// returned by different methods can share cached data.
    /// </summary>
    public class BroadcastModelManager : IBroadcastModelManager
    {
        /// <summary>
        /// Invoked once per operation, and the context is disposed when its using block ends.
        /// Queries are therefore materialized with ToList before conversion, while the context is
        /// still open.
        /// </summary>
        private readonly Func<BroadcastDbEntities> _contextFactory;
        /// <summary>
        /// Passed to every ToModel call. ClearCache empties it.
        /// </summary>
        private readonly IGenericModelCache _cache;

        /// <summary>
        /// Both dependencies are required, and a null argument throws at once. The factory is not
        /// called here.
        /// </summary>
        public BroadcastModelManager(Func<BroadcastDbEntities> context_factory, IGenericModelCache cache)
        {
            if (context_factory == null) throw new ArgumentNullException(nameof(context_factory));
            if (cache == null) throw new ArgumentNullException(nameof(cache));

            _contextFactory = context_factory;
            _cache = cache;
        }

        public Dictionary<int,string> GetNetworks()
        {
            try
            {
                using (BroadcastDbEntities context = _contextFactory())
                {
                    // If the factory returns null, this throw is caught below, so the caller gets
                    // a logged null rather than an exception.
                    if (context == null) throw new NullReferenceException(nameof(context));

                    // All network rows are read into memory and keyed by id. A duplicate id would
                    // make ToDictionary throw, which also ends in a null result.
                    return context.NETWORKS.ToList().ToDictionary(x => x.id, y => y.name);
                }
            }
            catch (Exception exc)
            {
                AppModel.DebugLog?.Error("GetNetworks failed", exc.Expand());
                return null;
            }
        }

        public IBroadcast GetBroadcast(int broadcast_id)
        {
            try
            {
                using (BroadcastDbEntities context = _contextFactory())
                {
                    if (context == null) throw new NullReferenceException(nameof(context));
                    BROADCASTS broadcast_db = context.BROADCASTS.FirstOrDefault(x => x.id == broadcast_id);
                    // An unknown id returns null, the same value an error returns.
                    return broadcast_db?.ToModel(_cache);
                }
            }
            catch (Exception exc)
            {
                AppModel.DebugLog?.Error("GetBroadcast failed", exc.Expand());
                return null;
            }
        }

        public IEnumerable<IBroadcast> GetBroadcasts(int? network_id, bool include_deleted)
        {
            try
            {
                using (BroadcastDbEntities context = _contextFactory())
                {
                    if (context == null) throw new NullReferenceException(nameof(context));

                    // With a network id, broadcasts of that network plus shared ones (null
                    // network) are returned; for id 5, rows with network_id 5 or null match.
                    // Without an id, only shared broadcasts match. Rows with deleted other than 0
                    // are skipped unless include_deleted is set.
                    if (network_id != null)
                    {
                        return context.BROADCASTS
                            .Where(x => (include_deleted || x.deleted == 0) && (x.network_id == null || x.network_id == network_id))
                            .ToList()
                            .ToModel(_cache);
                    }
                    return context.BROADCASTS
                        .Where(x => (include_deleted || x.deleted == 0) && (x.network_id == null))
                        .ToList()
                        .ToModel(_cache);
                }
            }
            catch (Exception exc)
            {
                AppModel.DebugLog?.Error("GetBroadcasts failed", exc.Expand());
                return null;
            }
        }

        public bool UpdateBroadcasts(ICollection<IBroadcast> broadcasts)
        {
            try
            {
                // Duplicates are removed by default equality. Items that are not Broadcast are
                // left out and not saved, yet true can still be returned. UpdateSoftDeleted runs
                // before GetDataModel, so the entity is built from the updated model. ToList fixes
                // the pairs so both loops below use the same entity objects.
                var broadcast_models = broadcasts
                    .Distinct()
                    .OfType<Broadcast>()
                    .Select(x => x.UpdateSoftDeleted())
                    .Select(x => new KeyValuePair<Broadcast, BROADCASTS>(x, x.GetDataModel()))
                    .ToList();

                using (BroadcastDbEntities context = _contextFactory())
                {
                    if (context == null) throw new NullReferenceException(nameof(context));

                    foreach (KeyValuePair<Broadcast,BROADCASTS> kvp in broadcast_models)
                    {
                        // Attaching through Entry and setting the state tells the context what to
                        // write for each row; the state comes from the model's own GetEntityState.
                        context.Entry(kvp.Value).State = kvp.Key.GetEntityState();
                    }

                    // All rows are written in one SaveChanges call. If it throws, the method
                    // returns false and the models keep their old ids and states.
                    context.SaveChanges();
                }

                // After saving, Entity Framework fills store-generated keys into the entities, so
                // newly inserted models receive their database id here.
                foreach (KeyValuePair<Broadcast, BROADCASTS> kvp in broadcast_models)
                {
                    kvp.Key.Id = kvp.Value.id;
                    kvp.Key.SetModelState(ModelStateEnum.Actual);
                }

                return true;
            }
            catch (Exception exc)
            {
                AppModel.DebugLog?.Error("UpdateBroadcasts failed", exc.Expand());
                return false;
            }
        }

        /// <summary>
        /// Returns true at the first table that references the broadcast: play blocks first, then
        /// templates, then releases. A failure also returns false, the same as an unused broadcast.
        /// </summary>
        public bool CheckBroadcastIsUsing(int broadcast_id)
        {
            try
            {
                using (BroadcastDbEntities context = _contextFactory())
                {
                    if (context.PLAY_BLOCKS.Any(x => x.broadcast_id == broadcast_id))
                    {
                        return true;
                    }
                    if (context.BROADCAST_TEMPLATES.Any(x => x.broadcasts_id == broadcast_id))
                    {
                        return true;
                    }
                    if (context.BROADCAST_RELEASES.Any(x => x.broadcasts_id == broadcast_id))
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception exc)
            {
                AppModel.DebugLog?.Error("CheckBroadcastIsUsing failed", exc.Expand());
                return false;
            }
        }

        #region Broadcast Day
        /// <summary>
        /// Covers day_count days from start_date, with an exclusive end; start 1 March with
        /// day_count 3 gives end 4 March and days 1, 2 and 3. A count of 0 or less yields an empty
        /// list.
        /// </summary>
        public IEnumerable<IBroadcastDay> GetBroadcastDays(int network_id, DateTime start_date, int day_count)
        {
            try
            {
                using (BroadcastDbEntities context = _contextFactory())
                {
                    if (context == null) throw new NullReferenceException(nameof(context));

                    DateTime end_date = start_date + TimeSpan.FromDays(day_count);

                    // These Load calls fill the context's Local collections that the helper
                    // methods read, so each day is built without querying these tables again. All
                    // networks are loaded, not only the requested one.
                    context.NETWORKS
                        .Include(x => x.GRIDS
                          .Select(y => y.GRID_DAYS))
                        .Load();

                    // Loads non-deleted broadcasts of this network or shared ones, together with
                    // their templates. That Include is what places templates into
                    // BROADCAST_TEMPLATES.Local for GetUnsignedDay.
                    context.BROADCASTS
                        .Include(x => x.BROADCAST_TEMPLATES)
                        .Where(x => x.deleted == 0 && (x.network_id == null || x.network_id == network_id))
                        .Load();

                    // Releases are limited by date only and are not filtered by network.
                    context.BROADCAST_RELEASES
                        .Include(x => x.BROADCASTS)
                        .Where(x => x.start_datetime >= start_date && x.start_datetime < end_date)
                        .Load();

                    // Signed days are loaded by date only. No network filter is applied.
                    context.BROADCAST_SIGNED_DAYS
                        .Where(x => x.date >= start_date && x.date < end_date)
                        .Load();

                    List<IBroadcastDay> ret = new List<IBroadcastDay>();
                    for (int day_number = 0; day_number < day_count; day_number++)
                    {
                        DateTime date = start_date + TimeSpan.FromDays(day_number);

                        // A signed day takes precedence. The unsigned day is built only when no
                        // signed row matches the date.
                        IBroadcastDay day = GetSignedDay(context, date, network_id)
                                            ?? GetUnsignedDay(context, date, network_id);

                        ret.Add(day);
                    }

                    return ret;
                }

               
            }
            catch (Exception exc)
            {
                AppModel.DebugLog?.Error("GetBroadcastDays failed", exc.Expand());
                return null;
            }
        }

        /// <summary>
        /// Matches a signed row by calendar date alone, ignoring the network. A signed day gets
        /// grid blocks and releases, but no template or block-broadcast positions.
        /// </summary>
        private IBroadcastDay GetSignedDay(BroadcastDbEntities context, DateTime date, int network_id)
        {
            var signed = context.BROADCAST_SIGNED_DAYS.Local.FirstOrDefault(x => x.date.Date == date.Date);
            if (signed == null) return null;

            var ret = new BroadcastSignedDay { Date = date };

            var grid_day = GetGridDay(context, date, network_id);
            if (grid_day != null)
            {
                GetBlocks(grid_day).ToList().ForEach(ret.Blocks.Add);
            }

            GetReleasessOnDate(date, context.BROADCAST_RELEASES.Local).ToList().ForEach(ret.Positions.Add);

            return ret;
        }

        /// <summary>
        /// Blocks and block broadcasts are added only when a grid day applies. Templates and then
        /// releases are added in any case, so positions come in that order.
        /// </summary>
        private IBroadcastDay GetUnsignedDay(BroadcastDbEntities context, DateTime date, int network_id)
        {
            var ret = new BroadcastUnsignedDay() {Date = date};
            var grid_day = GetGridDay(context, date, network_id);
            if (grid_day != null)
            {
                GetBlocks(grid_day).ToList().ForEach(ret.Blocks.Add);
                GetBlockBroadcasts(grid_day, context.BROADCASTS.Local).ToList().ForEach(ret.Positions.Add);
            }

            GetTemplatesForDate(date, context.BROADCAST_TEMPLATES.Local).ToList().ForEach(ret.Positions.Add);
            GetReleasessOnDate(date, context.BROADCAST_RELEASES.Local).ToList().ForEach(ret.Positions.Add);
            return ret;
        }

        private GRID_DAYS GetGridDay(BroadcastDbEntities context, DateTime date, int network_id)
        {
            // The grid is picked by the requested date: the last grid whose bdate falls on or
            // before that date is used for the day.
            // Grids without a bdate are never chosen.
            GRIDS grid = context.GRIDS.Local
                .Where(x => x.NETWORKS.id == network_id)
                .OrderBy(x => x.bdate)
                .ToList()
                .FindLast(x => x.bdate.HasValue && x.bdate.Value.Date <= date.Date);
            if (grid == null)
            {
                return null;
            }

            // Each grid day's rules are wrapped as IDay, so DayHelpers can choose the one with
            // priority for the date. The chosen model's Id maps back to the row.
            var day_models = grid.GRID_DAYS.Select(x => new TemplateDayModel(x)).ToList();
            
            TemplateDayModel day_model = DayHelpers.GetPriorityDay(day_models, date) as TemplateDayModel;
            if (day_model == null) return null;

            // The chosen day is queried again with its clock positions, clocks, blocks and play
            // blocks, because the earlier bulk Load brought only GRID_DAYS. This query runs once
            // per built day.
            return context.GRID_DAYS
                .Include(x => x.GRID_CLOCK_POS.Select(y => y.GRID_CLOCKS.GRID_BLOCKS.Select(z => z.PLAY_BLOCKS)))
                .FirstOrDefault(x => x.id == day_model.Id);
        }

        #endregion
        #region Templates Position
        /// <summary>
        /// Returns templates whose broadcast belongs to the network or is shared. The broadcast's
        /// deleted flag is not checked here.
        /// </summary>
        public IEnumerable<BroadcastTemplatePosition> GetTemplatePositions(int network_id)
        {
            try
            {
                using (BroadcastDbEntities context = _contextFactory())
                {
                    if (context == null) throw new NullReferenceException(nameof(context));

                    return context.BROADCAST_TEMPLATES
                        .Where(x => x.BROADCASTS.network_id == network_id || x.BROADCASTS.network_id == null)
                        .Include(x => x.BROADCASTS)
                        .ToList()
                        .ToModel(_cache);
                }
            }
            catch (Exception exc)
            {
                AppModel.DebugLog?.Error("GetTemplatePositions failed", exc.Expand());
                return null;
            }
            
        }

        public bool UpdateTemplatePositions(ICollection<BroadcastTemplatePosition> templates)
        {
            try
            {
                // Unlike UpdateBroadcasts, there is no type filter and no soft-delete step. Only
                // duplicates are removed before the entities are built.
                var template_models = templates
                    .Distinct()
                    .Select(x => new KeyValuePair<BroadcastTemplatePosition, BROADCAST_TEMPLATES>(x, x.GetDataModel()))
                    .ToList();

                using (BroadcastDbEntities context = _contextFactory())
                {
                    if (context == null) throw new NullReferenceException(nameof(context));

                    foreach (KeyValuePair<BroadcastTemplatePosition, BROADCAST_TEMPLATES> kvp in template_models)
                    {
                        context.Entry(kvp.Value).State = kvp.Key.GetEntityState();
                    }

                    context.SaveChanges();
                }

                foreach (KeyValuePair<BroadcastTemplatePosition, BROADCAST_TEMPLATES> kvp in template_models)
                {
                    kvp.Key.Id = kvp.Value.id;
                    kvp.Key.SetModelState(ModelStateEnum.Actual);
                }

                return true;
            }
            catch (Exception exc)
            {
                AppModel.DebugLog?.Error("UpdateTemplatePositions failed", exc.Expand());
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Adapts a grid day or a template row to IDay, keeping its Id so a match from DayHelpers
        /// can be traced back to its row. Id holds the grid day id or the template id, depending on
        /// the constructor used.
        /// </summary>
        private class TemplateDayModel : IDay
        {
            public int Id { get; set; }
            public int? WeekDay { get; set; }
            public int? MonthNum { get; set; }
            public int? MonthDay { get; set; }
            public int? Week { get; set; }

            public TemplateDayModel(GRID_DAYS day)
            {
                Id = day.id;
                WeekDay = day.week_day;
                MonthNum = day.month_num;
                MonthDay = day.month_day;
                Week = day.week;
            }

            public TemplateDayModel(BROADCAST_TEMPLATES template)
            {
                Id = template.id;
                WeekDay = template.week_day;
                MonthNum = template.month_num;
                MonthDay = template.month_day;
                Week = template.week;
            }
        }

        #region Internal methods

        /// <summary>
        /// Lazy iterator that runs when the caller enumerates it, which here happens inside
        /// GetBroadcastDays while the context is open. A block starts at hour_num hours plus b_time
        /// milliseconds; for example, hour_num 14 and b_time 900000 give 14:15:00. Entries with
        /// missing links are skipped.
        /// </summary>
        private IEnumerable<IBlock> GetBlocks(GRID_DAYS grid_day)
        {
            if (grid_day.GRID_CLOCK_POS == null)
            {
                AppModel.DebugLog?.Log("GetBlocks() - grid_day.GRID_CLOCK_POS is equal null");
                yield break;
            }

            foreach (GRID_CLOCK_POS clock_pos in grid_day.GRID_CLOCK_POS)
            {
                if (clock_pos?.GRID_CLOCKS?.GRID_BLOCKS == null) continue;
                foreach (GRID_BLOCKS grid_block in clock_pos.GRID_CLOCKS.GRID_BLOCKS)
                {
                    if (grid_block?.PLAY_BLOCKS == null) continue;

                    TimeSpan hour_time = TimeSpan.FromHours(clock_pos.hour_num) //Hour
                                       + TimeSpan.FromMilliseconds(grid_block.PLAY_BLOCKS.b_time); //Offset in hour

                    TimeSpan block_duration = TimeSpan.FromMilliseconds(grid_block.PLAY_BLOCKS.dur);

                    var block = new Block()
                    {
                        Name = grid_block.PLAY_BLOCKS.name,
                        Type = grid_block.PLAY_BLOCKS.type,
                        TimeStart = hour_time,
                        Duration = block_duration
                    };

                    yield return block;

                }

            }
        }

        
        /// <summary>
        /// Yields only play blocks that carry a broadcast_id whose broadcast is among the preloaded
        /// ones, meaning non-deleted and of this network or shared. Others are skipped. Timing is
        /// computed as in GetBlocks.
        /// </summary>
        private IEnumerable<IBroadcastPosition> GetBlockBroadcasts(GRID_DAYS grid_day, ICollection<BROADCASTS> broadcasts)
        {
            if (grid_day.GRID_CLOCK_POS == null)
            {
                AppModel.DebugLog?.Log("GetBlockBroadcasts() - grid_day.GRID_CLOCK_POS is equal null");
                yield break;
            }

            foreach (GRID_CLOCK_POS clock_pos in grid_day.GRID_CLOCK_POS)
            {
                if (clock_pos?.GRID_CLOCKS?.GRID_BLOCKS == null) continue;
                foreach (GRID_BLOCKS block in clock_pos.GRID_CLOCKS.GRID_BLOCKS)
                {
                    //Not broascast
                    if (block?.PLAY_BLOCKS?.broadcast_id == null) continue;

                    TimeSpan hour_time = TimeSpan.FromHours(clock_pos.hour_num) //Hour
                                       + TimeSpan.FromMilliseconds(block.PLAY_BLOCKS.b_time);
                    TimeSpan block_duration = TimeSpan.FromMilliseconds(block.PLAY_BLOCKS.dur);

                    var broad = broadcasts.FirstOrDefault(x => x.id == block.PLAY_BLOCKS.broadcast_id.Value);
                    if (broad == null) continue;

                    yield return new BroadcastBlockPosition()
                    {
                        Broadcast = broad.ToModel(_cache),
                        TimeStart = hour_time,
                        Duration = block_duration,
                        ModelState = ModelStateEnum.Actual
                    };

                }

            }
        }

        private IEnumerable<IBroadcastPosition> GetTemplatesForDate(DateTime date, ICollection<BROADCAST_TEMPLATES> templates)
        {
            // Keeps templates whose day rules match the date, then maps each match back to its row
            // by id. The list is complete before the first position is yielded.
            List<BROADCAST_TEMPLATES> day_templates = templates
                .Select(x => new TemplateDayModel(x))
                .Where(x => DayHelpers.CheckDayForDate(x, date.Date))
                .Select(x => templates.FirstOrDefault(y => y.id == x.Id))
                .ToList();

            foreach (BROADCAST_TEMPLATES template in day_templates)
            {
                yield return template.ToModel(_cache);
            }
        }

        /// <summary>
        /// Matches on the calendar date of start_datetime. Only releases preloaded for the
        /// requested range are ever present.
        /// </summary>
        private IEnumerable<IBroadcastPosition> GetReleasessOnDate(DateTime date, IEnumerable<BROADCAST_RELEASES> releases)
        {
            foreach (BROADCAST_RELEASES release in releases.Where(x => x.start_datetime.Date == date.Date))
            {
                yield return release.ToModel(_cache);
            }
        }
        #endregion

        public IEnumerable<BroadcastIntervalItem> GetBroadcastIntervalItems(int network_id, IBroadcast broadcast,DateTime begin, DateTime end)
        {
            try
            {

                List<BroadcastIntervalItem> ret = new List<BroadcastIntervalItem>();

                
                // Fractional days are truncated: begin at 1 March 00:00 and end at 3 March 12:00
                // give 2.5, so 2 days are covered and the partial last day is left out.
                int days_count = (int)(end - begin).TotalDays;

                // If this returns null, the foreach below throws, and that exception is caught to
                // give null. A null broadcast argument ends the same way.
                var days = GetBroadcastDays(network_id,begin, days_count);
                foreach (IBroadcastDay day in days)
                {
                    foreach (IBroadcastPosition position in day.Positions.Where(x => x.Broadcast.Id == broadcast.Id))
                    {
                        ret.Add(new BroadcastIntervalItem()
                        {
                            Date = day.Date,
                            StartTime = position.TimeStart,
                            Duration = position.Duration
                        });
                    }
                }

                return ret;
            }
            catch (Exception exc)
            {
                AppModel.DebugLog?.Error("BroadcastLayer.GetBroadcastItems() failed", exc.Expand());
                return null;
            }
        }

        /// <summary>
        /// Empties the cache shared by all ToModel conversions in this class.
        /// </summary>
        public void ClearCache()
        {
            _cache.Clear();
        }


        /// <summary>
        /// Raised only through FireDataChanged. Handlers receive this manager as sender and
        /// EventArgs.Empty.
        /// </summary>
        public event EventHandler DataChanged;

        /// <summary>
        /// The completion callback does nothing and EndInvoke is never called, so exceptions thrown
        /// by handlers do not reach the caller.
        /// </summary>
        public void FireDataChanged()
        {
            // Handlers run asynchronously on the thread pool and the caller does not wait.
            // Each attached handler is started separately.
            DataChanged?.GetInvocationList().Cast<EventHandler>().ToList().ForEach(h => h.BeginInvoke(this, EventArgs.Empty, ar => { }, null));
        }
    }
}
