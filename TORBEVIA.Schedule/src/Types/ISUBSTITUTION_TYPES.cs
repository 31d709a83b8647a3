/*
 * Declares a substitution settings record and the localized PartitionEnum codes. The record holds
 * a Regex text, optional previous, next and default category ids, and optional timeouts.
 */
using System.Media;
using NetHelpers.Localized;

namespace TORBEVIA.Schedule.Types
{
  public interface ISUBSTITUTION_TYPES
  {
    int id { get; set; }
    string Name { get; set; }
    int SearchCatID { get; set; }
    string Regex { get; set; }
    int? PrevCatID { get; set; }
    int? NextCatID { get; set; }
    int? DefaultCatID { get; set; }
    int? SubTimeout { get; set; }
    int? LifeTime { get; set; }
    int Enable { get; set; }
    int ActualTime { get; set; }
    int DefaultWithoutEnvironment { get; set; }
    string StartField { get; set; }
    string DeleteStartField { get; set; }
  }

	/// <summary>
	/// Values are explicit, so MT_UNDEFINED = 0 is also default(PartitionEnum). Each member names a
	/// key of the same name in Properties.Resources.
	/// </summary>
	public enum PartitionEnum
	{
		[LocalizedDisplayName("MT_UNDEFINED", typeof(Properties.Resources))]
		MT_UNDEFINED = 0,

		[LocalizedDisplayName("MT_COMMERCIALS", typeof(Properties.Resources))]
		MT_COMMERCIALS = 1,

		[LocalizedDisplayName("MT_JINGLES", typeof(Properties.Resources))]
		MT_JINGLES = 2,

		[LocalizedDisplayName("MT_MUSIC", typeof(Properties.Resources))]
		MT_MUSIC = 3,

		[LocalizedDisplayName("MT_BROADCAST", typeof(Properties.Resources))]
		MT_BROADCAST = 4,

		[LocalizedDisplayName("MT_NEWS", typeof(Properties.Resources))]
		MT_NEWS = 5,
	}
}
