/*
 * Builds a report for a schedule's date range in three phases: GetElements walks each day's
 * schedule blocks and collects catalogued elements (SimpleElement) and on-air spans bounded by
 * start and stop markers (RecordedElement). ConvertElements then turns each one into an MP3 in a
 * temporary folder, either from the element's own media or by joining audio-log recordings, and
 * CreateReport hands those files to Report. DoProgressive runs the sequence, reading schedules on
 * the calling thread and doing the rest on a background Task, then marks the converted database
 * elements as submitted. The progress proxy is assigned only in DoProgressive, and GetElements,
 * ConvertElements, WriteSamples and Cancel all rely on it having been set there first.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Collections.Generic;
using Solrovan;
using Solrovan.Actions;
using Solrovan.AirSchedule;
using Solrovan.SolrovanMedia;
using Solrovan.Sys;
using NAudio.Lame;
using NAudio.Wave;
using DmFractional = Solrovan.SolrovanMedia.DmFractional;
using DmTime = Solrovan.SolrovanMedia.DmTime;

namespace FZ77
{
    public class ReportCreator
    {
        public readonly Schedule Schedule;
        public readonly ReportSettings Settings;

        /// <summary>
        /// Points to "tmp" under the configured output folder, not the timestamped
        /// OutputFolderPath; ConvertElements writes its numbered MP3 files here.
        /// </summary>
        private readonly string TempFolderPath;

        /// <summary>
        /// Shared by every phase for progress and cancellation; it stays null until DoProgressive
        /// runs.
        /// </summary>
        private ProgressCallbackProxy progress;
        /// <summary>
        /// Some messages (element not found, attribute missing) are added here directly, without
        /// also going to the log.
        /// </summary>
        private readonly List<string> errorList = new List<string>();

        public string OutputFolderPath { get; private set; }
        /// <summary>
        /// Read-only wrapper over the live list, so the caller sees entries that are added later by
        /// the background task.
        /// </summary>
        public IList<string> ErrorList { get { return errorList.AsReadOnly(); } }

        private void LogError(string message)
        {
            errorList.Add(message);
            LogMessage(message, EVT_LOG_TYPE.DL_ERROR);
        }

        /// <summary>
        /// Writes to the debug log and appends a timestamped line to log.txt in the configured
        /// output folder, creating the folder first so the append cannot fail on a fresh path.
        /// </summary>
        private void LogMessage(string message, EVT_LOG_TYPE evtLogType=EVT_LOG_TYPE.DL_NONE)
        {
            var logFilePath = Path.Combine(Settings.OutputFolderPath, "log.txt");
            new FileInfo(logFilePath).Directory.Create();
            DebugLog.DoDbgLog("MAIN", "FZ77", message, evtLogType);
            File.AppendAllText(logFilePath, string.Format("{0}: {1}\r\n", DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"), message));
        }

        public ReportCreator(Schedule schedule, ReportSettings settings)
        {
            Schedule = schedule;
            Settings = settings;
            // Only stores state; progress and OutputFolderPath are set later by DoProgressive.
            TempFolderPath = Path.Combine(Settings.OutputFolderPath, "tmp");
        }

        /// <summary>
        /// Returns on-air spans and unique catalogued elements in the order they were found. The
        /// open span in onair carries over between blocks and days, so a start marker on one day
        /// and a stop marker on the next form a single RecordedElement.
        /// </summary>
        private List<Element> GetElements()
        {
            var result = new List<Element>();
            RecordedElement onair = null;
            var simpleElementsById = new Dictionary<uint, SimpleElement>();

            var dayOffset = TimeSpan.FromDays(1);
            var intervalFrom = Settings.IntervalFrom.Date;
            var intervalUntil = Settings.IntervalUntil.Date;
            // Both ends are taken as whole dates and the range includes both days, so a range from
            // day D at 10:00 to day D+2 at 08:00 gives 3 days, one progress step each.
            var daysCount = (int)(intervalUntil - intervalFrom).TotalDays + 1;
            progress.Position = 0;
            progress.To = daysCount;
            
            for (var day = intervalFrom; day <= intervalUntil; day += dayOffset)
            {
                // Each day's schedule is opened and disposed inside its own iteration.
                using (var schedule = Schedule.ScheduleFolder.OpenSchedule(day))
                    foreach (IScheduleBlock block in schedule.Blocks)
                    {
                        // Copied into a list so that markers can look at the neighbours at i-1 and
                        // i+1.
                        var elements = new List<IMediaElem>();
                        foreach (IMediaElem element in block.Elements)
                            elements.Add(element);

                        TimeSpan? onairEnd = null;
                        TimeSpan? onairEndEx = null;
                        for (var i = 0; i < elements.Count; i++)
                        {
                            // On cancel, the elements found so far are returned and any span still
                            // open is not added.
                            if (progress.IsCancelled())
                                return result;
                            var elem = elements[i];
                            var airTime = elem.GetAirTime();
                            // The marker is read first as a numeric property, then as a text
                            // attribute ("1"/"start" or "0"/"stop", case-insensitive); any other
                            // value leaves it null, and the element is treated as an ordinary one.
                            var onairProperty = elem.GetValue(Settings.OnairProperty) as uint?;
                            if (onairProperty == null)
                                switch ((elem.GetAttributeValue(Settings.OnairProperty) ?? "").ToLower())
                                {
                                    case "1":
                                    case "start":
                                        onairProperty = 1;
                                        break;
                                    case "0":
                                    case "stop":
                                        onairProperty = 0;
                                        break;
                                }
                            if (onairProperty == 1)
                            {
                                // A start marker without its own air time uses the air time of the
                                // next element; if neither has one, the marker is ignored.
                                if (airTime == null && i + 1 < elements.Count)
                                    airTime = elements[i + 1].GetAirTime();
                                if (airTime != null)
                                {
                                    var newOnair = new RecordedElement(elem) { AirTime = day + airTime };
                                    // A second start before a stop logs an overlap, and the
                                    // earlier open span is dropped in favour of the new one.
                                    if (onair != null)
                                        LogError(string.Format(Properties.Resources.OnairOverlaping, newOnair.AirTime.Value.ToShortTimeString()));
                                    onair = newOnair;
                                }
                            }
                            else if (onairProperty == 0)
                            {
                                if (airTime == null && i > 0)
                                {
                                    airTime = elements[i - 1].GetAirTime();
                                    if (airTime != null)
                                        airTime += elements[i - 1].GetDuration();
                                }
                                if (airTime != null)
                                {
                                    airTime += elem.GetDuration();
                                    // A stop with no open span is only logged; it does not go into
                                    // errorList.
                                    if (onair == null)
                                        LogMessage(string.Format(Properties.Resources.EndOfUnstartedOnair, (day + airTime.Value).ToShortTimeString()));
                                    else
                                    {
                                        onair.EndTime = day + airTime.Value;
                                        result.Add(onair);
                                        onair = null;
                                    }
                                }
                            }
                            else if (airTime != null)
                            {
                                // Ordinary elements that have no air time are skipped completely,
                                // including for the onairEnd tracking.
                                var duration = elem.GetDuration();
                                if (onairEnd == null)
                                    onairEnd = airTime;
                                onairEndEx = airTime + duration;

                                var id = elem.DbId;
                                // DbId 0 marks an element that is not in the database; it still
                                // counts toward the block interval but yields no SimpleElement.
                                if (id != 0)
                                {
                                    SimpleElement simpleElement;
                                    // A repeated database id adds another air time to the first
                                    // SimpleElement instead of creating a new entry.
                                    if (simpleElementsById.TryGetValue(id, out simpleElement))
                                        simpleElement.AddAirTime(day + airTime.Value);
                                    else
                                    {
                                        simpleElement = new SimpleElement(elem){
                                            Creator = elem.GetAttributeValue(Settings.CreatorAttribute),
                                            AirTime = day + airTime };
                                        var oldElem = SolrovanEnvironment.MdbEngineImpl.FindElemByDbId(id);
                                        if (oldElem != null)
                                        {
                                            // With UpdateFromDB, the name and creator from the
                                            // database replace the values taken from the schedule.
                                            if (Settings.UpdateFromDB)
                                            {
                                                simpleElement.Name = oldElem.Name;
                                                simpleElement.Creator = oldElem.GetAttributeValue(Settings.CreatorAttribute);
                                            }
                                            var submitted = (oldElem.GetAttributeValue(Settings.SubmittedAttribute) ?? "").ToLower();
                                            // Elements already marked as submitted are skipped,
                                            // and they are not cached either, so each later airing
                                            // looks them up in the database again.
                                            if (submitted == "yes" || submitted == "да")
                                                continue;
                                        }
                                        else
                                            errorList.Add(string.Format(Properties.Resources.ElementNotFound, id));
                                        // Elements without a creator are dropped and not cached.
                                        if (simpleElement.Creator != null)
                                        {
                                            simpleElementsById.Add(id, simpleElement);
                                            result.Add(simpleElement);
                                        }
                                    }
                                }
                            }
                        }
                        // In timed blocks, while a span is still open, the stretch of time covered
                        // by the block's ordinary elements is excluded from the recording;
                        // onairEndEx is always set whenever onairEnd is.
                        if (onair != null && block.Type == (int)BlockType.BLK_TYPE_TIMED && onairEnd != null)
                            onair.ExcludeInterval(new Interval(day + onairEnd.Value, day + onairEndEx.Value));
                    }
                progress.Position++;
            }
            // A span that is still open when the range ends is closed at midnight after the last
            // day.
            if (onair != null)
            {
                onair.EndTime = intervalUntil + dayOffset;
                result.Add(onair);
            }
            return result;
        }

        /// <summary>
        /// Takes the source by ref so that the caller's variable becomes null, which makes the open
        /// loop in ConvertRecordedElement load the next recording; the format is disposed together
        /// with its source.
        /// </summary>
        static void DisposeSampleSrc(ref IDmSampleSrc sampleSrc, IDmAudioFormat audioFormat)
        {
            if (sampleSrc != null)
            {
                audioFormat.Dispose();
                sampleSrc.Dispose();
                sampleSrc = null;
            }
        }

        /// <summary>
        /// Converts the element's whole media stream through SaveAsMp3; a null source throws
        /// ElementStreamIsEmptyException, which ConvertElements reports together with the element
        /// name.
        /// </summary>
        private ConvertedElement ConvertSimpleElement(SimpleElement element, string destination)
        {
            var result = new ConvertedElement(element);

            using (var sampleSrc = SolrovanEnvironment.DmManagerImpl.OpenMediaElem(element.MediaElem))
            {
                if (sampleSrc == null)
                    throw new ElementStreamIsEmptyException(element.MediaElem);
                
                var fileInfo = new FileInfo(destination);
                fileInfo.Directory.Create();
                SaveAsMp3(sampleSrc, fileInfo.FullName, Settings.Bitrate);
                // Refresh is needed because FileInfo caches its state, and the length is read only
                // after the writer has been closed.
                fileInfo.Refresh();
                result.FileName = fileInfo.FullName;
                result.FileSize = fileInfo.Length;
            }

            return result;
        }

        /// <summary>
        /// Builds one MP3 for an on-air span by joining audio-log recordings over each of the
        /// span's intervals. audioLogRecords[0] is the recording in use; a record is removed once
        /// playback moves past it. Returns null when no recording could be opened, so that no file
        /// exists.
        /// </summary>
        private ConvertedElement ConvertRecordedElement(RecordedElement element, string destination)
        {
            var result = new ConvertedElement(element);

            var fileInfo = default(FileInfo);

            var audioLog = new AudioLog(Settings.AudioLogsFolderPath);
            AudioLog.Day audioLogDay = null;
            List<AudioLog.Record> audioLogRecords = null;

            IDmAudioFormat audioFormat = null;
            int audioStreamIndex = 0;
            IDmSampleSrc sampleSrc = null;
            LameMP3FileWriter mp3Writer = null;

            try
            {
                foreach (var interval in element.GetIntervals())
                {
                    var from = interval.From;
                    // A new day's log is opened when none is open or when the interval start
                    // differs from the open day's Date; the open source belongs to the old list,
                    // so it is released.
                    if (audioLogDay == null || from != audioLogDay.Date)
                    {
                        audioLogDay = audioLog.OpenDay(from);
                        audioLogRecords = audioLogDay.GetRecords();
                        DisposeSampleSrc(ref sampleSrc, audioFormat);
                    }

                    // Leading records are dropped while the next one starts at or before from,
                    // leaving records[0] as the recording that covers from.
                    while (audioLogRecords.Count > 1)
                    {
                        if (audioLogRecords[1].Time <= from)
                        {
                            audioLogRecords.RemoveAt(0);
                            DisposeSampleSrc(ref sampleSrc, audioFormat);
                        }
                        else
                            break;
                    }

                    while (from < interval.Until)
                    {
                        // Recordings that cannot be opened are removed and the next one is tried.
                        while (sampleSrc == null && audioLogRecords.Count != 0)
                        {
                            sampleSrc = SolrovanEnvironment.DmManagerImpl.OpenMediaFile(audioLogRecords[0].Path);
                            if (sampleSrc == null)
                                audioLogRecords.RemoveAt(0);
                            else
                                audioFormat = sampleSrc.GetAudioFormat(out audioStreamIndex);
                        }

                        // If no recording is left, the rest of this interval gets no audio.
                        if (sampleSrc == null)
                            break;

                        // The writer is created when the first recording opens, and the file's
                        // wave format comes from that recording.
                        if (mp3Writer == null)
                        {
                            fileInfo = new FileInfo(destination);
                            fileInfo.Directory.Create();

                            mp3Writer = new LameMP3FileWriter(
                                fileInfo.FullName, 
                                audioFormat.AsWaveFormat(),
                                Settings.Bitrate, 
                                null);
                        }

                        // Offsets are relative to the start of the recording; for example, a
                        // record starting at 10:00 with an interval of 10:15–10:45 reads
                        // 15:00–45:00. A true result means the file ended early, so the loop moves
                        // on to the next record's start time; otherwise the interval is finished.
                        if (WriteSamples(mp3Writer, sampleSrc, audioStreamIndex, from - audioLogRecords[0].Time, interval.Until - audioLogRecords[0].Time)
                            && audioLogRecords.Count > 1)
                        {
                            audioLogRecords.RemoveAt(0);
                            from = audioLogRecords[0].Time;
                            DisposeSampleSrc(ref sampleSrc, audioFormat);
                        }
                        else
                            from = interval.Until;
                    }
                }
            }
            finally
            {
                // Disposing the writer flushes the MP3 before the size is read; if no writer was
                // ever created, FileName stays null.
                if (mp3Writer != null)
                {
                    mp3Writer.Dispose();
                    fileInfo.Refresh();
                    result.FileName = fileInfo.FullName;
                    result.FileSize = fileInfo.Length;
                }

                if (sampleSrc != null)
                {
                    audioFormat.Dispose();
                    sampleSrc.Dispose();
                }
            }

            return result.FileName == null ? null : result;
        }

        /// <summary>
        /// Enumerates elements twice, once for the total and once for conversion. Progress is
        /// counted in milliseconds of element duration.
        /// </summary>
        public List<ConvertedElement> ConvertElements(IEnumerable<Element> elements)
        {
            progress.Position = 0;
            var total = 0.0;
            foreach (var element in elements)
                total += element.Duration.TotalMilliseconds;
            progress.To = total;

            const int filenameLength = 8;
            var result = new List<ConvertedElement>();
            foreach (var element in elements)
            {
                if (progress.IsCancelled())
                    break;
                // Files are named by sequence number in hex, padded to 8 digits; the 26th
                // successful conversion becomes "0000001a". Failed elements do not advance the
                // count.
                var filePath = Path.Combine(TempFolderPath, Convert.ToString(result.Count + 1, 16).PadLeft(filenameLength, '0'));
                ConvertedElement convertedElement = null;
                try
                {
                    if (element is SimpleElement)
                        convertedElement = ConvertSimpleElement((SimpleElement)element, filePath);
                    else if (element is RecordedElement)
                        convertedElement = ConvertRecordedElement((RecordedElement)element, filePath);
                    if (convertedElement != null)
                    {
                        result.Add(convertedElement);
                        // Position advances by the converted duration, and To is shifted by the
                        // difference between the converted and planned durations.
                        progress.To -= convertedElement.Duration.TotalMilliseconds - element.Duration.TotalMilliseconds;
                        progress.Position += convertedElement.Duration.TotalMilliseconds;
                    }
                }
                catch (ElementStreamIsEmptyException e)
                {
                    LogError(string.Format(Properties.Resources.ConvertingError, element.Name, e.Message));
                }
                catch (Exception e)
                {
                    LogError(e.Message);
                }
            }
            // Forces the bar to complete, including after a cancel.
            progress.Position = progress.To;

            return result;
        }

        public void CreateReport(IEnumerable<ConvertedElement> convertedElements)
        {
            // DiskSize is given in megabytes; 700 becomes 734,003,200 bytes, computed in long
            // arithmetic.
            var report = new Report(Settings.TemplatePath, OutputFolderPath, Settings.DiskSize * 1024L * 1024L);
            foreach (var element in convertedElements)
                report.Add(element);
            report.SaveReport();
        }

        /// <summary>
        /// Works only after DoProgressive has created the proxy; WriteSamples and the loops pick up
        /// the flag at their next check.
        /// </summary>
        public void Cancel()
        {
            progress.Cancel();
        }

        /// <summary>
        /// Returns as soon as the background Task has started, so the outcome is reported only
        /// through OnComplete, OnCancel or OnError. The folder name adds a timestamp down to the
        /// second to the schedule name, so repeated runs do not collide.
        /// </summary>
        public void DoProgressive(IProgressCallback iprogr)
        {
            try
            {
                progress = new ProgressCallbackProxy(iprogr);
                OutputFolderPath = Path.Combine(Settings.OutputFolderPath, Schedule.Name + " - " + DateTime.Now.ToString("yyyyMMddHHmmss"));

                LogMessage(string.Format(Properties.Resources.ProcessStart, Schedule.Name, OutputFolderPath), EVT_LOG_TYPE.DL_NONE);
                var time = DateTime.Now;
                
                progress.Title = "Чтение расписаний";
                // Reading the schedules runs synchronously on the caller's thread; everything
                // after it runs on the Task.
                var elements = GetElements();

                progress.Title = "Сохранение звуковых файлов";
                new Task(() => {
                    try
                    {
                        var convertedElements = ConvertElements(elements);
                        try
                        {
                            // A cancel during conversion skips the report and the database
                            // updates; the finally block still deletes the temporary files.
                            if (progress.IsCancelled())
                            {
                                if (OnCancel != null)
                                    OnCancel();
                                return;
                            }
                            CreateReport(convertedElements);


                            // Slots are indexed by media type minus one. An attribute of type ANY
                            // fills all five slots and ends the search; a typed attribute fills
                            // only its own slot.
                            var dbAttributes = new Solrovan.Attribute[5];
                            foreach (DbAttributeInfo attribute in SolrovanEnvironment.MdbEngineImpl.GetAttributes())
                                if (attribute.Name == Settings.SubmittedAttribute)
                                {
                                    if (attribute.Type == MediaType.MID_MEDIATYPE_ANY)
                                    {
                                        for (var i = 0; i < dbAttributes.Length; i++)
                                            dbAttributes[i] = attribute;
                                        break;
                                    }
                                    else
                                        dbAttributes[((int)attribute.Type) - 1] = attribute;
                                }

                            // One flag per slot, so the missing-attribute message is added once
                            // per type rather than once per element.
                            var attributeWasMissingByType = Enumerable.Repeat(false, 5).ToArray();
                            foreach (var convertedElement in convertedElements)
                                if (convertedElement.DbId != 0)
                                {
                                    var dbElement = SolrovanEnvironment.MdbEngineImpl.FindElemByDbId(convertedElement.DbId);
                                    if (dbElement != null)
                                    {
                                        var typeIndex = (int)dbElement.Type - 1;
                                        // Types below 1 are mapped to slot 2.
                                        if (typeIndex < 0)
                                            typeIndex = 2;
                                        var dbAttribute = dbAttributes[typeIndex];
                                        if (dbAttribute == null)
                                        {
                                            if (!attributeWasMissingByType[typeIndex])
                                            {
                                                attributeWasMissingByType[typeIndex] = true;
                                                errorList.Add(string.Format(Properties.Resources.AttributeMissing, Settings.SubmittedAttribute));
                                            }
                                        }
                                        else
                                        {
                                            // Writes the Yes resource into the submitted attribute
                                            // and stores the element; GetElements skips elements
                                            // whose attribute matches one of its accepted values.
                                            dbElement.SetAttibuteValues(dbAttribute, new AttributeValue[] { new AttributeValue(Properties.Resources.Yes) }.ToList());
                                            SolrovanEnvironment.MdbEngineImpl.MdbInsert(dbElement);
                                        }
                                    }
                                }
                            // After a successful run the list is emptied, so the finally block
                            // deletes files only when an exception leaves the list filled.
                            convertedElements.Clear();

                            LogMessage(string.Format(Properties.Resources.ProcessComplete, (DateTime.Now - time).ToString("hh\\:mm\\:ss")), EVT_LOG_TYPE.DL_NONE);
                            if (OnComplete != null)
                                OnComplete();
                        }
                        finally
                        {
                            // Each failed delete is logged separately, so one locked file does not
                            // stop the rest from being deleted.
                            foreach (var convertedElement in convertedElements)
                                try
                                {
                                    File.Delete(convertedElement.FileName);
                                }
                                catch (Exception e)
                                {
                                    LogError(e.Message);
                                }
                        }
                    }
                    catch (Exception e)
                    {
                        if (OnError != null)
                            OnError(e);
                    }
                }).Start();
            }
            catch (Exception e)
            {
                if (OnError != null)
                    OnError(e);
            }
        }

        /// <summary>
        /// Raised on the background Task's thread; OnError may also be raised on the calling thread
        /// from the outer catch.
        /// </summary>
        public event Action OnComplete;
        public event Action OnCancel;
        public event Action<Exception> OnError;

        /// <summary>
        /// Copies source audio from offset from to offset until into the writer in one-second
        /// chunks; a negative from is clamped to zero. Returns true when the source runs out before
        /// until, and false when until is reached or the run is cancelled.
        /// </summary>
        public bool WriteSamples(LameMP3FileWriter mp3Writer, IDmSampleSrc sampleSrc, int audioStreamIndex, TimeSpan from, TimeSpan until)
        {
            IDmSample sample = SolrovanEnvironment.DmManagerImpl.CreateMediaSample(sampleSrc.Streams);
            DmFractional total = sampleSrc.Duration.Ticks;
            sample.AudioPosition = (from < TimeSpan.Zero ? TimeSpan.Zero : from).AsDmTime(total);
            DmTime audioDuration = TimeSpan.FromSeconds(1).AsDmTime(total);
            sample.AudioDuration = audioDuration;
                    
            byte[] buffer = null;
            while (sampleSrc.GetMediaSample(sample))
            {
                if (progress.IsCancelled())
                    return false;
                if (sample.AudioPosition.AsTime() >= until)
                    return false;
                // The last chunk is cut to stop exactly at until; a chunk at 10 s with until at
                // 10.5 s becomes 0.5 s.
                if ((sample.AudioPosition + sample.AudioDuration).AsTime() > until)
                    sample.AudioDuration = (until - sample.AudioPosition.AsTime()).AsDmTime(total);
        
                IDmBuffer audioBuffer = sample.Buffers[audioStreamIndex];
                // One managed buffer is reused and replaced only when a chunk needs more room.
                if (buffer == null || buffer.Length < audioBuffer.DataSize)
                    buffer = new byte[audioBuffer.DataSize];
                Marshal.Copy(audioBuffer.GetRawData(), buffer, 0, audioBuffer.DataSize);
                mp3Writer.Write(buffer, 0, audioBuffer.DataSize);
        
                // Advances by the possibly shortened duration, so the next chunk starts where this
                // one ended.
                sample.AudioPosition += sample.AudioDuration;
            }
            return true;
        }

        /// <summary>
        /// Gets the audio stream index itself and disposes the format afterwards; the true/false
        /// result of the inner call is discarded.
        /// </summary>
        public void WriteSamples(LameMP3FileWriter mp3Writer, IDmSampleSrc sampleSrc, TimeSpan from, TimeSpan until)
        {
            int audioStreamIndex;
            var audioFormat = sampleSrc.GetAudioFormat(out audioStreamIndex);
            if (audioFormat == null)
                throw new ElementStreamIsEmptyException();

            try
            {
                WriteSamples(mp3Writer, sampleSrc, audioStreamIndex, from, until);
            }
            finally
            {
                audioFormat.Dispose();
            }
        }

        public void WriteSamples(LameMP3FileWriter mp3Writer, IDmSampleSrc sampleSrc)
        {
            WriteSamples(mp3Writer, sampleSrc, TimeSpan.Zero, TimeSpan.MaxValue);
        }

        /// <summary>
        /// The writer takes the source's wave format and the bitrate in kbps; the using block
        /// closes the writer before the finally block disposes the format.
        /// </summary>
        public void SaveAsMp3(IDmSampleSrc sampleSrc, string outFileName, int bitrate)
        {
            int audioStreamIndex;
            var audioFormat = sampleSrc.GetAudioFormat(out audioStreamIndex);
            if (audioFormat == null)
                throw new ElementStreamIsEmptyException();

            try
            {
                using (var mp3Writer = new LameMP3FileWriter(outFileName, audioFormat.AsWaveFormat(), bitrate, null))
                    WriteSamples(mp3Writer, sampleSrc, audioStreamIndex, TimeSpan.Zero, TimeSpan.MaxValue);
            }
            finally
            {
                audioFormat.Dispose();
            }
        }
    }
}
