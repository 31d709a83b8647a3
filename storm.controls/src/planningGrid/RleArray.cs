using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace storm.controls.planningGrid
{

  /// <summary>
  /// Implements an Array with run length compression
  /// 
  /// The Array is accessed like a normal .Net Array. Valid indices are
  /// determined by the FirstIndex and LastIndex Properties.
  /// 
  /// The Array is enumerable and will return it's values in order, once again
  /// only starting and ending with FirstIndex and LastIndex.
  /// </summary>
  /// <typeparam name="T">The type of values contained in the Array.</typeparam>
  internal class RleArray<T> : IEnumerable<T>
  {

    /// <summary>
    /// Offset subtracted from every external index to reach the zero-based position in the list; a
    /// firstIndex of 5 maps array index 7 to list position 2.
    /// </summary>
    private readonly int firstIndex;
    private readonly RleList<T> list = new RleList<T>();

    /// <summary>
    /// Wraps an existing list without copying it, so the new array and the caller share the same
    /// runs.
    /// </summary>
    protected RleArray(int firstIndex, RleList<T> list)
    {
      this.list = list;
      this.firstIndex = firstIndex;
    }

    /// <summary>
    /// Creates a new Rle Array,
    /// </summary>
    /// <param name="firstIndex">Index of the first item in the array.</param>
    /// <param name="lastIndex"> Index of the last item in the array.</param>
    public RleArray(int firstIndex, int lastIndex)
    {
      this.firstIndex = firstIndex;
      // The array starts as one run of default(T) covering every index; firstIndex 3 and lastIndex
      // 7 give a run of 5 items.
      list.Insert(0, default(T), lastIndex - firstIndex + 1);
    }

    public RleArray(ListRange range)
    {
      this.firstIndex = range.Index;
      this.list.Insert(0, default(T), range.Count);
    }

    #region Properties and Indexer

    /// <value>
    /// Gets the total number of items represented in this array.
    /// </value>
    public int Count
    {
      get { return list.Count; }
    }

    /// <value>
    /// Gets the index of the first item of the array.
    /// </value>
    public int FirstIndex
    {
      get { return firstIndex; }
    }

    /// <value>
    /// Gets the index of the last item of the array.
    /// </value>
    public int LastIndex
    {
      // Derived rather than stored, so it follows the list length; an empty list gives firstIndex
      // - 1.
      get { return firstIndex + list.Count - 1; }
    }

    /// <value>
    /// Gets a plain ListRange of all items in the array.
    /// </value>
    public ListRange All
    {
      get { return new ListRange(FirstIndex, Count); }
    }

    /// <summary>
    /// Gets or sets a certain item in the list. 
    /// </summary>
    public T this[int index]
    {
      get
      {
        // Indices below FirstIndex turn negative here and are rejected by the list.
        return list[index - firstIndex];
      }
      set
      {
        list[index - firstIndex] = value;
      }
    }
    #endregion

    #region List functions

    /// <summary>
    /// Fills the entire list with a certain value.
    /// </summary>
    /// <param name="value">The value all items in the list will set to.</param>
    public void Fill(T value)
    {
      Fill(value, All);
    }

    /// <summary>
    /// Fills a ListRange in the list with a certain value
    /// </summary>
    /// <param name="value">The value all items in the ListRange will set to.</param>
    /// <param name="range">The range to be filled.</param>
    public void Fill(T value, ListRange range)
    {
      // Only the start is shifted; the count passes through unchanged because both index spaces
      // have the same spacing.
      list.Fill(value, range.Index - firstIndex, range.Count);
    }

    /// <summary>
    /// Fills a Range in the list with a certain value
    /// </summary>
    /// <param name="value">The value all items in the ListRange will set to.</param>
    /// <param name="from">Beginning of the range to be filled.</param>
    /// <param name="count">Number of items to be filled in.</param>
    public void Fill(T value, int from, int count)
    {
      Fill(value, new ListRange(from, count));
    }

    /// <summary>
    /// Converts a specific ListRange in the array according to a conversion 
    /// function.
    /// </summary>
    /// <param name="range">The range to be converted.</param>
    /// <param name="converter">Function to convert an item. Usualy you would
    /// change the value of the item (e. g. increment it) and return the result.</param>
    public void Convert(ListRange range, Converter<T, T> converter)
    {
      list.Convert(new ListRange(range.Index - firstIndex, range.Count), converter);
    }

    /// <summary>
    /// Converts all items in the list according to a conversion function.
    /// </summary>
    /// <param name="converter">Function to convert an item. Usualy you would
    /// change the value of the item (e. g. increment it) and return the result.</param>
    public void Convert(Converter<T, T> converter)
    {
      Convert(All, converter);
    }

    /// <summary>
    /// Gets a list of all different values stored in this RleArray.
    /// </summary>
    /// <returns></returns>
    public IEnumerable<T> GetDifferentValues()
    {
      return list.GetDifferentValues();
    }

    /// <summary>
    /// Gets a list of all ranges that contain a certain value.
    /// </summary>
    /// <param name="value">The value to be searched for.</param>
    /// <returns></returns>
    public IEnumerable<ListRange> RangesOf(T value)
    {
      foreach(ListRange range in list.RangesOf(value))
      {
        // Ranges come back from the list zero-based and are shifted back into array indices before
        // they are yielded.
        yield return new ListRange(range.Index + firstIndex, range.Count);
      }
    }

    /// <summary>
    /// The bool array reuses firstIndex so its indices line up with this array.
    /// </summary>
    public RleArray<bool> SetOf(T value)
    {
      return new RleArray<bool>(firstIndex, list.SetOf(value));
    }

    /// <summary>
    /// Gets all indices where a certain value is present.
    /// </summary>
    /// <param name="value">The value to be searched.</param>
    /// <returns></returns>
    public IEnumerable<int> IndicesOf(T value)
    {
      foreach(ListRange range in RangesOf(value))
      {
        foreach(int index in range)
          yield return index;
      }
    }

    /// <summary>
    /// Gets wether all values in this array are the same.
    /// </summary>
    /// <returns></returns>
    public bool IsPlain()
    {
      return IsPlain(All);
    }

    /// <summary>
    /// Gets wether all values in a certain range are the same.
    /// </summary>
    /// <param name="range">The range to be examined.</param>
    /// <returns></returns>
    public bool IsPlain(ListRange range)
    {
      return list.IsPlain(range.Index - firstIndex, range.Count);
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
      return IsPlain(new ListRange(from, count));
    }

    /// <summary>
    /// Gets all ranges of the RleArray.
    /// </summary>
    /// <returns></returns>
    public IEnumerable<ListRange> AllRanges
    {
      get
      {
        foreach(ListRange range in list.AllRanges)
        {
          yield return new ListRange(range.Index + firstIndex, range.Count);
        }
      }
    }

    public override bool Equals(object obj)
    {
      if(ReferenceEquals(this, obj))
      {
        return true;
      }

      RleArray<T> comparand = obj as RleArray<T>;

      if(comparand == null)
      {
        return false;
      }

      // Two arrays are equal only when they start at the same index and hold the same runs; the
      // same values at shifted indices compare unequal.
      return comparand.firstIndex == this.firstIndex
        && this.list.Equals(comparand.list);
    }

    public override int GetHashCode()
    {
      return list.GetHashCode() ^ firstIndex;
    }

    /// <summary>
    /// Gets an enumerator for this array.
    /// </summary>
    /// <returns></returns>
    public IEnumerator<T> GetEnumerator()
    {
      return list.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
    #endregion
  }
}
