/*
 * Splits a byte stream of log text, fed in chunks of any size, into LogItem records. PushByteArray
 * scans each chunk for the current separator pattern and records each match in
 * SeparatorCollection. It holds back trailing bytes that may begin a separator and appends the
 * rest to ParserByteBuffer. The first end of line closes a metadata line; after that,
 * FindSeparator cycles each line through six subItemSep separators and one EndLine. Once a line
 * end is seen, ParseByteBuffer turns the complete lines into items and drops their bytes and
 * records, keeping the partial line for the next chunk.
 */
using TORBEVIA.LogView.Helpers;
using NetHelpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace TORBEVIA.LogView.Models
{
    public class LogParser : IParser
    {
        /// <summary>
        /// Stays true until the first end of line is matched; while it is set, the pattern stays
        /// EndLine and FindSeparator does not advance.
        /// </summary>
        private bool IsMetaData = true;
        private byte[] ActualPattern = ConstantLibrary.EndLine;

        /// <summary>
        /// Holds the bytes still to scan: the new chunk, preceded by any tail bytes from the
        /// previous call that matched the start of a separator.
        /// </summary>
        private byte[] TmpMatchesArray = new byte[0];
        /// <summary>
        /// Bytes of lines not yet parsed; separator records point into this array.
        /// </summary>
        private byte[] ParserByteBuffer = new byte[0];
        private bool HasEndOfLine = false;
        /// <summary>
        /// Starts with a default record that marks the start of the metadata line. Each end of line
        /// adds one more record that marks the start of the next line, so every data line adds
        /// eight records.
        /// </summary>
        private List<SeparatorRecord> SeparatorCollection = new List<SeparatorRecord>(8) { new SeparatorRecord() };

        private Encoding FileEncoding;

        public LogParser(Encoding FileEncoding)
        {
            this.BeginFileParse(FileEncoding);
        }

        public string MetaData { get; private set; }


        private int _findSeparator = 1;
        /// <summary>
        /// Number of the next separator in the current line; the setter also picks the pattern to
        /// look for. Example: 6 selects subItemSep, 7 selects EndLine, and 8 wraps back to 1 with
        /// subItemSep.
        /// </summary>
        private int FindSeparator
        {
            get
            {
                return _findSeparator;
            }
            set
            {
                switch (value)
                {
                    case 8:
                        {
                            _findSeparator = 1;
                            ActualPattern = ConstantLibrary.subItemSep;
                        }
                        break;

                    case 7:
                        {
                            _findSeparator = value;
                            ActualPattern = ConstantLibrary.EndLine;
                        }
                        break;

                    default:
                        {
                            _findSeparator = value;
                            ActualPattern = ConstantLibrary.subItemSep;
                        }
                        break;
                }
            }
        }
        #region IParser Members

        public void BeginFileParse(Encoding FileEncoding)
        {
            this.FileEncoding = FileEncoding;
        }

        public void EndFileParse()
        {
            // ParseByteBuffer and PushSeparatorRecord use these without null checks, so the parser
            // must not be fed after this call.
            ParserByteBuffer = null;
            TmpMatchesArray = null;
            SeparatorCollection = null;
        }

        /// <summary>
        /// Returns null until an end of line has been seen since the last parse; otherwise it
        /// returns the items parsed, which may be empty when only the metadata line was complete.
        /// </summary>
        public IList<LogItem> PushByteArray(byte[] Buffer, int NumberOfByteReaded)
        {
            IList<LogItem> itemsList = null;

            TmpMatchesArray = ByteArraysCombiner.CombineArrays(TmpMatchesArray, Buffer, NumberOfByteReaded);
            var countEquals = 0;
            // GetNumberOfEqualElement moves i past each full match. It returns nonzero only for a
            // pattern prefix cut off by the end of the array, which ends the loop, so countEquals
            // ends as the length of that tail.
            for (int i = 0, length = TmpMatchesArray.Length; i < length; i++)
            {
                countEquals = GetNumberOfEqualElement(TmpMatchesArray, ref i);
            }

            MoveTmpByteArrayToByteBuffer(countEquals);

            if (HasEndOfLine)
            {
                itemsList = ParseByteBuffer();
            }
            return itemsList;
        }

        #endregion

        /// <summary>
        /// Example: with 100 scanned bytes and equalElement 2, the first 98 go to ParserByteBuffer
        /// and the last 2 stay behind to be rescanned with the next chunk. With 0, everything moves
        /// and an empty array is left.
        /// </summary>
        private void MoveTmpByteArrayToByteBuffer(int equalElement)
        {
            byte[] tmp;
            var newTmpByteArray = new byte[equalElement];

            if (equalElement != 0)
            {
                // перемещаем в начале массива
                tmp = new byte[TmpMatchesArray.Length - equalElement];
                Buffer.BlockCopy(TmpMatchesArray, 0, tmp, 0, TmpMatchesArray.Length - equalElement);
                Buffer.BlockCopy(TmpMatchesArray, TmpMatchesArray.Length - equalElement, newTmpByteArray, 0, equalElement);
            }
            else
            {
                tmp = TmpMatchesArray;
            }

            ParserByteBuffer = ByteArraysCombiner.CombineArrays(ParserByteBuffer, tmp);
            TmpMatchesArray = newTmpByteArray;
        }

        /// <summary>
        /// Walks end-of-line records at a stride of eight. Each line is built from the records
        /// between the previous line's start record and its own end-of-line record.
        /// </summary>
        private List<LogItem> ParseByteBuffer()
        {
            int prevPosition = 0;
            var firstIndex = SeparatorCollection.FindIndex(0, item => item.SeparatorType == SeparatorType.EndOfLine);

            var logRecordsList = new List<LogItem>(1 + (SeparatorCollection.Count - firstIndex) / 8);

            // Example on a fresh parser: the metadata end of line is record 1, so the call (0,1)
            // stores the metadata; the next line uses records 2 to 8 and ends at record 9, then
            // 17, and so on.
            for (; firstIndex < SeparatorCollection.Count; firstIndex += 8)
            {
                LogItem logRecord = CreateLogRecord(prevPosition, firstIndex);
                if (logRecord != null)
                {
                    logRecordsList.Add(logRecord);
                }

                prevPosition = firstIndex + 1;
            }

            // firstIndex - 8 is the last end-of-line record that was handled; everything up to it
            // is removed.
            if (firstIndex != 0)
            {
                ClearAllRecord(firstIndex - 8);
            }

            return logRecordsList;
        }

        /// <summary>
        /// Reads each field as the bytes from one record's positionWithOffset up to the next
        /// record's position. The first call stores the metadata line and returns null, so no item
        /// is made for it.
        /// </summary>
        private LogItem CreateLogRecord(int startIndex, int endIndex)
        {
            var logRecord = new LogItem();

            // для первого байт массива
            if (string.IsNullOrEmpty(this.MetaData))
            {
                this.MetaData = FileEncoding.GetString(ParserByteBuffer,
                                           SeparatorCollection[0].positionWithOffset,
                                           SeparatorCollection[1].position - SeparatorCollection[0].positionWithOffset);
                logRecord = null;
            }
            else
            {
                // The record that opens the line, added after the previous end of line, is read as
                // case 0. Index 2 has no case, so that field is skipped.
                for (int i = startIndex; i < endIndex; i++)
                {
                    string val = FileEncoding.GetString(ParserByteBuffer,
                                                        SeparatorCollection[i].positionWithOffset,
                                                        SeparatorCollection[i + 1].position - SeparatorCollection[i].positionWithOffset);

                    switch (this.SeparatorCollection[i].index)
                    {
                        case 0: // threadID
                            // int.Parse and DateTime.Parse throw on text they cannot read, and the
                            // exception leaves PushByteArray.
                            logRecord.ThreadID = int.Parse(val, NumberStyles.HexNumber);
                            break;

                        case 1: // date
                            logRecord.DateTime = DateTime.Parse(val);
                            break;
                        case 3: // mainEvent
                            logRecord.MainEventID = EventCollection.Instance.GetIndexOfMainEvent(val);
                            break;
                        case 4: // subEvent
                            logRecord.SubEventID = EventCollection.Instance.GetIndexOfSubEvent(logRecord.MainEventID, val);
                            break;
                        case 5: // theme
                            logRecord.Theme = val;
                            break;
                        case 6: // description
                            logRecord.Description = val;
                            break;

                        case 7: // error ( fail )
                            logRecord.ErrorText = val;
                            break;
                    }
                }
            }
            return logRecord;
        }

        /// <summary>
        /// Добавляем запись о сепараторе
        /// </summary>
        private void PushSeparatorRecord(SeparatorRecord item)
        {
            // The scanned bytes are appended at ParserByteBuffer.Length only after the scan, so
            // this records where the current chunk will start in the buffer.
            item.startIndex = ParserByteBuffer.Length;
            this.SeparatorCollection.Add(item);

            if (item.SeparatorType == SeparatorType.EndOfLine)
            {
                // This extra record starts at the end of the separator and opens the next line's
                // first field, which makes eight records per line.
                this.SeparatorCollection.Add(new SeparatorRecord
                {
                    position = item.positionWithOffset
                });
                HasEndOfLine = true;
            }
        }

        /// <summary>
        /// Checks whether ActualPattern starts at index. On a full match it pushes a separator
        /// record, moves to the next pattern and returns 0. On a prefix cut off by the end of
        /// buffer, it returns the prefix length and moves index to the last byte.
        /// </summary>
        private int GetNumberOfEqualElement(byte[] buffer, ref int index)
        {
            var result = 0;

            if (buffer[index] == this.ActualPattern[0])
            {
                result = 1;

                for (int i = 1; i < this.ActualPattern.Length; i++)
                {
                    if ((index + i) == buffer.Length)
                    {
                        break;
                    }
                    if (buffer[index + i] == this.ActualPattern[i])
                    {
                        result++;
                        if (result == this.ActualPattern.Length)
                        {
                            // The type comes from a reference comparison with the pattern array
                            // currently used.
                            var separatorType = this.ActualPattern == ConstantLibrary.subItemSep ? SeparatorType.SubItem : SeparatorType.EndOfLine;
                            PushSeparatorRecord(new SeparatorRecord(index, this.ActualPattern.Length, separatorType, FindSeparator));

                            if (IsMetaData)
                            {
                                this.ActualPattern = ConstantLibrary.subItemSep;
                                this.IsMetaData = false;
                            }
                            else
                            {
                                this.FindSeparator = this.FindSeparator + 1;
                            }

                            // index moves to the last byte of the match so that the caller's i++
                            // resumes just after the separator.
                            index = index + (result - 1);
                            result = 0;
                            break;
                        }
                        else continue;
                    }
                    else
                    {
                        result = 0; break;
                    }
                }
            }

            if (result != 0)
            {
                index = index + (result - 1);
            }

            return result;
        }

        private void ClearAllRecord(int endIndex)
        {
            int removeChastSize = ClearSeparatorCollection(endIndex);
            ClearByteBuffer(removeChastSize);
            this.HasEndOfLine = false;
        }

        /// <summary>
        /// Keeps the records after endIndex, starting with the next line's opening record. Example:
        /// if the last handled line ends at byte 120, each kept record's startIndex drops by 120,
        /// and ClearByteBuffer cuts the same 120 bytes.
        /// </summary>
        private int ClearSeparatorCollection(int endIndex)
        {
            var removeChankSize = this.SeparatorCollection[endIndex].positionWithOffset;
            var newSeparatorCollection = new List<SeparatorRecord>(this.SeparatorCollection.Count - endIndex);
            for (int i = endIndex + 1; i < this.SeparatorCollection.Count; i++)
            {
                this.SeparatorCollection[i].startIndex -= removeChankSize;
                newSeparatorCollection.Add(this.SeparatorCollection[i]);
            }
            this.SeparatorCollection = newSeparatorCollection;
            return removeChankSize;
        }

        private void ClearByteBuffer(int bytePosition)
        {
            byte[] newParserByteBuffer = new byte[ParserByteBuffer.Length - bytePosition];
            Buffer.BlockCopy(ParserByteBuffer, bytePosition, newParserByteBuffer, 0, ParserByteBuffer.Length - bytePosition);
            ParserByteBuffer = newParserByteBuffer;
        }
    }
}
