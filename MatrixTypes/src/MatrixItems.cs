/*
 * Bit-flag enums for a pin's operating state, its capabilities and its state flags, the bits of a
 * state change, and a plain enum of mix actions. MatrixPin.Load casts stored integers into the
 * first three, so their values must stay fixed.
 */
using System;
using Solrovan;
using D3API.Common.ValueContainer;

namespace MatrixTypes
{
    #region Structures

    [Flags]
    public enum AudioPinOpState
    {
        stateUndefined = 0x00000000,
        stateOffline = 0x00000001,
        stateOnline = 0x00000002
    }

    [Flags]
    public enum PinCaps
    {
        capsHasLevelIndicator = 0x00000001,
        capsHasVolumeControl = 0x00000002,
        capsHasMuteSwitch = 0x00000004,
        capsHasAudioDetector = 0x00000008,
        capsSingleConnOnly = 0x00000010,
        capsHasMixerVolControl = 0x00000020,
        capsNoConnDiscControl = 0x00000040,
        capsUsedAsCuePin = 0x00000080,
        capsHasClipDetector = 0x00000100,
    }

    [Flags]
    public enum MatrixPinState
    {
        None = 0x00000000,
        SignalPresent = 0x00000001,
        PinMuted = 0x00000002,
        MeteringActive = 0x00000004,
        FlagSignalValid = 0x00000008,
        FlagPinDisabled = 0x00000010,
        SignalClipped = 0x00000020,
        PinProtected = 0x00000040
    }

    [Flags]
    public enum StateActionBits
    {
        actNone = 0x0000,
        actGainLev = 0x0001,
        actMetrOff = 0x0002,
        actMetrOn = 0x0004,
        actDetThre = 0x0008,
        actDetOnTm = 0x0010,
        actDetOffTm = 0x0020,
        actMuteOff = 0x0040,
        actMuteOn = 0x0080,
        actClpThre = 0x0100,
        actClpOnTm = 0x0200,
        actClpOffTm = 0x0400,
        actProtectOn = 0x0800,
        actProtectOff = 0x1000,
        /// <summary>
        /// Equals the thirteen bits from actGainLev through actProtectOff ORed together: 0x0001 up
        /// to 0x1000 gives 0x1FFF. actSpecDel, at 0x8000, lies outside this mask.
        /// </summary>
        allValidActionBits = 0x1FFF,
        actSpecDel = 0x8000
    }

    /// <summary>
    /// Not a flags enum: one action applies at a time, and SetConn is the default in MatrixMixArgs.
    /// </summary>
    public enum MixAction
    {
        RepConn = 0,
        SetConn = 1,
        AddConn = 2,
        DelConn = 3,
        ChgGain = 4
    }



    #endregion
}
