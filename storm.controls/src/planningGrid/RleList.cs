using System;
using System.Collections.Generic;
using Wintellect.PowerCollections;

namespace storm.controls.planningGrid
{
  //
  //A List that stores it's data in a run length compressed form.
  //
  //<typeparam name="T">Type of data to be stored.</typeparam>
  internal class RleList<T>: IList<T>
  {
    /// <summary>
    /// One run. Its value holds from FromIndex up to the FromIndex of the next entry. The last
    /// entry in the list is a sentinel whose FromIndex is the total Count and whose Item is never
    /// read as data.
    /// </summary>
    private class Entry
    {
      public readonly T Item;
      public readonly int FromIndex;

      public Entry(T item, int fromIndex)
      {
        this.Item = item;
        this.FromIndex = fromIndex;
      }

      public Entry(int fromIndex)
      {
        Item = default(T);
        FromIndex = fromIndex;
      }
    }

    private readonly List<Entry> entries = new List<Entry>();

    /// <summary>
    /// Creates a new empty list.
    /// </summary>
    public RleList()
    {
      // An empty list is just the sentinel at 0, so entries never becomes empty and Count can
      // always read the last entry.
      entries.Add(new Entry(0));
    }

    #region Private Helpers

    /// <summary>
    /// Returns the run holding index, or -1 for a negative index. For index == Count it returns the
    /// sentinel, so callers can use the result as "the entry after the end".
    /// </summary>
    private int SearchEntry(int index)
    {
      // Bail out for Out of Range
      if(index < 0)
      {
        return -1;
      }
      if(index == Count)
      {
        return entries.Count - 1;
      }

      int min = 0;
      int max = entries.Count - 1;
      int count = entries.Count;
      while(min <= max)
      {
        int middle = (min + max) / 2;
        if(index < entries[middle].FromIndex)
        {
          max = middle - 1;
        }
        else if(middle < count - 1
          && index >= entries[middle + 1].FromIndex)
        {
          min = middle + 1;
        }
        else
        {
          return middle;
        }
      }
      // Only reached when index is past Count, where no entry matches.
      return -2;
    }

    /// <summary>
    /// Replaces a number of entries with a new array of entries.
    /// </summary>
    /// <param name="index">Index of the first entry that will be replaced.</param>
    /// <param name="count">Number of entries to be replaced.</param>
    /// <param name="newItems">New entries.</param>
    private void ReplaceEntries(int index, int count, ICollection<Entry> newItems)
    {
      // Resizes the slot first and then overwrites it in place. Placeholder entries only fill the
      // gap, and the copy replaces every one of them.
      if(newItems.Count > count)
      {
        entries.InsertRange(index + count,
          Algorithms.NCopiesOf<Entry>(newItems.Count - count, new Entry(default(T), 0)));
      }
      else if(newItems.Count < count)
      {
        entries.RemoveRange(index + newItems.Count, count - newItems.Count);
      }
      Algorithms.Copy<Entry>(newItems, entries, index);
    }

    /// <summary>
    /// Indicates wether this list contains only one item (is a plain list).
    /// </summary>
    /// <returns></returns>
    public bool IsPlain()
    {
      // One data run plus the sentinel makes 2 entries, so any list with a single run, or an empty
      // list, counts as plain.
      return entries.Count < 3;
    }
    /// <summary>
    /// Gets wether a block contains a certain item.
    /// Special care is taken when both items are null.
    /// </summary>
    /// <param name="block">The index of the block to be tested.</param>
    /// <param name="item">The item to be tested for.</param>
    /// <returns></returns>
    private bool BlockContains(int block, T item)
    {
      // Negative block numbers from SearchEntry and the sentinel are treated as "does not
      // contain", so Fill never merges into them.
      if(block < 0 || block >= entries.Count - 1)
      {
        return false;
      }

      if(ReferenceEquals(item, entries[block].Item))
      {
        return true;
      }

      // After the reference test, a null on one side cannot match, and Equals is never called on
      // null.
      if(ReferenceEquals(item, null) || ReferenceEquals(entries[block].Item, null))
      {
        return false;
      }

      return entries[block].Item.Equals(item);
    }

    #endregion

    #region IList<T> Members

    /// <summary>
    /// Gets or sets the item at a certain position.
    /// </summary>
    /// <param name="index">The position of the item.</param>
    public T this[int index]
    {
      get
      {
        if(index < 0 || index >= Count)
        {
          throw new ArgumentException("index");
        }
        int entry = SearchEntry(index);
        return entries[entry].Item;
      }
      set
      {
        Fill(value, index, 1);
      }
    }

    /// <summary>
    /// Gets the index of the first occurrence of an item.
    /// </summary>
    /// <param name="item">The item to be searched for.</param>
    /// <returns>The index of the item or -1 if it is not found.</returns>
    public int IndexOf(T item)
    {
      for(int i = 0; i < entries.Count - 1; i++)
      {
        // BlockContains handles null run values and null items.
        if(BlockContains(i, item))
        {
          return entries[i].FromIndex;
        }
      }
      return -1;
    }

    /// <summary>
    /// Inserts an item at a certain position.
    /// </summary>
    /// <param name="index">The index where the item should be placed.</param>
    /// <param name="item">The item to be inserted.</param>
    public void Insert(int index, T item)
    {
      Insert(index, item, 1);
    }

    /// <summary>
    /// Removes the item at a certain position.
    /// </summary>
    /// <param name="index">The index of the item to be removed.</param>
    public void RemoveAt(int index)
    {
      RemoveAt(index, 1);
    }

    #endregion

    #region ICollection<T> Members

    /// <summary>
    /// Appends an item at the end of the list.
    /// </summary>
    /// <param name="item">The item to be added.</param>
    public void Add(T item)
    {
      Insert(Count, item);
    }

    /// <summary>
    /// Removes all items from the list.
    /// </summary>
    public void Clear()
    {
      entries.Clear();
      entries.Add(new Entry(0));
    }

    /// <summary>
    /// Gets wether the list contains a certain item.
    /// </summary>
    /// <param name="item">The item to be searched for.</param>
    /// <returns></returns>
    public bool Contains(T item)
    {
      return !(IndexOf(item) == -1);
    }

    /// <summary>
    /// Copies the items of the list into an array.
    /// </summary>
    /// <param name="array">The array to be filled.</param>
    /// <param name="arrayIndex">The position in the array where copying starts.</param>
    public void CopyTo(T[] array, int arrayIndex)
    {
      // Copies only as many items as fit after arrayIndex; each access does a binary search, so
      // this costs O(n log runs).
      int count = array.Length - arrayIndex;
      if(count > Count)
      {
        count = Count;
      }
      for(int i = 0; i < count; i++)
      {
        array[i + arrayIndex] = this[i];
      }
    }

    /// <summary>
    /// Gets the number of items in the list.
    /// </summary>
    public int Count
    {
      // The sentinel's FromIndex is the end of the last run and therefore the total item count.
      get { return entries[entries.Count - 1].FromIndex; }
    }

    public bool IsReadOnly
    {
      get { return false; }
    }

    /// <summary>
    /// Removes a specified item from the List.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    /// <remarks>
    /// This method calls IndexOf to determine the index of the item to be 
    /// removed. It then calls RemoveAt to remove the item from the list.
    /// 
    /// If the item is not found IndexOf returns -1 and Remove simply return false.
    /// If the item is found returns true.
    /// </remarks>
    public bool Remove(T item)
    {
      int index = IndexOf(item);
      if(index == -1)
      {
        return false;
      }
      RemoveAt(index);
      return true;
    }

    #endregion

    #region IEnumerable<T> Members

    /// <summary>
    /// Gets an enumerator for the list.
    /// </summary>
    /// <returns>Returns a generic enumerator for the List of type T.</returns>
    public IEnumerator<T> GetEnumerator()
    {
      // The loop stops before the sentinel. Each run is expanded back to one yield per item.
      for(int i = 0; i < entries.Count - 1; i++)
      {
        Entry entry = entries[i];
        int last = entries[i + 1].FromIndex;
        for(int j = entry.FromIndex; j < last; j++)
          yield return entry.Item;
      }
    }

    #endregion

    #region IEnumerable Member

    /// <summary>
    /// Gets an enumerator that enumerates the list.
    /// </summary>
    /// <returns>Returns an enumerator over the list.</returns>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion

    #region IndicesOf and RangesOf

    /// <summary>
    /// Generates all indices where a certain item is present.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public IEnumerable<int> IndicesOf(T item)
    {
      return IndicesOf(item, 0, Count);
    }

    /// <summary>
    /// Generates all indices where a certain item is present in a range of
    /// the list.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public IEnumerable<int> IndicesOf(T item, int index, int count)
    {
      foreach(ListRange range in RangesOf(item, index, count))
      {
        // range.Last is exclusive here, so the index range.Last is not yielded.
        for(int i = range.Index; i < range.Last; i++)
          yield return i;
      }
    }

    /// <summary>
    /// Gets a list of all ranges that contain a certain item.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public IEnumerable<ListRange> RangesOf(T item)
    {
      return RangesOf(item, 0, Count);
    }

    /// <summary>
    /// Gets a list of all ranges of a range in the list that contain a certain item.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public IEnumerable<ListRange> RangesOf(T item, int index, int count)
    {
      // Every matching run is clipped to the requested range; runs outside it are skipped.
      int end = index + count;
      for(int i = 0; i < entries.Count - 1; i++)
      {
        Entry entry = entries[i];

        if(!entry.Item.Equals(item))
          continue;

        int from = Math.Max(entry.FromIndex, index);
        int to = Math.Min(entries[i + 1].FromIndex, end);
        if(from >= to)
          continue;

        // yield the range the item covers
        yield return new ListRange(
          from,
          to - from);

      }
    }

    /// <summary>
    /// Turns the list into an rle list, where the input item is true, and all
    /// other positions are false.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public RleList<bool> SetOf(T item)
    {
      // The new list starts with only its sentinel at 0, and a true and a false entry are appended
      // for each match. Positions before the first match stay where the constructor put them, and
      // a sentinel at Count closes the list when the last match ends early.
      RleList<bool> result = new RleList<bool>();
      foreach(ListRange range in this.RangesOf(item))
      {
        result.entries.Add(new RleList<bool>.Entry(true, range.Index));
        result.entries.Add(new RleList<bool>.Entry(false, range.Last));
      }
      if(result.Count < Count)
      {
        result.entries.Add(new RleList<bool>.Entry(Count));
      }
      return result;
    }

    /// <summary>
    /// Gets all ranges in the list.
    /// </summary>
    /// <returns></returns>
    public IEnumerable<ListRange> AllRanges
    {
      get
      {
        for(int i = 0; i < entries.Count - 1; i++)
        {
          Entry entry = entries[i];

          // yield the range the item covers
          yield return new ListRange(
            entry.FromIndex,
            entries[i + 1].FromIndex - entry.FromIndex);

        }


      }
    }

    #endregion

    public override bool Equals(object obj)
    {
      if(ReferenceEquals(this, obj))
      {
        return true;
      }

      if(!(obj is RleList<T>))
      {
        return false;
      }

      RleList<T> comparand = (RleList<T>)obj;

      if(comparand.entries.Count != this.entries.Count)
      {
        return false;
      }

      // Comparison is by run layout. Because Fill merges equal neighbours, the same values
      // normally give the same runs.
      for(int i = 0; i < entries.Count; i++)
      {
        if(comparand.entries[i].FromIndex != this.entries[i].FromIndex
          || !object.Equals(comparand.entries[i].Item, this.entries[i].Item))
        {
          return false;
        }
      }

      return true;
    }

    public override int GetHashCode()
    {
      int result = 0;
      // The ListRange leaves out the sentinel, so only data runs feed the hash.
      foreach(int i in new ListRange(0, entries.Count - 1))
      {
        result = result ^ (entries[i].FromIndex ^ entries[i].Item.GetHashCode());
      }
      return result;
    }

    public ListRange GetPlainRange(int index)
    {
      // index must fall inside a data run; the sentinel has no following entry to read.
      int from = SearchEntry(index);
      return new ListRange(entries[from].FromIndex, entries[from + 1].FromIndex - entries[from].FromIndex);
    }

    public void Convert(ListRange range, Converter<T, T> converter)
    {
      // Works one run at a time, so the converter runs once per run piece instead of once per
      // item.
      while(range.Count > 0)
      {
        ListRange entryRange = GetPlainRange(range.Index);
        int last = entryRange.Last <= range.Last ? entryRange.Last : range.Last;
        ListRange actualRange = new ListRange(range.Index, last - range.Index);
        // When the piece is a whole run, the run is rewritten in place without changing the entry
        // count. A partial run goes through Fill, which splits it and merges neighbours.
        if(actualRange == entryRange)
        {
          int entry = SearchEntry(actualRange.Index);
          entries[entry] = new Entry(
            converter(entries[entry].Item),
            actualRange.Index);
        }
        else
        {
          Fill(converter(this[actualRange.Index]), actualRange);
        }
        // Moves on to what is left of the range after this piece; it ends when Count reaches 0.
        range = new ListRange(actualRange.Last, range.Last - actualRange.Last);
      }
    }

    /// <summary>
    /// Converts all items in the RleList according to a conversion function.
    /// </summary>
    /// <param name="converter">Function to convert an item. Usualy you would
    /// change the value of the item (e. g. increment it) and return 
    /// the result.</param>
    public void Convert(Converter<T, T> converter)
    {
      Convert(All, converter);
    }

    public IEnumerable<T> GetDifferentValues()
    {
      Set<T> result = new Set<T>();
      for(int i = 0; i < entries.Count - 1; i++)
      {
        result.Add(entries[i].Item);
      }
      return result;
    }

    public void Fill(T item, ListRange range)
    {
      Fill(item, range.Index, range.Count);
    }

    public void Fill(T item, int from, int count)
    {
      // to is exclusive; filling 3 items from 2 covers positions 2, 3 and 4.
      int to = from + count;
      if(from < 0 || to > Count)
      {
        throw new ArgumentException("Invalid range specified");
      }

      // get the items previous to the range...
      int previousEntry = SearchEntry(from - 1);

      // and those behind it.
      int lastEntry = SearchEntry(to);

      // See if the previous item is already the filler item.
      if(BlockContains(previousEntry, item))
      {
        // if so, use it's range as our range start
        from = entries[previousEntry].FromIndex;
      }
      else
      {
        // otherwise use our last item as the range start
        previousEntry = SearchEntry(from);
      }

      // See if our lats item is already the filler item.
      if(BlockContains(lastEntry, item))
      {
        // if so, use it's range as our range end
        to = entries[lastEntry + 1].FromIndex;
      }
      else
      {
        // otherwise use the previous item as range end
        lastEntry = SearchEntry(to - 1);
      }
      
      // When we haven't been called previously to shrink the range to 0 size.
      if(previousEntry <= lastEntry)
      {

        List<Entry> newEntries = new List<Entry>();
        // do we have a "regrowth" segment? (old fill item used).
        if(from > entries[previousEntry].FromIndex)
        {
          newEntries.Add(entries[previousEntry]);
        }

        // add the fill content "normally"
        newEntries.Add(new Entry(item, from));

        // do we have a "regrowth" segment? (old fill item used).
        if(to < entries[lastEntry + 1].FromIndex)
        {
          newEntries.Add(new Entry(entries[lastEntry].Item, to));
        }

        // so now replace the entries with our new entries
        ReplaceEntries(previousEntry, lastEntry - previousEntry + 1, newEntries);
      }
    }

    /// <summary>
    /// Gets wether all values in a certain range are the same.
    /// </summary>
    /// <param name="range">The range to be examined.</param>
    /// <returns></returns>
    public bool IsPlain(ListRange range)
    {
      return IsPlain(range.Index, range.Count);
    }

    /// <summary>
    /// Gets wether all values starting at a certain index are the same for a 
    /// certain number of values.
    /// </summary>
    /// <param name="from">Index of the first value to be examined.</param>
    /// <param name="count">Number of values to be examined.</param>
    /// <returns></returns>
    public bool IsPlain(int from, int count)
    {
      // to is inclusive here, unlike Fill; a count of 0 compares the run before from.
      int to = from + count - 1;
      int fromEntry = SearchEntry(from);
      int toEntry = SearchEntry(to);

      // Equal run numbers mean no run boundary falls inside the range.
      return fromEntry == toEntry;
    }

    /// <summary>
    /// Gets a ListRange of all items in the List.
    /// </summary>
    public ListRange All
    {
      get { return new ListRange(0, Count); }
    }

    /// <summary>
    /// Inserts an item a number of times a certain position.
    /// </summary>
    /// <param name="index">The index where the first item should be placed.</param>
    /// <param name="item">The item to be inserted.</param>
    /// <param name="count">The number of items to be inserted.</param>
    public void Insert(int index, T item, int count)
    {
      // Zero is accepted as a no-op before the negative check, so only negative counts throw.
      if(count == 0)
      {
        return;
      }
      if(count < 1)
      {
        throw new ArgumentException("Must be equal or greater than 0.", "count");
      }

      if(index < 0 || index > Count)
      {
        throw new ArgumentException("Must be inside valid range.", "index");
      }

      // find the previous entry
      int previousEntry = SearchEntry(index - 1);

      // shift all remaining entries
      for(int i = previousEntry + 1; i < entries.Count; i++)
      {
        Entry entry = entries[i];
        entries[i] = new Entry(entry.Item, entry.FromIndex + count);
      }

      // insert at the beginning needs an extra entry in the entries list.
      if(previousEntry == -1)
      {
        // Shifting moved the first run off 0, so a placeholder run is needed to cover positions 0
        // to count - 1 before Fill.
        entries.Insert(0, new Entry(default(T), 0));
      }

      // Fill the new range
      Fill(item, index, count);
    }

    /// <summary>
    /// Removes a number of items starting at a certain position
    /// </summary>
    /// <param name="index">The index of the first item to be removed.</param>
    /// <param name="count">The number of items to be removed.</param>
    public void RemoveAt(int index, int count)
    {
      if(count < 1)
        throw new ArgumentException("Must be greater than 0", "count");
      int last = index + count - 1;
      if(index < 0 || last >= Count)
        throw new ArgumentException("Invalid range specified.");

      // find the first affected entry
      int first = SearchEntry(index);
      // Counts the run boundaries strictly inside the removed span. These entries are dropped, and
      // the first run and the one after the span are kept.
      int size = SearchEntry(last + 1) - first - 1;

      if(size > 0)
        entries.RemoveRange(first + 1, size);

      // shift all remaining entries to their new locations
      for(int i = first + 1; i < entries.Count; i++)
      {
        Entry entry = entries[i];
        entries[i] = new Entry(entry.Item, Math.Max(entry.FromIndex - count, index));
      }
    }
  }
}
