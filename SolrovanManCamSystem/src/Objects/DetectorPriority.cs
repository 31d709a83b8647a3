/*
 * Detector priority levels numbered 1 to 5 from Low to High; no member equals 0.
 */
namespace Solrovan.ManCamSystem.Objects
{
    public enum DetectorPriority
    {
        Low = 1,
        BelowMiddle = 2,
        Middle = 3,
        AboveMiddle = 4,
        High = 5
    }
}
