using System;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Serializable so conflict results can cross serialization boundaries; member order fixes the
    /// underlying values, so append new codes rather than reordering.
    /// </summary>
    [Serializable]
    public enum Conflicts
    {
        None,
        BlockLengthOverflow,
        WholenessViolation,
        AttributeConflict,
        SpotIsAbsent,
        BlockTrailerCountOverflow,
        PhonogramMarkedDeleted,
        MoreThenOneFirstTrailer,
        MoreThenOneSecondTrailer,
        MoreThenOneThirdTrailer,
        MoreThenOneLastTrailer,
        SpotDoNotContainSectoring,
        MoreThenOneSpotInBlockForClient,
        VoiceRepeatBlockCheck,
        MinNonRepeatableIntervalCheck,
        SpotRuntimeIsEmpty,
        BadFrequency,
        BlockNotFound,
        PhonogramBroadcastNotEqualsToBlockBroadcast,
        SpotsWithSamePositions,
        PhWithBroadcastInBlockWithoutBroadcast,
        PhWithoutBroadcastInBlockWithBroadcast,
    }
}
