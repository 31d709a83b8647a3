/*
 * A shared MEF-exported factory that builds schedule, database and media objects. To fill a media
 * item from a file, it builds the file object, then opens an audio-only reader to get the duration
 * and sampling rate. It also converts remote-command lists (IRmt) to and from strings and settings
 * containers. It caches a default list read from settings and drops that cache when the settings
 * container or its provider reports a change, so the next read loads it again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Media.ScheduleTypes;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.Schedule.TypesFactory
{
    [Export(typeof (IScheduleTypesFactory))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class ScheduleTypesFactory : IScheduleTypesFactory
    {
        private const string _urlFormat = "Url = {0}";
        private const string _createMediaItemFromFileFormat = "Can not create IMediaItem, Url = {0}";
        private readonly IMediaSystem _mediaSystem;
        private readonly IDebugLogStream _debugLogStream;
        private readonly SettingsManager _settingsManager;
        private Type[] _knownTypes;

        [ImportingConstructor]
        public ScheduleTypesFactory(IMediaSystem mediaSystem, IDebugLog debugLog, SettingsManager settingsManager)
        {
            // The assignments inside the condition store the fields while checking them. debugLog
            // itself is kept only through the stream taken below.
            if ((_mediaSystem = mediaSystem) == null || debugLog == null || (_settingsManager = settingsManager) == null)
            {
                throw new ArgumentNullException();
            }

            _debugLogStream = debugLog.GetStream(GetType().Name);
        }

        /// <summary>
        /// With no media item given, it creates a fresh one whose file, info, description and marks
        /// are already set.
        /// </summary>
        public IScheduleItem CreateScheduleItem(IMediaItem mediaItem = null)
        {
            if (mediaItem == null)
            {
                mediaItem = CreateMediaItemAndInit();
            }
            return new ScheduleItem(mediaItem);
        }

        public IScheduleItem CreateScheduleItemFromDataBase(IDataBaseItem data_base_item)
        {
            return new ScheduleItem(data_base_item);
        }

        /// <summary>
        /// It returns null, rather than throwing, when no media item can be built from the url. The
        /// failure has already been logged by the helpers.
        /// </summary>
        public IScheduleItem CreateScheduleItemFromFile(string url)
        {
            _debugLogStream.Write(LogLevelEnum.Debug, string.Format(_urlFormat, url), "CreateScheduleItemFromFile");
            IMediaItem mediaItem = CreateMediaItemFromFile(url);
            if (mediaItem == null)
            {
                return null;
            }
            return new ScheduleItem(mediaItem);
        }

        public IDataBaseItem CreateDataBaseItemFromFile(string url)
        {
            _debugLogStream.Write(LogLevelEnum.Debug, string.Format(_urlFormat, url), "CreateDataBaseItemFromFile");
            IMediaItem mediaItem = CreateMediaItemFromFile(url);
            if (mediaItem == null)
            {
                return null;
            }
            return new DataBaseItem(mediaItem);
        }

        public IDataBaseItem CreateDataBaseItemFromSchedule(IScheduleItem schedule_item)
        {
            IMediaItem media_item = schedule_item.MediaItem;
            if (media_item == null)
            {
                return null;
            }
            // The clone keeps the database item from sharing the schedule item's media instance.
            // The cast throws InvalidCastException if the media item does not implement
            // ICloneable.
            return CreateDataBaseItemFromMediaItem((IMediaItem) ((ICloneable) media_item).Clone());
        }

        public IDataBaseItem CreateDataBaseItemFromMediaItem(IMediaItem media_item)
        {
            return new DataBaseItem(media_item);
        }

        public IMediaItem CreateMediaItem()
        {
            return new MediaItem();
        }

        public IMediaItem CreateMediaItemAndInit()
        {
            var mediaItem = new MediaItem
            {
                File = CreateMediaFile(),
                MediaInfo = CreateMediaInfo(),
                Description = CreateMediaDescription(),
            };
            // Marks are created after the initializer because CreateMediaMarks needs the MediaInfo
            // that was just assigned.
            mediaItem.Marks = CreateMediaMarks(mediaItem.MediaInfo);

            return mediaItem;
        }

        /// <summary>
        /// Either step failing gives null with a warning. On success the title is the file name
        /// without its extension (for example "/clips/song.wav" gives "song"), and the
        /// remote-command list starts empty.
        /// </summary>
        public IMediaItem CreateMediaItemFromFile(string url)
        {
            _debugLogStream.Write(LogLevelEnum.Debug, string.Format(_urlFormat, url), "CreateMediaItemFromFile");
            IMediaFile mediaFile = CreateMediaFileFromFile(url);
            if (mediaFile == null)
            {
                _debugLogStream.Write(LogLevelEnum.Warning, string.Format(_createMediaItemFromFileFormat, url),
                                      "CreateMediaItemFromFile");
                return null;
            }
            IMediaInfo mediaInfo = CreateMediaInfoFromFile(url);
            if (mediaInfo == null)
            {
                _debugLogStream.Write(LogLevelEnum.Warning, string.Format(_createMediaItemFromFileFormat, url),
                                      "CreateMediaItemFromFile");
                return null;
            }
            IRmt rmt = new Rmt()
            {
                RmtElems = new List<IRmtElem>()
            };
            IMediaItem mediaItem = new MediaItem
            {
                File = mediaFile,
                MediaInfo = mediaInfo,
                Marks = new MediaMarks(mediaInfo),
                Text = new MediaText(),
                Description = new MediaDescription(Path.GetFileNameWithoutExtension(url)),
                RemoteCommand = rmt
            };
            return mediaItem;
        }

        public IMediaBlock CreateMediaBlock(uint revision = 0)
        {
            return new MediaBlock(revision);
        }

        public void UpdateMediaBlock(IMediaBlock mediaBlock, uint revision)
        {
            if (mediaBlock == null)
            {
                throw new ArgumentNullException();
            }
            // The cast throws InvalidCastException for any IMediaBlock that is not a MediaBlock.
            var mb = (MediaBlock) mediaBlock;
            mb.SetRevision(revision);
        }

        public IMediaDescription CreateMediaDescription(string title = null, string comment = null)
        {
            return new MediaDescription(title, comment);
        }

        public IMediaFile CreateMediaFile(string file = null)
        {
            return new MediaFile(file);
        }

        public IMediaFile CreateMediaFileFromFile(string url)
        {
            _debugLogStream.Write(LogLevelEnum.Debug, string.Format(_urlFormat, url), "CreateMediaFileFromFile");
            IMediaFile mediaFile = MediaFile.CreateFromFile(url);
            if (mediaFile == null)
            {
                _debugLogStream.Write(LogLevelEnum.Warning, string.Format("Can not created IMediaFile, Url = {0}", url),
                                      "CreateMediaFileFromFile");
            }
            return mediaFile;
        }

        public IMediaMarks CreateMediaMarks(IMediaInfo mediaInfo = null)
        {
            return new MediaMarks(mediaInfo);
        }

        public IBeatInfo CreateBeatInfo()
        {
            return new BeatInfo();
        }

        public IMediaGain CreateMediaGain()
        {
            return new MediaGain();
        }

        public IMediaGainElem CreateMediaGainElem()
        {
            return new MediaGainElem();
        }

        public ILockedZoneInfo CreateLockedZoneInfo()
        {
            return new LockedZoneInfo();
        }

        public ILockedZoneElem CreateLockedZoneElem()
        {
            return new LockedZoneElem();
        }

        public IDataBaseItem CreateDataBaseItem()
        {
            return new DataBaseItem();
        }

        public IMediaInfo CreateMediaInfo()
        {
            return new MediaInfo();
        }

        public IMediaAudioFormat CreateMediaAudioFormat()
        {
            return new MediaAudioFormat();
        }

        public IMediaVideoFormat CreateMediaVideoFormat()
        {
            return new MediaVideoFormat();
        }

        /// <summary>
        /// The reader decodes audio only, as 32-bit float little-endian PCM at the configured rate
        /// and channel count. The file's duration and rate come from that reader.
        /// </summary>
        public IMediaInfo CreateMediaInfoFromFile(string url)
        {
            _debugLogStream.Write(LogLevelEnum.Debug, string.Format(_urlFormat, url), "CreateMediaInfoFromFile");
            IAudioFormat fmt = new AudioFormat(_settingsManager.D2SettingsInstance.AudioRate,
                                               _settingsManager.HardcodedSettingsInstance.AudioChannels,
                                               "pcm.float.le", 32, 0);
            IMediaReader reader = _mediaSystem.CreateMediaReaderWithDecoder(url, MediaReaderType.OnlyAudio, fmt);
            if (reader == null)
            {
                _debugLogStream.Write(LogLevelEnum.Error, string.Format("Can not created IMediaReader, Url = {0}", url),
                                      "CreateMediaInfoFromFile");
                return null;
            }
            MediaTime metaDuration = reader.Duration;
            Fractional metaPeriod = metaDuration.SamplingPeriod;
            uint freq;
            // Freq is Den / Num of the sampling period, in integer division. For example, a period
            // of 1/48000 gives 48000. A zero numerator gives 0 to avoid dividing by zero.
            if (metaPeriod.Num != 0)
            {
                freq = metaPeriod.Den/metaPeriod.Num;
            }
            else
            {
                freq = 0;
            }
            var info = new MediaInfo
            {
                Type = MediaType.Audio,
                PhonoType = PhonoType.PHONOGRAM,
                Duration = metaDuration,
                Freq = freq
            };
            // The reader is needed only for its metadata, so it is disposed once the duration has
            // been read.
            reader.Dispose();

            return info;
        }

        public Type[] GetKnownTypes()
        {
            // The list is built once and is empty, so GetKnownType<T> returns null for every T.
            if (_knownTypes == null)
            {
                _knownTypes = new Type[]
                {
                };
            }
            return _knownTypes;
        }

        public Type GetKnownType<T>()
        {
            Type tType = typeof (T);
            return GetKnownTypes().FirstOrDefault(x => tType.IsAssignableFrom(x));
        }

        public IRmt CreateRmt()
        {
            return new Rmt();
        }

        /// <summary>
        /// Each child container becomes one element, in the order the containers are enumerated.
        /// </summary>
        private IRmt CreateRmt(IValueContainer rmt_container)
        {
            IRmt rmt = CreateRmt();

            foreach (var container in rmt_container.Containers)
            {
                var elem = CreateRmtElem(container);
                rmt.RmtElems.Add(elem);
            }

            return rmt;
        }

        private IRmtElem CreateRmtElem(IValueContainer rmt_elem_container)
        {
            IRmtElem rmt_elem = CreateRmtElem();

            // The keys match the ones written by ConvertRmtElem, so a container written there
            // reads back here. A stored value of the wrong type makes the casts throw.
            rmt_elem.ShName = rmt_elem_container.GetValue("ShName").ToString();
            rmt_elem.Name = rmt_elem_container.GetValue("Name").ToString();
            rmt_elem.AtStart = (int) rmt_elem_container.GetValue("AtStart");
            rmt_elem.Preroll = (int) rmt_elem_container.GetValue("Preroll");
            rmt_elem.ExtStr = rmt_elem_container.GetValue("ExtStr").ToString();
            rmt_elem.Cmd = (byte[]) rmt_elem_container.GetValue("Cmd");

            return rmt_elem;
        }

        private void ConvertRmtElem(IRmtElem rmt_elem, IValueContainer rmt_elem_container)
        {
            rmt_elem_container.AddValue("ShName", rmt_elem.ShName);
            rmt_elem_container.AddValue("Name", rmt_elem.Name);
            rmt_elem_container.AddValue("AtStart", rmt_elem.AtStart);
            rmt_elem_container.AddValue("Preroll", rmt_elem.Preroll);
            rmt_elem_container.AddValue("ExtStr", rmt_elem.ExtStr);
            rmt_elem_container.AddValue("Cmd", rmt_elem.Cmd);
        }

        public IRmt CreateRmt(IEnumerable<IRmtElem> elems)
        {
            IRmt rmt = CreateRmt();
            rmt.RmtElems.AddRange(elems);

            return rmt;
        }

        /// <summary>
        /// ReadElemFromString returns how many characters it consumed, or -1 to stop. The pointer
        /// moves past each element, so the next call sees only the rest of the string. Elements
        /// parsed before a -1 are kept.
        /// </summary>
        public IRmt CreateRmtFromString(string str)
        {
            IRmt rmt = CreateRmt();

            if (string.IsNullOrEmpty(str))
            {
                return rmt;
            }

            if (str.Length == 0)
            {
                return rmt;
            }
            int pointer = 0;

            while (str.Length > pointer)
            {
                string strTemp = str.Substring(pointer);
                var newAir = new RmtElem();
                int returnVal = newAir.ReadElemFromString(strTemp);
                if (returnVal == -1)
                {
                    break;
                }
                rmt.RmtElems.Add(newAir);
                pointer += returnVal;
            }

            return rmt;
        }

        public string CreateStringFromRmt(IRmt rmt)
        {
            string res = "";
            foreach (var rmtElem in rmt.RmtElems)
            {
                // Casting a null element gives null, so null entries are skipped. An element of
                // any other IRmtElem type makes the cast throw.
                var item = (RmtElem) rmtElem;
                if (item == null)
                {
                    continue;
                }

                string tmp = item.SaveElemToString();
                res += tmp;
            }

            return res;
        }

        public IRmtElem CreateRmtElem()
        {
            return new RmtElem();
        }

        /// <summary>
        /// A null value means the list is loaded from settings on the next read.
        /// </summary>
        private IRmt _RmtDefault;

        public IRmt RmtDefault
        {
            get
            {
                if (_RmtDefault != null)
                {
                    return _RmtDefault;
                }

                // The second check inside the lock stops two threads from both loading and
                // subscribing.
                using (new DbgLock(_settingsManager))
                {
                    if (_RmtDefault != null)
                    {
                        return _RmtDefault;
                    }

                    var containerRmt = _settingsManager.D2SettingsInstance.DefaultRmtList;

                    // These subscriptions let a change in settings clear the cache, so the next
                    // read loads the list again.
                    _settingsManager.D2SettingsInstance.DefaultRmtList.ContainerChanged += DefaultRmtList_ContainerChanged;
                    _settingsManager.SettingsUpdate += _settingsManager_SettingsUpdate;

                    _RmtDefault = CreateRmt(containerRmt);

                    return _RmtDefault;
                }

            }
            set
            {
                using (new DbgLock(_settingsManager))
                {
                    _RmtDefault = value;
                    // Assigning null only clears the cache. The event handlers use this to force a
                    // reload.
                    if (_RmtDefault == null)
                    {
                        return;
                    }

                    var containerRmt = _settingsManager.D2SettingsInstance.DefaultRmtList;

                    // The handler is detached while the list is rewritten, so these changes do not
                    // reset the value that was just set.
                    _settingsManager.D2SettingsInstance.DefaultRmtList.ContainerChanged -= DefaultRmtList_ContainerChanged;

                    // Old entries are cleared first, so entries beyond the new count do not
                    // remain. The new child containers are named "0", "1", and so on, in list
                    // order.
                    containerRmt.DeleteAllContainers();

                    for (int i = 0; i < _RmtDefault.RmtElems.Count; i++)
                    {
                        var container = containerRmt.CreateContainer(i.ToString());
                        ConvertRmtElem(_RmtDefault.RmtElems[i], container);
                        containerRmt.AddContainer(container);
                    }

                    _settingsManager.D2SettingsInstance.DefaultRmtList.ContainerChanged += DefaultRmtList_ContainerChanged;
                }
                
            }
        }

        void _settingsManager_SettingsUpdate(object sender, EventArgs e)
        {
            var provider = sender as ISettingsProvider;
            if (provider == null)
            {
                return;
            }

            // Only the provider with this name clears the cached list. Updates from any other
            // provider leave it as it is.
            if (provider.Name != "RemoteDatSettings")
            {
                return;
            }

            RmtDefault = null;
        }

        void DefaultRmtList_ContainerChanged(object sender, SettingsContainerEventArgs e)
        {
            var container = sender as ISettingsContainer;
            if (container == null)
            {
                return;
            }
            // Only a change to the container with this exact name clears the cache.
            if (container.Name != "RMT_LIST_DEFUALT")
            {
                return;
            }
            RmtDefault = null;
        }
    }
}
