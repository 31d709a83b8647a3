/*
 * Base model that carries an integer Deleted value, which can be read and set.
 */
using D23API.Base;

namespace CommonUtils.ModelProviders
{
	public interface ISoftDeletedModel: IBaseModel
	{
		int Deleted { get; set; }
	}
}
