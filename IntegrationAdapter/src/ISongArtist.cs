/*
 * Exposes a song's artist name as one editable property in the "GSGroup" group.
 */
using CommonAttributes.PropertyEditor;

namespace IntegrationAdapter
{
    public interface ISongArtist
    {
        [CommonAttributes.PropertyEditor.PropertyItem("SongArtist", typeof(Properties.Resources))]
        [GroupForItem("GSGroup")]
        string SongArtistName { get; set; }
    }
}
