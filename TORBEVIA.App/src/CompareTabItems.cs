/*
 * Orders tab items by the sort index of their view model, comparing the two indices with
 * int.CompareTo.
 */
using Contracts;

namespace TORBEVIA.App 
{
    class CompareTabItems
    {
        public static int Compare(object x, object y)
        {
            var xsi = GetSortIndex(x);
            var ysi = GetSortIndex(y);

            return xsi.CompareTo(ysi);
        }

        private static int GetSortIndex(object view) 
        {
            var iv = view as IView;
            if (iv != null) 
            {
                var ioc = iv.ViewModel as ISort;
                if (ioc != null)
                    return ioc.SortIndex;
            }

            // Objects that are not an IView, or whose view model is not ISort, get -1.
            return -1;
        }
    }
}
