using System;
using System.Collections.Generic;
using System.Linq;

namespace TORBEVIA.Media
{
    /// <summary>
    /// Media file reader information class
    /// </summary>
    public class MediaFileReaderInfo : BaseInfo, IMediaFileReaderInfo
    {
        /// <summary>
        /// Supported extensions must not be null; an empty sequence is allowed.
        /// </summary>
        public MediaFileReaderInfo(string id, string name, IEnumerable<string> supportedExt)
            : base(id, name, string.Empty)
        {
            if ((SupportedFileExtensions = supportedExt) == null)
                throw new ArgumentNullException();
        }

        public IEnumerable<string> SupportedFileExtensions { get; private set; }

        #region Overrides of ToStringBase

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Extensions are appended to the base description as a comma-separated list.
            return string.Format("{0}. SupportedFileExtensions = {1}", base.ToString()
                , string.Join(", ", SupportedFileExtensions));
        }

        #endregion
    }
}
