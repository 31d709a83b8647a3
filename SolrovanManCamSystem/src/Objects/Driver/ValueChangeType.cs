/*
 * Direction of a stepwise value change: Increment = 0 or Decrement = 1.
 */
namespace Solrovan.ManCamSystem.Objects.Driver
{
	public enum ValueChangeType
	{
		Increment = 0,
		Decrement = 1
	}
}
