namespace Intercom.Common
{
    /// <summary>
    ///     Represents metadata of a media device
    /// </summary>
    public class CommonInfo : TORBEVIA.Media.IMediaCaptureInfo, TORBEVIA.Media.IMediaRenderInfo
    {
        /// <summary>
        ///     Returns the unique Id of a media device
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        ///     Returns the name of a media device
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        ///     Returns the description of a media device
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        ///     Initializes a new instance of <see cref="CommonInfo" /> class
        /// </summary>
        /// <param name="id">Media device ID </param>
        /// <param name="name">Media device name </param>
        /// <param name="descr">Media device description</param>
        public CommonInfo(string id, string name, string descr)
        {
            // Values are stored as given, with no null or empty checks. ChooseSource and
            // ChooseRender switch on Name, so a Name of "None" selects the silent sine source or
            // the fake render.
            Id = id;
            Name = name;
            Description = descr;
        }
    }
}
