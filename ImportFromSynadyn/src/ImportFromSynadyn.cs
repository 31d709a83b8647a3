/*
 * Imports audio files from a folder tree into the media database on one background thread. Each
 * *.wav_dig or *.mp3_dig sidecar, and optionally each wav or mp3 with no sidecar, becomes a media
 * element. Its name, artist, genre, category and markup are filled from the sidecar's [Audio]
 * section or from defaults, then it is inserted. Set the public fields before Start, which reports
 * each file through the Progressing delegate and then one final call with finished true. Abort
 * sets a flag checked before each file and waits for the thread to end.
 */
using System;
using Solrovan;
using System.IO;
using Solrovan.Sys;
using System.Linq;
using System.Threading;
using System.Collections.Generic;

namespace ImportFromSynadyn
{
    internal class ImportFromSynadyn
    {
        /// <summary>
        /// procent is the count of files handled so far, max the count found so far, and finished
        /// is true only on the last call.
        /// </summary>
        public delegate void Progressing(double procent, double max, bool finished);

        public string PathFrom = string.Empty;
        public bool WithoutDig;
        public MediaType MdbType;
        public string CategoryName = string.Empty;
        /// <summary>
        /// -1 means no genre attribute, so genre values are not written.
        /// </summary>
        public int GenreAttributeID = -1;


        /// <summary>
        /// Wraps an IniReader that may be null, so plain media files without a sidecar read every
        /// value as its default.
        /// </summary>
        internal class IniGetter
        {
            IniReader _ini;
            public IniGetter(IniReader ini)
            {
                _ini = ini;
            }

            /// <summary>
            /// Returns def_val when there is no reader, the key is missing, or the text is not an
            /// integer; for example "abc" or "" gives 0.
            /// </summary>
            public int ReadInt(string group, string option, int def_val = 0)
            {
                if (_ini == null)
                    return def_val;
                int val = 0;
                string val_str = _ini[group, option];
                if (val_str != null && int.TryParse(val_str, out val))
                    return val;
                return def_val;
            }

            public string ReadString(string group, string option, string def_val = "")
            {
                if (_ini == null)
                    return def_val;
                // IniReader stores an empty value such as "Title=" as null, so it also falls back
                // to def_val here.
                string val = _ini[group, option];
                if (val == null)
                    return def_val;
                return val;
            }
        }

        Progressing _MethodProgressing;
        bool aborting = false;
        Thread main = null;
        int progress_max;
        int progress_val;
        /// <summary>
        /// Ignores the call while an earlier run is still alive. The closure reads
        /// _MethodProgressing and aborting when it runs, so assigning them just before main.Start()
        /// is enough.
        /// </summary>
        internal void Start(Progressing progressing)
        {
            if (main != null && main.IsAlive)
            {
                return;
            }
            main = new Thread(() =>
                {
                    FindMedia(new DirectoryInfo(PathFrom), (category, filename) =>
                        {
                            try
                            {
                                if (aborting)
                                {
                                    // Once aborting is set, every later call returns false at
                                    // once. FindMedia then leaves each directory, and the finally
                                    // block still counts the file.
                                    return false;
                                }

                                if (MdbType == MediaType.MT_UNDEFINED)
                                {
                                    DebugLog.DoDbgLog("MAIN", "ImportFromSynadyn", "Type MDB is UNDEFINED!", EVT_LOG_TYPE.DL_ERROR);
                                    // With no media type set, nothing can be imported, so the walk
                                    // of this directory stops.
                                    return false;
                                }

                                bool has_dig = filename.ToLower().EndsWith("_dig");
                                IniGetter ini = new IniGetter(has_dig ? new IniReader(filename) : null);

                                // Strips the four characters "_dig", so "song.wav_dig" points to
                                // the media file "song.wav".
                                string media_filename = has_dig ? filename.Substring(0, filename.Length - 4) : filename;
                                if (!File.Exists(media_filename))
                                {
                                    DebugLog.DoDbgLog("MAIN", "ImportFromSynadyn", string.Format("Media file {0} not found!", media_filename), EVT_LOG_TYPE.DL_ERROR);
                                    // A sidecar without its media file is skipped, and the walk
                                    // goes on.
                                    return true;
                                }

                                string title = ini.ReadString("Audio", "Title", "");
                                if (string.IsNullOrEmpty(title))
                                    title = Path.GetFileNameWithoutExtension(media_filename);
                                string artist = ini.ReadString("Audio", "Artist", "");
                                int msStartOffset = ini.ReadInt("Audio", "msStartOffset", 0);
                                int msStopOffset = ini.ReadInt("Audio", "msStopOffset", 0);
                                int msIntro = ini.ReadInt("Audio", "msIntro", 0);
                                int msOutro = ini.ReadInt("Audio", "msOutro", 0);
                                int msVocalStart = ini.ReadInt("Audio", "msVocalStart", 0);
                                int msVocalEnd = ini.ReadInt("Audio", "msVocalEnd", 0);
                                int msLevelStart = ini.ReadInt("Audio", "msLevelStart", 0);
                                int msLevelStop = ini.ReadInt("Audio", "msLevelStop", 0);
                                                                                                                        
                                IMediaElem elemm = MdbEngine.CreateMediaElemFromFile(media_filename);
                                // A sidecar title always replaces the element's name; otherwise
                                // the file-derived title is used only if the name is empty.
                                if (has_dig || string.IsNullOrEmpty(elemm.Name))
                                   elemm.Name = title;

                                if (has_dig)
                                {
                                    List<AttributeValue> att_v = new List<AttributeValue>();
                                    if (!string.IsNullOrEmpty(artist))
                                        att_v.Add(new AttributeValue() { Name = artist });
                                    // With a sidecar, the artist attribute is set even when the
                                    // artist is empty, using an empty list.
                                    elemm.SetAttibuteValues(new Solrovan.Attribute(Solrovan.Attribute.ArtistDbId), att_v);

                                    if (GenreAttributeID != -1)
                                    {
                                        string genre = ini.ReadString("Audio", "Genre", "");
                                        if (!string.IsNullOrEmpty(genre))
                                        {
                                            List<AttributeValue> av = new List<AttributeValue>();
                                            av.Add(new AttributeValue() { Name = genre });
                                            elemm.SetAttibuteValues(new Solrovan.Attribute((uint)GenreAttributeID), av);
                                        }
                                    }
                                }

                                // The category attribute is always set; an empty category passes
                                // an empty list.
                                List<AttributeValue> avv = new List<AttributeValue>();
                                if (!string.IsNullOrEmpty(category))
                                    avv.Add(new AttributeValue() { Name = category });

                                elemm.SetAttibuteValues(new Solrovan.Attribute(Solrovan.Attribute.CategoryDbId), avv);
                                elemm.Type = MdbType;

                                if (has_dig)
                                {
                                    // Only the sampling frequency and total size are taken from
                                    // the element's markup, so every mark comes from the sidecar.
                                    // Example at 44100 Hz with 441000 samples: Playtime in ms is
                                    // 10000, and with msStopOffset 500, lStop is 9500.
                                    Markup m = new Markup() { SamplingFrequency = elemm.CurrentMarkup.SamplingFrequency, SmplTotalSize = elemm.CurrentMarkup.SmplTotalSize };
                                    int lStop = SamplesToMilliseconds(m.Playtime, m.SamplingFrequency) - msStopOffset;
                                    m.SetMark(Markup.LabelId.ID_ROLL_IN, MillisecondsToSamples(msStartOffset, m.SamplingFrequency));
                                    m.SetMark(Markup.LabelId.ID_ROLL_OUT, MillisecondsToSamples(msStopOffset, m.SamplingFrequency));
                                    // Start-side marks are measured from msStartOffset. For
                                    // example, msLevelStart 1500 with msStartOffset 500 gives 1000
                                    // ms, which is 44100 samples.
                                    m.SetMark(Markup.LabelId.ID_FADE_IN, MillisecondsToSamples(msLevelStart - msStartOffset, m.SamplingFrequency));
                                    // End-side marks count back from lStop. For example, lStop
                                    // 9500 with msLevelStop 9000 gives 500 ms, which is 22050
                                    // samples.
                                    m.SetMark(Markup.LabelId.ID_FADE_OUT, MillisecondsToSamples(lStop - msLevelStop, m.SamplingFrequency));
                                    m.SetMark(Markup.LabelId.ID_INTRO_2, MillisecondsToSamples(msVocalStart - msStartOffset, m.SamplingFrequency));
                                    m.SetMark(Markup.LabelId.ID_INTRO_3, MillisecondsToSamples(lStop - msVocalEnd, m.SamplingFrequency));
                                    m.SetMark(Markup.LabelId.ID_INTRO_1, MillisecondsToSamples(msIntro - msStartOffset, m.SamplingFrequency));
                                    m.SetMark(Markup.LabelId.ID_OUTRO, MillisecondsToSamples(lStop - msOutro, m.SamplingFrequency));
                                    elemm.CurrentMarkup = m;
                                }

                                // A failed insert is only logged, and the walk goes on with the
                                // next file.
                                if (MdbEngine.MdbInsert(elemm) == null)
                                {
                                    DebugLog.DoDbgLog("MAIN", "ImportFromSynadyn", string.Format("inserting the element from file {0} in the database failed.", media_filename), EVT_LOG_TYPE.DL_ERROR);
                                }
                            }
                            catch (Exception e)
                            {
                                // Any error for one file is logged, and true is still returned, so
                                // the import continues.
                                DebugLog.DoDbgLog("MAIN", "ImportFromSynadyn", e.ToString(), EVT_LOG_TYPE.DL_ERROR);
                            }
                            finally
                            {
                                // Runs for every file, including skipped, failed and aborted ones.
                                // Because FindMedia counts each directory's files as it reaches
                                // them, max can still grow while files are being reported.
                                if (_MethodProgressing != null)
                                    _MethodProgressing(++progress_val, progress_max, false);
                            }
                            return true;
                        }, WithoutDig);
                    // Signals the end once the whole walk returns, whether it completed or was
                    // aborted.
                    _MethodProgressing(0, 0, true);
                });
            _MethodProgressing = progressing;
            aborting = false;
            main.Start();
        }

        /// <summary>
        /// Truncates toward zero: 1000 ms at 44100 Hz gives 44100 samples. A negative difference
        /// gives a negative sample count.
        /// </summary>
        private int MillisecondsToSamples(int milliseconds, int freq)
        {
            return (int)((double)milliseconds * freq / 1000.0);
        }

        /// <summary>
        /// For example, 88200 samples at 44100 Hz gives 2000 ms.
        /// </summary>
        private int SamplesToMilliseconds(int samples, int freq)
        {
            return (int)((double)samples / freq * 1000.0);
        }

        /// <summary>
        /// Counts this directory's files into progress_max and then recurses into the
        /// subdirectories before handling its own files, so the deepest folders are imported first.
        /// </summary>
        private void FindMedia(DirectoryInfo dir, Func<string, string, bool> action, bool without_dig)
        {
            FileInfo[] dig_files = dir.GetFiles("*.wav_dig");
            progress_max += dig_files.Length;
            
            // Plain wav and mp3 files are looked for only when without_dig is set, and only those
            // without a matching sidecar are kept.
            FileInfo[] wav_files = without_dig ? getFilesWithoutFentetor(dir, "wav", dig_files) : null;
            if(wav_files != null)
                progress_max += wav_files.Length;
            
            FileInfo[] mp3_dig_files = dir.GetFiles("*.mp3_dig");
            progress_max += mp3_dig_files.Length;

            FileInfo[] mp3_files = without_dig ? getFilesWithoutFentetor(dir, "mp3", mp3_dig_files) : null;
            if (mp3_files != null)
                progress_max += mp3_files.Length;

            DirectoryInfo[] dirs = dir.GetDirectories();

            foreach (DirectoryInfo di in dirs)
            {
                FindMedia(di, action, without_dig);
            }

            string category = CategoryName;
            {
                string parent_cat = null;
                // With PathFrom "C:\Media" and dir "C:\Media\Rock\80s", parent_cat is "Rock\80s".
                // With CategoryName "Music" the category becomes "Music\Rock\80s". The root folder
                // itself gets CategoryName unchanged.
                if (dir.FullName.ToLower().StartsWith(PathFrom.ToLower()) && dir.FullName.Length > PathFrom.Length)
                {
                    parent_cat = dir.FullName.Substring(PathFrom.Length + 1);
                }
                if (parent_cat != null)
                {
                    category = string.IsNullOrEmpty(CategoryName) ? parent_cat : CategoryName + Path.DirectorySeparatorChar + parent_cat;
                }

                // The order is wav sidecars, then mp3 sidecars, then plain wav, then plain mp3. A
                // false result ends only this directory's remaining files.
                foreach (FileInfo fi in dig_files)
                {
                    if (!action(category, fi.FullName))
                        return;
                }
                foreach (FileInfo fi in mp3_dig_files)
                {
                    if (!action(category, fi.FullName))
                        return;
                }

                if (without_dig)
                {
                    foreach (FileInfo fi in wav_files)
                    {
                        if (!action(category, fi.FullName))
                            return;
                    }

                    foreach (FileInfo fi in mp3_files)
                    {
                        if (!action(category, fi.FullName))
                            break;
                    }
                }

            }
        }

        /// <summary>
        /// Returns the top-level files with the given extension whose file name is not the start of
        /// any sidecar's name. For example, "song.wav" is dropped when "song.wav_dig" exists.
        /// </summary>
        private FileInfo[] getFilesWithoutFentetor(DirectoryInfo dir, string searchExtention, FileInfo[] digFiles)
        {
            searchExtention = searchExtention.ToLower();
            FileInfo[] musicFiles = dir.GetFiles("*." + searchExtention, SearchOption.TopDirectoryOnly);
            List<FileInfo> files = new List<FileInfo>();
            foreach (FileInfo f in musicFiles)
            {
                // A three-letter extension pattern in GetFiles can also return longer extensions
                // such as "song.wav_dig"; the EndsWith check keeps only real media files.
                if (f.FullName.ToLower().EndsWith(searchExtention))
                {
                    string sudioFileName = Path.GetFileName(f.FullName).ToLower();
                    FileInfo fi = digFiles.Where(file => Path.GetFileName(file.FullName).ToLower().StartsWith(sudioFileName)).FirstOrDefault();
                    if (fi == null)
                    {
                        files.Add(f);
                    }
                }
            }
            return files.ToArray();
        }

        /// <summary>
        /// Does nothing when no run is active. Otherwise it blocks the caller until the worker has
        /// finished its current file and made its final progress call.
        /// </summary>
        internal void Abort()
        {
            if (main == null || !main.IsAlive)
                return;
            aborting = true;
            main.Join();
        }
    }
}
