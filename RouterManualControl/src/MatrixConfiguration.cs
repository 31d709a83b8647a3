/*
 * Holds a single settings container. Load and the Node setter replace it, and Save copies its
 * contents into the container passed in.
 */
using Solrovan;
using Solrovan.Sys;
using MatrixTypes;

namespace RouterManualControl
{
    /// <summary>
    /// Wraps the matrix settings container. Id and UserName are fixed, and setting either one
    /// throws FentetorAssException.
    /// </summary>
    public class MatrixConfiguration : IMatrixConfiguration
    {

        #region ICustomItem Members

        public string Id
        {
            get
            {
                return "";
            }
            set
            {
                throw new FentetorAssException("Id could not be set to MatrixConfiguration");
            }
        }

        public string UserName
        {
            get
            {
                return "MatrixConfiguration";
            }
            set
            {
                throw new FentetorAssException("UserName could not be set to MatrixConfiguration");
            }
        }

        public IValueContainer Node
        {
            get { return customNode; }
            set { customNode = value; }
        }

        #endregion

        #region IDefaultItemLoadEvent Members

        /// <summary>
        /// Keeps the given container itself as the node, not a copy, so later changes made through
        /// either reference affect the same object.
        /// </summary>
        public void Load(IValueContainer cont)
        {
            customNode = cont;
        }

        #endregion

        #region IDefaultItemSaveEvent Members

        /// <summary>
        /// Throws if nothing has yet been loaded or assigned to Node; otherwise
        /// ValueContainerHelper copies the held node into cont.
        /// </summary>
        public void Save(IValueContainer cont)
        {
            if(customNode == null)
                throw new FentetorAssException("MatrixConfig SettingsNode could not be null");

            ValueContainerHelper.CopyContainer(customNode, cont);
        }

        #endregion

        private IValueContainer customNode;
    }
}
