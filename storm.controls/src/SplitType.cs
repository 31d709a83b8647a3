/*
 * Enumerates two split modes, named AND and OR.
 */
namespace storm.controls
{
    public enum SplitType
    {
        AND,
        OR
    }
}
