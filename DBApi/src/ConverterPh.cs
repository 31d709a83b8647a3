/*
 * Extension methods that copy fields between the PH database entity and the player-side media
 * interfaces (info, description, file, marks, database item) in both directions. Along the way
 * they cast enums to ints, assign nullable columns only when set, and turn sample counts into
 * MediaTime values at a given rate. Attribute values are read with a raw SQL join grouped per
 * attribute. They are written back by finding or adding ATTRIB_VALS rows and linking them to the
 * PH through PH_TO_ATTRVALS, dropping links that are no longer present. Values from a "ValStorage"
 * container are mirrored into ph_val_reflection rows keyed by name or path. Rows added with Add
 * and deleted with RemoveRange are only staged on the DBEntities context, so the caller has to
 * save it.
 */
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using LinqKit;
using PlayerContract;

namespace DBApi
{
	public static class ConverterPh
	{
		/// <summary>
		/// Fills info from ph. Duration is built from the SmplSize sample count at freq, while
		/// PlanRuntime reads the separate Duration column as milliseconds, so the two runtimes come
		/// from different columns.
		/// </summary>
		public static void MediaInfoFromPh(this PH ph, IMediaInfo info, Fractional freq)
		{
			info.Freq = (uint)ph.Freq;
			info.MaxLvlOk = ph.MaxLvlOk;
			info.MaxLvl = ph.MaxLvl;
			info.CDId = ph.CDId;
			info.LcCode = ph.LcCode;
			info.Publisher = ph.Publisher;
			info.Rds = ph.Rds;
            info.Duration = new MediaTime(ph.SmplSize, freq);
			info.ID_Number = ph.ID_Number;
			info.RadioID = ph.RadioID;
			info.RemoteCmd = ph.RemoteCmd;

			// PhonoType is a nullable int, so a null value, like any code other than the video and
			// graphic ones, falls to the default branch and yields Audio.
			switch (ph.PhonoType)
			{
				case (int)PhonoType.VIDEO:
				case (int)PhonoType.FoneVideo:
					info.Type = MediaType.Video;
					break;
				case (int)PhonoType.Graph:
					info.Type = MediaType.Graph;
					break;
				default:
					info.Type = MediaType.Audio;
					break;
			}

			// Nullable columns are copied only when set; on null the target keeps whatever value
			// it already held.
			if (ph.PhonoType != null)
			{
				info.PhonoType = (PhonoType) ph.PhonoType.Value;
			}

			if (ph.Version != null)
			{
				info.Version = ph.Version.Value;
			}

			if (ph.CasseteLengthFPS != null)
			{
				info.CasseteLengthFPS = ph.CasseteLengthFPS.Value;
			}

			if (ph.CasseteStartFPS != null)
			{
				info.CasseteStartFPS = ph.CasseteStartFPS.Value;
			}

			if (ph.KeyFrame != null)
			{
				info.KeyFrame = ph.KeyFrame.Value;
			}

			if (ph.TextSizeMs != null)
			{
				info.TextSizeMs = ph.TextSizeMs.Value;
			}

			if (ph.Loudness != null)
			{
				info.Loudness = (float) ph.Loudness.Value;
			}
            else
            {
                // NaN stands for missing loudness: PhFromMediaInfo skips the column when it sees
                // NaN, so a null column stays null after a read and write round trip.
                info.Loudness = float.NaN;
            }

            info.PlanRuntime = TimeSpan.FromMilliseconds(ph.Duration);
        }

		/// <summary>
		/// Inverse of MediaInfoFromPh. No frequency conversion is done here, so SmplSize receives
		/// the sample position in whatever sample duration info.Duration already carries.
		/// </summary>
		public static void PhFromMediaInfo(this PH ph, IMediaInfo info)
		{
			ph.Freq = (int) info.Freq;
			ph.MaxLvlOk = info.MaxLvlOk;
			ph.MaxLvl = info.MaxLvl;
			ph.CDId = info.CDId;
			ph.LcCode = info.LcCode;
			ph.Publisher = info.Publisher;
			ph.Rds = info.Rds;
			ph.SmplSize = (int) info.Duration.SamplePosition;
			ph.ID_Number = info.ID_Number;
			ph.PhonoType = (int) info.Type;
			ph.PhonoType = (int) info.PhonoType;
			ph.RadioID = info.RadioID;
			ph.RemoteCmd = info.RemoteCmd;
			ph.Version = info.Version;
			ph.CasseteLengthFPS = info.CasseteLengthFPS;
			ph.CasseteStartFPS = info.CasseteStartFPS;
			ph.KeyFrame = info.KeyFrame;
			ph.TextSizeMs = info.TextSizeMs;
			if (!float.IsNaN(info.Loudness)) {
				// The float is widened to double before rounding, and six decimals remove the
				// widening noise; for example 0.1f becomes 0.100000001490116 and is stored as 0.1.
				// When Loudness is NaN the column keeps its previous value.
				ph.Loudness = Math.Round(info.Loudness, 6);
			}
            // Convert.ToInt32 rounds half to even, so 1500.5 ms is stored as 1500 and 1501.5 ms as
            // 1502. It throws OverflowException beyond the int range.
            ph.Duration = Convert.ToInt32(info.PlanRuntime.TotalMilliseconds);
        }

	    /// <summary>
	    /// Copies text and enum columns directly by casting the stored ints. Energy, TempoStart,
	    /// TextureStart and Year are set only when their nullable columns hold a value.
	    /// </summary>
	    public static void MediaDescriptionFromPh(
	        this PH ph,
	        IMediaDescription description)
	    {
	        description.Album = ph.Album;
	        description.Comment = ph.Comment;
	        description.EndCode = ph.EndCode;
	        description.FirstReportLine = ph.FirstReportLine;
	        description.LastReportLine = ph.LastReportLine;
	        description.Title = ph.Name;
	        description.Mood = (Moods) ph.Mood;
	        description.TempoEnd = (Tempos) ph.TEMPO_END;
	        description.TextureEnd = (Textures) ph.TEXTURE_END;
	        description.DayRestrictions = ph.DayRestrictions;

	        if (ph.ENERGY != null) description.Energy = (Energies) ph.ENERGY.Value;
	        if (ph.TEMPO != null) description.TempoStart = (Tempos) ph.TEMPO.Value;
	        if (ph.TEXTURE != null) description.TextureStart = (Textures) ph.TEXTURE.Value;
            if (ph.SongYear != null) description.Year = (uint)ph.SongYear.Value;
	    }

	    /// <summary>
	    /// Writes every column unconditionally. ENERGY, TEMPO, TEXTURE and SongYear therefore
	    /// receive the numeric value of the description's current fields even where
	    /// MediaDescriptionFromPh left them unset from a null column.
	    /// </summary>
	    public static void PhFromMediaDescription(
	        this PH ph,
	        IMediaDescription description)
	    {
	        ph.Album = description.Album;
	        ph.Comment = description.Comment;
	        ph.EndCode = description.EndCode;
	        ph.FirstReportLine = description.FirstReportLine;
	        ph.LastReportLine = description.LastReportLine;
	        ph.Name = description.Title;
	        ph.Mood = (int) description.Mood;
	        ph.TEMPO_END = (int) description.TempoEnd;
	        ph.TEXTURE_END = (int) description.TextureEnd;
	        ph.DayRestrictions = description.DayRestrictions;

	        ph.ENERGY = (int) description.Energy;
	        ph.TEMPO = (int) description.TempoStart;
	        ph.TEXTURE = (int) description.TextureStart;
	        ph.SongYear = (int) description.Year;
	    }

	    public static void MediaFileFromPh(this PH ph, IMediaFile file)
	    {
            file.File = ph.FileName;
            if (ph.ModifyFT != null)
            {
                // ModifyFT holds a Windows file time, which DateTime.FromFileTime turns into local
                // time. A null column leaves Modification unchanged.
                file.Modification = DateTime.FromFileTime(ph.ModifyFT.Value);
            }
	        
	    }

	    public static void PhFromMediaFile(this PH ph, IMediaFile file)
	    {
	        // With no path, the file name column is set to an empty string and the method returns
	        // before ModifyFT is touched.
	        if (file.File == null)
	        {
	            ph.FileName = string.Empty;
	            return;
	        }
            ph.FileName = file.File;
            // DateTime.MinValue counts as "no time", so the column keeps its previous value.
            // Otherwise ToFileTime reverses FromFileTime, and it throws for times before the
            // file-time epoch.
            if (file.Modification != DateTime.MinValue)
	        {
				ph.ModifyFT = file.Modification.ToFileTime();
			}
	    }

        /// <summary>
        /// Используется только для фонограмм с разметкой в миллисекундах
        /// Для преобразования из семплов в миллисекунды, используется период 1/freq
        /// </summary>
        public static void MediaMarksFromPh(this PH ph, IMediaMarks marks, Fractional freq)
        {
            // Gain is copied before the frequency check, so an undefined freq still transfers the
            // gain and leaves every other mark as it was.
            marks.Gain = ph.Gain;

            if (!freq.IsDefined)
                return;

            // Each stored sample count becomes a MediaTime with freq as its sample duration. The
            // fade types are cast from their ints only when the columns are set.
            marks.RollIn = new MediaTime(ph.Ph_Start, freq);
            if (ph.FadeInType != null)
			{
				marks.FadeInType = (GainType)ph.FadeInType.Value;
			}
            marks.FadeIn = new MediaTime(ph.FadeIn, freq);
            marks.StartThis = new MediaTime(ph.StartThis, freq);
            marks.RollOut = new MediaTime(ph.Ph_Stop, freq);
            if (ph.FadeOutType != null)
			{
				marks.FadeOutType = (GainType)ph.FadeOutType.Value;
			}
            marks.FadeOut = new MediaTime(ph.FadeOut, freq);
            marks.StartNext = new MediaTime(ph.StartNext, freq);
            marks.Intro = new MediaTime(ph.Intro, freq);
            // Intro2 and Intro3 are optional columns; when they are null the marks keep their
            // current values.
            if (ph.Intro2 != null)
			{
				marks.Intro2 = new MediaTime(ph.Intro2.Value, freq);
			}
			if (ph.Intro3 != null)
			{
				marks.Intro3 = new MediaTime(ph.Intro3.Value, freq);
			}
			marks.Outro = new MediaTime(ph.Outro, freq);
        }

        /// <summary>
        /// Устанавливается разметка для записи. Она должна быть в миллисекундах и
        /// соответствовать 1/freq
        /// </summary>
        public static void PhFromMediaMarks(this PH ph, IMediaMarks marks, uint freq)
        {
            ph.Gain = marks.Gain;
            if (freq <= 0)
                return;

            // bigT is the period 1/freq shared by every mark. Each mark is read into the local
            // time, rescaled to bigT with ChangeSampleDuration, and its SamplePosition is cast to
            // int for the column.
            var bigT = new Fractional(1, freq);
            var time = marks.RollIn;
            time.ChangeSampleDuration(bigT);
            ph.Ph_Start = (int) time.SamplePosition;
			// Fade types are stored as the int values of their GainType.
			ph.FadeInType = (int)marks.FadeInType;
			time = marks.FadeIn;
            time.ChangeSampleDuration(bigT);
            ph.FadeIn = (int) time.SamplePosition;
            time = marks.StartThis;
            time.ChangeSampleDuration(bigT);
            ph.StartThis = (int) time.SamplePosition;
            time = marks.RollOut;
            time.ChangeSampleDuration(bigT);
            ph.Ph_Stop = (int) time.SamplePosition;
			ph.FadeOutType = (int)marks.FadeOutType;
			time = marks.FadeOut;
            time.ChangeSampleDuration(bigT);
            ph.FadeOut = (int) time.SamplePosition;
            time = marks.StartNext;
            time.ChangeSampleDuration(bigT);
            ph.StartNext = (int) time.SamplePosition;
            time = marks.Intro;
            time.ChangeSampleDuration(bigT);
            ph.Intro = (int) time.SamplePosition;
            // Intro2 and Intro3 are written on every call, even though MediaMarksFromPh reads them
            // only when the columns are non-null.
            time = marks.Intro2;
            time.ChangeSampleDuration(bigT);
            ph.Intro2 = (int) time.SamplePosition;
			time = marks.Intro3;
			time.ChangeSampleDuration(bigT);
			ph.Intro3 = (int)time.SamplePosition;
			time = marks.Outro;
            time.ChangeSampleDuration(bigT);
            ph.Outro = (int) time.SamplePosition;
        }

        #region Extracting Atrributes and Attributes Values

        /// <summary>
        /// Row shape for the raw SQL query below. SqlQuery maps columns to properties by name, so
        /// these property names must match the aliases in the select list.
        /// </summary>
        class AtrValRow
        {
            public int AtrId { get; set; }
            public string AtrName { get; set; }
            public byte[] AtrTmStamp { get; set; }
            public string AtrValName { get; set; }
            public byte[] AtrValTmStamp { get; set; }
            public int JM_pos { get; set; }
        }

        /// <summary>
        /// Rebuilds attribute properties on item from the database. Every attribute value linked to
        /// ph within ph's partition Type is loaded, grouped per attribute, parsed into one property
        /// value, and then enriched with the stored timestamps and JM_pos.
        /// </summary>
        public static void CreatePropertyStorageFromAttribVals(this PH ph, IMediaItem item, DBEntities ctx)
        {
            // The query walks from the link table to each value and on to its attribute. It keeps
            // only links of this ph whose value Type equals the ph's Type, and ToList runs it
            // immediately.
            var query = ctx.Database.SqlQuery<AtrValRow>(@"Select ATTRIBS.id as AtrId, ATTRIBS.Name as AtrName, ATTRIBS.TmStamp as AtrTmStamp, ATTRIB_VALS.Name as AtrValName, ATTRIB_VALS.TmStamp 
as AtrValTmStamp, ATTRIB_VALS.JM_pos as JM_pos
from PH_TO_ATTRVALS 
Inner Join ATTRIB_VALS on PH_TO_ATTRVALS.attrval_id = ATTRIB_VALS.id
inner join ATTRIBS on ATTRIB_VALS.attr_id = ATTRIBS.id
            where PH_TO_ATTRVALS.ph_id = @id and ATTRIB_VALS.Type = @Type",
                new System.Data.SqlClient.SqlParameter("@id", ph.id),
                new System.Data.SqlClient.SqlParameter("@Type", ph.Type)).ToList();

            var grouped = query.GroupBy(x => x.AtrId);
            foreach (var g in grouped)
            {
                // All value names of one attribute are joined with ';' into the single string that
                // GetPropertyValueFromString parses. For example, values "Rock" and "Pop" give
                // "Rock;Pop".
                var value_string = string.Join(";",
                    g.Select(x => x.AtrValName));
                // Only a group whose joined text is empty is skipped, such as a single row with an
                // empty or null name. Two empty names still give ";" and pass.
                if (string.IsNullOrEmpty(value_string))
                {
                    continue;
                }

                // Groups produced by GroupBy are never empty, so FirstOrDefault here always
                // returns a row.
                var attr_id = g.FirstOrDefault().AtrId;
                var name = g.FirstOrDefault().AtrName;

                var property_value = PropertyStorageExtension.GetPropertyValueFromString((uint) attr_id, name, value_string);
                // The cast expects the parsed value to be an IMdbAttribute and throws
                // InvalidCastException otherwise.
                var attribute = (IMdbAttribute) property_value.Value;
                attribute.TmStamp = g.FirstOrDefault().AtrTmStamp;
                foreach (IMdbAttributeValue attribute_value in attribute.Values)
                {
                    // Each parsed value is matched back to its row by name. With duplicate names
                    // the first row wins, and a value with no matching row keeps its default
                    // timestamp and JM_pos.
                    var attrvals = g.FirstOrDefault(attrvals_ => attrvals_.AtrValName == attribute_value.AttributeValue);
                    if (attrvals != null)
                    {
                        attribute_value.TmStamp = attrvals.AtrValTmStamp;
                        attribute_value.JM_pos = attrvals.JM_pos;
                    }
                }

                item.PropertyStorage.AddPropertyValue(property_value);
            }
        }

        /// <summary>
        /// Makes the stored links of ph match item's attribute properties. For each
        /// MdbAttributeImpl it gets or adds every value row, ensures a link exists, and deletes
        /// stored links for that attribute that are not among the links it kept.
        /// </summary>
        public static void SetMdbAttributes(this DBEntities ctx, PH ph, IDataBaseItem item)
	    {
            // ToArray takes a snapshot, so the property collection is not enumerated live while
            // the context is being changed.
            foreach (var p in item.MediaItem.PropertyStorage.PropertyValues.ToArray())
            {
                var attribute_impl = p.Value as MdbAttributeImpl;
                if (attribute_impl == null)
                    continue;
                var values = attribute_impl.Values;
                if (values == null)
                    continue;
                var ids = new List<int>();
                foreach (var v in values)
                {
                    var attrvals = ctx.GetorAddAttrVals(item.PartitionType, v);
                    if (attrvals == null)
                        continue;
                    var phtoattrvals = DBHelpers.GetOrCreatePhToAttrVal(ctx, attrvals, ph);
                    // Only links with a positive id are collected; unsaved links have id 0 and are
                    // not yet in the database the removal query reads.
                    if (phtoattrvals.id > 0)
                    {
                        ids.Add(phtoattrvals.id);
                    }
                }

                // The query is translated to SQL when RemoveRange enumerates it, with ids sent as
                // an IN list. It is scoped to this ph and to the current attribute's DbId, so
                // links of other attributes are untouched.
                var phtoattrvalsquery = from attrvals in ctx.PH_TO_ATTRVALS
                    where attrvals.ph_id == ph.id && attrvals.ATTRIB_VALS.attr_id == attribute_impl.DbId && !ids.Contains(attrvals.id)
                    select attrvals;
                ctx.PH_TO_ATTRVALS.RemoveRange(phtoattrvalsquery);
            }
        }

        /// <summary>
        /// Brings the links of ph into line with the item's attribute values. Existing links are
        /// loaded once and keyed by value id; every value still present removes its key, missing
        /// links are created, and the keys left over are deleted. tmp_cache belongs to the caller
        /// and can be reused across calls to skip repeated lookups of the same value.
        /// </summary>
        public static void UpdateMdbAttributeValues(this DBEntities ctx, Dictionary<AttrValSelector, ATTRIB_VALS> tmp_cache, PH ph, IDataBaseItem data_base_item)
        {
            var property_array = data_base_item.MediaItem.PropertyStorage.PropertyValues.ToArray();
            // ToDictionary throws if the same value id is linked to this ph more than once.
            var phtoattrvalsby = ctx.PH_TO_ATTRVALS.Where(attrvals => attrvals.ph_id == ph.id)
                .ToDictionary(attrvals => attrvals.attrval_id);

            var attrids = phtoattrvalsby.Keys.ToList();
            foreach (var p in property_array)
            {
                var attribute_impl = p.Value as MdbAttributeImpl;
                if (attribute_impl == null) continue;
                var values = attribute_impl.Values;
                if (values == null) continue;
                foreach (var v in values)
                {
                    var a = new AttrValSelector(v.Attribute.DbId, data_base_item.PartitionType, v.AttributeValue);
                    ATTRIB_VALS attrvals;
                    if (!tmp_cache.TryGetValue(a, out attrvals))
                    {
                        attrvals = ctx.GetorAddAttrVals(data_base_item.PartitionType, v);
                        if (attrvals == null) continue;
                        tmp_cache.Add(a, attrvals);
                    }
                    // A link is created only when the value id was neither still pending in the
                    // dictionary nor among the original keys. A value that appears twice therefore
                    // gets no second link, because its second Remove fails but attrids still holds
                    // it.
                    if (!phtoattrvalsby.Remove(attrvals.id) && !attrids.Contains(attrvals.id)) DBHelpers.CreatePhToAttrVal(ctx, attrvals, ph);
                }
            }

            // Keys left in the dictionary belong to links whose values no longer appear on the
            // item.
            if (phtoattrvalsby.Count > 0)
                ctx.PH_TO_ATTRVALS.RemoveRange(phtoattrvalsby.Values);
        }

        /// <summary>
        /// Same value lookup and caching as UpdateMdbAttributeValues, but it neither reads nor
        /// removes existing links. It creates a link for every value, including repeated ones.
        /// </summary>
        public static void SetMdbAttributeValues(this DBEntities ctx,
            Dictionary<AttrValSelector, ATTRIB_VALS> tmp_cache, PH ph, IDataBaseItem data_base_item)
        {
            var property_array = data_base_item.MediaItem.PropertyStorage.PropertyValues.ToArray();
            foreach (var p in property_array)
            {
                var attribute_impl = p.Value as MdbAttributeImpl;
                if (attribute_impl == null) continue;
                var values = attribute_impl.Values;
                if (values == null) continue;
                foreach (var v in values)
                {
                    var a = new AttrValSelector(v.Attribute.DbId, data_base_item.PartitionType, v.AttributeValue);
                    ATTRIB_VALS attrvals;
                    if (!tmp_cache.TryGetValue(a, out attrvals))
                    {
                        attrvals = ctx.GetorAddAttrVals(data_base_item.PartitionType, v);
                        if (attrvals == null) continue;
                        tmp_cache.Add(a, attrvals);
                    }
                    DBHelpers.CreatePhToAttrVal(ctx, attrvals, ph);
                }
            }
        }

        /// <summary>
        /// Finds or adds the value row for mdb_attribute_value. It returns null when the name, once
        /// SubCategorySeparator is removed, is empty or whitespace; a null name throws inside
        /// Replace.
        /// </summary>
        public static ATTRIB_VALS GetorAddAttrVals(this DBEntities ctx, int attr_type, IMdbAttributeValue mdb_attribute_value)
        {
            var name = mdb_attribute_value.AttributeValue;
            var stripped = name.Replace(QueryableExtensions.SubCategorySeparator, string.Empty);
            if (string.IsNullOrEmpty(stripped) || string.IsNullOrWhiteSpace(stripped))
                return null;
            var return_value = ctx.GetOrAddAttrVal(name, attr_type, mdb_attribute_value.JM_pos, (int) mdb_attribute_value.Attribute.DbId);
            // A non-zero id means the row was already saved, so no parent paths need adding.
            if (return_value.id != 0)
                return return_value;
            // Only attribute DbId 1 gets its parent paths added, and only when its own row is
            // still unsaved.
            if (mdb_attribute_value.Attribute.DbId != 1)
                return return_value;
            // The name is split on backslashes and each shorter prefix is rebuilt with
            // SubCategorySeparator, longest first. For "a\b\c", the prefixes "a"+separator+"b" and
            // then "a" are tried; a name with no backslash yields an empty prefix at once and the
            // loop ends.
            var split = name.Split('\\');
            var length = split.Length;
            for (var i = 0; i < length; ++i)
            {
                var path = string.Empty;
                var last_substring_ind = length - i - 1;
                for (var j = 0; j < last_substring_ind; ++j)
                {
                    path += split[j];
                    // An empty first segment, as in a name starting with a backslash, leaves the
                    // prefix empty and ends the walk.
                    if (string.IsNullOrEmpty(path))
                        break;
                    if (j != last_substring_ind - 1)
                        path += QueryableExtensions.SubCategorySeparator;
                }

                if (string.IsNullOrEmpty(path))
                    break;
                // Ancestors use the default attribute id 1 with the same partition and JM_pos. The
                // walk stops at the first ancestor that already has an id.
                var additional_attrvals = ctx.GetOrAddAttrVal(path, attr_type, mdb_attribute_value.JM_pos);
                if (additional_attrvals.id != 0)
                    break;
            }

            return return_value;
        }

        #endregion

        #region ph_val_reflection

        /// <summary>
        /// Mirrors the values under "ValStorage" in chunk_values into the ph_val_reflection rows of
        /// ph. Existing rows are matched by name and updated, unmatched values get new rows, and
        /// rows matched by nothing are removed. When there is no ValStorage container the method
        /// returns before anything is removed.
        /// </summary>
        public static void UpdateValReflections(this PH ph, IValueContainer chunk_values, DBEntities ctx)
	    {
            // ToDictionary throws if ph already has two reflections with the same name.
            var val_reflections = ph.ph_val_reflection.ToDictionary(reflection => reflection.name);

            var root_value_container = chunk_values.GetContainer("ValStorage");
            if (root_value_container == null)
                return;
            foreach (var value in root_value_container.Values)
            {
                ph_val_reflection val_reflection;
                if (val_reflections.TryGetValue(value.Name, out val_reflection))
                {
                    UpdateValReflection(val_reflection, ph, value.Name, value.Value);
                    val_reflections.Remove(value.Name);
                }
                else
                {
                    val_reflection = ctx.ph_val_reflection.Create();
                    UpdateValReflection(val_reflection, ph, value.Name, value.Value);
                    ctx.ph_val_reflection.Add(val_reflection);
                }
            }

            // Values nested under DbReflection are stored by path and go through the same
            // match-or-create step, sharing the dictionary so their rows are not removed.
            var db_reflection_container = root_value_container.GetContainer("DbReflection");

            if (db_reflection_container != null)
	            ph.UpdateValReflectionsFromContainer(db_reflection_container, string.Empty, ctx, val_reflections);

            if (val_reflections.Count > 0)
                ctx.ph_val_reflection.RemoveRange(val_reflections.Values);
	    }

        /// <summary>
        /// Walks a container tree depth first. Values get path + "/" + name, so with the empty root
        /// path the direct values of DbReflection become "/v", while a child container "X" passes
        /// the path "X" and its value becomes "X/v".
        /// </summary>
        private static void UpdateValReflectionsFromContainer(this PH ph, IValueContainer value_container, string path, DBEntities ctx,
            Dictionary<string, ph_val_reflection> val_reflections)
        {
            foreach (var value in value_container.Values)
            {
                var val_path = string.Format("{0}/{1}", path, value.Name);
                ph_val_reflection val_reflection;
                if (val_reflections.TryGetValue(val_path, out val_reflection))
                {
                    UpdateValReflection(val_reflection, ph, val_path, value.Value);
                    val_reflections.Remove(val_path);
                }
                else
                {
                    val_reflection = ctx.ph_val_reflection.Create();
                    UpdateValReflection(val_reflection, ph, val_path, value.Value);
                    ctx.ph_val_reflection.Add(val_reflection);
                }
            }

            foreach (var container in value_container.Containers)
            {
                var container_path = string.IsNullOrEmpty(path) ? container.Name : string.Format("{0}/{1}", path, container.Name);
                ph.UpdateValReflectionsFromContainer(container, container_path, ctx, val_reflections);
            }
        }

        /// <summary>
        /// Points the row at ph and sets its name, then fills the single column chosen by the
        /// runtime type of value. value.GetType() throws on a null value.
        /// </summary>
        private static void UpdateValReflection(ph_val_reflection val_reflection, PH ph, string name, object value)
        {
            val_reflection.PH = ph;
            val_reflection.name = name;
            var type = value.GetType();
            // A boxed int? is either null or a boxed int, so the "is" checks do the matching.
            // Other types set no value column, and columns filled earlier are not cleared.
            if (type == typeof(string))
                val_reflection.val_str = (string)value;
            else if (type == typeof(int?) || value is int)
                val_reflection.val_int = (int?)value;
            else if (type == typeof(long?) || value is long)
                val_reflection.val_int64 = (long?)value;
            else if (type == typeof(double?) || value is double)
                val_reflection.val_float = (double?)value;
            else if (type == typeof(byte[]))
                val_reflection.val_binary = (byte[])value;
        }
        #endregion

        #region Player extensions

        /// <summary>
        /// Finds a value row by name, partition and attribute, or adds a new one. A new row has id
        /// 0 until the context is saved, which is how GetorAddAttrVals tells whether a row already
        /// existed.
        /// </summary>
        private static ATTRIB_VALS GetOrAddAttrVal(
            this DBEntities ctx,
            string name,
            int partition,
            int jm_pos,
            int attr_id = 1)
		{

            // Names longer than the column's maximum length are cut to fit before searching, so a
            // 120-character name with a limit of 100 is looked up and stored by its first 100
            // characters.
            var maxLen = ctx.GetMaxFieldLength("ATTRIB_VALS", "Name");
		    if (maxLen.HasValue && name.Length > maxLen.Value)
            {
                name = name.Substring(0, maxLen.Value);
            }

            var filter = QueryableExtensions.CreateFilterByName(name, partition, attr_id);
            // The database is queried first, then the context's Local set with the compiled
            // filter. Repeated calls in the same unit of work therefore return the unsaved row
            // instead of adding a duplicate.
            var result = ctx.ATTRIB_VALS.FirstOrDefault(filter) ??
                      ctx.Set<ATTRIB_VALS>().Local.FirstOrDefault(filter.Compile());
			if (result != null)
				return result;
            var atv = ctx.ATTRIB_VALS.Create();
			atv.attr_id = attr_id;
            // Both dates use local time from DateTime.Now.
            atv.ModifyDate = DateTime.Now;
            atv.ActivateDate = DateTime.Now;
            atv.Type = partition;
            atv.Name = name;
		    atv.JM_pos = jm_pos;
			ctx.ATTRIB_VALS.Add(atv);
            return atv;
		}

        /// <summary>
        /// Здесь мы не делаем обратную привязку атрваллов у пользоваетля, создание справочника, судя по всему, происходит в другом месте
        /// </summary>
		public static MediaAttributeValue CreateAttrVals(this DBEntities ctx, string name, int partition, int attr_id)
		{
			var atrVals = DBHelpers.AddAttrVals(ctx, name, partition, attr_id);
			if (atrVals == null)
				return new MediaAttributeValue();
			return new MediaAttributeValue
			{
				Id = atrVals.id,
				Name = atrVals.Name,
				Partition = (PartitionEnum) atrVals.Type,
				ModifyDate = atrVals.ModifyDate,
				AttribId = atrVals.attr_id
			};
		}

        /// <summary>
        /// Adds every prefix of a separator-delimited name before the full name. For parts a, b and
        /// c it adds "a", then "a"+separator+"b", and finally creates the full path through
        /// CreateAttrVals.
        /// </summary>
        public static MediaAttributeValue CreateAttrValsRecursive(this DBEntities ctx, string name, int partition, int attr_id)
        {
            var atrvals_ch = name.Split(new[] { QueryableExtensions.SubCategorySeparator }, StringSplitOptions.None);
            string path = atrvals_ch[0];
            for (int i = 1; i < atrvals_ch.Length; i++)
            {
                DBHelpers.AddAttrVals(ctx, path, partition, attr_id);
                path += QueryableExtensions.SubCategorySeparator + atrvals_ch[i];
            }
            return CreateAttrVals(ctx, path, partition, attr_id);
        }

        /// <summary>
        /// Сериализация NcRoot-пакета, дополнением информацией.
        /// </summary>
		public static void SerializeSpecifyFieldsFromNcRoot(this IMediaItem item, IValueContainer root_container, ValueContainerSerializer vcs)
		{

            var clone_of_root = (IValueContainer)((ICloneable)root_container).Clone();
            if (item.Marks.BeatInfo.IsSet)
            {
                vcs.SaveValues(item.Marks.BeatInfo, clone_of_root);
				IValueContainer container = clone_of_root.CreateContainer("BeatInfo");
                container.ShallowCopyFrom(clone_of_root.GetContainerByXPath("ELEM/FONO_INFO/CN_BeatInfo"));
                root_container.AddContainer(container);
			}

            if (item.Marks.MediaGain.MediaGainElems.Any())
            {
                vcs.SetMediaGain(item.Marks.MediaGain, clone_of_root);
                IValueContainer container = clone_of_root.CreateContainer("GainList");
                container.ShallowCopyFrom(clone_of_root.GetOrAddContainerByXPath("ELEM/GAIN_LIST"));
                root_container.AddContainer(container);
            }

            if (item.Description != null)
            {
                // The rotation container is added even when all three dates are zero and so no
                // value was set.
                var rot = clone_of_root.GetOrAddContainer("RotationDateLimit");
                if (item.Description.RotationDateAllow != 0)
                    rot.AddValue("RotationDateAllow", item.Description.RotationDateAllow);
                if (item.Description.RotationDateDisable != 0)
                    rot.AddValue("RotationDateDisable", item.Description.RotationDateDisable);
                if (item.Description.RotationDateUseYear != 0)
                    rot.AddValue("RotationDateUseYear", item.Description.RotationDateUseYear);

                root_container.AddContainer(rot);
            }

			if (!string.IsNullOrEmpty(item.MediaInfo.FormatConstraintName))
			{
                root_container.AddValue("FormatConstraintName", item.MediaInfo.FormatConstraintName);
			}

			// NOTE: Only one property storage can be set per PartitionType_NcRoot, because both of them are stored in ValStorage container
			// If some olders or unnoticed clients try to put serialized values containers into another property stogage, data will be lost

            var property_value = item.PropertyStorage.GetProperty(ValueContainerSerializer.INTERNAL_VALUE_CONTAINER);
            if (property_value != null)
            {
                var internal_user_vals_cont = property_value.Value as IValueContainer;
                if (internal_user_vals_cont != null)
                {
                    // Only the internal property container's contents are sent as ValStorage,
                    // minus its "ScheduleOnly" sub-container, and only when something remains.
                    var cont = new ValueContainer("ValStorage");
                    cont.ShallowCopyFrom(internal_user_vals_cont);

                    // For avoid trying to write ScheduleOnly values to Play out db
                    cont.DeleteContainer("ScheduleOnly");

                    if (cont.Containers.Any() || cont.Values.Any())
                    {
                        root_container.AddContainer(cont);
                    }
                }
            }

            if (item.MediaInfo.VideoFormat != null && !item.MediaInfo.VideoFormat.IsEmpty)
            {
                vcs.SaveValues(item.MediaInfo.VideoFormat, clone_of_root);
                // Video and audio formats add the container found at the XPath directly, with no
                // copy under a new name.
                IValueContainer container = clone_of_root.GetContainerByXPath("ELEM/VideoFormat");
                root_container.AddContainer(container);
            }

            if (item.MediaInfo.AudioFormat != null && !item.MediaInfo.AudioFormat.IsEmpty)
            {
                vcs.SaveValues(item.MediaInfo.AudioFormat, clone_of_root);
                IValueContainer container = clone_of_root.GetContainerByXPath("ELEM/AudioFormat");
                root_container.AddContainer(container);
            }

            if (item.MediaInfo.KeyFrameIcon != null)
            {
                root_container.AddValue("KeyFrameIcon", item.MediaInfo.KeyFrameIcon);
            }

            if (item.Marks.LockedZoneInfo.LockedZoneElems.Any())
            {
                vcs.SetLockedZoneInfo(item.Marks.LockedZoneInfo, clone_of_root);
                IValueContainer container = clone_of_root.CreateContainer("ZoneInfo2");
                container.ShallowCopyFrom(clone_of_root.GetOrAddContainerByXPath("ELEM/CN_ZoneInfo2"));
                root_container.AddContainer(container);
            }
		}

        /// <summary>
        /// Lists the values of one attribute within a partition, each with a count of linked PH.
        /// The list starts with two synthetic entries: "All" (Id -1), counted with the filter built
        /// from request -1, and "Unspecified" (Id -2), counted with the filter built from request
        /// -2.
        /// </summary>
        public static List<MediaAttributeValue> GetAttributeValues(
            this DBEntities ctx,
            int attribute_id,
            int partition,
            int archive,
            bool sepor = false)
        {
            var unspecified = new AttributeValueRequest(attribute_id, -1);
            var unspecified_filter = QueryableExtensions.CreatePhWithAttribValueFilter(partition, archive, unspecified);
            var other = new AttributeValueRequest(attribute_id, -2);
            var other_filter = QueryableExtensions.CreatePhWithAttribValueFilter(partition, archive, other);

            var result = new List<MediaAttributeValue>
                             {
                                 new MediaAttributeValue
                                     {
                                         Name = "All",
                                         Id = -1,
                                         AttribId = attribute_id,
                                         Count = ctx.PH.Count(unspecified_filter)
                                     },
                                 new MediaAttributeValue
                                     {
                                         Name = "Unspecified",
                                         Id = -2,
                                         AttribId = attribute_id,
                                         Count = ctx.PH.Count(other_filter)
                                     }
                             };

            var filter = QueryableExtensions.CreateBaseFilterForAttrValls(partition, attribute_id);


            // With sepor set, names containing SubCategorySeparator are excluded, so only
            // top-level values remain.
            if (sepor)
            {
                //NOTE: Skip values that may present events subnames e.g 'text1:text2' 
                System.Linq.Expressions.Expression<Func<ATTRIB_VALS, bool>> expression = (o => !o.Name.Contains(QueryableExtensions.SubCategorySeparator));
                filter = PredicateBuilder.And(filter, expression);
            }

            // LinqKit's Expand inlines the combined predicate so Entity Framework can translate it
            // to SQL.
            filter = filter.Expand();

            var q = ctx.ATTRIB_VALS.Where(filter).OrderBy(vals => vals.Name);

            // The projection runs in the database. Each count includes only linked PH in the
            // requested archive whose Deleted flag is not 1, and the rows come ordered by name.
            var records = q.Select(c => new MediaAttributeValue
            {
                Id = c.id,
                Name = c.Name,
                Partition = (PartitionEnum) c.Type,
                AttribId = c.attr_id,
                ModifyDate = c.ModifyDate,
                Count = c.PH_TO_ATTRVALS.Count(attrvals => attrvals.PH.Archive == archive && attrvals.PH.Deleted != 1)
            });
            result.AddRange(records); 
            return result;
        }

        #endregion

        /// <summary>
        /// Copies identity, partition, times, archive, timestamps, deletion flag and JM_pos into
        /// db_item and attaches the media item.
        /// </summary>
        public static void DataBaseItemFromPh(this PH ph, IDataBaseItem db_item, IMediaItem item)
        {
            db_item.Identity = ph.id;
            db_item.PartitionType = ph.Type;
            db_item.ModifycationTime = ph.ModifyDate;
            db_item.CreationTime = ph.AddDate;
            db_item.Archive = ph.Archive;
            db_item.TmStamp = ph.TmStamp;
            db_item.DdbTmStamp = ph.DdbTmStamp;
            db_item.Deleted = ph.Deleted;
            db_item.MediaItem = item;
            db_item.JM_pos = ph.JM_pos;
        }

        /// <summary>
        /// Unset creation and modification times (DateTime.MinValue) are replaced by local now,
        /// while ActivateDate and UserModifyTime use UTC now. LastPlayTime is cleared on every
        /// call, and id, TmStamp and Deleted are not written back.
        /// </summary>
        public static void PhFromDataBaseItem(this PH ph, IDataBaseItem item)
        {
            ph.Type = item.PartitionType;
            ph.ModifyDate = item.ModifycationTime == DateTime.MinValue ? DateTime.Now : item.ModifycationTime;
            ph.AddDate = item.CreationTime == DateTime.MinValue ? DateTime.Now : item.CreationTime;
            ph.DdbTmStamp = item.DdbTmStamp;
            ph.Archive = item.Archive;
            ph.JM_pos = item.JM_pos;
            ph.LastPlayTime = null;
            ph.ActivateDate = DateTime.UtcNow;
            ph.UserModifyTime = DateTime.UtcNow;
        }
    }
}
