/*
 * Exposes a song's album name as one editable property in the "GSGroup" group.
 */
using CommonAttributes.PropertyEditor;

namespace IntegrationAdapter
{
    public interface ISongAlbum
    {
        [CommonAttributes.PropertyEditor.PropertyItem("SongAlbum", typeof(Properties.Resources))]
        [GroupForItem("GSGroup")]
        string SongAlbumName { get; set; }
    }
}
