/*
 * Holds one row id as an unsigned number. The parameterless constructor leaves it at 0, which
 * UpdateLinkTypeItems reads as a row to insert.
 */
using System;

using D3Model;

namespace NDB
{
    [Serializable]
    public class DbItem : IDbItem
    {
        public DbItem() { }

        public DbItem(uint dbIdentity)
        {
            DbIdentity = dbIdentity;
        }

        #region Implementation of IDbItem
        public uint DbIdentity { get; set; }
        #endregion

    }
}
