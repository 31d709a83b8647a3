/*
 * Per-type model cache keyed by integer id, with a try-get lookup, clearing and access to stored
 * values.
 */
using System.Collections.Generic;

namespace CommonUtils.ModelProviders.Caches
{
	public interface IModelCache<T> where T : BaseModel
	{
		void Set(T model);
		bool Get(int id, out T model);
		void Clear();
		Dictionary<int, T>.ValueCollection Values { get; }
	}
}
