namespace IntegrationAdapter
{
    /// <summary>
    /// Field names used in GS Selector importing system.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Element/attribute with database value for update internal ID values
        /// </summary>
        public const string INTERNAL_ID = "InternalID";
        /// <summary>
        /// Element/attribute with database DB ID value for update media ID values
        /// </summary>
        public const string MEDIA_ID = "MediaId";
        /// <summary>
        /// Category element/attribute
        /// </summary>
        public const string CATEGORY = "Category";
        /// <summary>
        /// CategoryGroup element/attribute
        /// </summary>
        public const string CATEGORY_GROUP = "CategoryGroup";
        /// <summary>
        /// Title element/attribute with database value.
        /// Database internal title value, combination of artist and song names for songs, or link title fo links.
        /// </summary>
        public const string TITLE = "Title";
        /// <summary>
        /// Artist element/attribute
        /// </summary>
        public const string SONG_ARTIST = "SongArtist";
        /// <summary>
        /// Album element/attribute with song album title
        /// </summary>
        public const string SONG_ALBUM = "SongAlbum";
        /// <summary>
        /// FileName element/attribute for songs/links with database value
        /// </summary>
        public const string FILE_NAME = "FileName";
        /// <summary>
        /// Publisher element/attribute for song with database value
        /// </summary>
        public const string PUBLISHER = "Publisher";
        /// <summary>
        /// ISRC element/attribute attribute for song with database value
        /// </summary>
        public const string ISRC = "Isrc";
        /// <summary>
        /// License element/attribute for song with database value
        /// </summary>
        public const string LICENSE = "License";
        /// <summary>
        /// Ĺabel element/attribute for song with database value
        /// </summary>
        public const string LABEL = "Label";
        /// <summary>
        /// Record number element/attribute for song with database value
        /// </summary>
        public const string RECORD_NUMBER = "RecordNumber";
        /// <summary>
        /// Promoter element/attribute for song with database value
        /// </summary>
        public const string PROMOTER = "Promoter";
        /// <summary>
        /// Country element/attribute for song with database value
        /// </summary>
        public const string COUNTRY = "Country";
        /// <summary>
        /// Composers element/attribute for song with database value
        /// </summary>
        public const string COMPOSERS = "Composers";
        /// <summary>
        /// Prefix for all song/link marks in GS Selector internal format.
        /// </summary>
        public const string MARKS_PREFIX = "M_MARKS";
        /// <summary>
        /// Trim start asset mark.
        /// </summary>
        public const string MARKS_TRIMSTART = "M_MARKS:TrimStart";
        /// <summary>
        /// Trim end asset mark.
        /// </summary>
        public const string MARKS_TRIMEND = "M_MARKS:TrimEnd";
        /// <summary>
        /// Hook start asset mark.
        /// </summary>
        public const string MARKS_HOOKSTART = "M_MARKS:HookStart";
        /// <summary>
        /// Hook end asset mark.
        /// </summary>
        public const string MARKS_HOOKEND = "M_MARKS:HookEnd";
        /// <summary>
        /// Intro 1 asset mark.
        /// </summary>
        public const string MARKS_INTRO1 = "M_MARKS:Intro1";
        /// <summary>
        /// Intro 2 asset mark.
        /// </summary>
        public const string MARKS_INTRO2 = "M_MARKS:Intro2";
        /// <summary>
        /// Intro 3 asset mark.
        /// </summary>
        public const string MARKS_INTRO3 = "M_MARKS:Intro3";
        /// <summary>
        /// Early Next asset mark.
        /// </summary>
        public const string MARKS_EARLYNEXTTOPLAY = "M_MARKS:EarlyNextToPlay";
        /// <summary>
        /// Total Time mark.
        /// </summary>
        public const string MARKS_TOTALTIME = "M_MARKS:TotalTime";
        /// <summary>
        /// Runtime asset mark.
        /// </summary>
        public const string MARKS_RUNTIME = "M_MARKS:Runtime";
        /// <summary>
        /// Song/link external ID format.
        /// </summary>
        public const string ID_NUMBER_FORMAT = "{0}|{1}";

        /// <summary>
        /// Is field is asset mark?
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        public static bool IsMarks(string field)
        {
            // Uses the culture-sensitive StartsWith overload and throws on a null field. The
            // prefix has no colon, so "M_MARKS:TrimStart" returns true, "Title" returns false, and
            // any name merely beginning with "M_MARKS", such as "M_MARKSX", also returns true.
            return field.StartsWith(MARKS_PREFIX);
        }
    }
}
