/*
 * Replaces an InterchangeableMediaInfo passed by reference with the result of its ToMediaInfo; any
 * other MediaInfo, or null, is left unchanged.
 */
namespace LORVIRO.Utilities
{
    public static class MediaInfoCompatibilityConverter
    {
        public static void EnsureLegacyCompatibility(ref MediaInfo mediaInfo)
        {
            var interchangeableMediaInfo = mediaInfo as InterchangeableMediaInfo;

            if (interchangeableMediaInfo != null)
            {
                mediaInfo = interchangeableMediaInfo.ToMediaInfo();
            }
        }
    }
}
