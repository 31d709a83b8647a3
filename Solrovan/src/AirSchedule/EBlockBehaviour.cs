/*
 * Behaviour of a schedule block, with -1 for unknown.
 */
namespace Solrovan.AirSchedule
{
    public enum EBlockBehaviour
    {
        BB_UNKNOWN = -1,
        BB_BROADAST = 0,
        BB_RETR = 1,
        BB_REPEAT = 2
    }
}
