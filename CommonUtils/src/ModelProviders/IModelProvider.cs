/*
 * CRUD contract for one model type with boolean results, an optional cache bypass when reading by
 * id, and a settable cache.
 */
using System.Collections.Generic;
using CommonUtils.ModelProviders.Caches;

namespace CommonUtils.ModelProviders
{
	public interface IModelProvider<T> where T : BaseModel
	{
		bool Create(T model);
		T Read(int id, bool use_cache = true);
		bool Update(T model);
		bool Delete(T model);

		IEnumerable<T> Read();

		void SetCache(IModelCache<T> cache);
	}
}
