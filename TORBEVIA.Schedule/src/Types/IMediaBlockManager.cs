/*
 * Disposable contract for blocks grouped by DateTime day. Days are added, removed and tested, and
 * blocks are added, updated, found and sorted. Air-time items are applied one day at a time.
 */
using System;
using System.Collections.Generic;

namespace TORBEVIA.Schedule.Types
{
    public interface IMediaBlockManager : IDisposable
    {
        IEnumerable<IMediaBlock> this[DateTime day] { get; }
        /// <summary>
        /// Two indexers: one for a single day and one for a from–to range.
        /// </summary>
        IEnumerable<IMediaBlock> this[DateTime from, DateTime to] { get; }
        Int32 DaysCount { get; }

        bool AddDay(DateTime day);
        bool AddDay(DateTime day, List<IMediaBlock> blocks);
        bool RemoveDay(DateTime day);
        Boolean DayExists(DateTime day);

        void AddBlock(IMediaBlock block);
        /// <summary>
        /// The new block comes first and the old block second.
        /// </summary>
        void UpdateBlock(IMediaBlock newBlock, IMediaBlock oldBlock);
        Boolean RemoveBlock(IMediaBlock block);
        Boolean BlockExists(DateTime day, IMediaBlock block);
        IMediaBlock FindBlock(DateTime day, String blockId);
        IMediaBlock FindBlock(String blockId);

        void Sort(DateTime day);
        void SortEachDay();

        void ApplyAirTimeItems(DateTime day, List<MediaScheduleItemAirTime> airTimeItems);
    }
}
