/*
 * Writes IRecordObject rows as delimited text files on a background thread. WriteToLog queues a
 * record under a lock and signals the writer thread. That thread drains the queue and formats each
 * record through WriteLog, using the field order and minimum widths given to the constructor. A
 * new file, named after the time of its first record, is opened when the record date changes or a
 * record asks for one, and it starts with a header row when enabled. Changing Params stops
 * recording and then restarts it.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Solrovan;
using System.Threading;

namespace Bribenor {

    class CsvLogWriter {
        /// <summary>
        /// An empty FolderPath leaves the writer disabled, so with the default parameters nothing
        /// is recorded until a folder is set.
        /// </summary>
        public static readonly ParamsStruct DefParams = new ParamsStruct() { FolderPath = "", Delimiter = ",", NamePrefix = "", Quote = false, WriteColumnNames = true };
        public struct ParamsStruct {
            public string FolderPath;
            public string Delimiter;
            public bool Quote;
            public string NamePrefix;
            public bool WriteColumnNames;
            public ParamsStruct(string path) {
                FolderPath = path;
                Delimiter = ",";
                Quote = false;
                NamePrefix = "";
                WriteColumnNames = true;
            }
        }

        public ParamsStruct Params {
            get {
                return _Params;
            }
            set {
                // The thread is joined and the file closed before the new values take effect, and
                // recording resumes only if the new parameters enable it.
                StopRecord();
                _Params = value;
                if (Enabled)
                    StartRecord();
            }
        }
        public bool Enabled {
            get {
                return !string.IsNullOrEmpty(_Params.FolderPath);
            }
        }

        public class FieldInfo {
            public string Key = "";
            public int MinLength;
        };

        ParamsStruct _Params = DefParams;

        StreamWriter OutStream;
        /// <summary>
        /// A record dated on any other day forces a new file. This initial value, and its reset for
        /// records asking for a new file, feed that check.
        /// </summary>
        DateTime PrevRecordDate = new DateTime(2000, 1, 1);
        List<IRecordObject> Records = new List<IRecordObject>();

        Thread WriteThread;
        ManualResetEvent DataSignal = new ManualResetEvent(false);
        ManualResetEvent QuitSignal = new ManualResetEvent(false);
        List<FieldInfo> FieldOrder;
        /// <summary>
        /// Counts lines written to the current file; zero means the header row is still due.
        /// </summary>
        int WriteCount;

        public CsvLogWriter(List<FieldInfo> filed_order) {
            FieldOrder = filed_order;
        }

        void WriteLog(IRecordObject record) {
            string str1 = "";

            if(record.StartNewFile) {
                PrevRecordDate = new DateTime(2000, 1, 1);
            }

            var data = record.Data;
            if (data == null)
                return;


            // A new file is opened when the stream is null (never opened, or a failed open) or
            // when the record falls on a new calendar day. If opening fails, the record is dropped
            // here and the next record tries again.
            if (OutStream == null || PrevRecordDate.Date != record.RecordTime.Date) {
                StartNewFile(record.RecordTime);
            }
            if (OutStream == null) return;

            int field_no = 0;
            foreach (var fi in FieldOrder) {
                string val;
                if (!data.TryGetValue(fi.Key, out val))
                    val = "";
                // PadLeft right-aligns short values: with MinLength 8, the value 12 becomes six
                // spaces followed by 12. Longer values are kept whole.
                if (val.Length < fi.MinLength)
                    val = val.PadLeft(fi.MinLength);
                if (field_no++ > 0)
                    str1 += Params.Delimiter;

                if(Params.Quote) {
                    str1 += '"' + val + '"';
                } else {
                    str1 += val;
                }
            }

            try {
                if (!string.IsNullOrEmpty(str1)) {
                    string hdr = "";
                    if(WriteCount == 0 && Params.WriteColumnNames) {
                        foreach (var fi in FieldOrder) {
                            if (!string.IsNullOrEmpty(hdr))
                                hdr += Params.Delimiter;
                            string name = fi.Key;
                            if (name.Length < fi.MinLength)
                                name = name.PadLeft(fi.MinLength);
                            hdr += name;
                        }
                        OutStream.WriteLine(hdr);
                    }

                    // Clean-up possible '\n' inside string
                    OutStream.WriteLine(str1.Replace('\n', ' ').Replace('\r', ' '));
                    OutStream.Flush();
                }
            } catch (Exception ex) {
                FentetorException.AssertAndLog("Can't write log file.", ex);
            }

            // The record's time becomes the reference for the next day comparison, so one file
            // holds records from a single calendar day.
            WriteCount++;
            PrevRecordDate = record.RecordTime;
        }
        //---
        string GetNewFileName(DateTime time_for_name) {
            if (string.IsNullOrEmpty(Params.FolderPath))
                return "";

            return Path.Combine(Params.FolderPath, Params.NamePrefix + time_for_name.ToString("yyyy-MM-dd__HH-mm-ss") + ".csv");
        }
        //---
        void StartNewFile(DateTime time_for_name) {
            // Any open file is closed first. WriteCount is reset even when the open fails, so the
            // next file that does open still gets its header.
            if (OutStream != null) {
                OutStream.Close();
                OutStream = null;
            }

            string new_file = GetNewFileName(time_for_name);
            try {
                OutStream = new StreamWriter(new_file, false, Encoding.UTF8);
            } catch (Exception ex) {
                FentetorException.AssertAndLog("Can't open new log file: " + new_file, ex);
            }
            WriteCount = 0;
        }
        void WriterThread() {
            int sig_index = 0;
            do {
                // The thread wakes on quit, on new data, or every 5 seconds. WaitAny returns 0 for
                // QuitSignal, but the queue is still drained once more before the loop exits.
                sig_index = WaitHandle.WaitAny(new WaitHandle[] { QuitSignal, DataSignal }, 5000, false);
                IRecordObject[] tmp_data;
                // The queue is copied and cleared, and DataSignal reset, all under the lock. A
                // record added after the copy therefore sets the signal again and is picked up
                // next pass, while file writing happens outside the lock.
                lock (Records) {
                    tmp_data = new IRecordObject[Records.Count];
                    Records.CopyTo(tmp_data);
                    Records.Clear();
                    DataSignal.Reset();
                }
                foreach (var hist_record in tmp_data) {
                    WriteLog(hist_record);
                }

            } while (sig_index != 0); // Quit
        }

        //---

        public void StartRecord() {
            if (!Enabled)
                return;

            QuitSignal.Reset();
            // Setting DataSignal makes a newly started thread do a first pass at once.
            DataSignal.Set();
            if (WriteThread == null) {
                WriteThread = new Thread(WriterThread);
                WriteThread.Start();
            }
        }
        //---
        public void StopRecord() {
            if (WriteThread != null) {
                QuitSignal.Set();
                // Waits up to 10 seconds. The thread reference is dropped either way, and the file
                // is closed only after the wait.
                bool is_stopped = WriteThread.Join(10 * 1000);
                if (!is_stopped)
                    FentetorException.AssertAndLog("Long wait for thread!", null);
                WriteThread = null;
            }

            if (OutStream != null) {
                OutStream.Close();
                OutStream = null;
            }
        }
        //---
        public void WriteToLog(IRecordObject record) {
            // Records offered while the writer is disabled are discarded.
            if (!Enabled)
                return;

            lock (Records) {
                Records.Add(record);
                DataSignal.Set();
            }
        }
    }
}
