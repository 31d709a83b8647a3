/*
 * Collects IFileInfoChange entries in the order they were added. Items returns the live list, so
 * anything added through it also shows up in ChangesCount.
 */
using System.Collections.Generic;

namespace TORBEVIA.ScheduleManager.CatalogManager
{
    public class FileInfoChanges : IFileInfoChanges
    {
        List<IFileInfoChange> changedItems = new List<IFileInfoChange>();

        public FileInfoChanges()
        {
        }

        public List<IFileInfoChange> Items
        {
            get { return changedItems; }
        }

        public void Add(IFileInfoChange data)
        {
            changedItems.Add(data);
        }

        public int ChangesCount
        {
            get { return changedItems.Count; }
        }
    }
}
