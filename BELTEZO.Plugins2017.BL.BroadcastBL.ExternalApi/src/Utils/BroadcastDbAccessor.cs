/*
 * Maps the BROADCASTS table to Broadcast objects on top of BaseDbAccessor. GetEntityParams turns
 * an entity into column values for inserts and updates, RowToEntity turns a row back into an
 * entity, and GetMaxTimestamp supplies the highest stamp that the cache provider polls. Deletion
 * is soft: it flags the row and updates it.
 */
namespace BELTEZO.Plugins2017.BL.BroadcastBL.ExternalApi.Utils
{
	using System;
	using System.Collections.Generic;
	using System.Data.SqlClient;
	using CommonUtils.Log.Helpers;
	using Model;
	using Model.Models;

	public class BroadcastDbAccessor : BaseDbAccessor, IEntityDbAccessor<Broadcast>
	{
		private const string TABLE_NAME = "BROADCASTS";
		private const string TIMESTAMP_COLUMN_NAME = "stamp";

		public BroadcastDbAccessor(string connection_string) : base(connection_string)
		{
		}

		public int Create(Broadcast entity)
		{
			return ExecuteInsertQuery(TABLE_NAME, GetEntityParams(entity));
		}

		public Broadcast Read(int id)
		{
			return ExecuteReadQuery(TABLE_NAME, RowToEntity, id);
		}

		public ICollection<Broadcast> Read(string filter = null)
		{
			return ExecuteReadAllRowsQuery(TABLE_NAME, RowToEntity, filter);
		}

		public int Update(Broadcast entity)
		{
			// Every mapped column, id included, is written, and the row is selected by the
			// entity's id.
			return ExecuteUpdateQuery(TABLE_NAME, "id = " + entity.Id, GetEntityParams(entity));
		}

		public int Delete(Broadcast entity)
		{
			// Changes the passed entity, so the caller's object also shows Deleted = 1 afterwards.
			entity.Deleted = 1;
			return Update(entity);
		}

		/// <summary>
		/// Null properties such as a missing name reach the command as DBNull through ExecuteQuery.
		/// </summary>
		public Dictionary<string, object> GetEntityParams(Broadcast entity)
		{
			return new Dictionary<string, object>
			{
				{"id", entity.Id},
				{"network_id", entity.NetworkId},
				{"deleted", entity.Deleted},
				{"name", entity.Name},
				{"description", entity.Description},
				{"color_rgb", entity.Color},
				{"duration", entity.DurationDefault},
			};
		}

		public Broadcast RowToEntity(System.Data.DataRow row)
		{
			// id and deleted are read without a null check, so both must be non-null; the other
			// properties keep their defaults when their column is NULL.
			Broadcast result = new Broadcast
			{
				Id = (int)row["id"],
				Deleted = (int)row["deleted"]
			};

			if (!row.IsNull("name"))
			{
				result.Name = (string)row["name"];
			}

			if (!row.IsNull("description"))
			{
				result.Description = (string)row["description"];
			}

			if (!row.IsNull("color_rgb"))
			{
				result.Color = (int)row["color_rgb"];
			}

			if (!row.IsNull("network_id"))
			{
				result.NetworkId = (int)row["network_id"];
			}

			if (!row.IsNull("duration"))
			{
				result.DurationDefault = (TimeSpan)row["duration"];
			}

			return result;
		}


		public byte[] GetMaxTimestamp() {
			string query = $@"SELECT MAX(stamp) as stamp FROM {TABLE_NAME} ";

			var table = ExecuteSelectQuery(query);

			// MAX over an empty table returns one row holding NULL; this case and a failed
			// connection both give null.
			return table.Rows.Count == 0 || table.Rows[0].IsNull(TIMESTAMP_COLUMN_NAME) ? 
				null : 
				table.Rows[0][TIMESTAMP_COLUMN_NAME] as byte[];
		}
	}

}
