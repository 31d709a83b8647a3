/*
 * Tracks the files that match a mask anywhere under a directory tree and keeps a per-file position
 * in the registry between runs. UpdateFilesInfo rescans the directory and drops files whose base
 * name contains a filter string. It loads each remaining file's saved Position into a
 * FileInfoProcessing entry, ordered by creation time. Callers advance Position and set IsChange,
 * then SavePositions writes only the changed entries back. Registry subkeys are named by the file
 * name without extension; without a registry key, positions start at zero and nothing is saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;

namespace Solrovan.Parser
{
    /// <summary>
    /// Pairs a file with its saved Position; the caller must set IsChange for SavePositions to
    /// write the entry back.
    /// </summary>
    public class FileInfoProcessing
    {
        public FileInfo File;
        public int Position;
        public bool IsChange;

        public FileInfoProcessing(FileInfo file)
        {
            File = file;
            Position = 0;
            IsChange = false;
        }

        public FileInfoProcessing()
        {
            File = null;
            Position = 0;
            IsChange = false;
        }
    }

    public class FilesHistory
    {
        /// <summary>
        /// Used by the constructors that take no mask; UpdateFilesInfo and ClearAllPositions apply
        /// it across all subdirectories.
        /// </summary>
        static string MASK_DEFAULT = "*.txt";

        Microsoft.Win32.RegistryKey RKeyRoot;
        string pPath;
        System.IO.DirectoryInfo DirInfo;
        /// <summary>
        /// Keyed by creation time, nudged forward by ticks on ties, so enumerating it yields files
        /// oldest first.
        /// </summary>
        public SortedList<DateTime, FileInfoProcessing> ArrayFiles;
        /// <summary>
        /// Files last written before this are skipped and their subkeys deleted, but only when a
        /// registry key is set; DateTime.MinValue keeps everything.
        /// </summary>
        public DateTime Begin;
        public string Mask;
        /// <summary>
        /// Substrings matched against each file name without extension; any match excludes the file
        /// from ArrayFiles.
        /// </summary>
        public List<string> FilterBySourceName;
        public InStatusJurnal StatusJurnalMethod;
        public string SourceName;

        /// <summary>
        /// ArrayFiles must exist before Path is assigned, because the Path setter clears it; an
        /// empty or nonexistent path leaves DirInfo null.
        /// </summary>
        private void Initialization(string source_name, Microsoft.Win32.RegistryKey regkey, DateTime begin, string path, string mask)
        {
            SourceName = source_name;
            FilterBySourceName = new List<string>();
            RKeyRoot = regkey;
            Begin = begin;
            ArrayFiles = new SortedList<DateTime, FileInfoProcessing>();
            Path = path;
            Mask = mask;
        }

        /// <summary>
        /// Reads the Position value from the subkey named after the file without extension; a
        /// missing subkey, a missing value or no registry key gives 0.
        /// </summary>
        private FileInfoProcessing GetFileInfoProcessingKey(FileInfo file)
        {
            FileInfoProcessing fileprocinfo = new FileInfoProcessing(file);
            string filenamewithoutext = System.IO.Path.GetFileNameWithoutExtension(file.FullName);

            if (RKeyRoot != null)
            {
                RegistryKey regsubkey = RKeyRoot.OpenSubKey(filenamewithoutext);
                if (regsubkey != null)
                {
                    object value = regsubkey.GetValue("Position");
                    // The value is unboxed as int, matching the integer that SavePositions stores
                    // with SetValue.
                    fileprocinfo.Position = (value == null) ? 0 : (int)value;
                    regsubkey.Close();
                }
            }
            else
            {
                fileprocinfo.Position = 0;
            }

            return fileprocinfo;
        }

        /// <summary>
        /// Reports through StatusJurnalMethod only when a handler is attached; the EventID passed
        /// is always 0.
        /// </summary>
        private void AppendInJurnal(string infostr, System.Diagnostics.EventLogEntryType msg_type, bool fatal)
        {
            if (StatusJurnalMethod != null)
            {
                Solrovan.Parser.JurnalMessage jmessage = new JurnalMessage(infostr, SourceName, 0, msg_type, fatal);
                StatusJurnalMethod(jmessage);
            }
        }

        public FilesHistory(string source_name, Microsoft.Win32.RegistryKey regkey, DateTime begin, string path, string mask)
        {
            Initialization(source_name, regkey, begin, path, mask);
        }

        public FilesHistory(string source_name, Microsoft.Win32.RegistryKey regkey, string path, string mask)
        {
            Initialization(source_name, regkey, DateTime.MinValue, path, mask);
        }

        public FilesHistory(string source_name, Microsoft.Win32.RegistryKey regkey, string path)
        {
            Initialization(source_name, regkey, DateTime.MinValue, path, MASK_DEFAULT);
        }

        public FilesHistory(string source_name, Microsoft.Win32.RegistryKey regkey)
        {
            Initialization(source_name, regkey, DateTime.MinValue, string.Empty, MASK_DEFAULT);
        }

        public FilesHistory(string source_name, string path)
        {
            Initialization(source_name, null, DateTime.MinValue, path, MASK_DEFAULT);
        }

        public FilesHistory(string source_name)
        {
            Initialization(source_name, null, DateTime.MinValue, string.Empty, MASK_DEFAULT);
        }

        public bool UpdateFilesInfo(DateTime begin)
        {
            Begin = begin;
            return UpdateFilesInfo();
        }

        /// <summary>
        /// Returns false without touching ArrayFiles when no valid directory has been set;
        /// otherwise it rebuilds ArrayFiles from scratch and returns true.
        /// </summary>
        public bool UpdateFilesInfo()
        {
            bool filterby_source_name;
            System.IO.DirectoryInfo dirinfo = DirInfo;
            if (dirinfo == null)
            {
                return false;
            }

            System.IO.FileInfo[] filesarray = dirinfo.GetFiles(Mask, SearchOption.AllDirectories);
            ArrayFiles.Clear();

            for (int i = 0; i < filesarray.Length; i++)
            {
                FileInfo fileinfo = filesarray[i];
                // Files that share a base name in different subfolders, or that differ only by
                // extension, share one registry subkey.
                string filenamewithoutext = System.IO.Path.GetFileNameWithoutExtension(fileinfo.FullName);
                filterby_source_name = false;
                foreach (string filterbyname in FilterBySourceName)
                {
                    if (filenamewithoutext.IndexOf(filterbyname) != -1)
                    {
                        filterby_source_name = true;
                        break;
                    }
                }

                if (filterby_source_name)
                {
                    continue;
                }

                // The Begin cutoff applies only when there is a registry key; DeleteSubKey with
                // false does not throw if the subkey is missing.
                if ((RKeyRoot != null) && (fileinfo.LastWriteTime < Begin))
                {
                    // Удалить ключ из реестра который является устаревшим
                    RKeyRoot.DeleteSubKey(filenamewithoutext, false);
                    continue;
                }

                FileInfoProcessing procfileinfo = GetFileInfoProcessingKey(fileinfo);
                if (procfileinfo != null)
                {
                    DateTime createtime = fileinfo.CreationTime;
                    DateTime newcreatetime = fileinfo.CreationTime;

                    // Equal creation times would collide in the SortedList, so the key moves
                    // forward one tick at a time until it is free: three files created at the same
                    // instant T get keys T, T+1 tick and T+2 ticks.
                    if (ArrayFiles.ContainsKey(newcreatetime))
                    {
                        // 0,0000001 Секунды
                        TimeSpan disptime = new TimeSpan(1);
                        createtime = fileinfo.CreationTime.Add(disptime);
                        newcreatetime = createtime;

                        for (; ArrayFiles.ContainsKey(newcreatetime);)
                        {
                            createtime = createtime.Add(disptime);
                            newcreatetime = createtime;
                        }
                    }
                    ArrayFiles.Add(createtime, procfileinfo);
                }
            }

            return true;
        }

// Сохранить данные для файлов об новой позиции указателя на текущую строку которую обработали
        public void SavePositions(DateTime end)
        {
            // Without a registry key nothing is persisted. IsChange is not reset here, so a later
            // call writes the same entries again unless the caller clears it.
            if (RKeyRoot != null)
            {
                Microsoft.Win32.RegistryKey regsubkey;
                foreach (FileInfoProcessing file in ArrayFiles.Values)
                {
                    if (!file.IsChange)
                        continue;

                    string filenamewithoutext = System.IO.Path.GetFileNameWithoutExtension(file.File.FullName);

                    regsubkey = RKeyRoot.OpenSubKey(filenamewithoutext, true);
                    // The DateTime value, in invariant culture, is written only when the subkey is
                    // first created; a creation failure is journaled as a non-fatal error and that
                    // file's position is skipped.
                    if (regsubkey == null)
                    {
                        try
                        {
                            regsubkey = RKeyRoot.CreateSubKey(filenamewithoutext);
                            regsubkey.SetValue("DateTime", end.ToString(CultureInfo.InvariantCulture));
                        }
                        catch (Exception exc)
                        {
                            AppendInJurnal(exc.ToString(), EventLogEntryType.Error, false);
                        }
                    }
                    if (regsubkey != null)
                    {
                        regsubkey.SetValue("Position", file.Position);
                        regsubkey.Close();
                    }
                }
            }
        }

        /// <summary>
        /// The name is used as the subkey name exactly as given, so pass it without extension;
        /// returns true only if the subkey existed.
        /// </summary>
        public bool ClearFilePositions(string filename)
        {
            if ((RKeyRoot != null) && (RKeyRoot.OpenSubKey(filename, true) != null))
            {
                RKeyRoot.DeleteSubKey(filename, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes the subkeys of every file now matching Mask, including filtered ones; ArrayFiles
        /// and the in-memory positions stay unchanged.
        /// </summary>
        public void ClearAllPositions()
        {
            if ((RKeyRoot != null) && (DirInfo != null))
            {
                FileInfo[] filesarr = DirInfo.GetFiles(Mask, SearchOption.AllDirectories);
                for (int i = 0; i < filesarr.Length; i++)
                {
                    string filenamewithoutext = System.IO.Path.GetFileNameWithoutExtension(filesarr[i].FullName);
                    RKeyRoot.DeleteSubKey(filenamewithoutext, false);
                }
            }
        }

        public string Path
        {
            get { return pPath; }
            // A value equal to the current path, or a directory that does not exist, is ignored
            // without error; a real change replaces DirInfo and empties ArrayFiles, so
            // UpdateFilesInfo must run again.
            set
            {
                if (pPath != value)
                {
                    if (System.IO.Directory.Exists(value))
                    {
                        pPath = value;
                        DirInfo = new System.IO.DirectoryInfo(value);
                        ArrayFiles.Clear();
                    }
                }
            }
        }
    }
}
