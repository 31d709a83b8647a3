/*
 * Adds, updates, reads and deletes dayparts, each tied to a tariff scale and carrying a time
 * window, block types, week days and display flags. GetDaypartParams and RowToDaypart map the same
 * columns in both directions, reading the four optional columns only when they are not NULL. The
 * update and delete go through ExecuteUpdateQuery and ExecuteDeleteQuery. The insert instead
 * builds its text with BuildInsertQuery and runs it through SafeExecuteQuery, handing the same
 * parameter map to both.
 */
using System;
using System.Collections.Generic;
using System.Data;
using QueryBuildDictionary = System.Collections.Generic.Dictionary<string, object>;
using MediaPlanner.ObjectModel;

namespace MediaPlanner.DataAccess
{
    public partial class MediaPlanDBAccessor
    {
        /// <exception cref="InvalidParamsException"/>
        public int AddDaypart(Daypart daypart)
        {
            QueryBuildDictionary query_params = GetDaypartParams(daypart);
            string q = BuildInsertQuery(DAYPART_TABLE, query_params);

            var result = SafeExecuteQuery(q, query_params);
            return result;
        }

        /// <exception cref="InvalidParamsException"/>
        public int UpdateDaypart(Daypart daypart)
        {
            return ExecuteUpdateQuery(DAYPART_TABLE, "id = " + daypart.Id, GetDaypartParams(daypart));
        }

        /// <exception cref="MediaPlannerDataAccessException">
        /// </exception>
        public Daypart GetDaypart(int id)
        {
            // An unknown id makes Rows[0] throw.
            DataTable tbl = Select(string.Format(SELECT_BY_ID, DAYPART_TABLE, id));
            return RowToDaypart(tbl.Rows[0]);
        }

        public List<Daypart> GetDayparts(int? tariff_scales_id = null)
        {
            // Without a tariff scale id every daypart is returned; with one, only the dayparts of
            // that scale.
            if (tariff_scales_id == null)
                return GetAllRows(DAYPART_TABLE, RowToDaypart);
            else
                return GetAllRows(DAYPART_TABLE, RowToDaypart, string.Format("tariff_scales_id = {0}", tariff_scales_id));
        }

        public void DeleteDaypart(Daypart daypart)
        {
            ExecuteDeleteQuery(DAYPART_TABLE, "id = " + daypart.Id);
        }

        private static QueryBuildDictionary GetDaypartParams(Daypart daypart)
        {
            return new QueryBuildDictionary
            {
                { "name", daypart.Name },
                { "tariff_scales_id", daypart.TariffScaleId },
                { "time_start", daypart.TimeStart },
                { "time_end", daypart.TimeEnd },
                { "block_types", daypart.BlockTypes },
                { "week_days", daypart.WeekDays },
                { "hide_empty_rows", daypart.HideEmptyRows },
                { "hide_empty_columns", daypart.HideEmptyColumns },
            };
        }

        private Daypart RowToDaypart(DataRow row)
        {
            var id = (int)row["id"];
            // name, tariff_scales_id, block_types and week_days are required; block_types is
            // unboxed directly into GridBlockType, so the column must hold the enum's underlying
            // type.
            var daypart = new Daypart(id)
            {
                Name = (string)row["name"],
                TariffScaleId = (int)row["tariff_scales_id"],
                BlockTypes = (GridBlockType)row["block_types"],
                WeekDays = (int)row["week_days"],
            };
            // NULL time or flag columns leave the Daypart's own defaults in place.
            if (!row.IsNull("time_start"))
            {
                daypart.TimeStart = (TimeSpan) row["time_start"];
            }
            if (!row.IsNull("time_end"))
            {
                daypart.TimeEnd = (TimeSpan)row["time_end"];
            }
            if (!row.IsNull("hide_empty_rows"))
            {
                daypart.HideEmptyRows = (bool)row["hide_empty_rows"];
            }
            if (!row.IsNull("hide_empty_columns"))
            {
                daypart.HideEmptyColumns = (bool)row["hide_empty_columns"];
            }
            return daypart;
        }
    }
}
