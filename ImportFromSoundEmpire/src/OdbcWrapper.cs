using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ImportFromSoundEmpire
{
    /// <summary>
    /// The ODBC driver manager calls (odbc32) that list the data source names of the machine.
    /// </summary>
    internal static class OdbcWrapper
    {
        public const short SQL_HANDLE_ENV = 1;
        public const int SQL_ATTR_ODBC_VERSION = 200;
        public const int SQL_OV_ODBC3 = 3;
        public const short SQL_FETCH_NEXT = 1;
        public const short SQL_FETCH_FIRST = 2;

        public static bool SqlSuccess(int result)
        {
            return result == 0 || result == 1;
        }

        [DllImport("odbc32.dll")]
        public static extern short SQLAllocHandle(short handle_type, int input_handle, out IntPtr output_handle);

        [DllImport("odbc32.dll")]
        public static extern short SQLSetEnvAttr(IntPtr env_handle, int attribute, IntPtr value, int string_length);

        [DllImport("odbc32.dll", CharSet = CharSet.Ansi)]
        public static extern short SQLDataSources(IntPtr env_handle, short direction, StringBuilder server_name, short buffer_length1, out short name_length1, StringBuilder description, short buffer_length2, out short name_length2);

        [DllImport("odbc32.dll")]
        public static extern short SQLFreeHandle(short handle_type, IntPtr handle);
    }
}
