/*
 * Implements the basic custom item, holding an id, a user name, a state and a deleted flag. It
 * loads itself from a value container and saves itself into one.
 */
using D3API.Common.ValueContainer;
using Solrovan;
using MatrixTypes;

namespace RouterManualControl
{
    public class CustomValue : ICustomItem, ICustomItemDeleted, ICustomItemState, IDefaultItemLoadEvent, IDefaultItemSaveEvent2
    {
        protected string id = string.Empty;
        protected string userName = string.Empty;
        protected ItemState state;
        protected bool deleted = false;
        public CustomValue()
        {

        }

        #region ICustomItem Members

        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
            }
        }

        #endregion

        #region ICustomItemState Members

        public ItemState State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }

        #endregion

        #region ICustomItemDeleted Members

        public bool Deleted
        {
            get
            {
                return deleted;
            }
            set
            {
                deleted = value;
            }
        }

        #endregion

        #region IDefaultItemLoadEvent Members

        /// <summary>
        /// Missing keys fall back to an empty id, an empty user name and not deleted. State is not
        /// read here.
        /// </summary>
        public virtual void Load(IValueContainer container)
        {
            id = VCLoader.Load(container, "Id", "");
            userName = VCLoader.Load(container, "UserName", "");
            deleted = VCLoader.Load(container, "Deleted", false);
        }

        #endregion

        #region IDefaultItemSaveEvent Members

        /// <summary>
        /// Writes only Id and UserName, under a new "Data" child node, and returns that node rather
        /// than the container passed in. Deleted and State are not written.
        /// </summary>
        public virtual IValueContainer Save(IValueContainer cont)
        {
            IValueContainer data = cont.CreateNode("Data", "");
            data.SetValue("Id", id);
            data.SetValue("UserName", userName);
            return data;
        }
        #endregion
    }


}
