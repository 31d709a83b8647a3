/*
 * Holds the names of the parameters that can be used. GetAvailableParams builds a new list on each
 * call, so a caller may change the returned list without affecting others.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Solrovan.ManCamSystem.Objects
{
    public class TitrationParams
    {
        public static readonly string CurrentTitle = "CurrentTitle";
        public static readonly string CurrentArtist     = "CurrentArtist";
        public static readonly string NextTitle = "NextTitle";
        public static readonly string NextArtist = "NextArtist";
        public static readonly string Scene = "Scene";
        public static readonly string Mode = "Mode";
        public static readonly string Camera = "Camera";
        public static readonly string ClipName = "ClipName";
        public static readonly string DelayDuration = "DelayDuration";
        public static readonly string Video = "Video";

        /// <summary>
        /// The private constructor prevents instances; every member is static.
        /// </summary>
        private TitrationParams() { }

        public static List<string> GetAvailableParams()
        {
            // The list order differs from the declaration order: DelayDuration comes before
            // ClipName.
            List<string> list = new List<string>(new string[]{
                CurrentTitle,
                CurrentArtist,
                NextTitle,
                NextArtist,
                Scene,
                Mode,
                Camera,
                DelayDuration,
                ClipName,
                Video 
            });
            return list;
        }

    }
}
