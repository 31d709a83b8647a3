/*
 * Storage contract that adds starting and ending a transaction; EndTransaction reports success as
 * a boolean.
 */
namespace CommonUtils.ModelProviders.Factories
{
	public interface IStorage2
	{
		IModelProvider<T> GetProviderOf<T>() where T : BaseModel;
		void ClearCache();
		void StartTransaction();
		bool EndTransaction();
	}
}
