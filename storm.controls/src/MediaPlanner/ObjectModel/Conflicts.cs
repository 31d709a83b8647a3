/*
 * Declares Conflicts, an int-backed enum of conflict codes. No values are set explicitly, so
 * members run consecutively from zero in declaration order, including across the multi-member
 * lines below.
 */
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
        /// <summary>
        /// None is 0, so a Conflicts value that is left unassigned or created with
        /// default(Conflicts) equals None.
        /// </summary>
        None,
        BlockLengthOverflow,
        WholenessViolation,
        AttributeConflict,
        SpotIsAbsent,
        BlockTrailerCountOverflow,
        PhonogramMarkedDeleted,
        /// <summary>
        /// The four trailer-count codes, from first to last, hold 7 to 10.
        /// </summary>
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
        /// <summary>
        /// This member is 21, so ActiveMediaplanIsnotSuidable, the first member on the next line,
        /// is 22. Inserting a member anywhere above shifts every later value.
        /// </summary>
        PhWithoutBroadcastInBlockWithBroadcast,
        // The conflicts of the media planner's block checks, closed days and advertising schedule.
        ActiveMediaplanIsnotSuidable, ActiveMediaplanWithOffBlackFormat, AdjacentCompetition, AdjacentDate,
        /// <summary>
        /// AdjacentDate ends the previous line at 25, so AdjacentExclusiveCompetition is 26.
        /// </summary>
        AdjacentExclusiveCompetition, AdjacentFrequency, AdjacentRepeat, AdjacentSy, AdjacentTime,
        AllowedBlockDuplicate, AllowedBlockDuplicateInWeek, BillRestoreError, BlockFullLengthOverage,
        BlockNonEmptyLengthOverage, BreakDuplication, BroadcastAtPhonogramDiffersFromBroadcastAtBlock,
        CanNotUseOpenedMediaplanForIntegrationSpot, ClosedDayContentError, ClosedDayControlError,
        ClosedDayDirectDuplicateExtensionError, ClosedDayExtensionError, ClosedDayInnerPhonogramDurationError,
        ContentConflict, CrossBlocks, DisallowDuplicate, DurationIsZeroAtPhonogram, EditClosedDayBlockError,
        EveningPrimeExtensionConflict, FailBlock, FilenameIsEmptyAtPhonogram, FirstInBlockCollision,
        FrequencyInExternalPhonogramDiffersFromDefault, GlobalFialure, IncorrectDensity, LengthOverflow,
        LimitBlockDensity, MaxScheduleDensity, MorningPrimeExtensionConflict, NotEnogthCommercialPlace,
        OneClientInBlock, Overflow, PhonogramAndOutput, PhonogramIsnotSuidable,
        /// <summary>
        /// This pair holds 65 and 66 and is separate from PhWithBroadcastInBlockWithoutBroadcast
        /// and PhWithoutBroadcastInBlockWithBroadcast at 20 and 21.
        /// </summary>
        PhonogramWithBroadcastAddedToBlockWithoutBroadcast,
        PhonogramWithoutBroadcastAddedToBlockWithBroadcast, PhonogramWithoutPhonogramLabel,
        PreviousPeriodDirectDurationError, PreviousPeriodOnclientDirectDurationError, Rating,
        RegionExtensionConflict, ReleasedPhonogram, RepeatInBreak, SecondInBlockCollision,
        SeveralSpotsInTheSameBlockWithSamePlanNumber, SpotHasBeenChanged, SpotHasNotBeenReleased,
        SpotsCountCollision, StartingAdvertisingBlocksOutside, ThirdInBlockCollision, Timetable,
        /// <summary>
        /// WorkTimeExtensionConflict is 84, the highest of the 85 members. A code appended after it
        /// gets 85, and the trailing comma lets it go straight on the next line.
        /// </summary>
        VoiceRepeatingForDay, Wharehouse, WorkTimeExtensionConflict,
    }
}
