/*
 * Builds and parses timestamped debug log file names in two layouts. D3 names look like
 * process_yyyy-MM-dd_HH_mm_ss_fff.txt. D2 names put a double underscore before a
 * seconds-resolution time, as in process_yyyy-MM-dd__HH_mm_ss.txt, and continuation parts insert a
 * four-digit number before .txt. ExtractDateTimeFromFileName tries the D3 pattern first and then
 * the D2 pattern. It returns DateTime.MinValue when neither matches, which DebugLogCleaner treats
 * as not a log file.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace TORBEVIA.Core {
    public static class DebugLogFileName {
        /// <summary>
        /// Only D2 and D2PART have explicit cases in FormatLogFileNameByType; D3 and any other
        /// value use the D3 layout.
        /// </summary>
        public enum Type {
            D3      =  3,
            D2      =  2,
            D2PART  = 21,
        }

        private const string _dbgLogFileNameD3          = @"{0}_{1:yyyy-MM-dd_HH_mm_ss_fff}.txt"    ;
        private const string _dbgLogFileNameD2first     = @"{0}_{1:yyyy-MM-dd__HH_mm_ss}.txt"       ;
        /// <summary>
        /// {2:0000} pads the part number to at least four digits, so part 1 becomes .0001 and part
        /// 12345 keeps all five digits.
        /// </summary>
        private const string _dbgLogFileNameD2subsq     = @"{0}_{1:yyyy-MM-dd__HH_mm_ss}.{2:0000}.txt";

        public static string FormatLogFileNameD3(string process_name, DateTime created_stamp) {
            return string.Format(_dbgLogFileNameD3, process_name, created_stamp);
        }

        public static string FormatLogFileNameD2(string process_name, DateTime created_stamp) {
            return string.Format(_dbgLogFileNameD2first, process_name, created_stamp);
        }

        public static string FormatLogFileNameD2part(string process_name, DateTime created_stamp, uint part_no) {
            return string.Format(_dbgLogFileNameD2subsq, process_name, created_stamp, part_no);
        }

        public static string FormatLogFileNameByType(Type fntyp, string process_name, DateTime created_stamp) {
            switch (fntyp) {
                case Type.D2        : return FormatLogFileNameD2        (process_name, created_stamp);
                // Asking for a D2PART name by type always yields part 1.
                case Type.D2PART    : return FormatLogFileNameD2part    (process_name, created_stamp, 1u);
                default             : return FormatLogFileNameD3        (process_name, created_stamp);
            }
        }

        /// <summary>
        /// Any directory part is dropped first, so a full path and a bare name give the same
        /// result.
        /// </summary>
        public static DateTime ExtractDateTimeFromFileName(string s) {
            s               = Path.GetFileName(s);
            var dtd3t = ExtractDateTimeFromD3LogFileName(s);
            if (dtd3t == DateTime.MinValue) {
                dtd3t = ExtractDateTimeFromD2LogFileName(s);
            }
            return dtd3t;
        }

        /// <summary>
        /// Matches the D3 layout with millisecond precision; the optional trailing .zip group lets
        /// a compressed log keep the stamp of the file it came from. Digits that form an impossible
        /// date or time make the DateTime constructor throw ArgumentOutOfRangeException instead of
        /// returning MinValue.
        /// </summary>
        private static DateTime ExtractDateTimeFromD3LogFileName(string s) {
            var         re1 =
                    new Regex(@"(?<appname>.+)_(?<year>\d{4})-(?<mnth>\d{2})-(?<mday>\d{2})_(?<hour>\d{2})_(?<minu>\d{2})_(?<seco>\d{2})_(?<mili>\d{3})\.(?<ext>[^.]+)(?<ext2>.zip)?$");
            var         m1  = re1.Match(s);
            var         gc  =       m1.Groups.Count - 1;
            if (!m1.Success || gc != 9 && gc != 10) {
                return DateTime.MinValue;
            }
            return new DateTime(
                  int.Parse(m1.Groups["year"].Value)
                , int.Parse(m1.Groups["mnth"].Value)
                , int.Parse(m1.Groups["mday"].Value)
                , int.Parse(m1.Groups["hour"].Value)
                , int.Parse(m1.Groups["minu"].Value)
                , int.Parse(m1.Groups["seco"].Value)
                , int.Parse(m1.Groups["mili"].Value)
                );
        }

        /// <summary>
        /// Matches D2 first-file and part names. The optional part group is ignored, so every part
        /// of one log yields the same stamp, and milliseconds are always 0.
        /// </summary>
        private static DateTime ExtractDateTimeFromD2LogFileName(string s) {
            var re1 =
                new Regex(@"(?<appname>.+)_(?<year>\d{4})-(?<mnth>\d{2})-(?<mday>\d{2})__(?<hour>\d{2})_(?<minu>\d{2})_(?<seco>\d{2})(?<part>.\d{4})?(?<ext>.[^.]+)(?<ext2>.zip)?$");
            var m1 = re1.Match(s);
            var gc = m1.Groups.Count - 1;
            if (!m1.Success || gc != 8 && gc != 9 && gc != 10) {
                return DateTime.MinValue;
            }
            return new DateTime(
                int.Parse(m1.Groups["year"].Value),
                int.Parse(m1.Groups["mnth"].Value),
                int.Parse(m1.Groups["mday"].Value),
                int.Parse(m1.Groups["hour"].Value),
                int.Parse(m1.Groups["minu"].Value),
                int.Parse(m1.Groups["seco"].Value),
                0
                );
        }
    }
}
