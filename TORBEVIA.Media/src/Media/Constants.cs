namespace TORBEVIA.Media
{
    public class Constants
    {
        /// <summary> Data contract namespace of the media settings and descriptors. </summary>
        public const string NAME_SPACE = TORBEVIA.Core.Constants.RootNameSpace;
    }
}
