/*
 * Models a broadcast grid block whose start is an hour plus a millisecond offset on a calendar
 * Date, holding a versioned set of phonogram references. Equality, hashing, CompareTo and the
 * comparison operators all rest on the computed DateTime (Date plus DayOffset), so changing Date,
 * Hour or Offset changes how a block sorts and hashes. AcceptChanges snapshots the phonogram
 * references and RejectChanges restores that snapshot. CanAddSpot runs a chain of checks before a
 * spot is placed, ending with CanChangeSpotAttributes for placement clashes, and both report their
 * reason through an out message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Блок. Представление sch_block в БД Solrovan
    /// </summary>
    public class GridBlock : IComparable<GridBlock>
    {
        /// <summary>
        /// Hour and offset are the only inputs to DayOffset and GetBeginTime; offset is counted in
        /// milliseconds.
        /// </summary>
        private int hour;
        private int offset;
        /// <summary>
        /// Время считается в зависимости от hour и offset
        /// </summary>
        private DateTime? beginTime;
        /// <summary>
        /// Set by the Hour and Offset setters so that GetBeginTime rebuilds its cached value on its
        /// next call.
        /// </summary>
        private bool beginTimeNeedUpdate;
        /// <summary>
        /// Snapshot taken by AcceptChanges; while it is still null, RejectChanges just empties the
        /// set.
        /// </summary>
        private List<ReferenceSet<Phonogram>.ReferenceItem> phonogramsCopy;
    
        /// <summary>
        /// Phonograms starts empty, and Id can be set only here.
        /// </summary>
        public GridBlock(int id)
        {
            Phonograms = new ReferenceSet<Phonogram>();
            Id = id;
        }

        /// <summary>
        /// Список фонограмм
        /// </summary>
        public ReferenceSet<Phonogram> Phonograms { get; private set; }

        public String Name { get; set; }

        public Clock Clock { get; set; }

        public int Id { get; private set; }
        /// <summary>
        /// Время: часы
        /// </summary>
        public int Hour
        {
            get
            {
                return hour;
            }
            set
            {
                hour = value;
                beginTimeNeedUpdate = true;
            }
        }
        /// <summary>
        /// Время: дата
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Время: дата и время
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                // Example: Date at midnight with Hour 14 and Offset 90,000 gives 14:01:30 on that
                // day; any time part already in Date is kept and added to.
                return Date.Add(DayOffset);
            }
        }

        /// <summary>
        /// Время: смещение
        /// </summary>
        public Int32 Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
                beginTimeNeedUpdate = true;
            }
        }
        /// <summary>
        /// Длительность блока
        /// </summary>
        public Int32 Duration { get; set; }
        /// <summary>
        /// Тип блока
        /// </summary>
        public GridBlockType Type { get; set; }
       
        /// <summary>
        /// Считает время от часов и смещения
        /// </summary>
        public DateTime GetBeginTime()
        {
            // Rebuilds only when nothing is cached yet or Hour or Offset changed since the last
            // build.
            if (!beginTime.HasValue || beginTimeNeedUpdate)
            {
                // Only the minutes and seconds of the offset reach the result, on day one of year
                // one: Offset 90,500 gives 01:30 past the hour with the 500 ms dropped, and an
                // offset of an hour or more loses its hour part, unlike DayOffset. new DateTime
                // throws ArgumentOutOfRangeException when hour is outside 0 to 23.
                TimeSpan timeSpan = TimeSpan.FromMilliseconds(offset);
                beginTime = new DateTime(1, 1, 1, hour, timeSpan.Minutes, timeSpan.Seconds);
                beginTimeNeedUpdate = false;
            }
            return beginTime.Value;
        }

        /// <summary>
        /// Считает время в качестве Timespan смещения от начала дня
        /// </summary>
        public TimeSpan DayOffset
        {
            get
            {
                // Keeps the whole offset, so Hour 23 with Offset 3,600,000 gives a span of one
                // full day and DateTime lands on the next day.
                return TimeSpan.FromHours(hour) + TimeSpan.FromMilliseconds(offset);
            }
        }
        
        /// <summary>
        /// Фактическая длительность блока
        /// </summary>
        public int RunTime { get; set; }
        /// <summary>
        /// Рекламный блок, в котором находится продажный блок (используется при размещении)
        /// </summary>
        public int? BroadcastId { get; set; }

        /// <summary>
        /// Two blocks are equal when both DateTime and Type match; Id, Name and phonograms are not
        /// compared, while the == operator compares DateTime alone.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (Object.ReferenceEquals(obj, null)) { return false; }
            if (obj is GridBlock)
            {
                GridBlock other = (GridBlock)obj;
                return this.DateTime == other.DateTime && this.Type == other.Type;
            }
            return false;

        }

        /// <summary>
        /// Hashes DateTime only, which stays consistent with Equals because equal blocks share a
        /// DateTime.
        /// </summary>
        public override int GetHashCode()
        {
            return this.DateTime.GetHashCode();
        }

        #region IComparable<GridBlock> Members

        /// <summary>
        /// Orders by DateTime; a null argument throws instead of sorting first.
        /// </summary>
        public int CompareTo(GridBlock other)
        {
            if (other == null) throw new ArgumentNullException();
            return this.DateTime.CompareTo(other.DateTime);
        }

        #endregion
       

        /// <summary>
        /// Drops the set's removed-item tracking, then copies the current references so
        /// RejectChanges can later restore exactly this list.
        /// </summary>
        public void AcceptChanges()
        {
            this.Phonograms.ClearRemovedItems();
            phonogramsCopy = new List<ReferenceSet<Phonogram>.ReferenceItem>(Phonograms);
        }
        public void RejectChanges()
        {
            // Current and removed items are cleared first; with no snapshot taken yet the block is
            // left empty.
            this.Phonograms.Clear();
            this.Phonograms.ClearRemovedItems();
            if (this.phonogramsCopy == null) return;
            foreach (ReferenceSet<Phonogram>.ReferenceItem item in this.phonogramsCopy)
            {
                this.Phonograms.Add(item);
            }
        }

        /// <summary>
        /// Количество фонограмм в блоке в указанной версии
        /// </summary>
        public int GetSpotsCount(int version)
        {
            // Counts references whose Version equals the argument: references at versions 0, 1 and
            // 1 with version 1 give 2.
            int c = 0;
            foreach (ReferenceSet<Phonogram>.ReferenceItem item in Phonograms)
                if (item.Version == version)
                    c++;
            return c;
        }

        #region Block Comparison

        /// <summary>
        /// Возвращает true если блок A раньше блока B по времени
        /// </summary>
        public static bool operator <(GridBlock a, GridBlock b)
        {
            // Both ordering operators throw ArgumentNullException when either side is null; >= and
            // > inherit this by negating them.
            if (Object.Equals(a, null) || Object.Equals(b, null))
            {
                throw new ArgumentNullException();
            }

            return a.DateTime < b.DateTime;
        }

        /// <summary>
        /// Возвращает true если блок A раньше или равен блоку B по времени
        /// </summary>
        public static bool operator <=(GridBlock a, GridBlock b)
        {
            if (Object.Equals(a, null) || Object.Equals(b, null))
            {
                throw new ArgumentNullException();
            }

            return a.DateTime <= b.DateTime;
        }

        /// <summary>
        /// Возвращает true если блоки равны
        /// Два null блока всегда равны
        /// </summary>
        public static bool operator ==(GridBlock a, GridBlock b)
        {
            // Handles two nulls and the same instance; a single null side gives false. Blocks with
            // equal DateTime but different Type are equal here although Equals says they differ.
            if (object.ReferenceEquals(a, b))
                return true;

            if (Object.Equals(a, null) || Object.Equals(b, null))
                return false;

            return a.DateTime == b.DateTime;
        }

        /// <summary>
        /// Возвращает true если блоки не равны
        /// </summary>
        public static bool operator !=(GridBlock a, GridBlock b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Возвращает true если блок A позже или равен блоку B по времени
        /// </summary>
        public static bool operator >=(GridBlock a, GridBlock b)
        {
            // Defined as the negation of <, so a null side throws here too.
            return !(a < b);
        }

        /// <summary>
        /// Возвращает true если блок A позже блока B по времени
        /// </summary>
        public static bool operator >(GridBlock a, GridBlock b)
        {
            return !(a <= b);
        }

        /// <summary>
        /// Возвращает блок произошедший позднее по времени
        /// </summary>
        public static GridBlock Max(GridBlock a, GridBlock b)
        {
            // On equal times a is returned.
            return a < b ? b : a;
        }

        /// <summary>
        /// Возвращает блок произошедший ранее по времени
        /// </summary>
        public static GridBlock Min(GridBlock a, GridBlock b)
        {
            // On equal times a is returned; a null side throws through >.
            return a > b ? b : a;
        }

        #endregion

        public List<Phonogram> GetPhonograms(MediaPlan mediaPlan, int version)
        {
            // Gathers the values of references that belong to the given plan and version; a null
            // reference or null value is logged as an error and skipped rather than ending the
            // read.
            List<Phonogram> list = new List<Phonogram>();
            foreach (ReferenceSet<Phonogram>.ReferenceItem spotRef in Phonograms)
            {
                if (spotRef == null)
                {
                    Solrovan.Sys.DebugLog.DoDbgLog("MEDIA_PLANNER", "MSG", "Error while spot reading (spotRef == null)", Solrovan.Sys.EVT_LOG_TYPE.DL_ERROR);
                    continue;
                }
                else if (spotRef.Value == null)
                {
                    Solrovan.Sys.DebugLog.DoDbgLog("MEDIA_PLANNER", "MSG", "Error while spot reading (spotRef.Value == null)", Solrovan.Sys.EVT_LOG_TYPE.DL_ERROR);
                    continue;
                }
                else if (spotRef.Value.MediaPlan != mediaPlan || spotRef.Version != version)
                {
                    continue;
                }
                list.Add(spotRef.Value);
            }
            return list;
        }
       
        public Boolean CanAddSpot(ReferenceSet<Phonogram>.ReferenceItem newPhonogram, MediaPlannerComponentSettings settings, Func<GridBlock, Phonogram, Int32, Boolean> allowAddToOverflowBlock, ICollection<Int32> checkedDisallowDuplicateAttributesIds, int schedule_id, out String msg)
        {
            // Checks run in a fixed order and the first failing one sets msg and returns false:
            // null checks, the overflow callback, attribute conflicts, three broadcast rules,
            // placement clashes, then duplicates.
            msg = String.Empty;
            if (newPhonogram == null)
            {
                msg = "spotRef is null";
                return false;
            }
            if (newPhonogram.Value == null)
            {
                msg = "spotRef.Value is null";
                return false;
            }
            // The callback decides whether this block can still take the phonogram; 0 is passed as
            // its third argument.
            if (!allowAddToOverflowBlock(this, newPhonogram.Value, 0))
            {
                msg = String.Format(Properties.Resources.AlertBlockOverflow, DateTime.ToString());
                return false;
            }
            // Only references that carry this schedule and share the new spot's version take part
            // in the checks below, including the duplicate search.
            var blockPhnsRI = this.Phonograms.Where(x => x.ContainsParam(schedule_id)).Where(x => x.Version == newPhonogram.Version).ToList();
            // Each attribute conflict is appended on its own line, so msg lists all of them before
            // the method fails.
            foreach (var conflict in SpotConflicts.GetAttributeConflicts(blockPhnsRI.Select(x => x.Value).ToList(), checkedDisallowDuplicateAttributesIds, newPhonogram.Value))
            {
                msg = msg + conflict.FullDescription + "\n";
            }
            if (!String.IsNullOrEmpty(msg))
            {
                return false;
            }
            // Each broadcast check only blocks the spot when its setting is Disallow; other
            // setting values let the spot through here.
            if (settings.PhonogramBroadcastNotEqualsToBlockBroadcast == ConflictWorkType.Disallow)
            {
                if (SpotConflicts.GetBroadcastEqualsConflict(this, settings, new List<Phonogram> { newPhonogram.Value }).Any())
                {
                    msg = MediaPlanner.Properties.Resources.AlertBroadcastNotEqualError;
                    return false;
                }
            }
            if (settings.PhWithBroadcastInBlockWithoutBroadcast == ConflictWorkType.Disallow)
            {
                if (SpotConflicts.GetPhWithBroadcastInBlockWithoutBroadcastConflict(this, settings, new List<Phonogram> { newPhonogram.Value }).Any())
                {
                    msg = MediaPlanner.Properties.Resources.AlertBlocWithoutBroadcastError;
                    return false;
                }
            }
            if (settings.PhWithoutBroadcastInBlockWithBroadcast == ConflictWorkType.Disallow)
            {
                if (SpotConflicts.GetPhWithoutBroadcastInBlockWithBroadcastConflict(this, settings, new List<Phonogram> { newPhonogram.Value }).Any())
                {
                    msg = MediaPlanner.Properties.Resources.AlertPhWithoutBroadcastError;
                    return false;
                }
            }
            // CanChangeSpotAttributes overwrites msg; when it returns true msg may still hold a
            // same-position warning.
            if(!CanChangeSpotAttributes(newPhonogram, settings, schedule_id, out msg))
            {
                return false;
            }
            if (settings.SeveralSpotsInBlock == ConflictWorkType.Disallow)
            {
                // Finds the first reference that counts as a duplicate, skipping the new reference
                // itself. Show spots match by DDB_ID, other spots by their value's GetHashCode, in
                // both cases only within the same version.
                var clash = blockPhnsRI.Find(ph =>
                    {
                        if (Object.Equals(newPhonogram, ph))
                            return false;
                        if (newPhonogram.Value.Type.IsShowSpot())
                        {
                            if (ph.Value.DDB_ID == newPhonogram.Value.DDB_ID && ph.Version == newPhonogram.Version)
                                return true;
                        }
                        else
                        {
                            if (ph.Value.GetHashCode() == newPhonogram.Value.GetHashCode() &&
                                ph.Version == newPhonogram.Version)
                                return true;
                        }
                        return false;
                    });
                // No duplicate found means the spot can be added.
                if (clash == null)
                    return true;
                msg = String.Format(MediaPlanner.Properties.Resources.AlertSpotDuplicateError, 
                        newPhonogram.Value.DDB_ID, 
                        newPhonogram.Value.Text);
                return false;
            }
            return true;
        }

        public Boolean CanChangeSpotAttributes(ReferenceSet<Phonogram>.ReferenceItem spot, MediaPlannerComponentSettings settings, int schedule_id, out String msg)
        {
            msg = String.Empty;
            // Others are the references for this schedule and version whose Id differs from the
            // spot's, so a spot never clashes with itself.
            var otherBPhs = Phonograms.Where(x => x.ContainsParam(schedule_id))
                .Where(x => x.Version == spot.Version)
                .Where(x => x.Id != spot.Id)
                .ToList();
            try
            {
                // Maps each placement to how many other spots use it under this schedule.
                var positionCounts = otherBPhs.Select(x => x[schedule_id].Placement)
                                              .GroupBy(x => x).ToDictionary(x => x.Key, y => y.Count());
                var position = spot[schedule_id].Placement;
                var count = 1;
                // Only placements at or above FirstInBlock are exclusive; a position already
                // held by another spot makes count 2.
                if (position >= TrailerPlacementMethod.FirstInBlock && positionCounts.ContainsKey(position))
                {
                    count++;
                }
                if (count > 1)
                {
                    // The schedule name for the message comes from the plan's ScheduleItems when
                    // it has any, otherwise from its single Schedule; with no match the raw id is
                    // printed.
                    var sched = spot.Value.MediaPlan.ScheduleItems.Count > 0 ? spot.Value.MediaPlan.ScheduleItems.FirstOrDefault(x => x.Id == schedule_id) : spot.Value.MediaPlan.Schedule;
                    msg = String.Format(MediaPlanner.Properties.Resources.Str_SpotsWithSamePositions2, DayOffset.ToString(), sched != null ? sched.Name : schedule_id.ToString());
                    // With any setting other than Disallow the clash message is kept but the
                    // method returns true.
                    if (settings.SpotsWithSamePositions == ConflictWorkType.Disallow)
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception while reading placements or the schedule becomes a refusal
                // carrying the exception text.
                msg = e.Message;
                return false;
            }
            return true;
        }
    }
}
