/*
 * Builds a page of debug log records for one day from the text files in a log folder. GetLogStream
 * reads every file matching the day's name pattern through a MultipleFilesStream and cuts the
 * lines into records. It keeps the records that contain the requested stream id, then copies a
 * window chosen by sort order, offset and count into a memory stream rewound to its start. The
 * folder path and filter settings are data members, so the object travels to the service as a data
 * contract.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using TORBEVIA.Core;

namespace D3Services.Services.DbgLogService
{
    [DataContract(Namespace = "http://contracts.example")]
    public class DbgLogSimpleFilter : IFilter, IFilterApply
    {
        [DataMember]
        private string _logPath;

        [DataMember]
        private DbgLogFilterData _filterData;

        public DbgLogSimpleFilter(string logPath, DbgLogFilterData filterData)
        {
            _logPath = logPath;
            _filterData = filterData;
        }

        #region IFilter implementation
        public string ServiceLogPath
        {
            get
            {
                return _logPath;
            }
            set
            {
                _logPath = value;
            }
        }
        #endregion

        #region IFilterApply implementation

        public Stream GetLogStream()
        {
            try
            {
                string path = _logPath;
                path = path.ToUpper();

                if (!Directory.Exists(path))
                    return Stream.Null;

                DirectoryInfo info = new DirectoryInfo(path);
                // File names must contain the ViewDate as yyyy-MM-dd between underscores to match
                // the pattern *_yyyy-MM-dd_*.txt.
                string searchFor = string.Format("*_{0}_*.txt", _filterData.ViewDate.ToString("yyyy-MM-dd"));

                List<string> recordsList = new List<string>();
                string record;
                var stream = new MultipleFilesStream(info, searchFor);
                using (var stringReader = new StreamReader(stream, Encoding.UTF8))
                {
                    int newLinesCount = 0;
                    var sb = new StringBuilder();

                    //Read filestreams
                    while ((record = stringReader.ReadLine()) != null)
                    {
                        sb.AppendLine(record);
                        // A record ends once six or more " @ " separators have been counted across
                        // its lines, whether they sit on one line or are spread over several.
                        // Lines left after the last complete record are not returned.
                        newLinesCount += Regex.Matches(record, " @ ").Count;

                        // Create new record
                        if (newLinesCount < 6) continue;
                        record = sb.ToString();
                        newLinesCount = 0;
                        sb.Clear();
                        // An empty LogStreamId keeps every record. Otherwise the id is matched
                        // anywhere in the record text, case-sensitively.
                        if (string.IsNullOrEmpty(_filterData.LogStreamId) || record.Contains(_filterData.LogStreamId))
                            recordsList.Add(record);
                    }
                }
                stream.Dispose();

                //skip, take
                Stream logStream = new MemoryStream();
                byte[] textBytes;
                if (_filterData.SortOrder == DbgLogSortOrder.ASC)
                {
                    // Ascending pages count from the oldest record. With 150 records, offset 10
                    // and 200 per request, take is capped at 150, and records 10 to 149 are
                    // written.
                    int skip = _filterData.LogItemsOffset;
                    if (skip < 0)
                        skip = 0;
                    int take = skip + _filterData.LogItemsForRequest;
                    if (take > recordsList.Count)
                        take = recordsList.Count;

                    if (skip < take)
                    {
                        for (int i = skip; i < take; i++)
                        {
                            textBytes = Encoding.UTF8.GetBytes(recordsList[i]);
                            logStream.Write(textBytes, 0, textBytes.Length);
                        }
                    }
                }
                else if (_filterData.SortOrder == DbgLogSortOrder.DESC)
                {
                    // Descending pages count back from the newest record. With 150 records, offset
                    // 10 and 200 per request, skip is 140 and take is clamped to 0, so records 139
                    // down to 0 are written, each followed by an extra newline.
                    int skip = recordsList.Count - _filterData.LogItemsOffset;
                    int take = skip - _filterData.LogItemsForRequest;
                    if (take < 0)
                        take = 0;

                    if (skip > 0)
                    {
                        for (int i = skip - 1; i >= take; i--)
                        {
                            textBytes = Encoding.UTF8.GetBytes(String.Format("{0}\n", recordsList[i]));
                            logStream.Write(textBytes, 0, textBytes.Length);
                        }
                    }

                }
                recordsList.Clear();

                if (logStream != null)
                    logStream.Position = 0;

                return logStream;
            }
            catch (Exception) { }
            return Stream.Null;
        }
        #endregion
    }
}
