/*
 * Contract for per-entity accessors: create, read by id or filter, update, delete, plus mapping
 * between entities, column parameters and data rows.
 */
namespace BELTEZO.Plugins2017.BL.BroadcastBL.ExternalApi.Utils
{
	using System.Collections.Generic;
	using System.Data;


	public interface IEntityDbAccessor<TEntity> where TEntity : class
	{
		int Create(TEntity entity);
		TEntity Read(int id);
		ICollection<TEntity> Read(string filter = null);
		int Update(TEntity entity);
		int Delete(TEntity entity);

		Dictionary<string, object> GetEntityParams(TEntity entity);
		TEntity RowToEntity(DataRow row);
	}
}
