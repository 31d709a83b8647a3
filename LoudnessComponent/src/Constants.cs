/*
 * Holds the debug-log category key used by the component's logging.
 */
namespace LoudnessComponent
{
	public class Constants
	{
		internal const string LOUDNESS_COMPONENTS_PROP = "LoudnessComponents";
	}
}
