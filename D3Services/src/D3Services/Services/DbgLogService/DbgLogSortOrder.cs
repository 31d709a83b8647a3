/*
 * Names two sort directions, with ASC first at value zero.
 */
namespace D3Services.Services.DbgLogService
{
    public enum DbgLogSortOrder
    {
        ASC,
        DESC
    }
}
