/*
 * Describes one link: the target item's id, the link type's str_id and a sort order. Both
 * constructors create LinkedItem, so callers can set its DbIdentity straight away.
 */
using System;

using D3Model;

namespace NDB
{
    [Serializable]
    public class DbLink : IDbLink
    {
        public DbLink(uint dbIdentity, string linkType, int order)
        {
            LinkedItem = new DbItem(dbIdentity);
            LinkType = linkType;
            Order = order;
        }
        public DbLink()
        {
            LinkedItem = new DbItem();
        }
        #region Implementation of IMdbLinkedItem

        public IDbItem LinkedItem { get; set; }

        public string LinkType { get; set; }

        public int Order { get; set; }

        #endregion
    }
}
