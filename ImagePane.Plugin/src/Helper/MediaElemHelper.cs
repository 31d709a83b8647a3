using Solrovan;

namespace ImagePane.Plugin.Helper
{
    /// <summary>
    /// What the image pane takes for a media item: an element of the media base (with its id).
    /// </summary>
    internal static class MediaElemHelper
    {
        public static bool IsDbItem(IMediaElem media)
        {
            return media != null && media.DbId != 0;
        }

        public static bool TryValidateMediaItem(object target, out IMediaElem media)
        {
            media = target as IMediaElem;
            return IsDbItem(media);
        }
    }
}
