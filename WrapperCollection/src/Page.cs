/*
 * One cache page holds the values array that a load fills, Wrapper slots for wrappers waiting on
 * data, and a Cts that is cancelled when the page is evicted. Its IsLoading flag stays set after a
 * successful load.
 */
using System;
using System.Threading;

namespace WrapperCollection
{
    public class Page<TKey, TValue>
    {
        public CancellationTokenSource Cts;

        public TValue[] Items { get; protected set; }

        public bool IsLoading { get; set; }

        int PageSize;
        public readonly int PageIndex;

        public DataWrapper<TKey, TValue>[] Wrapper { get; protected set; }

        public int Length
        {
            get
            {
                if (Items == null)
                {
                    return 0;
                }
                return Items.Length;
            }
        }

        /// <summary>
        /// Returns default until data arrives; an index past the length of Items throws from the
        /// array.
        /// </summary>
        public TValue this[int index]
        {
            get
            {
                if (index < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (Items == null)
                {
                    return default(TValue);
                }

                return Items[index];

            }
        }


        public Page(int pageSize, int pageIndex)
        {
            PageSize = pageSize;
            PageIndex = pageIndex;

            Cts = new CancellationTokenSource();

            Wrapper = new DataWrapper<TKey, TValue>[pageSize];

        }

        /// <summary>
        /// data must hold a value for every offset that has a wrapper. A last page with fewer keys
        /// still works, because wrappers exist only at valid offsets.
        /// </summary>
        public void UpdateData(TValue[] data)
        {
            Items = data;

            for (int i = 0; i < PageSize; i++)
            {
                DataWrapper<TKey, TValue> wrapper = Wrapper[i];
                if (wrapper != null)
                {
                    wrapper.Data = data[i];
                }
            }
        }
    }
}
