namespace Solrovan
{
    /// <summary>
    /// Media type of a media base element and of its attributes (the engine's MT_* numbers).
    /// </summary>
    public enum MediaType
    {
        MT_UNDEFINED = 0,
        MT_COMMERCIALS = 1,
        MT_JINGLES = 2,
        MT_MUSIC = 3,
        MT_PROMOS = 4,
        MT_NEWS = 5,
        MT_RECORDED_MATERIAL = 6,
        /// <summary>
        /// An attribute that applies to elements of any type.
        /// </summary>
        MID_MEDIATYPE_ANY = -1,
    }
}
