/*
 * Contract for a detector-driven device. CheckState evaluates a ViewLogicParam, and UpdateState
 * sets a DetectorState directly. The contract also exposes a priority, SwitchCount with
 * ResetSwitchCount, and two active-time values.
 */
using Solrovan.ManCamSystem.Objects.Driver;

namespace Solrovan.ManCamSystem.Objects
{
    public interface IDevice
    {
        string Id { get; }

        DeviceMap DeviceMap { get; }
        DetectorState State { get; }
        DetectorPriority Priority { get; }
        long SwitchCount { get; set; }
        double StateActiveTime { get; }
        double FullActiveTime { get; }

        void CheckState(ViewLogicParam param);
        void UpdateState(DetectorState state);
        void ResetSwitchCount();
        bool DetectorExists(string detectorId);
    }
}
