/*
 * Wraps a list of grid blocks for one date, kept in DayOffset order. It finds the block covering a
 * time of day through a binary search whose results are cached per TimeSpan. Every mutating method
 * clears that cache, since stored indices would otherwise point at the wrong blocks. It also holds
 * a lazily created bag of invalid spots sorted by date, and a reference count that AddRef raises
 * and Dispose lowers.
 */
using System;
using System.Collections.Generic;
using MediaPlanner.ObjectModel;
using Generic = System.Collections.Generic;
using System.Collections;
using Wintellect.PowerCollections;

namespace MediaPlanner
{
    public class GridBlockList : Generic.IList<GridBlock>, IDisposable
    {
        public readonly DateTime Date;
        /// <summary>
        /// Starts at 1; once it reaches 0, AddRef no longer raises it.
        /// </summary>
        private int refCount = 1;
        private Generic.IList<GridBlock> list;
        /// <summary>
        /// Maps a queried time to a list index, or to -1 when no block covers it.
        /// </summary>
        private Generic.Dictionary<TimeSpan, int> offsetCache = new Generic.Dictionary<TimeSpan, int>();
        private OrderedBag<InvalidSpotInfo> invalidPhonograms;

        public GridBlockList(Generic.IList<GridBlock> list, DateTime date)
        {
            this.list = list;
            // Seeds the cache with each block's own start offset; if two blocks share an offset,
            // the later index wins.
            for (int i = 0; i < list.Count; ++i)
                this.offsetCache[list[i].DayOffset] = i;
            this.Date = date;
        }

        public int RefCount
        {
            get { return refCount; }
        }

        public OrderedBag<InvalidSpotInfo> InvalidPhonograms
        {
            get
            {
                return invalidPhonograms ?? (invalidPhonograms = new OrderedBag<InvalidSpotInfo>((a, b) => a.SpotDate.CompareTo(b.SpotDate)));
            }
        }

        public class InvalidSpotInfo
        {
            public GridBlockType BlockType { get; set; }

            public DateTime SpotDate { get; set; }

            public ReferenceSet<Phonogram>.ReferenceItem Spot { get; set; }

            public InvalidSpotInfo()
            {
            }

            public InvalidSpotInfo(GridBlockType block_type, DateTime spot_date, ReferenceSet<Phonogram>.ReferenceItem spot)
            {
                this.BlockType = block_type;
                this.SpotDate = spot_date;
                this.Spot = spot;
            }
        }

        public void Add(GridBlock item)
        {
            this.list.Add(item);
            // Re-sorting after the append keeps the order the indexer's binary search needs.
            Algorithms.SortInPlace(list, (a, b) => a.DayOffset.CompareTo(b.DayOffset));
            this.offsetCache.Clear();
        }

        public void Clear()
        {
            this.list.Clear();
            this.offsetCache.Clear();
        }

        public bool Contains(GridBlock item)
        {
            return this.list.Contains(item);
        }

        public void CopyTo(GridBlock[] array, int arrayIndex)
        {
            this.list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return this.list.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(GridBlock item)
        {
            this.offsetCache.Clear();
            return this.list.Remove(item);
        }

        public IEnumerator<GridBlock> GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        private IEnumerable<GridBlock> EnumerateReverse()
        {
            for (int i = this.list.Count - 1; i >= 0; --i)
                yield return this.list[i];
        }

        public IEnumerable<GridBlock> Reverse
        {
            get { return this.EnumerateReverse(); }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        public GridBlock this[TimeSpan ts]
        {
            get
            {
                GridBlock block = new GridBlock(-1);
                block.Hour = ts.Hours;
                // Splits ts into whole hours and remaining milliseconds so the probe can be
                // compared by DayOffset. For example, 10:02:30 gives Hour 10 and Offset 150000.
                block.Offset = (int)(ts - TimeSpan.FromHours(block.Hour)).TotalMilliseconds;
                int index;
                if (!this.offsetCache.TryGetValue(ts, out index))
                {
                    int c = Algorithms.BinarySearch(this.list, block, (a, b) => a.DayOffset.CompareTo(b.DayOffset), out index);
                    // A nonzero count means a block starts exactly at ts and index already points
                    // to it. Otherwise index is where ts would be inserted, so the candidate is
                    // the block before it. For example, with blocks at 10:00 (60000 ms long) and
                    // 10:05, a query for 10:00:30 falls in the first block, while 10:02 is past
                    // its end and gives -1.
                    if (c == 0)
                    {
                        //проверку нужно делать по дате блока, а не по времени вхождения в него, т.к. возможны случаи перекрытия нескольких блоков (DATE_TIME)
                        if (index >= 1)
                        {
                            index--;
                            block = this.list[index];
                            TimeSpan diff = ts - block.DayOffset;
                            if (diff.Ticks < 0 || diff >= TimeSpan.FromMilliseconds(block.Duration))
                                index = -1;
                        }
                        else
                        {
                            index = -1;
                        }
                    }
                    // Misses are cached too, so a repeated query for an uncovered time skips the
                    // search.
                    this.offsetCache[ts] = index;
                }

                if (index < 0)
                    return null;
                return this.list[index];
            }
        }

        public int IndexOf(GridBlock item)
        {
            return this.list.IndexOf(item);
        }

        /// <summary>
        /// Blocked so that callers use InsertBlock, which also clears the cache.
        /// </summary>
        void Generic.IList<GridBlock>.Insert(int index, GridBlock item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Inserts without re-sorting, so the index must keep DayOffset order for the indexer's
        /// search to work.
        /// </summary>
        public void InsertBlock(int index, GridBlock item)
        {
            this.list.Insert(index, item);
            this.offsetCache.Clear();
        }

        public void RemoveAt(int index)
        {
            this.list.RemoveAt(index);
            this.offsetCache.Clear();
        }

        GridBlock System.Collections.Generic.IList<GridBlock>.this[int index]
        {
            get { return this.list[index]; }
            set { throw new NotSupportedException(); }
        }

        public GridBlock this[int index]
        {
            get { return this.list[index]; }
        }

        public void AddRef()
        {
            if (this.refCount > 0) { ++this.refCount; }
        }

        /// <summary>
        /// Only lowers the count; the wrapped list is left in place.
        /// </summary>
        public void Dispose()
        {
            if (this.refCount > 0) { --this.refCount; }
        }
    }
}
