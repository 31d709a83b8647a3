/*
 * Two store kinds, Value (0) and Container (1); the default is Value.
 */
namespace TORBEVIA.Schedule.Types
{
    public enum D2StoreStoreType
    {
        Value,
        Container,
    }
}
