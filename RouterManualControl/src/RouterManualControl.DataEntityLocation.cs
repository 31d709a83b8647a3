/*
 * Wraps a location id string behind ICommonValueLocation. The id is set once in the constructor
 * and is read-only afterwards.
 */
using MatrixTypes;

namespace RouterManualControl
{
    public class CommonValueLocation : ICommonValueLocation
    {
        private string locationId = string.Empty;

        /// <summary>
        /// A null argument is stored as given, replacing the empty-string default.
        /// </summary>
        public CommonValueLocation(string loc)
        {
            locationId = loc;
        }

        #region ICommonValueLocation Members

        public string LocationId
        {
            get
            {
                return locationId;
            }
        }

        #endregion
    }
}
