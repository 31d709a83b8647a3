/*
 * Converts media blocks to and from value containers and block files. Deserialize builds a block
 * from a container plus data held outside it (ids, day, revision), and stores what is left of the
 * source container as a property keyed by the short id; Serialize looks that property up again and
 * uses a clone of it as the base of its output. BlockReaderHepler wraps this with file and stream
 * I/O over protected files. Its write methods check revisions first: a block whose revision is
 * older than the file's is not written, and a successful write moves the block to Revision + 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BELTEZO;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.ScheduleManager.CatalogManager
{

    /// <summary>
    /// Values that come from outside the container: Id and ShortId from the file path, Date from
    /// the schedule day, and Revision from the protected file's header.
    /// </summary>
    public class MediaBlockExternalData
    {
        public string Id = string.Empty;
        public string ShortId = string.Empty;
        public DateTime Date;
        public uint Revision;
    }

    public class MediaBlockFormatter
    {
        /// <summary>
        /// Name of the child containers that each hold one schedule item.
        /// </summary>
        const string _elemProp = "ELEM";

        readonly ValueContainerSerializer _valueContainerSerializer;

        public MediaBlockFormatter(IScheduleTypesFactory schTypeFactory)
        {
            _valueContainerSerializer = new ValueContainerSerializer(schTypeFactory);
        }

        /// <summary>
        /// The factory creates the block with the external revision, then the block's start time,
        /// values and schedule items are filled in from the container.
        /// </summary>
        public IMediaBlock Deserialize(IValueContainer container, MediaBlockExternalData externalData)
        {
            var mediaBlock = _valueContainerSerializer.ScheduleTypesFactory.CreateMediaBlock(externalData.Revision);
            mediaBlock.Id = externalData.Id;
            mediaBlock.ShortId = externalData.ShortId;

            // Time may be stored as int or uint milliseconds; any other type leaves the offset at
            // 0, so the block starts at midnight of Date.
            int offsetMs = 0;
            var time = container.GetValue("Time");

            if (time.GetType() == typeof(int))
                offsetMs = (int)time;
            else if (time.GetType() == typeof(uint))
                offsetMs = (int) (uint)time;

            // Integer division drops the milliseconds, e.g. Time 3723500 gives 3723 s, which is
            // Date plus 01:02:03.
            mediaBlock.StartTime = externalData.Date + new TimeSpan(0, 0, offsetMs/1000);
            _valueContainerSerializer.LoadValues(mediaBlock, container, true);

            foreach (IValueContainer itm in container.Containers)
            {
                // Only ELEM children become schedule items; other child containers are left for
                // the stored property.
                if(itm.Name!=_elemProp)continue;
                var si = _valueContainerSerializer.GetScheduleItem(itm);
                // Each item keeps a back-reference to the block it belongs to.
                si.Block = mediaBlock;
                mediaBlock.ScheduleItems.Add(si);
            }

            // bind holds the block's own values as SaveValues writes them. The source container,
            // with its ELEM children removed and then reduced against bind, is what gets stored as
            // the block's property.
            var bind = new ValueContainer(container.Name);
            _valueContainerSerializer.SaveValues(mediaBlock, bind, true);
            VCSHelper.RemoveAllContainerWithName(container, _elemProp);//remove all item from media block
            VCSHelper.RemoveDublicates(container, bind);

            // Keyed by ShortId; Serialize looks the property up with the same key.
            var pval = new PlayerContract.ValueContainerPropertyImpl(new PlayerContract.DefaultPropertyImpl(mediaBlock.ShortId), container);
            mediaBlock.PropertyStorage.AddPropertyValue(pval);

            return mediaBlock;
        }

        /// <summary>
        /// Starts from a clone of the property Deserialize stored, or from an empty "root"
        /// container if there is none, and then writes the block's current values and items over
        /// it.
        /// </summary>
        public IValueContainer Serialize(IMediaBlock mediaBlock)
        {
            mediaBlock.InBlockIdsAreValid();
            IPropertyValue props = mediaBlock.PropertyStorage.GetProperty(new PlayerContract.DefaultPropertyImpl(mediaBlock.ShortId));
            IValueContainer root = null;
            if (props != null)
            {
                props = (IPropertyValue)((ICloneable)props).Clone();
                root = props.Value as IValueContainer;
            }

            if (root == null)
                root = new ValueContainer("root");

            // Only whole seconds of the time of day are written, times 1000, and the date part is
            // dropped: 01:02:03.5 becomes 3723 × 1000 = 3723000.
            root.SetValue("Time", (uint)(mediaBlock.StartTime.TimeOfDay.TotalSeconds) * 1000);
            _valueContainerSerializer.SaveValues(mediaBlock, root, true);

            foreach (var itm in mediaBlock.ScheduleItems)
            {
                IValueContainer container = null;
                // Each item's own stored container is looked up on its MediaItem by the item's UID
                // and used in place of a new ELEM container.
                props = itm.MediaItem.PropertyStorage.GetProperty(new PlayerContract.DefaultPropertyImpl(itm.UID));
                if (props != null)
                {
                    props = (IPropertyValue)((ICloneable)props).Clone();
                    container = props.Value as IValueContainer;
                }
                if (container == null)
                    container = root.CreateContainer(_elemProp);

                _valueContainerSerializer.SetScheduleItem(itm, container);
                // Item containers are appended in ScheduleItems order.
                root.AddContainer(container);
            }

            return root;
        }

    }

    public static class BlockReaderHepler
    {
        /// <summary>
        /// Blocks that fail to read come back as null and are skipped, so the result can be shorter
        /// than files. Order follows the files list.
        /// </summary>
        public static List<IMediaBlock> ReadMediaBlockFromFiles(DateTime day, List<FileInfo> files, IScheduleTypesFactory schTypeFactory)
        {
            var blocks = new List<IMediaBlock>(files.Count);

            foreach (var file in files)
            {
                var block = ReadMediaBlockFromFile(day, file, schTypeFactory);
                if(block != null)
                    blocks.Add(block);
            }

            return blocks;
        }

        /// <summary>
        /// Keeps the last three path segments and uppercases them. With backslashes turned into
        /// slashes, "D:\root\ch1\day\a1.blk" becomes "CH1/DAY/A1.BLK". With fewer than three
        /// slashes, for example "a/b/c", the whole path is returned uppercased as "A/B/C".
        /// </summary>
        public static string BlockIdFromFilePath(string filePath)
        {
            filePath = filePath.Replace('\\','/');
            int result = -1;

            int index1 = filePath.LastIndexOf('/');
            if (index1 != -1)
            {
                int index2 = filePath.LastIndexOf('/', index1 - 1);
                if(index2 != -1)
                    result = filePath.LastIndexOf('/', index2 - 1);
            }
            if(result!=-1)
                filePath = filePath.Substring(result+1);

            return filePath.ToUpper();
        }

        /// <summary>
        /// Returns null for a null file, and logs and returns null for any exception while reading
        /// or parsing. The protected file is disposed in every case.
        /// </summary>
        public static IMediaBlock ReadMediaBlockFromFile(DateTime day, FileInfo file, IScheduleTypesFactory schTypeFactory)
        {
            if (file == null)
            {
                MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Error, "Can`t read media block. File for read is null", "ReadMediaBlockFromFile");
                return null;
            }

            var protFile = new ProtectedFile(file.FullName);
            try
            {
                ProtectedFile.ProtectedFileInfo info = ProtectedFile.ProtectedFileInfo.Empty;
                // ReadContent fills info, and its Revision becomes the block's revision.
                var arr = protFile.ReadContent(ref info);
                return ReadMediaBlockFromByteArray(day, schTypeFactory, arr, info.Revision, file);
            }
            catch (Exception ex)
            {
                MediaScheduleServerManager.DebugStream.WriteException(ex, null, "ReadMediaBlockFromFile");
                return null;
            }
            finally
            {
                protFile.Dispose();
            }
        }

        /// <summary>
        /// Without a file, Id and ShortId stay empty.
        /// </summary>
        public static IMediaBlock ReadMediaBlockFromByteArray(DateTime day, IScheduleTypesFactory schTypeFactory, byte[] array, uint revision, FileInfo file = null)
        {
            var valueContainer = array.ToValueContainer();
            // Custom property types are converted before Deserialize, so LoadValues sees the
            // converted values.
            UpdateValStorageUserPropertiesTypes(valueContainer);
            var mbed = new MediaBlockExternalData();
            if (file != null)
            {
                mbed.Id = BlockIdFromFilePath(file.FullName);
                mbed.ShortId = Path.GetFileNameWithoutExtension(file.Name).ToUpper();
            }
            else
            {
                mbed.Id = "";
                mbed.ShortId = "";
            }
            mbed.Date = day;
            mbed.Revision = revision;
            var mblFormatter = new MediaBlockFormatter(schTypeFactory);
            return mblFormatter.Deserialize(valueContainer, mbed);
        }

        /// <summary>
        /// Uses the CustomTypes child of ValStorage as a map from value name to
        /// UserAttributeCustomType. Each ValStorage value whose name is in that map is converted.
        /// If either container is missing, nothing changes.
        /// </summary>
        public static void UpdateValStorageUserPropertiesTypes(IValueContainer value_container)
        {
            string vsNodeName = "ValStorage";
            string uaNodeName = "CustomTypes";

            // Получаем контейнер с ValStorage
            IValueContainer storageContainer = value_container.GetContainer(vsNodeName);
            if (storageContainer == null)
                return;

            // Получаем контейнер с CustomTypes
            IValueContainer customTypesContainer = storageContainer.GetContainer(uaNodeName);
            if (customTypesContainer == null)
                return;

            var customTypesDict = new Dictionary<string, UserAttributeCustomType>();
            foreach (var val in customTypesContainer.Values)
            {
                // Each CustomTypes value must be a boxed uint, or unboxing throws. If names
                // repeat, the later entry wins.
                customTypesDict[val.Name] = (UserAttributeCustomType)(uint)val.Value;
            }

            foreach (var val in storageContainer.Values)
            {
                if (customTypesDict.ContainsKey(val.Name))
                {
                    var objToConvert = customTypesDict[val.Name];
                    UserAttributeHelpers.ConvertUserPropertyTypeToD3Type(val, objToConvert);
                }
            }
        }
        
        /// <summary>
        /// GetBuffer returns the stream's internal buffer, which can be longer than the data, so
        /// only Length bytes are written.
        /// </summary>
        public static void WriteMediaBlockToStream(this IMediaBlock mediaBlock, Stream stream, IScheduleTypesFactory schTypeFactory)
        {
            var mblFormatter = new MediaBlockFormatter(schTypeFactory);
            var valueContainer = mblFormatter.Serialize(mediaBlock);
            byte[] arr;
            int len = 0;

            using (var objStream = new MemoryStream())
            {
                ChunkStorage.Save(valueContainer, objStream);
                arr = objStream.GetBuffer();
                len = (int) objStream.Length;
            }

            stream.Write(arr, 0, len);
        }

        public static byte[] WriteMediaBlockToArray(this IMediaBlock mediaBlock, IScheduleTypesFactory schTypeFactory)
        {
            byte[] arr;

            using (var objStream = new MemoryStream())
            {
                WriteMediaBlockToStream(mediaBlock, objStream, schTypeFactory);
                arr = objStream.ToArray();
            }

            return arr;
        }

        /// <summary>
        /// Revision check: a block with revision 5 against a file at revision 6 is refused, the
        /// session is cancelled and false is returned. Against a file at revision 5 the block is
        /// saved and moved to revision 6. Exceptions are logged and return false.
        /// </summary>
        public static bool WriteMediaBlockToFile(IMediaBlock mediaBlock, FileInfo file, IScheduleTypesFactory schTypeFactory, OpenModes file_open_mode)
        {
            var protFile = new ProtectedFile(file.FullName);
            ProtectedFile.Session session = null;
            try
            {
                session = protFile.BeginEdit(ProtectedFile.FCC_blok, file_open_mode);
                if (mediaBlock.Revision < session.Info.Revision)
                {
                    var message = string.Format("Can`t update media block. Media block time {0}, revision {1}; session revision {2}", mediaBlock.StartTime, mediaBlock.Revision, session.Info.Revision);
                    session.Cancel();
                    MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Warning, message, "WriteMediaBlockToFile");
                    return false;
                }

                byte[] arr = WriteMediaBlockToArray(mediaBlock, schTypeFactory);
                session.Save(arr, 0, arr.Length);
                var debugMessage = string.Format("Update media block. Media block time {0}, revision {1}", mediaBlock.StartTime, mediaBlock.Revision);
                MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, debugMessage, "WriteMediaBlockToFile");
                // The revision is bumped only after Save has returned.
                schTypeFactory.UpdateMediaBlock(mediaBlock, mediaBlock.Revision + 1);
                return true;
            }
            catch (Exception ex)
            {
                MediaScheduleServerManager.DebugStream.WriteException(ex, null, "WriteMediaBlockToFile");
                return false;
            }
            finally
            {
                // The session is disposed before the file that opened it.
                if(session != null)
                    session.Dispose();
                protFile.Dispose();
            }
        }

        /// <summary>
        /// Writes two blocks as one step: both sessions are opened, both revisions are checked,
        /// both blocks are serialized, and only then are both saved and both revisions bumped.
        /// </summary>
        public static bool WriteMediaBlocksToFiles(IMediaBlock srcMediaBlock, IMediaBlock dstMediaBlock, FileInfo srcFile,
            FileInfo dstFile, IScheduleTypesFactory schTypeFactory)
        {
            var srcProtFile = new ProtectedFile(srcFile.FullName);
            var dstProtFile = new ProtectedFile(dstFile.FullName);
            ProtectedFile.Session srcSession = null;
            ProtectedFile.Session dstSession = null;

            try
            {
                // The opening order depends on CompareMediaBlock and not on which argument is
                // source or destination. So for a nonzero comparison, a call with the pair swapped
                // opens the two files in the same order.
                if (srcMediaBlock.CompareMediaBlock(dstMediaBlock) > 0)
                {
                    dstSession = dstProtFile.BeginEdit(ProtectedFile.FCC_blok, OpenModes.Open);
                    srcSession = srcProtFile.BeginEdit(ProtectedFile.FCC_blok, OpenModes.Open);
                }
                else
                {
                    srcSession = srcProtFile.BeginEdit(ProtectedFile.FCC_blok, OpenModes.Open);
                    dstSession = dstProtFile.BeginEdit(ProtectedFile.FCC_blok, OpenModes.Open);
                }

                // If either revision is older than its file's, nothing is saved and false is
                // returned.
                if (srcMediaBlock.Revision < srcSession.Info.Revision)
                {
                    var message = string.Format("Can`t update source media block. Media block time {0}, revision {1}; session revision {2}", srcMediaBlock.StartTime, srcMediaBlock.Revision, srcSession.Info.Revision);
                    MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Warning, message, "WriteMediaBlocksToFiles");
                    return false;
                }

                if (dstMediaBlock.Revision < dstSession.Info.Revision)
                {
                    var message = string.Format("Can`t update destination media block. Media block time {0}, revision {1}; session revision {2}", dstMediaBlock.StartTime, dstMediaBlock.Revision, dstSession.Info.Revision);
                    MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Warning, message, "WriteMediaBlocksToFiles");
                    return false;
                }

                var mblFormatter = new MediaBlockFormatter(schTypeFactory);
                var srcValueContainer = mblFormatter.Serialize(srcMediaBlock);
                byte[] srcArr;
                int srcLen = 0;

                using (var objStream = new MemoryStream())
                {
                    ChunkStorage.Save(srcValueContainer, objStream);
                    srcArr = objStream.GetBuffer();
                    srcLen = (int) objStream.Length;
                }

                var dstValueContainer = mblFormatter.Serialize(dstMediaBlock);
                byte[] dstArr;
                int dstLen = 0;

                using (var objStream = new MemoryStream())
                {
                    ChunkStorage.Save(dstValueContainer, objStream);
                    dstArr = objStream.GetBuffer();
                    dstLen = (int) objStream.Length;
                }

                // Saves happen only after both blocks have serialized without an exception.
                srcSession.Save(srcArr, 0, srcLen);
                dstSession.Save(dstArr, 0, dstLen);

                var debugMessage = string.Format("Update source media block. Media block time {0}, revision {1}", srcMediaBlock.StartTime, srcMediaBlock.Revision);
                MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, debugMessage, "WriteMediaBlocksToFiles");
                debugMessage = string.Format("Update destination media block. Media block time {0}, revision {1}", dstMediaBlock.StartTime, dstMediaBlock.Revision);
                MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, debugMessage, "WriteMediaBlocksToFiles");
                schTypeFactory.UpdateMediaBlock(srcMediaBlock, srcMediaBlock.Revision + 1);
                schTypeFactory.UpdateMediaBlock(dstMediaBlock, dstMediaBlock.Revision + 1);
                return true;
            }
            catch (Exception ex)
            {
                MediaScheduleServerManager.DebugStream.WriteException(ex, null, "WriteMediaBlocksToFiles");
                return false;
            }
            finally
            {
                if(srcSession != null)
                    srcSession.Dispose();
                if(dstSession != null)
                    dstSession.Dispose();
                srcProtFile.Dispose();
                dstProtFile.Dispose();
            }
        }

        /// <summary>
        /// File.Delete does not throw for a file that does not exist, so that case returns true.
        /// Other exceptions are logged and give false.
        /// </summary>
        public static bool RemoveMediaBlockFile(FileInfo file)
        {
            try
            {
                File.Delete(file.FullName);
            }
            catch (Exception ex)
            {
                MediaScheduleServerManager.DebugStream.WriteException(ex, null, "RemoveMediaBlockFile");
                return false;
            }

            return true;
        }
    }
}
