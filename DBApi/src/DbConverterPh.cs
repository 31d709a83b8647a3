/*
 * Converts between a PH database row and the schedule model objects made by the injected factory.
 * Reading runs through CreateDataBaseItem and MediaItemFromPh. PH columns fill the file, media
 * info, marks, description and remote command, then attribute values and finally the hex-encoded
 * nc_root blob go into property storage, and sections found in the blob override fields set from
 * columns. Writing runs back through TranslateDataBaseItem and PhFromMediaItem, which rebuild
 * nc_root and its MD5 before copying the item into columns. Neither direction saves the context.
 */
using System;
using NetHelpers;
using BELTEZO;
using TORBEVIA.Core;
using TORBEVIA.Core.Helpers;
using TORBEVIA.Media;
using TORBEVIA.Media.ScheduleTypes;
using TORBEVIA.Schedule;
using TORBEVIA.Schedule.Types;
using PlayerContract;

namespace DBApi
{
    public class DbConverterPh
    {
        /// <summary>
        /// The source of every model object and every ValueContainerSerializer created in this
        /// class.
        /// </summary>
        readonly IScheduleTypesFactory _scheduleTypesFactory;
        public DbConverterPh(IScheduleTypesFactory schedule_types_factory)
        {
            _scheduleTypesFactory = schedule_types_factory;
        }

        void CreatePropertyStorageFromNcRoot(PH ph, IMediaItem item)
        {
            // Stores the decoded blob on the item in two forms: the ValStorage section wrapped in
            // one internal-container property, and each top-level value as its own property.
            var ncroot = ph.nc_root;
            // A null or empty nc_root leaves the item as the columns filled it.
            if (string.IsNullOrEmpty(ncroot)) return;
            var data = HexConverter.HexStringToByteArray(ncroot);
            var container = ChunkStorage.ConvertBinaryToValueContainer( data);
            IValueContainer innerContainer = new ValueContainer(ValueContainerSerializer.INTERNAL_VALUE_CONTAINER);
            var sourceContainer= container.GetContainer("ValStorage");
            // Without a ValStorage section, the internal container stays empty but is still added
            // as a property.
            if(sourceContainer!=null)
                innerContainer.ShallowCopyFrom(sourceContainer);
            // A clone is passed because the deserializer adds ELEM paths to the container it
            // receives. The original keeps only the blob's own values for the loop below.
            DeserializeSpecifyFieldsFromNcRoot(item,(IValueContainer)((ICloneable)container).Clone());
            IProperty cname = new MediaItemPropertyImpl(innerContainer.Name);
            IPropertyValue propertyValue = new MediaItemPropertyValueImpl(cname, innerContainer);
            item.PropertyStorage.AddPropertyValue(propertyValue);
            foreach (var value in container.Values)
            {
                IProperty property = new MediaItemPropertyImpl(value.Name);
                IPropertyValue pvalue = new MediaItemPropertyValueImpl(property, value.Value);
                item.PropertyStorage.AddPropertyValue(pvalue);
            }
        }
        void SetNcRoot(IMediaItem item, PH ph, DBEntities ctx)
        {
            // Builds a fresh root container, fills it from the item through ConverterPh, then
            // stores it in the row as uppercase hex.
            IValueContainer container = new ValueContainer("root");
            ValueContainerSerializer serializer = new ValueContainerSerializer(_scheduleTypesFactory);
            ConverterPh.SerializeSpecifyFieldsFromNcRoot(item, container,serializer);
            ConverterPh.UpdateValReflections(ph,container,ctx);
            var data = ChunkStorage.ConvertValueContainerToBinary(container);
            var newNCRoot = HexConverter.ByteArrayToHexString(data);
            ph.nc_root = newNCRoot.ToUpper();

            // The MD5 is computed from nc_root after the uppercase conversion and is stored
            // uppercase as well.
            var md5 = HexConverter.CalculateMd5(ph.nc_root);
            ph.nc_root_md5 = md5.ToUpper();
        }

        void DeserializeSpecifyFieldsFromNcRoot(IMediaItem item,IValueContainer root_container)
        {
            ValueContainerSerializer serializer = new ValueContainerSerializer(_scheduleTypesFactory);
            // Every section follows one pattern. A top-level container is copied to the ELEM path
            // the serializer reads from, then loaded into the item. Marks, MediaInfo or
            // Description is created first when it is null. An absent section leaves the item
            // untouched.
            var container_get=root_container.GetContainer("GainList");
            if (container_get != null)
            {
                var container_set = root_container.GetOrAddContainerByXPath("ELEM/GAIN_LIST");
                container_set.ShallowCopyFrom(container_get);
                if (item.Marks == null)
                    item.Marks = _scheduleTypesFactory.CreateMediaMarks( null);
                item.Marks.MediaGain = serializer.GetMediaGain(root_container);
            }

            var beatinfo_get=root_container.GetContainer("BeatInfo");
            if (beatinfo_get != null)
            {
                var beatinfo_set = root_container.GetOrAddContainerByXPath("ELEM/FONO_INFO/CN_BeatInfo");
                beatinfo_set.ShallowCopyFrom(beatinfo_get);
                if (item.Marks == null)
                    item.Marks = _scheduleTypesFactory.CreateMediaMarks(null);
                serializer.LoadValues(item.Marks.BeatInfo,root_container,true);
            }

            var audioformat_get = root_container.GetContainer("AudioFormat");
            if (audioformat_get != null)
            {
                var audioformat_set = _scheduleTypesFactory.CreateMediaAudioFormat();
                var container_set = root_container.GetOrAddContainerByXPath("ELEM/AudioFormat");
                container_set.ShallowCopyFrom(audioformat_get);
                // With no MediaInfo yet, the whole info is built from the container. Otherwise
                // only a fresh audio format is loaded and replaces the old one. When AudioFormat
                // and VideoFormat are both present, the audio step creates MediaInfo and the video
                // step takes its else branch.
                if (item.MediaInfo == null)
                    item.MediaInfo = serializer.GetMediaInfo(root_container);
                else
                {
                    serializer.LoadValues(audioformat_set, root_container, true);
                    item.MediaInfo.AudioFormat = audioformat_set;
                }
            }

            var videoformat_get = root_container.GetContainer("VideoFormat");
            if (videoformat_get != null)
            {
                var videoformat_set = _scheduleTypesFactory.CreateMediaVideoFormat();
                var container_set = root_container.GetOrAddContainerByXPath("ELEM/VideoFormat");
                container_set.ShallowCopyFrom(videoformat_get);
                if (item.MediaInfo == null)
                    item.MediaInfo = serializer.GetMediaInfo(root_container);
                else
                {
                    serializer.LoadValues(videoformat_set, root_container, true);
                    item.MediaInfo.VideoFormat = videoformat_set;
                }
            }

            var formatname_get = root_container.GetValue("FormatConstraintName");
            if (formatname_get != null)
            {
                if (item.MediaInfo == null)
                    item.MediaInfo = _scheduleTypesFactory.CreateMediaInfo();
                // The cast throws if the stored value is not a string. KeyFrameIcon below must
                // likewise hold a byte array.
                item.MediaInfo.FormatConstraintName = (string) formatname_get;
            }

            var rotator_date_get=root_container.GetContainer("RotationDateLimit");
            if (rotator_date_get != null)
            {
                var rotation_date_set = root_container.GetOrAddContainerByXPath("ELEM/FONO_INFO/FONO_ROTATOR_INFO");
                rotation_date_set.ShallowCopyFrom(rotator_date_get);
                // Description is built whole when missing. Otherwise it is loaded into the
                // existing object with the last argument false, where the other sections pass
                // true.
                if (item.Description == null)
                    item.Description = serializer.GetMediaDescription(root_container);
                else
                    serializer.LoadValues(item.Description, root_container, false);
            }

            var key_frame_icom_get = root_container.GetValue("KeyFrameIcon");
            if (key_frame_icom_get != null)
            {
                if (item.MediaInfo == null)
                    item.MediaInfo = _scheduleTypesFactory.CreateMediaInfo();
                item.MediaInfo.KeyFrameIcon = (byte[]) key_frame_icom_get;
            }

            var zone_info2_get = root_container.GetContainer("ZoneInfo2");
            if (zone_info2_get != null)
            {
                var zone_info2_set = root_container.GetOrAddContainerByXPath("ELEM/FONO_INFO/CN_ZoneInfo2");
                zone_info2_set.ShallowCopyFrom(zone_info2_get);
                if (item.Marks == null)
                    item.Marks = _scheduleTypesFactory.CreateMediaMarks(null);
                item.Marks.LockedZoneInfo = serializer.GetLockedZoneInfo(root_container);
            }
        }

        void MediaItemFromPh(PH ph, IMediaItem item,DBEntities ctx)
        {
            item.Cmd = (CmdFlags)ph.Cmd;
            // Cmd2 is nullable in the row and copied only when set, so otherwise the item keeps
            // its default.
            if (ph.Cmd2 != null)
                item.Cmd2 = (int)ph.Cmd2;

            IMediaFile mediafile = _scheduleTypesFactory.CreateMediaFile(null);
            ConverterPh.MediaFileFromPh(ph, mediafile);

            // One over Freq; for example, Freq 48000 gives 1/48000. The same fraction feeds both
            // the info and the marks conversions.
            Fractional freq = new Fractional(1, (uint)ph.Freq);

            IMediaInfo mediainfo = _scheduleTypesFactory.CreateMediaInfo();
            ConverterPh.MediaInfoFromPh(ph, mediainfo, freq);

            IMediaMarks mediamarks = _scheduleTypesFactory.CreateMediaMarks(null);
            ConverterPh.MediaMarksFromPh(ph, mediamarks, freq);
            // Marks point at the same MediaInfo instance that is assigned to the item below.
            mediamarks.MediaInfo = mediainfo;

            IMediaDescription mediadescription = _scheduleTypesFactory.CreateMediaDescription(null, null);
            ConverterPh.MediaDescriptionFromPh(ph, mediadescription);

            IRmt rmt = _scheduleTypesFactory.CreateRmtFromString(ph.RmtList);
            item.RemoteCommand = rmt ;
            item.File = mediafile;
            item.MediaInfo = mediainfo;
            item.Marks = mediamarks;
            item.Description = mediadescription;
            // Order matters here. Attribute values are added first, then the nc_root blob, whose
            // sections overwrite marks, info and description already set from columns.
            ConverterPh.CreatePropertyStorageFromAttribVals(ph,item,ctx);
            CreatePropertyStorageFromNcRoot(ph, item);
        }

        void PhFromMediaItem(PH ph,IMediaItem item,DBEntities ctx)
        {
            ph.Cmd =(int) item.Cmd;
            ph.Cmd2 = item.Cmd2;
            // RmtList is written only when the command has at least one element. Otherwise the
            // column keeps its old text.
            if ((item.RemoteCommand != null) && (item.RemoteCommand.RmtElems != null) && (item.RemoteCommand.RmtElems.Count > 0))
            {
                var rmt = _scheduleTypesFactory.CreateStringFromRmt(item.RemoteCommand);
                ph.RmtList = rmt;
            }
            // nc_root is rebuilt before the columns are written. PhFromMediaMarks reads
            // item.MediaInfo.Freq, so MediaInfo must not be null.
            SetNcRoot(item,ph,ctx);
            ConverterPh.PhFromMediaFile(ph,item.File);
            ConverterPh.PhFromMediaInfo(ph,item.MediaInfo);
            ConverterPh.PhFromMediaMarks(ph, item.Marks,item.MediaInfo.Freq);
            ConverterPh.PhFromMediaDescription(ph,item.Description);
        }

        public IDataBaseItem CreateDataBaseItem(PH ph,DBEntities ctx)
        {
            IMediaItem item = _scheduleTypesFactory.CreateMediaItem();
            // The media item is filled completely before DataBaseItemFromPh receives it along with
            // the row.
            MediaItemFromPh(ph, item,ctx);
            IDataBaseItem dbitem = _scheduleTypesFactory.CreateDataBaseItem();
            ConverterPh.DataBaseItemFromPh(ph,dbitem,item);
            return dbitem;
        }

        public void TranslateDataBaseItem(PH ph, IDataBaseItem item,DBEntities ctx)
        {
            // Media item fields are written first, then the database item's own fields. The caller
            // saves ctx.
            PhFromMediaItem(ph, item.MediaItem,ctx);
            ConverterPh.PhFromDataBaseItem(ph,item);
        }
    }
}
