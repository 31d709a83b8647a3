/*
 * Three change kinds with implicit values 0 to 2; default(ItemChangeTypes) is Inserted.
 */
namespace TORBEVIA.Schedule
{
    public enum ItemChangeTypes
    {
        Inserted,
        Deleted,
        Changed
    }
}
