/*
 * Hands out one model provider per model type and clears cached data.
 */
namespace CommonUtils.ModelProviders.Factories
{
	public interface IStorage
	{
		IModelProvider<T> GetProviderOf<T>() where T : BaseModel;
		void ClearCache();
	}
}
