/*
 * Imports one day of commercial spots from a TSR SQL database into a Solrovan schedule.
 * DoScheuleImport drives the whole run: it checks the state of the target schedule, reads spots
 * into Spots, looks up matching media items into MdbItems, then inserts the spots break by break
 * on the main thread. These shared fields are filled in that order, so each step depends on the
 * one before it. Recoverable problems are collected in Errors, and after the rest of the spots
 * have been processed they are reported together as one error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan.AirSchedule;
using Solrovan;
using Solrovan.Sys;
using System.Data.SqlClient;
using Solrovan.ExtProperty;
using TSRScheduleImportPlugin.Properties;

namespace TSRScheduleImportPlugin
{
    /// <summary>
    /// Класс отвечает за загрузку расписания на основе параметров. 
    /// Создавать отдельный экземпляр для каждого использования.
    /// Не потокобезопасен.
    /// </summary>
    internal class ScheduleImporter : IDisposable
    {
		// Параметры загрузки 
        internal ImportTsrSchSettings Parameters;
        /// <summary>
        /// Set only while InsertSpotsInD2ScheduleMainThread runs. CreateBlk and SplitBlock read it,
        /// so they work only inside that window.
        /// </summary>
        ISchedule Schedule;
        /// <summary>
        /// Created once per insertion pass and passed to every edit session, block creation and
        /// split in that pass.
        /// </summary>
        FileEditInfo EditInfo;
        /// <summary>
        /// Holds messages about missing media items, unusable blocks and failed inserts. Any entry
        /// makes DoScheuleImport throw an Error after the import has finished.
        /// </summary>
        List<string> Errors = new List<string>();
        /// <summary>
        /// Filled in query order (time, then Pos). Each spot gets its MdbItem set during insertion.
        /// </summary>
        List<OneSpot> Spots = new List<OneSpot>();
        /// <summary>
        /// Keyed by IdNumber. Placeholder items for ids missing in MDB are added here during
        /// insertion.
        /// </summary>
        public Dictionary<string, IMediaElem> MdbItems = new Dictionary<string, IMediaElem>();
        D2LogStream Log = new D2LogStream(D23Environment.DebugLogImpl, "TSR");

        // Date
        DateTime _date;
        public DateTime Date 
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
            }
        }
       
        public ScheduleImporter(ImportTsrSchSettings parameters)
		{
			Parameters = parameters;
		}
		
		/// <summary>
		/// Метод выполняет импорт расписание выбрасывает исключение {DigiassException} в случае невозможного выполнения
		/// </summary>
        public void DoScheuleImport()
        {
            // The time of day is dropped before the offset is added. For example, a DayOffset of 1
            // run at any hour gives midnight of the next day.
            Date = DateTime.Now.Date + TimeSpan.FromDays(Parameters.DayOffset);
			
			Log.Log("Begin import schedule", "Date: {0}, Solrovan sch: {1}, TSR sch: {2}", Date, Parameters.D2ScheduleId, Parameters.TsrScheduleId);
			
			// Определить статус расписания 
			var state = GetD2ScheduleState();
            // Only Absent and Already stop the run, both as warnings and before TSR is queried.
            // D2_Ready falls through.
            switch (state)
            {
                case ScheduleStates.D2_Absent:
                    throw new ActionResultException(ActionResult.Warning, string.Format(Resources.txt_D2_Schedule_absent, Parameters.D2ScheduleId, Date.ToLongDateString()), null);
                case ScheduleStates.D2_Already:
                    throw new ActionResultException(ActionResult.Warning, string.Format(Resources.txt_D2_Schedule_already, Parameters.D2ScheduleId, Date.ToLongDateString()), null);
            }
			
			try
			{
				// Считать из БД трешки
				LoadSpotsFromTSR();
				// An empty TSR result is reported as a warning, not as an error.
				if (!Spots.Any())
					throw new ActionResultException(ActionResult.Warning, string.Format(Resources.txt_No_TSR_schedule_found, Parameters.TsrScheduleId, Date.ToLongDateString()), null);

				// Загрузить соотвествующих записей в MDB
				LoadMediaItems();

				// Загрузить все items в расписание
				InsertSpotsInD2Schedule();
			}
			catch (ActionResultException)
			{
				// Rethrowing keeps warnings from the steps above as warnings instead of wrapping
				// them in the generic Error below.
				throw;
			}
			catch (Exception ex)
			{
				throw new ActionResultException(ActionResult.Error, string.Format(Resources.txt_Import_errors, Parameters.D2ScheduleId, Date.ToLongDateString()), ex);
			}
			// By this point the spots that could be placed are already in the schedule. Errors
			// only changes the reported result.
			if (Errors.Any())
				throw new ActionResultException(ActionResult.Error, string.Format(Resources.txt_Import_errors, Parameters.D2ScheduleId, Date.ToLongDateString()) + "\n" + string.Join("\n", Errors), null);
        }

        /// <summary>
        /// Метод загрузить расписание
        /// </summary>
        public ScheduleStates GetD2ScheduleState()
        {
			// Stays Absent if the schedule can't be opened for Date, or if it has no commercial
			// block and no TSR element.
			ScheduleStates sch_state = ScheduleStates.D2_Absent;
			
			// Ищем расписание обязательно в главном потоке
			Solrovan.SolrovanEnvironment.PluginManagerImpl.MainThreadContext.Send(state=>
			{
				var folder = Solrovan.SolrovanEnvironment.ScheduleManagerImpl.GetScheduleFolderByName(Parameters.D2ScheduleId, false);
				if (folder == null)	
					throw new FentetorAssException("Can not find schedule with name:" + Parameters.D2ScheduleId);

				using (var sch = folder.OpenSchedule(Date))
				{
					if (sch == null)
						return;
					// Any BLK_TYPE_RECL block marks the schedule Ready. The first media element
					// tagged "TSR" (the tag FillBlock writes) sets Already and leaves the lambda
					// at once. That way a second import for the same day is refused.
					foreach (var bl in sch.Blocks.OfType<IScheduleBlock>())
					{
						if (bl.TypeOfBlock() == BlockType.BLK_TYPE_RECL)
						{
							sch_state = ScheduleStates.D2_Ready;
						}
						foreach (var md in bl.Elements.OfType<IMediaElem>())
						{
							var test = md.DynamicData.GetProperty("IntegrationPosType");
							// The type check covers a missing property or a value that is not a
							// string.
							if (test is string && (string)test == "TSR")
							{
								sch_state = ScheduleStates.D2_Already;
								return;
							}
						}
					}
						
				}
			},null);
			return sch_state;
        }

        /// <summary>
        /// Метод загружает трешки из TSR
        /// </summary>
        public void LoadSpotsFromTSR()
        {
            DateTime dt = Date;
			// The window is [Date, Date + 1 day), passed to SQL as yyyyMMdd strings for day D and
			// day D+1.
			DateTime dt2 = dt + TimeSpan.FromDays(1.0);
            string d1 = dt.ToString("yyyyMMdd");
            string d2 = dt2.ToString("yyyyMMdd");
			
			Log.Log("Requesting TSR schedule", "From: {0} to: {1}", dt, dt2);
			
			using (SqlConnection conn = new SqlConnection(Parameters.ConnectionString))
			{
                conn.Open();
									
                // The subquery limits rows to the highest ScheduleVersion for the station within
                // the window. The ordering by sptDateTime and Pos is what the break grouping and
                // in-break ordering rely on.
                using (SqlCommand cmd = new SqlCommand(
                     "select * from Schedule" + '\n' +
                     "where " + '\n' +
                     "StationShName=@stname " + '\n' +
                     "and sptDateTime >= @date1 and sptDateTime < @date2 " + '\n' +
                     "and StationShName=@stname" + '\n' +
                     "and ScheduleVersion = (" + '\n' +
                     "    select max(ScheduleVersion) from Schedule " + '\n' +
                     "    where sptDateTime >= @date1 and sptDateTime < @date2 " + '\n' +
                     "    and StationShName=@stname" + '\n' +
                     ")" + '\n' +
                     "order by sptDateTime, [Pos]" // Обязательно сортировать по этим полям
					,
					conn))
                {
					cmd.Parameters.AddWithValue("@stname", Parameters.TsrScheduleId);
                    cmd.Parameters.AddWithValue("@date1", d1);
                    cmd.Parameters.AddWithValue("@date2", d2);
					string ScheduleVersion = string.Empty;
					
					using (var reader = cmd.ExecuteReader())
					{
						// Leaves Spots empty, so DoScheuleImport raises the no-schedule warning.
						if (!reader.HasRows)
						{
							Log.Log("No spots were found", "");
							return;
						}

						while (reader.Read())
						{
							// Read from the first row only. The version subquery makes every
							// returned row share it.
							if (!Spots.Any())
							{
								ScheduleVersion = reader["ScheduleVersion"].ToString();
							}
							// Convert.ToInt32 and Convert.ToDateTime throw on DBNull.
							// DoScheuleImport turns such a failure into an Error. A spot counts as
							// sponsor only when blkAdvertDataType equals Const.Sposorstvo exactly.
							Spots.Add(new OneSpot()
							{
								name = reader["mdName"].ToString(),
								id = Convert.ToInt32(reader["ID"]),
								pos = Convert.ToInt32(reader["Pos"]),
								id_number = reader["mdVersion"].ToString(),
								time = Convert.ToDateTime(reader["sptDateTime"]),
								sponsor = (reader["blkAdvertDataType"].ToString() == Const.Sposorstvo),
								spot_id = Convert.ToInt32(reader["SptID"])
							});
						}
					}
					Log.Log("Schedule version", "Version {0}", ScheduleVersion);
					Log.Log("Found spots", string.Join("\n", Spots.Select(x=>string.Format("id:{0}, time: {1} spot:{2}, id_number:{3}, sponsor:{4}", x.id, x.time, x.spot_id, x.id_number, x.sponsor))));
                }
            }
        }

        public void LoadMediaItems()
        {
            var ids = new HashSet<string>(Spots.Select(x => x.id_number).Distinct());
			
			Log.Log("Requesting MDB items", "Total items to request: {0}", ids.Count);
			
			// Single quotes are doubled so each id is a valid SQL string literal. For example, ids
			// A and O'B become the list ('A','O''B').
			string where = string.Join("','", ids.Select(x => x.Replace("'", "''")));
			var items = Solrovan.SolrovanEnvironment.MdbEngineImpl.GetMediaElemsByRequest(
				"where ph.deleted=0 and archive=0 and ph.type=1 and ph.id_number in ('" + where + "')");
                    
			// If two items share an IdNumber, the later one replaces the earlier.
			foreach (var it in items)
            {
				MdbItems[it.IdNumber] = it;
			}
        }
		
		
		
		/// <summary>
		/// Загружает элементы в расписание на каждый день
		/// </summary>
		public void InsertSpotsInD2Schedule()
		{
			// Send runs the whole insertion synchronously on the main thread, as
			// GetD2ScheduleState does for its lookup.
			Solrovan.SolrovanEnvironment.PluginManagerImpl.MainThreadContext.Send(state=>
			{
				InsertSpotsInD2ScheduleMainThread();
			},null);
		}
		
		/// <summary>
		/// Загружает элементы в расписание на каждый день
		/// </summary>
        private void InsertSpotsInD2ScheduleMainThread()
        {
			Log.Log("Inserting items in schedule","");
    	
			var folder = Solrovan.SolrovanEnvironment.ScheduleManagerImpl.GetScheduleFolderByName(Parameters.D2ScheduleId, false);
			if (folder == null)	
				throw new FentetorAssException("Can not find schedule with name:" + Parameters.D2ScheduleId);
		
			// A null result is fatal here, unlike in GetD2ScheduleState, because every spot needs
			// this schedule.
			var sch = folder.OpenSchedule(Date);
			if (sch == null)
				throw new FentetorAssException(string.Format("Can not open  schedule {0} for date {1}", Parameters.D2ScheduleId, Date));
				
			EditInfo = new FileEditInfo() {
				Operation   = "Import schedule from TSR",
			};
			// Assigning the field inside using lets CreateBlk and SplitBlock reach the open
			// schedule. The schedule is disposed when the loop ends.
			using (Schedule = sch)
			{
				foreach (var spot in Spots)
				{
					IMediaElem item;
					// A missing id gets an in-memory commercial placeholder whose name has a
					// prefix. Storing it in MdbItems makes later spots with the same id reuse it,
					// so the error is recorded once per id.
					MdbItems.TryGetValue(spot.id_number, out item);
					
					if (item == null)
					{
						item = Solrovan.SolrovanEnvironment.MdbEngineImpl.CreateNewMediaElem();
						item.IdNumber = spot.id_number;
						item.Name = Resources.txt_Not_found + spot.name;
						item.Type = Solrovan.MediaType.MT_COMMERCIALS;
						
						MdbItems[spot.id_number] = item;
						
						Errors.Add(string.Format("Item not found in MDB: id_number:{0}, name: {1}, spot_id: {2}", spot.id_number, spot.name, spot.spot_id));
					}
					spot.MdbItem = item;
				}
				
				// поблочно, groups
				foreach (var blk_qr in Spots.GroupBy(x => x.time).OrderBy(x=>x.Key))
				{
					var FirstSpot = blk_qr.First();
					// The first spot's sponsor flag decides how the whole group is handled.
					bool is_sponsor_block = FirstSpot.sponsor;
					
					// Найти блок на обычное время
					IScheduleBlock blk = Schedule.FindBlock(null, blk_qr.Key.TimeOfDay, null, null);
					
					// попытаемся проверить все блоки
					if (blk != null && blk.TypeOfBlock() != BlockType.BLK_TYPE_RECL)
					{
						// If the block found at that time isn't commercial, a second search
						// restricted to BLK_TYPE_RECL is tried before giving up on a commercial
						// target.
						var test = Schedule.FindBlock(blk.GlobalId, blk_qr.Key.TimeOfDay, BlockType.BLK_TYPE_RECL, null);
						if (test != null)
							blk = test;
					}
					
					bool new_sch_block = false;
					var blk_info = blk == null ? null : new BlkInfo(blk, Date);

					// A non-commercial block is split only for sponsor groups. Otherwise an error
					// is logged and the group falls through to a new block.
					if (blk_info != null && blk_info.Block.TypeOfBlock() != BlockType.BLK_TYPE_RECL)
					{
						if (is_sponsor_block)
						{
							// Не есть новый спонсорский, нужно разбить существующий
							new_sch_block = true;
						}
						else
						{
							Errors.Add(string.Format(Resources.txt_Found_block_is_not_commercial_0, blk_info.BlkTime));
							blk_info = null;
						}
					}
					
					// After a failed insert, a new block is created only if the target isn't
					// commercial or starts at a different time. A failed insert into a commercial
					// block starting exactly at the group time creates no new block, so those
					// spots stay unplaced.
					if (blk_info != null)
					{
						// Вставляем спот в блок
						if (!InsertSpotsInBlock(blk_info, blk_qr.Key, blk_qr.OrderBy(x=>x.pos), new_sch_block)
							&& (blk_info.Block.TypeOfBlock() != BlockType.BLK_TYPE_RECL
							|| blk_info.BlkTime != blk_qr.Key))
						{
							// если не получилось вставить, то создадим новый блок в этом месте
							blk_info = null;
						}
					}
					else
					{
						// Also reached after the non-commercial, non-sponsor case, so that group
						// logs two errors.
						Errors.Add(Resources.txt_No_suitable_block_for_spot + blk_qr.Key.ToString());
					}

					if (blk_info == null)
					{
						// Создать новый блок
						var time_of_day = blk_qr.Key.TimeOfDay;
						// CreateBlk logs its own error on failure. The group is then skipped with
						// one more message.
						IScheduleBlock new_blk = CreateBlk(time_of_day);
						if (new_blk == null)
						{
							Errors.Add(Resources.txt_Can_not_create_block_for_spot + blk_qr.Key.ToString());
							continue;
						}
						
						blk_info = new BlkInfo(new_blk, Date);
						
						// Пробуем загрузить в новый блок
						InsertSpotsInBlock(blk_info, blk_qr.Key, blk_qr.OrderBy(x=>x.pos), false);
					}
				}
			}
			// Cleared so no method sees the disposed schedule after insertion.
			Schedule = null;
        }
		
		/// <summary>
		/// Загружает трешки в блок
		/// </summary>
		public bool InsertSpotsInBlock(BlkInfo blk, DateTime time, IEnumerable<OneSpot> spots, bool split)
		{
			// Turns any failure into an Errors entry and returns false. FentetorAssException
			// messages are kept as they are; other exceptions get the break time and the full
			// exception text.
			try
			{
				InsertSpotsInBlockThrow(blk, time, spots, split);
				
				Log.Log("Block edit finished", "File: {0}", blk.Block.FileName);
				return true;
			}
			catch (FentetorAssException ex)
			{
				Errors.Add(ex.Message);
				return false;
			}
			catch (Exception ex)
			{
				string msg = "Can not place spots for:" + time.ToString() + "\n" + FentetorException.ExceptionToString(ex);
				Errors.Add(msg);
				return false;
			}
		}

		/// <summary>
		/// Загружает трешки в блок
		/// </summary>
        private void InsertSpotsInBlockThrow(BlkInfo blk, DateTime time, IEnumerable<OneSpot> spots, bool split)
        {
			Log.Log("Inserting items in block", "Time:{0}, File:{1}", blk.BlkTime, blk.Block.FileName);
				
			// Разбиваем блок если нужно
			if (split)
			{
				SplitBlock(blk, time, spots);
			}
			else
			{
				var session = blk.Block.BeginEditSession(EditInfo);
				// A session that didn't start is treated as a failure for the whole group.
				if (!session.IsEditInProgress)
					throw new FentetorAssException("Can not begin edit block:" + blk.Block.FileName);

				using (session)
				{
					// Find ID
					// Идем с конца поэтому, ищем ID
					var last_item = blk.Block.Elements.OfType<IMediaElem>().FirstOrDefault(x => x.Cmd.HasFlag(TypeCmd.PLCMD_KEEP_BOTTOM));
					uint id = last_item == null ? 0u : last_item.IdInScheduleBlock;

					FillBlock(session, spots, id);
					
					// Reached only when every spot in the group was inserted without an exception.
					session.EndEdit();
				}
			}
        }

		/// <summary>
		/// Создает новый блок в расписании, если есть имя шаблона - загружает его из шаблона.
		/// </summary>
        private IScheduleBlock CreateBlk(TimeSpan time_in_day)
        {
			// Create Block
			string name = string.IsNullOrEmpty(Parameters.BlockTemplateName) ? "TSR Block" : string.Empty;
			
			IScheduleBlock blk = null;
			try
			{
				blk = Solrovan.SolrovanEnvironment.ScheduleManagerImpl.CreateBlock(EditInfo, Schedule, EBlockBehaviour.BB_BROADAST, BlockType.BLK_TYPE_RECL, time_in_day, name, Parameters.BlockTemplateName);
			}
			catch (Exception ex)
			{
				// The first attempt uses the configured template. Its exception is logged and
				// swallowed so that null drives the retry logic below.
				FentetorException.AssertAndLog("Exception diring block creation", ex);
			}
			
			if (blk != null)
				return blk;
			
			// Первая попытка неудачная, попробуем еще раз

			Errors.Add(Resources.txt_Can_not_create_block_for_spot + time_in_day.ToString());
			
			// без шаблона не получилось
			if (string.IsNullOrEmpty(Parameters.BlockTemplateName)) 
				return null;
			
			try
			{
				// The retry drops the template and names the block "TSR Block". A second failure
				// adds a further error and returns null.
				blk = Solrovan.SolrovanEnvironment.ScheduleManagerImpl.CreateBlock(EditInfo, Schedule, EBlockBehaviour.BB_BROADAST, BlockType.BLK_TYPE_RECL, time_in_day, "TSR Block", null);
			}
			catch (Exception ex)
			{
				FentetorException.AssertAndLog("Exception during block creation", ex);
			}
			
			if (blk == null)
				Errors.Add(Resources.txt_Can_not_create_block_for_spot + time_in_day.ToString());

			return blk;	
        }
		

		/// <summary>
		/// Метод разбивает рекламный блок посередине и вставляет спот в разбитый блок.
		/// </summary>
        private void SplitBlock(BlkInfo blk, DateTime time, IEnumerable<OneSpot> spots)
        {
			Log.Log("Split block", "Blk time:{0}, File:{1}, Split time: {2}", 
				       blk.BlkTime, blk.Block.FileName, time);
			
			// Найти эелемент для вставки
			var elements = blk.Block.Elements.OfType<IMediaElem>().ToList();
			IMediaElem plc = null;
			
			foreach (IMediaElem mdi in elements)
			{
			
				// An element's start is the block's date plus PlanStartTime in milliseconds. For
				// example, 45,000,000 ms gives 12:30 on that date.
				DateTime el_time = blk.BlkTime.Date + TimeSpan.FromMilliseconds(mdi.PlanStartTime);
				Log.Log("Split block", "Elem: {0}, {1}, id: {2} ", el_time, mdi.Name, mdi.IdInScheduleBlock);
				if (el_time >= time)
				{
					Log.Log("Split block", "Place to split: {0}, {1}, id: {2} ", el_time, mdi.Name, mdi.IdInScheduleBlock);
					plc = mdi;
					break;
				}
			}

			// The split point is the first element starting at or after the group time. If there
			// is none, or it is the first element, nothing could be split off, and the method
			// throws.
			if (plc != null && plc != elements.First())
			{
				IScheduleBlock blk_tail = null;
				try
				{
					// The block is cut at that element's planned time and id. The returned tail
					// must be non-null for the split to count.
					blk_tail = Solrovan.SolrovanEnvironment.ScheduleManagerImpl.SplitBlock(Schedule, blk.Block, TimeSpan.FromMilliseconds(plc.PlanStartTime), plc.IdInScheduleBlock, EditInfo);
				}
				catch (Exception ex)
				{
					throw new FentetorAssException(string.Format("Can not split block {0} {1} ", blk.BlkTime, blk.Block.FileName), ex);
				}
				if (blk_tail == null)
					throw new FentetorAssException("Split block returns null");
			}
			else
			{
				throw new FentetorAssException(string.Format(Resources.txt_Can_not_find_place_to_split_block_0_at_position_1, blk.BlkTime, time));
			}
			
			// Create Standard Block Instead
			var new_blk = CreateBlk(time.TimeOfDay);
			if (new_blk == null) 
				throw new FentetorAssException("Can not create middle block");

			var session = new_blk.BeginEditSession(EditInfo);
			if (!session.IsEditInProgress)
				throw new FentetorAssException("Can not edit middle block");

			using (session)
			{
				// Find ID
				// Идем с конца поэтому, ищем ID
				var last_item = new_blk.Elements.OfType<IMediaElem>().FirstOrDefault(x => x.Cmd.HasFlag(TypeCmd.PLCMD_KEEP_BOTTOM));
				uint id = last_item == null ? 0u : last_item.IdInScheduleBlock;

				FillBlock(session, spots, id);
				session.EndEdit();
			}
        }
		
		/// <summary>
		/// [OneSpot] -> [isert before only]
		/// </summary>
        private void FillBlock(BlockEditSession session, IEnumerable<OneSpot> spots, uint id_before)
        {
			foreach (var spot in spots)
			{
                // Each placement gets its own clone, which keeps shared MdbItems entries
                // unchanged. The clone is tagged with the TSR row ID and type "TSR" so that
                // GetD2ScheduleState can detect an earlier import.
                IMediaElem mdi = (IMediaElem)spot.MdbItem.Clone();
                mdi.DynamicData.SetProperty("IntegrationPosId", spot.id.ToString());
                mdi.DynamicData.SetProperty("IntegrationPosType", "TSR");
                mdi.SetStpotId(spot.spot_id);
				// Each spot is inserted in turn relative to the same anchor id, in the order the
				// caller supplies (by Pos).
				session.Editable.InsertElement(mdi, id_before, 0u);
			}
        }
				
		public void Dispose()
		{
			
		}
    }

    internal static class Const
    {
        /// <summary>
        /// Compared exactly, case included, with the blkAdvertDataType column to set
        /// OneSpot.sponsor.
        /// </summary>
        public const string Sposorstvo = "СПОНСОРСТВО";
    }
	
    /// <summary>
    /// Result of GetD2ScheduleState. Absent and Already make DoScheuleImport throw a warning; Ready
    /// lets the import go on.
    /// </summary>
    internal enum ScheduleStates
    {
        D2_Absent,
        D2_Already,
        D2_Ready
    }
}
