/*
 * Names of the nodes and values that hold a media element's audio check result; _audioCheckPath is
 * the DbReflection then AudioCheck chain that DmDetectResult writes and Helper reads.
 */
namespace SchedulerMediaAnalyser.Plugin
{
    class ConstantsLib
    {
        internal static readonly string _dbReflectionProperty = "DbReflection";
        internal static readonly string _audioCheckProperty = "AudioCheck";
        internal static string[] _audioCheckPath = new[] { _dbReflectionProperty, _audioCheckProperty };
        internal static readonly string _modifyFTProperty = "ModifyFT";
        internal static readonly string _resultProperty = "Result";
        internal static readonly string _logProperty = "Log";
    }
}
