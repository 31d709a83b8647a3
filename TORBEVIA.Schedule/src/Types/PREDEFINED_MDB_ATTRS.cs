/*
 * Fixes ids 1 to 3 for the category, artist and author attributes.
 */
using TORBEVIA.Schedule.TypesFactory;
using TORBEVIA.Media;

namespace TORBEVIA.Schedule.Types
{
	public enum PREDEFINED_MDB_ATTRS
	{
		DB_ID_CATEGORY = 1,
		DB_ID_ARTIST = 2,
		DB_ID_AUTHOR = 3,
	}
}
