/*
 * Builds placeholder schedule entries through the factory: an informational item with a title, or
 * a rotation slot with no title. Each Schedule variant wraps the matching media item in a schedule
 * item and stamps its position in the block. When duration is omitted it defaults to
 * TimeSpan.Zero.
 */
using System;

using D3.Types.NetHelpers;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.Schedule.Types
{
    public static class IScheduleTypesFactoryExtender
    {
        /// <summary>
        /// MediaInfo must be created and assigned before PhonoType and PlanRuntime are set, because
        /// both are written through it.
        /// </summary>
        public static IMediaItem NewInfo(this IScheduleTypesFactory factory, string title, TimeSpan duration = default(TimeSpan))
        {
            var info = factory.CreateMediaItem();
            info.MediaInfo = factory.CreateMediaInfo();
            info.MediaInfo.PhonoType = PhonoType.INFO;
            info.Description = factory.CreateMediaDescription(title, null);
            info.MediaInfo.PlanRuntime = duration;

            return info;
        }

        /// <summary>
        /// Delegates media construction to NewInfo, so both carry the same INFO type, title and
        /// planned runtime.
        /// </summary>
        public static IScheduleItem NewScheduleInfo(this IScheduleTypesFactory factory, uint id_in_block, string title, TimeSpan duration = default(TimeSpan))
        {
            var info = factory.CreateScheduleItem(factory.NewInfo(title, duration));
            info.InBlockId = id_in_block;
            return info;
        }

        /// <summary>
        /// Unlike NewInfo, the description comes from the parameterless factory call, so the slot
        /// carries no title.
        /// </summary>
        public static IMediaItem NewRotation(this IScheduleTypesFactory factory, TimeSpan duration = default(TimeSpan))
        {
            var info = factory.CreateMediaItem();
            info.MediaInfo = factory.CreateMediaInfo();
            info.MediaInfo.PhonoType = PhonoType.PLACEHOLDER;
            info.MediaInfo.PlanRuntime = duration;
            info.Description = factory.CreateMediaDescription();
            return info;
        }

        /// <summary>
        /// Same pattern as NewScheduleInfo, but the wrapped item is a PLACEHOLDER rotation.
        /// </summary>
        public static IScheduleItem NewScheduleRotation(this IScheduleTypesFactory factory, uint id_in_block, TimeSpan duration = default(TimeSpan))
        {
            var info = factory.CreateScheduleItem(factory.NewRotation(duration));
            info.InBlockId = id_in_block;
            return info;
        }
    }
}
