/*
 * Holds one assembly-internal constant string made of asterisk characters.
 */
namespace D3Services
{
	class Constants
	{
		internal const string StarsProp = "**************************";
	}
}
