/*
 * Tests whether a root folder can be opened by opening a file named check_file inside it, and
 * returns Available only when that open succeeds.
 */
using System.IO;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.ScheduleManager.CatalogManager
{
    public class FileAvailableCheck
    {
        public FileAvailableCheck()
        {
        }

        public static CheckState Check(string rootPath)
        {
            // No separator is inserted, so rootPath must end with one: "D:\sched\" gives
            // "D:\sched\check_file".
            FileStream fs = SafeFileAccess.OpenFile(string.Format("{0}check_file", rootPath));
            if (fs == null)
            {
                return CheckState.NotAvailable;
            }

            fs.Close();
            fs.Dispose();

            return CheckState.Available;
        }
    }
}
