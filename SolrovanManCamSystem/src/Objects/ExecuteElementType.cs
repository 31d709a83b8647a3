/*
 * Marks an element's start or end; without explicit values, BeginElement = 0 and EndElement = 1.
 */
namespace Solrovan.ManCamSystem.Objects
{
	public enum ExecuteElementType
	{
		BeginElement,
		EndElement
	}
}
