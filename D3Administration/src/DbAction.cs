using TORBEVIA.Administration.Base;

namespace D3Administration
{
    /// <summary>
    /// The actions on media database objects that the administration service checks against the rights masks of the
    /// media database (ACC_RIGHTS): the ACC_DB_* rights of RightsId, in their order there. Any other action number is a
    /// general right.
    /// </summary>
    public enum DbAction : uint
    {
        Create = RightsId.ACC_DB_CREATE,
        Delete = RightsId.ACC_DB_DELETE,
        Edit = RightsId.ACC_DB_EDIT,
        View = RightsId.ACC_DB_PREVIEW,
        OutOfOrder = RightsId.ACC_DB_SUBCAT,
        TeamEdit = RightsId.ACC_DB_VISIBLE
    }
}
