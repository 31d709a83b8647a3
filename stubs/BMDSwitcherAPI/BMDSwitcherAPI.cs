// Stand-in for the Blackmagic ATEM switcher SDK's COM interop assembly (BMDSwitcherAPI): the vision
// mixer is a device on the network, reached through the SDK's COM server, neither of which is here.
// Only what 067's BlackMagicATEM calls is declared; the discovery finds no switcher at any address,
// as on a machine without the ATEM software or a switcher, so ConnectTo fails with "no response".
using System;
using System.Runtime.InteropServices;

namespace BMDSwitcherAPI
{
    public enum _BMDSwitcherConnectToFailure
    {
        bmdSwitcherConnectToFailureNoResponse = 1,
        bmdSwitcherConnectToFailureIncompatibleFirmware = 2,
        bmdSwitcherConnectToFailureCorruptData = 3,
        bmdSwitcherConnectToFailureStateSync = 4,
        bmdSwitcherConnectToFailureStateSyncTimedOut = 5
    }

    public enum _BMDSwitcherPropertyId
    {
        bmdSwitcherPropertyIdProductName = 1
    }

    public enum _BMDSwitcherInputPropertyId
    {
        bmdSwitcherInputPropertyIdLongName = 1
    }

    public enum _BMDSwitcherMixEffectBlockPropertyId
    {
        bmdSwitcherMixEffectBlockPropertyIdProgramInput = 1,
        bmdSwitcherMixEffectBlockPropertyIdPreviewInput = 2,
        bmdSwitcherMixEffectBlockPropertyIdTransitionPosition = 3,
        bmdSwitcherMixEffectBlockPropertyIdTransitionFramesRemaining = 4,
        bmdSwitcherMixEffectBlockPropertyIdInTransition = 5
    }

    public interface IBMDSwitcherCallback
    {
        void PropertyChanged(_BMDSwitcherPropertyId propId);
        void Disconnected();
    }

    public interface IBMDSwitcherInputCallback
    {
        void PropertyChanged(_BMDSwitcherInputPropertyId propId);
    }

    public interface IBMDSwitcherMixEffectBlockCallback
    {
        void PropertyChanged(_BMDSwitcherMixEffectBlockPropertyId propId);
    }

    public interface IBMDSwitcher
    {
        void GetString(_BMDSwitcherPropertyId propId, ref string value);
        void AddCallback(IBMDSwitcherCallback callback);
        void RemoveCallback(IBMDSwitcherCallback callback);
        void CreateIterator(ref Guid iid, out IntPtr ppv);
    }

    public interface IBMDSwitcherInput
    {
        void GetInputId(out long inputId);
        void GetString(_BMDSwitcherInputPropertyId propId, ref string value);
        void AddCallback(IBMDSwitcherInputCallback callback);
        void RemoveCallback(IBMDSwitcherInputCallback callback);
    }

    public interface IBMDSwitcherInputIterator
    {
        void Next(out IBMDSwitcherInput input);
    }

    public interface IBMDSwitcherMixEffectBlock
    {
        void GetInt(_BMDSwitcherMixEffectBlockPropertyId propId, out long value);
        void SetInt(_BMDSwitcherMixEffectBlockPropertyId propId, long value);
        void GetFloat(_BMDSwitcherMixEffectBlockPropertyId propId, out double value);
        void GetFlag(_BMDSwitcherMixEffectBlockPropertyId propId, out int value);
        void AddCallback(IBMDSwitcherMixEffectBlockCallback callback);
        void RemoveCallback(IBMDSwitcherMixEffectBlockCallback callback);
    }

    public interface IBMDSwitcherMixEffectBlockIterator
    {
        void Next(out IBMDSwitcherMixEffectBlock block);
    }

    public interface IBMDSwitcherDiscovery
    {
        void ConnectTo(string deviceAddress, out IBMDSwitcher switcherDevice, out _BMDSwitcherConnectToFailure failReason);
    }

    /// <summary>
    /// The switcher discovery of the SDK: no switcher answers here.
    /// </summary>
    public class CBMDSwitcherDiscoveryClass : IBMDSwitcherDiscovery
    {
        public void ConnectTo(string deviceAddress, out IBMDSwitcher switcherDevice, out _BMDSwitcherConnectToFailure failReason)
        {
            switcherDevice = null;
            failReason = _BMDSwitcherConnectToFailure.bmdSwitcherConnectToFailureNoResponse;
            throw new COMException("No switcher answers at " + deviceAddress);
        }
    }
}
