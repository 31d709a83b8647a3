/*
 * Holds the command texts as static string constants.
 */
using System.Windows.Forms;

namespace Solrovan.ManCamSystem.Objects
{
    public class TitrationCmd
    {
        /// <summary>
        /// Each value is the literal command text; renaming a field does not change the text it
        /// holds.
        /// </summary>
        public static readonly string On = "On";
        public static readonly string Off = "Off";
        public static readonly string FFW = "FFW";

        public static readonly string SetScene = "SetScene";
        public static readonly string StartPlaylist = "StartPlaylist";
        public static readonly string StopPlaylist = "StopPlaylist";
        public static readonly string ChangeMode = "ChangeMode";
        public static readonly string ChangeCamera = "ChangeCamera";
        public static readonly string UpdateTitrationText = "UpdateTitrationText";
        public static readonly string StartElementWithDelayedStop = "StartElementWithDelayedStop";
        public static readonly string PlayMovieClip = "PlayMovieClip";
        public static readonly string StartRecord = "StartRecord";
        public static readonly string StopRecord = "StopRecord";

    }
}
