/*
 * Splits a sequence into fixed-size pages read one after another. The constructor counts the items
 * once and derives the page count. GetNextPage returns the slice at the cursor and advances it,
 * and Reset puts the cursor back to zero. The source is enumerated again for each page, so a lazy
 * query reruns every time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TORBEVIA.Schedule.Types
{
    public class PageSplitter<T>
    {
        private readonly IEnumerable<T> _splitItems;
        private readonly int _pageSize;
        private readonly int _pagesCount;
        private int _currentPage;
        private readonly int _count;

        public PageSplitter(IEnumerable<T> split_items, int page_size = 100)
        {
            if (split_items == null)
            {
                throw new ArgumentNullException();
            }

            if (page_size <= 0)
            {
                throw new Exception("Page size can`t be 0 or less");
            }

            _splitItems = split_items;
            _pageSize = page_size;
            _count = split_items.Count();
            // Ceiling rounds a partial last page up: 250 items with page size 100 give 2.5, so 3
            // pages, and 0 items give 0 pages.
            _pagesCount = (int) Math.Ceiling((double) _count/(double) _pageSize);
            Reset();
        }

        public void Reset()
        {
            _currentPage = 0;
        }

        public int Count
        {
            get { return _count; }
        }

        public int Pages
        {
            get { return _pagesCount; }
        }

        public bool NextPageExists
        {
            // With 3 pages this is true while the cursor is 0, 1 or 2.
            get { return _count > 0 && _pagesCount > _currentPage; }
        }

        public int CurrentPages
        {
            get { return _currentPage; }
        }

        public IEnumerable<T> GetNextPage()
        {
            try
            {
                // With no items, the whole empty source is returned and the cursor still advances.
                if (_pagesCount == 0)
                {
                    return _splitItems;
                }
                int skip = _currentPage*_pageSize;
                return _splitItems.Skip(skip).Take(_pageSize);
            }
            finally
            {
                // The finally block advances the cursor after skip is computed, on every call.
                // Calls past the last page therefore yield empty slices.
                _currentPage++;
            }
        }
    }
}
