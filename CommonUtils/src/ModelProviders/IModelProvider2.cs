/*
 * Provider contract like IModelProvider, except that each operation takes an expand flag and
 * listing takes an optional filter string; the flag defaults to false and the filter to null.
 */
using System.Collections.Generic;
using CommonUtils.ModelProviders.Caches;

namespace CommonUtils.ModelProviders
{
	public interface IModelProvider2<T> where T : BaseModel
	{
		bool Create(T model, bool expand = false);
		T Read(int id, bool expand = false, bool use_cache = true);
		bool Update(T model, bool expand = false);
		bool Delete(T model, bool expand = false);

		IEnumerable<T> Read(string filter = null);

		void SetCache(IModelCache<T> cache);
	}
}
