/*
 * Converts schedule items, media items and their nested parts to and from trees of IValueContainer
 * nodes, in both directions. Types from the factory get their plain members filled or saved by
 * reflection over D2StorePathAttribute paths, with per-type conversions for dates, media times,
 * spans, booleans and enums. Gain lists, locked zones, remote commands and property storages are
 * handled by hand. Loading goes GetScheduleItem → GetMediaItem → the Get* helpers, and saving
 * mirrors it through SetScheduleItem → SetMediaItem → the Set* helpers. The reflected member lists
 * for each type are shared in a static cache.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;

using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Media.ScheduleTypes;
using TORBEVIA.Diagnostics;
using TORBEVIA.Administration.Base.Interfaces;
using NetHelpers.Serialization;

namespace TORBEVIA.Schedule.Types
{
	/// <summary>
	/// Each public Get* method builds its object through the factory first and returns that fresh
	/// object when the container is null, so callers never get null back. Each Set* method writes
	/// into the container it is given, and siblings share that same container.
	/// </summary>
	public class ValueContainerSerializer
	{
		/// <summary>
		/// Name given to the container that holds cloned child containers when a
		/// MediaItemPropertyImpl storage is loaded in TranslateContainerTo.
		/// </summary>
		private const string _internalValueContainer = "#VARIABLE_DATA#";

		// cache
		static ConcurrentDictionary <Type, List <AttributedMember> >	MembersOfType = new ConcurrentDictionary <Type, List <AttributedMember> > ();

		// class for serialization only
		class MediaItemInfoSpecify
		{
			/// <summary>
			/// Exposes three text properties stored in the given property storage as attributed
			/// members, so LoadValues and SaveValues can move them to and from the FONO_STRING_INFO
			/// paths. Getters return "" when the property or its IMdbAttribute is missing. Setters
			/// ignore null or empty input, so a missing path (which LoadValues replaces with the ""
			/// default) adds nothing to the storage. The storage must be non-null before any setter
			/// runs.
			/// </summary>
			public MediaItemInfoSpecify (IPropertyStorage propStorage)
			{
				propertyStorage = propStorage;
			}

			[D2StorePathAttribute ("ELEM/FONO_INFO/FONO_STRING_INFO/Artist", "", D2StoreStoreType.Value)]
			public string	Artist {
				get {
					// The lookup key is the enum value turned into an int and then into its
					// decimal string.
					IPropertyValue	artist =	propertyStorage.GetProperty (Convert.ToInt32 (PREDEFINED_MDB_ATTRS.DB_ID_ARTIST).ToString ());
					if (artist == null)
						return "";
					return GetStringFromPropertyValue (artist.Value as IMdbAttribute);
				}
				set {
					if (String.IsNullOrEmpty (value))
						return;

					// The numeric id and name passed here are what GetPropertyValueFromString uses
					// to build the stored value; the getter reads by the enum key instead.
					IPropertyValue	prValue = PlayerContract.PropertyStorageExtension.GetPropertyValueFromString (2, "Artist", value);
					propertyStorage.AddPropertyValue (prValue);
				}
			}

			[D2StorePathAttribute ("ELEM/FONO_INFO/FONO_STRING_INFO/Author", "", D2StoreStoreType.Value)]
			public string	Author {
				get {
					IPropertyValue	artist = propertyStorage.GetProperty (Convert.ToInt32 (PREDEFINED_MDB_ATTRS.DB_ID_AUTHOR).ToString ());
					if (artist == null)
						return "";
					return GetStringFromPropertyValue (artist.Value as IMdbAttribute);
				}
				set {
					if (String.IsNullOrEmpty (value))
						return;

					IPropertyValue	prValue =	PlayerContract.PropertyStorageExtension.GetPropertyValueFromString (3, "Author", value);
					propertyStorage.AddPropertyValue (prValue);
				}
			}

			[D2StorePathAttribute ("ELEM/FONO_INFO/FONO_STRING_INFO/Category", "", D2StoreStoreType.Value)]
			public string	Category {
				get {
					IPropertyValue	artist = propertyStorage.GetProperty (Convert.ToInt32 (PREDEFINED_MDB_ATTRS.DB_ID_CATEGORY).ToString ());
					if (artist == null)
						return "";
					return GetStringFromPropertyValue (artist.Value as IMdbAttribute);
				}
				set {
					if (String.IsNullOrEmpty (value))
						return;

					IPropertyValue	prValue = PlayerContract.PropertyStorageExtension.GetPropertyValueFromString (1, "Categories", value);
					propertyStorage.AddPropertyValue (prValue);
				}
			}

			public bool IsEmpty
			{
				get {
					return String.IsNullOrEmpty (Artist) && 
						String.IsNullOrEmpty (Author) &&
						String.IsNullOrEmpty (Category);
				}
			}

			/// <summary>
			/// Copies the attribute into a D2MdbAttributeImpl and returns its Value text; a null
			/// attribute gives "".
			/// </summary>
			private string GetStringFromPropertyValue (IMdbAttribute mbdAttribute)
			{
				if (mbdAttribute == null)
					return "";

				PlayerContract.D2MdbAttributeImpl mdbAttributeImpl = new PlayerContract.D2MdbAttributeImpl ();
				mdbAttributeImpl.SetMdbAttribute (mbdAttribute);

				return mdbAttributeImpl.Value;
			}

			private IPropertyStorage	propertyStorage;
		}

		// class for serialization only
		class MediaTimeFreq
		{
			/// <summary>
			/// Carries the sample frequency stored at ELEM/Freq. SetMediaItem saves it first so
			/// that TranslateValueTo can later turn stored sample positions back into MediaTime and
			/// Fractional values. The attribute's default is null, so a missing path leaves Freq at
			/// 0.
			/// </summary>
			public MediaTimeFreq ()
			{
			}

			[D2StorePathAttribute ("ELEM/Freq", null, D2StoreStoreType.Value)]
			public uint Freq
			{
				get {
					return freq;
				}
				set {
					freq = value;
				}
			}

			// private
			private uint 	freq;
		}

		// fast reflection access
		class AnyMemberInfo
		{
			/// <summary>
			/// Exactly one of the two fields is set. Each constructor throws when its argument
			/// would leave both empty.
			/// </summary>
			private System.Reflection.PropertyInfo		PropInfo;
			private System.Reflection.FieldInfo			FldInfo;

			public AnyMemberInfo(System.Reflection.PropertyInfo pi)
			{
				PropInfo = pi;
				if (pi == null)
					throw new Exception("Null PropertyInfo");
			}

			public AnyMemberInfo(System.Reflection.FieldInfo fi)
			{ 
				FldInfo = fi;
				if (fi == null)
					throw new Exception("Null FieldInfo");
			}

			// MemberInfo is base class for PropertyInfo and FieldInfo
			public AnyMemberInfo(System.Reflection.MemberInfo mi)
			{
				// Any member kind other than field or property, such as a method or event, leaves
				// both fields null, and the IsValid check below then throws.
				if (mi.MemberType == System.Reflection.MemberTypes.Field)
					FldInfo = (System.Reflection.FieldInfo) mi;
				else if (mi.MemberType == System.Reflection.MemberTypes.Property)
					PropInfo = (System.Reflection.PropertyInfo) mi;

				if (!IsValid)
					throw new Exception("Unrecognized MemberInfo");
			}

			public void SetValue(object obj, object val)
			{
				if (PropInfo != null)
					PropInfo.SetValue(obj, val);
				else if (FldInfo != null)
					FldInfo.SetValue(obj, val);
				else
					throw new Exception("Empty member info");
			}

			public object GetValue(object obj)
			{
				if (PropInfo != null)
					return PropInfo.GetValue(obj, null);
				else if (FldInfo != null)
					return FldInfo.GetValue(obj);
				else
					throw new Exception("Empty member info");
			}

			public string Name
			{
				get {
					if (PropInfo != null)
						return PropInfo.Name;
					else if (FldInfo != null)
						return FldInfo.Name;
					// Unlike GetValue, SetValue and MemberType, this returns a placeholder instead
					// of throwing.
					return "< empty >";
				}
			}

			public Type MemberType
			{
				get {
					if (PropInfo != null)
						return PropInfo.PropertyType;
					else if (FldInfo != null)
						return FldInfo.FieldType;

					throw new Exception("Empty member info");
				}
			}

			private bool IsValid
			{
				get {
					return (PropInfo != null && FldInfo == null) ||
						(PropInfo == null && FldInfo != null);
				}
			}
		}

		// struct for root attributed members instance
		class AttributedMember
		{
			/// <summary>
			/// One reflected member together with every D2StorePathAttribute on it. A member with
			/// several attributes is read or written once per attribute.
			/// </summary>
			public AnyMemberInfo				Member;
			public List <D2StorePathAttribute>	Attribs;

			public override string ToString ()
			{
				return Member.Name;
			}
		}

		// private struct
		private struct	MediaGainElemStruct
		{
			/// <summary>
			/// Byte image of one "ge" gain value, converted by StructHelper in both directions.
			/// With the default sequential layout the field order here sets the byte order, so
			/// reordering or retyping fields changes the stored format.
			/// </summary>
			public int			Pos;

			public uint			GainLeft;

			public uint			GainRight;

			public int			Type;
		};

		/// <summary>
		/// The factory is required because every Get* method creates its result through it.
		/// </summary>
		public ValueContainerSerializer (IScheduleTypesFactory schTypeFactory)
		{
			if (schTypeFactory == null) {
				throw new ArgumentNullException ();
			}

			_schTypeFactory = schTypeFactory;
		}

		#region Public methods

		/// Тип, который создает объекты классов из данного пространства имен
		public IScheduleTypesFactory	ScheduleTypesFactory
		{
			get {
				return _schTypeFactory;
			}
		}

		/// загрузка элемента расписания из контейнера значений
		/// <param name="container">контейнер, который содержит соответствующую информацию</param>
		/// <returns>IScheduleItem</returns>
		public IScheduleItem GetScheduleItem (IValueContainer container)
		{
			// A null container yields a schedule item created with no media item and with no
			// loaded values.
			if (container == null) {
				return _schTypeFactory.CreateScheduleItem (null);
			}

			// создаем айтем гетайтемом
			IMediaItem	mediaItem = GetMediaItem (container);
			// The media item is built first because the schedule item is created around it.
			IScheduleItem scheduleItem = _schTypeFactory.CreateScheduleItem (mediaItem);

			// сетаем в него остальную информацию сеттером
			LoadValues (scheduleItem, container);
			scheduleItem.DataBaseItem = GetDataBaseItem (container);

			// клонируем контейнер
			// заполняем контейнер новыми загруженными данными в том же формате, что и save
			// удаляем обе одинаковых дополнительных переменных, а то получается проблема с двойным сохранением.
			IValueContainer container2 = new ValueContainer (container.Name);
			SetScheduleItem (scheduleItem, container2);
			VCSHelper.RemoveDublicates (container, container2);

			// дополняем MediaItem деревом переменных из файла. Оно будет равняться тем values, которые не обрабатывались
			IPropertyValue valueContainerPropery =	new PlayerContract.ValueContainerPropertyImpl (new PlayerContract.DefaultPropertyImpl(scheduleItem.UID), container);
			mediaItem.PropertyStorage.AddPropertyValue (valueContainerPropery);

			return scheduleItem;
		}

		/// загрузка элемента расписания из контейнера значений
		/// <param name="container">контейнер, который содержит соответствующую информацию</param>
		/// <returns>IMediaItem</returns>
		public IMediaItem GetMediaItem (IValueContainer container)
		{
			// The media item is created even for a null container, so callers always get an item.
			IMediaItem mediaItem = _schTypeFactory.CreateMediaItem ();

			if (container == null) {
				return mediaItem;
			}

			// создаем стандартные поля через сеттер
			LoadValues (mediaItem, container);
			// The storage must exist before MediaItemInfoSpecify is loaded, because its setters
			// add values directly to it.
			if (mediaItem.PropertyStorage == null)
				mediaItem.PropertyStorage = new PlayerContract.PropertyStorageImpl ();

			MediaItemInfoSpecify mediaItemInfoSpecify =  new MediaItemInfoSpecify (mediaItem.PropertyStorage);
			LoadValues (mediaItemInfoSpecify, container);

			// остальные поля через специальные функции
			mediaItem.File = GetMediaFile (container);
			mediaItem.MediaInfo = GetMediaInfo (container);
			mediaItem.Description = GetMediaDescription (container);
			mediaItem.Marks = GetMediaMarks (container);
			mediaItem.RemoteCommand = GetRmtElems (container);

			return mediaItem;
		}

		/// <summary>
		/// Reads the "RMT" child. Each child container named "ELEM" becomes one remote element
		/// loaded by attribute; other children are skipped, and a missing RMT gives an empty list.
		/// </summary>
		public IRmt	GetRmtElems (IValueContainer container)
		{
			IRmt	rmt = _schTypeFactory.CreateRmt ();
			if (container == null) {
				return rmt;
			}

			IValueContainer	rmtContainer = container.GetContainer ("RMT");
			if (rmtContainer == null)
				return rmt;

			foreach (IValueContainer valueContainer in rmtContainer.Containers) {
				// пропускаем все кроме ELEM
				if (valueContainer.Name != "ELEM")
					continue;

				IRmtElem	rmtElem = _schTypeFactory.CreateRmtElem ();
				LoadValues (rmtElem, valueContainer);

				rmt.RmtElems.Add (rmtElem);
			}

			return rmt;
		}

		public IDataBaseItem GetDataBaseItem (IValueContainer container)
		{
			IDataBaseItem dataBaseItem = _schTypeFactory.CreateDataBaseItem ();
			if (container == null) {
				return dataBaseItem;
			}

			LoadValues (dataBaseItem, container);

			return dataBaseItem;
		}

		public IMediaFile GetMediaFile (IValueContainer container)
		{
			IMediaFile mediaFile = _schTypeFactory.CreateMediaFile (null);
			if (container == null) {
				return mediaFile;
			}

			LoadValues (mediaFile, container);

			return mediaFile;
		}

		public IMediaInfo GetMediaInfo (IValueContainer container)
		{
			IMediaInfo 		mediaInfo = _schTypeFactory.CreateMediaInfo ();
			// Type is preset before loading, so it stays kNotExist when the container has no type
			// value.
			mediaInfo.Type = MediaType.kNotExist;
			if (container == null) {
				return mediaInfo;
			}

			LoadValues (mediaInfo, container);

			// MediaFormat
			IMediaAudioFormat 		audioFormat = _schTypeFactory.CreateMediaAudioFormat ();
			// Audio and video formats read from the same container as the media info. Each is
			// attached only when its IsEmpty is false, so absent formats leave the media info's
			// format members as the factory set them.
			LoadValues (audioFormat, container);
			IMediaVideoFormat 		videoFormat =	_schTypeFactory.CreateMediaVideoFormat ();
			LoadValues (videoFormat, container);

			if (!audioFormat.IsEmpty)
				mediaInfo.AudioFormat = audioFormat;
			if (!videoFormat.IsEmpty)
				mediaInfo.VideoFormat = videoFormat;

			return mediaInfo;
		}

		public IMediaDescription GetMediaDescription (IValueContainer container)
		{
			IMediaDescription	mediaDescription = _schTypeFactory.CreateMediaDescription (null, null);
			if (container == null) {
				return mediaDescription;
			}

			LoadValues (mediaDescription, container);

			return mediaDescription;
		}

		public IMediaMarks GetMediaMarks (IValueContainer container)
		{
			IMediaMarks	mediaMarks = _schTypeFactory.CreateMediaMarks (null);

			if (container == null) {
				return mediaMarks;
			}
			LoadValues (mediaMarks, container);

			// Marks get their own media info instance, read again from the same container as the
			// item's media info.
			mediaMarks.MediaInfo = GetMediaInfo (container);

			// MediaGain
			mediaMarks.MediaGain = GetMediaGain (container);

			// other params
			mediaMarks.LockedZoneInfo = GetLockedZoneInfo (container);
			// BeatInfo is filled in place, so CreateMediaMarks must supply a non-null BeatInfo;
			// LoadValues calls GetType on it and would throw on null.
			LoadValues (mediaMarks.BeatInfo, container);

			return mediaMarks;
		}

		/// <summary>
		/// Fills a fresh PropertyStorageImpl by attribute; a null container returns it empty.
		/// </summary>
		public IPropertyStorage	GetPropertyStorage (IValueContainer container)
		{
			IPropertyStorage propStorage = new PlayerContract.PropertyStorageImpl ();
			if (container == null) {
				return propStorage;
			}

			LoadValues (propStorage, container);

			return propStorage;
		}

		public IMediaGain GetMediaGain (IValueContainer container)
		{
			IMediaGain mediaGain = _schTypeFactory.CreateMediaGain ();
			if (container == null) {
				return mediaGain;
			}

			LoadValues (mediaGain, container);

			// Gain points come from the "GainList" child. Only values named "ge" are read, and
			// each must hold a byte array in the MediaGainElemStruct layout.
			IValueContainer gainValues = container.GetContainer ("GainList");
			if (gainValues == null) {
				return mediaGain;
			}

			foreach (IValue gainValue in gainValues.Values) {
				// пропускаем значения не соответствующие gainы
				if (gainValue.Name != "ge")
					continue;

				MediaGainElemStruct		mgElem =	StructHelper.ByteToStruct <MediaGainElemStruct> ((byte[]) gainValue.Value);
				IMediaGainElem 			mediaGainElem = _schTypeFactory.CreateMediaGainElem ();
				// Only the left linear gain is read and converted to decibels; GainRight and Type
				// in the stored struct are not used on load.
				mediaGainElem.Gain = Convert.ToSingle (PlayerContract.DbConverter.LinToDb (mgElem.GainLeft));
				mediaGainElem.Pos = mgElem.Pos;

				mediaGain.MediaGainElems.Add (mediaGainElem);
			}

			return mediaGain;
		}

		public ILockedZoneInfo GetLockedZoneInfo (IValueContainer container)
		{
			ILockedZoneInfo lockedZoneInfo = _schTypeFactory.CreateLockedZoneInfo ();
			if (container == null) {
				return lockedZoneInfo;
			}

			LoadValues (lockedZoneInfo, container);

			// Each "ZoneValue" child becomes one locked zone with an int index and double begin
			// and end, read from the "ZoneInfo2" child of the container.
			IValueContainer	zoneInfo = container.GetContainer ("ZoneInfo2");
			if (zoneInfo == null)
				return lockedZoneInfo;

			foreach (IValueContainer valueContainer in zoneInfo.Containers) {
				// пропускаем значения не соответствующие ZoneValue
				if (valueContainer.Name != "ZoneValue")
					continue;

				ILockedZoneElem lockedZoneElem = _schTypeFactory.CreateLockedZoneElem ();
				lockedZoneElem.Index = valueContainer.GetValue <int> ("ZoneIndex");
				lockedZoneElem.Begin = valueContainer.GetValue <double> ("ZoneBegin");
				lockedZoneElem.End = valueContainer.GetValue <double> ("ZoneEnd");

				lockedZoneInfo.LockedZoneElems.Add (lockedZoneElem);
			}

			return lockedZoneInfo;
		}

		/// создание контейнера значений элемента расписания
		/// <param name="container">контейнер, который должен содержать соответствующую информацию</param>
		public void SetScheduleItem (IScheduleItem scheduleItem, IValueContainer container)
		{
			// The schedule item, its media item and its database item are all written into the
			// same container, in this order.
			SaveValues (scheduleItem, container);
			SetMediaItem (scheduleItem.MediaItem, container);

			SetDataBaseItem (scheduleItem.DataBaseItem, container);
		}

		public void SetMediaItem (IMediaItem mediaItem, IValueContainer container)
		{
			MediaTimeFreq	mediaTimeFreq = new MediaTimeFreq ();
			// The sampling period's denominator is stored as the frequency. For example, a period
			// of 1/48000 stores Freq 48000, and a stored position of 96000 later loads as
			// MediaTime(96000, 1/48000). MediaInfo and its Duration must be non-null here.
			mediaTimeFreq.Freq = mediaItem.MediaInfo.Duration.SamplingPeriod.Den;
			SaveValues (mediaTimeFreq, container);

			// сохраняем поля, автоматически сериализуемые
			SaveValues (mediaItem, container);
			// The wrapper reads the text properties from the item's storage, and its getters fall
			// back to "" when a property is absent. SaveValues then skips any value equal to the
			// "" default, so missing or empty texts are not written.
			MediaItemInfoSpecify mediaItemInfoSpecify = new MediaItemInfoSpecify (mediaItem.PropertyStorage);
			SaveValues (mediaItemInfoSpecify, container);

			// сериализация более сложных полей
			SetMediaFile (mediaItem.File, container);
			SetMediaInfo (mediaItem.MediaInfo, container);
			SetMediaDescription (mediaItem.Description, container);
			SetMediaMarks (mediaItem.Marks, container);
			SetRmt (mediaItem.RemoteCommand, container);
		}

		public void SetDataBaseItem (IDataBaseItem dataBaseItem, IValueContainer container)
		{
			SaveValues (dataBaseItem, container);
		}

		public void SetMediaFile (IMediaFile mediaFile, IValueContainer container)
		{
			SaveValues (mediaFile, container);
		}

		public void SetMediaInfo (IMediaInfo mediaInfo, IValueContainer container)
		{
			// Formats are written into the same container only when present and not empty,
			// matching GetMediaInfo, which attaches them only when not empty.
			SaveValues (mediaInfo, container);

			// Media format
			if (mediaInfo.AudioFormat != null && !mediaInfo.AudioFormat.IsEmpty)
				SaveValues (mediaInfo.AudioFormat, container);
			if (mediaInfo.VideoFormat != null && !mediaInfo.VideoFormat.IsEmpty)
				SaveValues (mediaInfo.VideoFormat, container);
		}

		public void SetMediaDescription (IMediaDescription mediaDescription, IValueContainer container)
		{
			SaveValues (mediaDescription, container);
		}

		public void SetMediaMarks (IMediaMarks mediaMarks, IValueContainer container)
		{
			if (mediaMarks == null) {
				return;
			}

			SaveValues (mediaMarks, container);

			SetMediaGain (mediaMarks.MediaGain, container);

			// Beat info is written only when IsSet is true, so unset beat data leaves no values
			// behind.
			if (mediaMarks.BeatInfo.IsSet) {
				SaveValues (mediaMarks.BeatInfo, container);
			}

			SetLockedZoneInfo (mediaMarks.LockedZoneInfo, container);
		}

		public void SetMediaGain (IMediaGain mediaGain, IValueContainer container)
		{
			// An empty gain list writes nothing at all, not even the gain's own attributed values,
			// so no empty GAIN_LIST container is created.
			if (mediaGain.MediaGainElems.Count == 0) {
				return;
			}

			SaveValues (mediaGain, container);

			IValueContainer gainListContainer = ValueContainerExtensions.GetContainerByXPath (container, "ELEM/GAIN_LIST");
			// добавляем контейнер только в том случае, если есть значения
			if (gainListContainer == null && mediaGain.MediaGainElems.Count > 0) {
				// GetOrAddContainerByXPath builds the ELEM and GAIN_LIST levels as needed under
				// the given container.
				gainListContainer = ValueContainerExtensions.GetOrAddContainerByXPath (container, "ELEM/GAIN_LIST");
			}

			foreach (IMediaGainElem mediaGainElem in mediaGain.MediaGainElems) {
				uint		gainl;
				// Each point stores the same linear value in both channels and Type -1. The gain
				// is converted from decibels once and reused through gainl.
				byte[]		gvalue =	StructHelper.StructToByte <MediaGainElemStruct> (new MediaGainElemStruct {Pos = mediaGainElem.Pos
																						  , GainLeft = (gainl = PlayerContract.DbConverter.DbToLin (mediaGainElem.Gain))
																						  , GainRight = gainl
																						  , Type = -1
					});

				gainListContainer.AddValue ("ge", gvalue);
			}
		}

		public void SetLockedZoneInfo (ILockedZoneInfo lockedZoneInfo, IValueContainer container)
		{
			// Returns before writing anything when there are no zones, so an empty list leaves no
			// zone container.
			if (lockedZoneInfo.LockedZoneElems.Count == 0) {
				return;
			}

			SaveValues (lockedZoneInfo, container);

			IValueContainer zoneInfo = ValueContainerExtensions.GetContainerByXPath (container, "ELEM/CN_ZoneInfo2");
			// добавляем контейнер только в том случае, если есть значения
			if (zoneInfo == null && lockedZoneInfo.LockedZoneElems.Count > 0) {
				zoneInfo = ValueContainerExtensions.GetOrAddContainerByXPath (container, "ELEM/CN_ZoneInfo2");
			}

			foreach (ILockedZoneElem lockedZoneElem in lockedZoneInfo.LockedZoneElems) {
				IValueContainer	zoneValue = container.CreateContainer ("ZoneValue");
				zoneValue.AddValue ("ZoneIndex", lockedZoneElem.Index);
				zoneValue.AddValue ("ZoneBegin", lockedZoneElem.Begin);
				zoneValue.AddValue ("ZoneEnd", lockedZoneElem.End);

				zoneInfo.AddContainer (zoneValue);
			}
		}

		/// <summary>
		/// set RemoteCommandslist to valuecontainer 
		/// </summary>
		/// <param name="rmt"></param>
		/// <param name="container"></param>
		public void SetRmt (IRmt rmt, IValueContainer container)
		{
			// A null or empty command list writes nothing. Otherwise the existing "RMT" child is
			// reused or created, and each element is saved into its own new "ELEM" child, the
			// layout GetRmtElems reads back.
			if (rmt == null)
				return;
			if (rmt.RmtElems.Count == 0)
				return;

			IValueContainer rmtContainer = container.GetContainer ("RMT");
			if (rmtContainer == null) {
				rmtContainer = container.CreateContainer ("RMT");
				container.AddContainer (rmtContainer);
			}

			foreach (IRmtElem rmtElem in rmt.RmtElems) {
				IValueContainer	cont =	rmtContainer.CreateContainer ("ELEM");
				SaveValues (rmtElem, cont);

				rmtContainer.AddContainer (cont);
			}
		}

		#endregion

		# region Private

		/// <summary>
		/// Reflects a type once and caches its result in MembersOfType. Public and non-public
		/// instance properties and fields are all included, and a member is kept only if it carries
		/// at least one D2StorePathAttribute (inherited attributes included). Under concurrent
		/// first use GetOrAdd may run the builder more than once, but only one list is stored and
		/// returned.
		/// </summary>
		List <AttributedMember>	GetAttibutedMembers (Type instance_type)
		{
			return MembersOfType.GetOrAdd (instance_type, type => {
				List <AttributedMember>		mbrs = new List <AttributedMember> ();

				// get property and fields of type object
				List <System.Reflection.MemberInfo> properties_and_fields = new List <System.Reflection.MemberInfo>();
				properties_and_fields.AddRange(type.GetProperties(System.Reflection.BindingFlags.Instance
					| System.Reflection.BindingFlags.Public
					| System.Reflection.BindingFlags.NonPublic
					| System.Reflection.BindingFlags.FlattenHierarchy).Cast<System.Reflection.MemberInfo>());
				properties_and_fields.AddRange(type.GetFields(System.Reflection.BindingFlags.Instance
					| System.Reflection.BindingFlags.Public
					| System.Reflection.BindingFlags.NonPublic
					| System.Reflection.BindingFlags.FlattenHierarchy).Cast<System.Reflection.MemberInfo>());

				// find attributed members
				foreach (System.Reflection.MemberInfo member_info in properties_and_fields) {
					List <D2StorePathAttribute>	attributes = member_info.GetCustomAttributes(typeof (D2StorePathAttribute), true).Cast <D2StorePathAttribute> ().ToList ();
					if (attributes.Count == 0)
						continue;

					// create member
					AttributedMember	mbr = new AttributedMember ();
					mbr.Member = new AnyMemberInfo (member_info);
					mbr.Attribs = attributes;
					mbrs.Add (mbr);
				}

				return mbrs;
			});
		}

		/// <summary>
		/// For each attribute, the path is made relative by removing "&lt;container name&gt;/". For
		/// example, with a container named "ELEM", "ELEM/Freq" becomes "Freq". Value paths are
		/// converted through TranslateValueTo. A missing value is replaced by the attribute's
		/// non-null default only when checkDefaultValue is true; otherwise the member keeps its
		/// current value. A Container path that is not found leaves the member unchanged.
		/// </summary>
		public void LoadValues (object deserializeInstance, IValueContainer container, bool checkDefaultValue = true)
		{
			Type	_type = deserializeInstance.GetType ();
			List <AttributedMember>	members = GetAttibutedMembers (_type);

			foreach (AttributedMember mbr in members) {
				foreach (D2StorePathAttribute attr in mbr.Attribs) {
					// remove root container name
					string		xPath = attr.ItemPath.Replace (container.Name + "/", "");

					// if value
					if (attr.ItemType == D2StoreStoreType.Value) {
						var		item = container.GetValueByXPath (xPath);

						if (item == null) {
							// если значение для атрибута - не из пропертей
							if (checkDefaultValue && attr.DefaultValue != null) {
								// если сериализуется property - устанавливаем дефолтные значения
								mbr.Member.SetValue (deserializeInstance, attr.DefaultValue);
							}
						}
						else {
							// The container itself is passed along so MediaTime and Fractional
							// conversions can read the sibling Freq value.
							mbr.Member.SetValue (deserializeInstance, TranslateValueTo (item, mbr.Member.MemberType, container));
						}
					}
					else if (attr.ItemType == D2StoreStoreType.Container) {
						var	cont = container.GetContainerByXPath (xPath);

						if (cont != null) {
							// получаем целевой сетаемый объект
							var propObject = mbr.Member.GetValue (deserializeInstance);

							// сетаем значения - конвертируем случайную информацию в необходимый объект
							mbr.Member.SetValue (deserializeInstance, TranslateContainerTo (propObject, attr, cont, mbr.Member.MemberType, container));
						}
					}
				}
			}
		}

		// обратная задача - сконвертировать значения в valueContainer
		public void SaveValues (object deserializeInstance, IValueContainer container, bool checkDefaultValue = true)
		{
			if (deserializeInstance == null) {
				return;
			}

			List <AttributedMember>	members = GetAttibutedMembers (deserializeInstance.GetType ());

			// записываем только те параметры, которые не равны дефолтным
			foreach (AttributedMember mbr in members) {
				foreach (D2StorePathAttribute attr in mbr.Attribs) {
					// валуе может быть только одно - записываем ноды с имя (имя - последняя в пути)
					string	attrName = attr.ItemPath.Replace (container.Name + "/", "");
					string[]		splitPath =	attrName.Split (new [] { '/' });
					if(splitPath.Length == 0)
						continue;

					string	attrShortName = splitPath[splitPath.Length - 1];					

					// if value
					if (attr.ItemType == D2StoreStoreType.Value) {
						// проверяем значение - если мемберу присвоенно дефолтное значение - сериализовать его не нужно
						object objectValue = mbr.Member.GetValue (deserializeInstance);
						if (objectValue != null && (!checkDefaultValue || !Object.Equals (objectValue, attr.DefaultValue))) {
							objectValue = TranslateValueFrom (objectValue);
							if (objectValue != null) {
								// создаем все контейнеры под валл
								IValueContainer	valueContainer =	GetContainer (container, splitPath);
								if (valueContainer != null) {
									valueContainer.SetValue (attrShortName, objectValue);
								}
							}
						} 
					}
						// если testContainer
					else if (attr.ItemType == D2StoreStoreType.Container) {
						var currObject = mbr.Member.GetValue (deserializeInstance);
						// For Container attributes only the last path segment is used, looked up
						// directly under the given container. A new child is created only for a
						// non-empty property storage.
						IValueContainer	valuesContainer = container.GetContainerByXPath (attrShortName);
						if (valuesContainer == null && currObject != null && !IsContainerEmpty (mbr.Member, currObject)) {
							valuesContainer = container.CreateContainer (attrShortName);
							container.AddContainer (valuesContainer);
						}

						bool isSaved = false;
						// если есть контейнер для записи значений, то записываем пока в него
						if (valuesContainer != null) {
							isSaved = SaveValuesFromContainer (mbr.Member, attr, valuesContainer, currObject);
						}

						// если значения неинициализированы - делаем этот контейнер пустым
						if (valuesContainer != null && !isSaved) {
							container.DeleteContainer (attrShortName);
						}

					}
				}
			}
		}

		// greate container, if path not exists
		IValueContainer	GetContainer (IValueContainer rootContainer, string[] splitPath)
		{
			// 1 is name
			if (0 >= splitPath.Length - 1) 
				return rootContainer;

			string attrName = splitPath[0];

			// попробуем получить этот контейнер
			IValueContainer	container = rootContainer.GetContainer (attrName);

			// если контейнера не существует - создадим его
			if (container == null) {					
				container = rootContainer.CreateContainer (attrName);
				rootContainer.AddContainer (container);					
			}

			return GetContainer (container, splitPath.Skip (1).ToArray ());
		}

		/// <summary>
		/// Only IPropertyStorage targets are built; every other type yields null. A
		/// MediaItemPropertyImpl attribute gathers all child containers as clones into one
		/// INTERNAL_VALUE_CONTAINER value and adds each direct value as its own property. An
		/// MdbAttributePropertyImpl attribute loads each child container as one attribute keyed by
		/// its DbId text. For any other ImplType the storage is returned without being changed.
		/// </summary>
		object	TranslateContainerTo (object propObject, D2StorePathAttribute attr, IValueContainer itemsContainer, Type needType, IValueContainer container)
		{
			// для PropertyStorage - создаем или используем имеющийся, достраиваем его значениями
			if (needType == typeof (IPropertyStorage)) {
				IPropertyStorage	propStorage = (propObject == null ? new PlayerContract.PropertyStorageImpl () : (propObject as IPropertyStorage));
				// проверяем - всетарный ли это контейнер? - то есть - мы можем запихнуть в него все его содержимое
				if (attr.ImplType == typeof (PlayerContract.MediaItemPropertyImpl)) {
					IValueContainer valueContainer =	new ValueContainer (INTERNAL_VALUE_CONTAINER);
					foreach (IValueContainer childContainer in itemsContainer.Containers) {
						valueContainer.AddContainer ((IValueContainer) ((ICloneable) childContainer).Clone ());
					}

					IProperty			mediaItemProp =	new PlayerContract.MediaItemPropertyImpl (valueContainer.Name);
					IPropertyValue		propertyValue = new PlayerContract.MediaItemPropertyValueImpl (mediaItemProp, valueContainer);
					propStorage.AddPropertyValue (propertyValue);

					foreach (IValue value in itemsContainer.Values) {
						IProperty			vProp = new PlayerContract.MediaItemPropertyImpl (value.Name);
						IPropertyValue		vPropertyValue = new PlayerContract.MediaItemPropertyValueImpl (vProp, value.Value);
						propStorage.AddPropertyValue (vPropertyValue);
					}
				}
					// или для конкретных типов
				else if (attr.ImplType == typeof (PlayerContract.MdbAttributePropertyImpl)) {
					foreach (IValueContainer childContainer in itemsContainer.Containers) {
						PlayerContract.D2MdbAttributeImpl			mbdAttributeImpl = new PlayerContract.D2MdbAttributeImpl ();
						LoadValues (mbdAttributeImpl, childContainer);

						var			mbdAttribute =	mbdAttributeImpl.CreateMdbAttribute ();

						IProperty	mbdAttributeProp =	new PlayerContract.MdbAttributePropertyImpl (mbdAttribute.DbId.ToString ());
						IPropertyValue	mbdAttributePropValue = new PlayerContract.MdbAttributePropertyValueImpl (mbdAttributeProp, mbdAttribute);
						propStorage.AddPropertyValue (mbdAttributePropValue);
					}
				}

				return propStorage;
			}

			return null;
		}

		/// <summary>
		/// Only a property storage with at least one value counts as non-empty. Every other member
		/// type counts as empty, so SaveValues never creates a new container for it.
		/// </summary>
		bool IsContainerEmpty (AnyMemberInfo property, object pdValue)
		{
			if (property.MemberType == typeof (IPropertyStorage)) {
				IPropertyStorage	propStorage = (pdValue as IPropertyStorage);
				if (propStorage == null)
					return true;

				return propStorage.PropertyValues.Count() == 0;
			}
			else {
				return true;
			}
		}

		/// <summary>
		/// Writes only the storage values whose property's runtime type equals the attribute's
		/// ImplType, and returns whether anything was written. Container values are merged node by
		/// node into itemsCont, and other values are set under the property's Id. For
		/// MdbAttributePropertyImpl, a value that is not an IMdbAttribute throws. Attributes with
		/// DbId 1, 2 or 3, or with no values, are skipped; each remaining one is written into its
		/// own new "ELEM" child.
		/// </summary>
		bool SaveValuesFromContainer (AnyMemberInfo property, D2StorePathAttribute d2Attr, IValueContainer itemsCont, object pdValue)
		{
			bool isDataSaved = false;
			if (property.MemberType == typeof (IPropertyStorage)) {
				IPropertyStorage		propStorage = (pdValue as IPropertyStorage);
				// конретезируем в checkType и выбираем имеющиеся значения
				var						currProps = propStorage.PropertyValues.Where (x => x.Property.GetType () == d2Attr.ImplType);

				foreach (IPropertyValue curProp in currProps) {
					if (d2Attr.ImplType == typeof (PlayerContract.MediaItemPropertyImpl)) {
						var		propVal = TranslateValueFrom (curProp.Value);
						if (propVal != null) {
							// объект, который нужно встроить, а не засеттить
							if (propVal is IValueContainer) {
								var			container = (IValueContainer) propVal;
								// добавляем все ноды, что есть в сериализуемом объекте
								foreach (IValue valueChain in container.Values) {
									itemsCont.AddValue (valueChain);
								}
								foreach (IValueContainer childContainer in container.Containers) {
									itemsCont.AddContainer (childContainer);
								}
							}
							else
								itemsCont.SetValue (curProp.Property.Id, propVal);

							isDataSaved = true;
						}
					}
					else if (d2Attr.ImplType == typeof (PlayerContract.MdbAttributePropertyImpl)) {
						IMdbAttribute mdbAttributeValue =	curProp.Value as IMdbAttribute;
						if (mdbAttributeValue == null)
							throw new Exception ("Parameter can`t be null");

						// если это не DB_ID_ARTIST, не DB_ID_CATEGORY, не DB_ID_AUTHOR, и где есть значения - значит комментарий - его надо писать
						if ((mdbAttributeValue.DbId != 1u) &&
							(mdbAttributeValue.DbId != 2u) &&
							(mdbAttributeValue.DbId != 3u) &&
							(mdbAttributeValue.Values != null && mdbAttributeValue.Values.Count > 0)
						   ) {
							PlayerContract.D2MdbAttributeImpl			mdbAttributeValueImpl = new PlayerContract.D2MdbAttributeImpl ();

							mdbAttributeValueImpl.SetMdbAttribute (mdbAttributeValue);

							IValueContainer		typeValContainer =	itemsCont.CreateContainer ("ELEM");
							itemsCont.AddContainer (typeValContainer);

							SaveValues (mdbAttributeValueImpl, typeValContainer);

							isDataSaved = true;
						}
					}
				}
			}

			return isDataSaved;
		}

		// конвертеры типизации на выходе из класса
		object TranslateValueTo (object item, Type needType, IValueContainer container)
		{
			Type	type = item.GetType ();

			// A stored Int64 is read as a Windows file time when the target is DateTime;
			// SaveValues writes DateTime.MinValue as 0 instead.
			if (needType == typeof (DateTime) && type == typeof (System.Int64)) {
				long		filetime= Convert.ToInt64 (item);

				return DateTime.FromFileTime (filetime);
			}
			else if (needType == typeof (MediaTime)) {
				// получаем фрейм дескриптор и меняем контейнер на правильный
				MediaTimeFreq		mediaTimeFreq = new MediaTimeFreq ();
				// The frequency is read from the same container. With no frequency stored,
				// MediaTime comes out as zero ticks and Fractional as its default.
				LoadValues (mediaTimeFreq, container);
				if (mediaTimeFreq.Freq == 0)
					return MediaTime.CreateFromSecondsInTicks (0);

				// The stored value must be a boxed uint; unboxing any other type throws
				// InvalidCastException.
				int			pos = (int) (uint) item;
				return new MediaTime (pos, new Fractional (1, mediaTimeFreq.Freq));
			}
			else if (needType == typeof (Fractional)) {
				// получаем фрейм дескриптор и меняем контейнер на правильный
				MediaTimeFreq		mediaTimeFrame = new MediaTimeFreq ();
				LoadValues (mediaTimeFrame, container);
				if (mediaTimeFrame.Freq == 0)
					return new Fractional ();

				return new Fractional (1, mediaTimeFrame.Freq);
			}
			else if (needType == typeof (TimeSpan)) {
				// Stored values are milliseconds as uint. For example, 1500 becomes
				// TimeSpan.FromSeconds(1.5).
				int			ms = (int) (uint) item;
				return TimeSpan.FromSeconds (ms / 1000.0);
			}
			else if (needType == typeof (int) && type == typeof (uint)) {
				return (int) (uint) item;
			}
			else if (needType.IsEnum) {
				return Enum.ToObject (needType, item);
			}


			// Everything else goes through Convert.ChangeType, so, for example, a stored uint 1
			// becomes true for a bool member, mirroring the UInt32 written for booleans.
			return Convert.ChangeType (item, needType);
		}

		// конвертеры типизации на входе в класс
		object TranslateValueFrom (object item)
		{
			// Maps member values into storable forms. DateTime becomes file time (MinValue becomes
			// 0), MediaTime becomes its int sample position, TimeSpan becomes whole milliseconds
			// (1.5 s gives 1500), Hyperlink becomes its text, bool becomes UInt32 0 or 1, and
			// enums become int. Fractional gives null, which makes SaveValues skip it, since it is
			// rebuilt from Freq on load. Any other value is returned unchanged.
			Type			type = item.GetType ();

			// конвертируем для сериализаторов тех типов, что не поддерживаются ими изначально
			if (type == typeof (DateTime)) {
				if ((DateTime) item == DateTime.MinValue)
					return 0L;
				return ((DateTime) item).ToFileTime ();
			}
			else if (type == typeof (MediaTime)) {
				// конвертим MediaTime в целочисленное значение по позиции сэмпла
				return Convert.ToInt32 (((MediaTime) item).SamplePosition);
			}
			else if (type == typeof (Fractional))
				return null;
			else if (type == typeof (TimeSpan)) {
				return Convert.ToInt32 (((TimeSpan) item).TotalSeconds * 1000);
			}
			else if (type == typeof (Hyperlink)) {
				return item.ToString ();
			}
			else if (type == typeof (Boolean)) {
				return Convert.ToUInt32 (item);
			}
			else if (type.IsEnum) {
				// get underlying enum type
				Type		underlyingType = Enum.GetUnderlyingType (type);
				TypeCode	code = Type.GetTypeCode (underlyingType);
				// Only enums backed by int or uint are supported. Any other backing type triggers
				// Debug.Fail and is stored as 0.
				switch (code) {
						case TypeCode.Int32	:
						return (int) item;
						case TypeCode.UInt32	:
						return (int) (uint) item;
						default			:
						Debug.Fail ("Undefined enum value");
						return 0;	// System.Int32 default
				}
			}

			return item;
		}
		#endregion

		// private member
		private IScheduleTypesFactory	_schTypeFactory;

		/// <summary>
		/// Read by TranslateContainerTo as the name of the container that wraps cloned child
		/// containers.
		/// </summary>
		public static string INTERNAL_VALUE_CONTAINER
		{
			get {
				return _internalValueContainer;
			}
		}
	}
}
