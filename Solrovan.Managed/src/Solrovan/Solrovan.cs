/*
 * Wraps a native media element (P_ELEM) as MediaPElem, exposing its fields either directly at
 * fixed byte offsets or through EngineGlobals accessors, and turns native attribute chains into
 * lists of AttributeValue. MediaScheduleContextImpl holds a block, a date and a folder, opens the
 * matching schedule only on first request and owns it until disposal. MediaElemWithContext joins
 * the two by forwarding the context properties to an inner MediaScheduleContextImpl, which it
 * disposes before the element wrapper. FentetorUser copies a native user record into plain managed
 * fields once at construction, so later native changes are not seen.
 */
using System;
using System.Collections.Generic;
using D3API.Common;

namespace Solrovan {
	internal unsafe partial class MediaPElem : NcNodeVC, IMediaElem {

		#pragma warning disable 169

		unsafe private P_ELEM *PElem;
		private bool Destroy;

		#pragma warning restore 169

		/// <summary>
		/// Raw pointer for engine calls that take two elements, as in ImportFrom and the block's
		/// InsertElement.
		/// </summary>
		internal unsafe P_ELEM *GetPElem() {
			return PElem;
		}

		/// <summary>
		/// Fills an existing dst rather than creating one, so dst must be non-null.
		/// </summary>
		internal unsafe void ToManagedAttribVal(PH_ATTRIB_VAL *src, AttributeValue dst)
		{
			dst.Name = new string(EngineGlobals.GetItemChars((NativeStrings.ItemPointer*)EngineGlobals.GetAttribWideName(src)));
			dst.DbId = EngineGlobals.GetAttribId(src);
			dst.JMPosition = EngineGlobals.GetAttribPosition(src);
			dst.SchOrder = EngineGlobals.GetAttribOrder(src);
		}

		/// <summary>
		/// Write-only: the enum is stored as its int value. Mood, TempoStart, TempoEnd, Cmd and
		/// Cmd2 follow the same pattern.
		/// </summary>
		public MediaType Type { set { *(int*)((byte*)PElem + 509) = (int)value; } }

		public uint DbId {
			get { return *(uint*)((byte*)PElem + 513); }
			set { *(uint*)((byte*)PElem + 513) = value; }
		}

		public long ModifyFT { 
			get { return *(long*)((byte*)PElem + 373); } 	
			set { *(long*)((byte*)PElem + 373) = value; } 
		}

		public uint SamplingFrequency { get { return (uint)EngineGlobals.GetSampleRate((FONO_INFO*)PElem); } }

		/// <summary>
		/// Name, Comment, Category, Artist and Author all read through the string-info record at
		/// offset 305.
		/// </summary>
		public string Name {
			get { return new string(EngineGlobals.GetItemChars((NativeStrings.ItemPointer*)EngineGlobals.GetStringInfoName((FONO_STRING_INFO*)((byte*)PElem + 305)))); }
		}

		public string Comment {
			get { return new string(EngineGlobals.GetItemChars((NativeStrings.ItemPointer*)EngineGlobals.GetStringInfoComment((FONO_STRING_INFO*)((byte*)PElem + 305)))); }
		}

		public string FileName {
			get { 
				return new string(EngineGlobals.GetItemChars((NativeStrings.ItemPointer*)EngineGlobals.GetFonoInfoName((FONO_INFO*)PElem))); 
			}
		}

		public string IdNumber {
			get { return new string(EngineGlobals.GetFieldChars((NativeStrings.NativeStringFieldPtr*)((byte*)PElem + 545))); }
		}

		public uint IdInScheduleBlock {
			get { return *(uint*)((byte*)PElem + 718); }
		}

		public PhonoTypes PhonoType { 
			set { EngineGlobals.SetPhonoType((FONO_INFO*)PElem, (uint)value); }
		}

		public uint RemoteCmd {
			get { return *(uint*)((byte*)PElem + 521); }
			set { *(uint*)((byte*)PElem + 521) = value; }
		}

		public TypeCmd Cmd { set { *(int*)((byte*)PElem + 593) = (int)value; } }

		public TypeCmd2 Cmd2 { set { *(int*)((byte*)PElem + 597) = (int)value; } }

		public float MaxLvl {
			get { return *(float*)((byte*)PElem + 489); }
			set { *(float*)((byte*)PElem + 489) = value; }
		}

		/// <summary>
		/// Stored as an int, so any non-zero value reads as true. The setter writes only 1 or 0.
		/// </summary>
		public bool MaxLvlOk { 
			get { return *(int*)((byte*)PElem + 493) != 0; }	
			set { *(int*)((byte*)PElem + 493) = value ? 1 : 0; } 
		}

		public float Gain {
			get { return EngineGlobals.GetSourceVolume((FONO_INFO*)PElem); }
			set { EngineGlobals.SetSourceVolume((FONO_INFO*)PElem, value); }
		}

		public float Loudness {
			get { return *(float*)((byte*)PElem + 497); }
			set { *(float*)((byte*)PElem + 497) = value; }
		}

		public uint RadioID {
			get { return *(uint*)((byte*)PElem + 517); }
			set { *(uint*)((byte*)PElem + 517) = value; }
		}

		public string Rds {
			get { return new string(EngineGlobals.GetFieldChars((NativeStrings.NativeStringFieldPtr*)((byte*)PElem + 525))); }
		}

		public string LcCode {
			get { return new string(EngineGlobals.GetFieldChars((NativeStrings.NativeStringFieldPtr*)((byte*)PElem + 529))); }
		}

		public string Publisher {
			get { return new string(EngineGlobals.GetFieldChars((NativeStrings.NativeStringFieldPtr*)((byte*)PElem + 533))); }
		}

		public string CDId {
			get { return new string(EngineGlobals.GetFieldChars((NativeStrings.NativeStringFieldPtr*)((byte*)PElem + 537))); }
		}

		public uint CDTrackId {
			get { return *(uint*)((byte*)PElem + 541); }
			set { *(uint*)((byte*)PElem + 541) = value; }
		}

		public string FullMediaId {
			get { return new string(EngineGlobals.GetFullMusicId((FONO_INFO*)PElem)); }
		}

		public uint DDB_ID {
			get { return *(uint*)((byte*)PElem + 569); }
			set { *(uint*)((byte*)PElem + 569) = value; }
		}

		public long DdbTmStamp {
			get { return *(long*)((byte*)PElem + 577); }
			set { *(long*)((byte*)PElem + 577) = value; }
		}

		public string DDB_Owner {
			get { return new string(EngineGlobals.GetFieldChars((NativeStrings.NativeStringFieldPtr*)((byte*)PElem + 573))); }
		}

		public string OwnerName {
			get { return new string(EngineGlobals.GetFieldChars((NativeStrings.NativeStringFieldPtr*)((byte*)PElem + 585))); }
		}

		public Mood Mood { set { *(int*)((byte*)PElem + 4) = (int)value; } }

		public int Energy {
			get { return *(int*)((byte*)PElem + 8); }
			set { *(int*)((byte*)PElem + 8) = value; }
		}

		public Tempo TempoStart { set { *(int*)((byte*)PElem + 12) = (int)value; } }

		public Tempo TempoEnd { set { *(int*)((byte*)PElem + 16) = (int)value; } }

		public int TextureStart {
			get { return *(int*)((byte*)PElem + 20); }
			set { *(int*)((byte*)PElem + 20) = value; }
		}

		public int TextureEnd {
			get { return *(int*)((byte*)PElem + 24); }
			set { *(int*)((byte*)PElem + 24) = value; }
		}

		/// <summary>
		/// FadeIn, FadeOut, StartNext and StartThis all go through the label record at offset 405
		/// instead of raw fields.
		/// </summary>
		public int FadeIn {
			get { return EngineGlobals.GetFadeInRaw((FONO_LABEL_INFO*)((byte*)PElem + 405)); }
			set { EngineGlobals.SetFadeIn((FONO_LABEL_INFO*)((byte*)PElem + 405), value); }
		}

		public int FadeOut {
			get { return EngineGlobals.GetFadeOut((FONO_LABEL_INFO*)((byte*)PElem + 405)); }
			set { EngineGlobals.SetFadeOut((FONO_LABEL_INFO*)((byte*)PElem + 405), value); }
		}

		public int StartNext {
			get { return EngineGlobals.GetLabelStart((FONO_LABEL_INFO*)((byte*)PElem + 405)); }
			set { EngineGlobals.SetLabelStartPosition((FONO_LABEL_INFO*)((byte*)PElem + 405), value, 0); }
		}

		public int StartThis {
			get { return EngineGlobals.GetLabelCursorPosition((FONO_LABEL_INFO*)((byte*)PElem + 405)); }
			set { EngineGlobals.SetLabelPosition((FONO_LABEL_INFO*)((byte*)PElem + 405), value); }
		}

		public int StartTime {
			get { return *(int*)((byte*)PElem + 779); }
			set { *(int*)((byte*)PElem + 779) = value; }
		}

		public int PlanStartTime {
			get { return *(int*)((byte*)PElem + 783); }
			set { *(int*)((byte*)PElem + 783) = value; }
		}

		public int PlanSize {
			get { return EngineGlobals.GetPlanSize((FONO_INFO*)PElem); }
			set { EngineGlobals.SetPlanSize((FONO_INFO*)PElem, value); }
		}

		public int RealSize { get { return EngineGlobals.GetRealSize((FONO_INFO*)PElem); } }

		public int Runtime { get { return EngineGlobals.GetRuntime((FONO_INFO*)PElem); } }

		/// <summary>
		/// Reads the nullable record at offset 549. It returns null when the engine reports it
		/// empty, otherwise its value narrowed to int.
		/// </summary>
		public int? Version {
			get {
				NULLABLE *v = (NULLABLE *)((byte *)PElem + 549);
				return EngineGlobals.IsNullableNull(v) != 0 ? null : (int?)(int)EngineGlobals.GetNullableValue(v);
			}
		}

		/// <summary>
		/// Returns null, not an empty list, when attrib is null or has no first value. Otherwise it
		/// walks the value chain from GetFirstAttribValue, following GetPhAttribHead until null,
		/// and converts each node in chain order.
		/// </summary>
		protected unsafe List<AttributeValue> GetAttribValues(PH_ATTRIB *attrib)
		{
			PH_ATTRIB_VAL* pavalue;
			AttributeValue avalue = null;
			List<AttributeValue> list = null;

			if (attrib != null)
				if (EngineGlobals.GetFirstAttribValue(attrib) != null)
				{
					list = new List<AttributeValue>();

					for (pavalue = EngineGlobals.GetFirstAttribValue(attrib); pavalue != null; pavalue = EngineGlobals.GetPhAttribHead((NativeRecordOne*)pavalue))
					{
						avalue = new AttributeValue();
						ToManagedAttribVal(pavalue, avalue);
						list.Add(avalue);
					}

					return list;
				}

			return null;
		}

		public List<AttributeValue> Category {
			get { return GetAttribValues(EngineGlobals.GetCategoryAttrib((FONO_STRING_INFO*)((byte*)PElem + 305))); }
			// The setter passes a new Attribute carrying the fixed id for this kind. Artist and
			// Author use 2 and 3.
			set { SetAttribValues(new Attribute(1/*XML_TAG_T_MEDIA_ATTRIB_ID_CATEGORY*/), value); }
		}

		public List<AttributeValue> Artist {
			get { return GetAttribValues(EngineGlobals.GetArtistAttrib((FONO_STRING_INFO*)((byte*)PElem + 305))); }
			set { SetAttribValues(new Attribute(2/*XML_TAG_T_MEDIA_ATTRIB_ID_ARTIST*/), value); }
		}
		
		public List<AttributeValue> Author {
			get { return GetAttribValues(EngineGlobals.GetAuthorAttrib((FONO_STRING_INFO*)((byte*)PElem + 305))); }
			set { SetAttribValues(new Attribute(3/*XML_TAG_T_MEDIA_ATTRIB_ID_AUTHOR*/), value); }
		}

		/// <summary>
		/// Unlike GetAttribValues, this always returns a list, which is empty when there are no
		/// attributes. The chain starts at BaseLastAttrib on the record at offset 393 and follows
		/// RootAttrib, and each attribute's id is read from offset 29 of its record.
		/// </summary>
		public List<Attribute> GetAttibutes()
		{
			PH_ATTRIB* pattrib;
			Attribute attrib = null;
			List<Attribute> attributes = null;

			attributes = new List<Attribute>();

			for (pattrib = EngineGlobals.BaseLastAttrib((NativeRecordThree *)((byte *)PElem + 393)); pattrib != null; pattrib = EngineGlobals.RootAttrib((NativeRecordTwo *)pattrib))
			{
				attrib = new Attribute(*(uint *)((byte *)pattrib + 29));
				attrib.Name = new string(EngineGlobals.GetItemChars((NativeStrings.ItemPointer *)EngineGlobals.GetAttribName(pattrib)));
				attributes.Add(attrib);
			}

			return attributes;
		}

		/// <summary>
		/// Looks the values up by attrib.DbId in the record at offset 393. attrib must be non-null,
		/// and null comes back when no values are found.
		/// </summary>
		public List<AttributeValue> GetAttibuteValues(Attribute attrib)
		{
			return GetAttribValues(EngineGlobals.FindAttribValues((PH_ATTRIBS *)((byte *)PElem + 393), attrib.DbId));
		}

		public void SetAttibuteValues(Attribute attribute, List<AttributeValue> attib_values)
		{
			SetAttribValues(attribute, attib_values);
		}

		public Markup CurrentMarkup { get { return EngineGlobals.CreateMarkup((FONO_INFO *)PElem); } }

		/// <summary>
		/// Maps 7 × 24 bytes at offset 45 to a jagged array, where row i holds bytes i*24 to
		/// i*24+23. For example, row 2, column 5 is 2*24+5 = byte 53 past offset 45. The getter
		/// builds new arrays on each read, so edits to them change nothing until the whole array is
		/// assigned back.
		/// </summary>
		public bool[][] DayTimeRestriction
		{
			get
			{
				int j;
				bool[] day_arr = null;
				bool[][] array = null;

				array = new bool[7][];

				for (int i = 0; i < 7; i++)
				{
					day_arr = new bool[24];
					array[i] = day_arr;

					for (j = 0; j < 24; j++)
						day_arr[j] = ((byte *)PElem + 45)[i * 24 + j] != 0;
				}

				return array;
			}
			// value needs at least 7 rows of at least 24 entries. Otherwise an
			// IndexOutOfRangeException is thrown after the earlier cells have already been
			// written.
			set
			{
				for (int i = 0; i < 7; i++)
					for (int j = 0; j < 24; j++)
						((sbyte *)PElem + 45)[i * 24 + j] = value[i][j] ? ((sbyte)1) : ((sbyte)0);
			}
		}

		/// <summary>
		/// Wraps the engine's copy of the element, passing true as the second constructor argument,
		/// where the enumerator passes false.
		/// </summary>
		public unsafe object Clone()
		{
			return new MediaPElem(EngineGlobals.ClonePElem(PElem), true);
		}

		/// <summary>
		/// True when the engine call returns non-zero.
		/// </summary>
		public unsafe bool LoadFileInfo() { return EngineGlobals.LoadPElemFileInfo(PElem, 0, 0, 1, 1, 0) != 0; }

		public unsafe void SaveTo(IValueContainer dst, ISerializeOptions options) {
			EngineGlobals.SavePElem(PElem, dst, options);
		}

		/// <summary>
		/// mediaElem must be a MediaPElem or the cast throws InvalidCastException. audio_marks is
		/// passed on unchanged.
		/// </summary>
		public unsafe void ImportFrom(IMediaElem mediaElem, bool audio_marks)
		{
			MediaPElem media_elem;
			media_elem = (MediaPElem)mediaElem;
			EngineGlobals.AssignPElem(PElem, media_elem.GetPElem(), audio_marks);			
		}

		/// <summary>
		/// Returns null without calling the engine when no element is wrapped.
		/// </summary>
		public unsafe ExtProperty.IExtPropertyContainer DynamicData {
			get { return PElem == null ? null : (ExtProperty.IExtPropertyContainer)EngineGlobals.ValueToObject(EngineGlobals.GetPElemDynamicData(PElem)); } 
		}

		#region IDisposable Support

		/// <summary>
		/// The finally blocks make base disposal run even when releasing the element throws.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					ReleaseOnDispose();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
				try
				{
					ReleaseOnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
		}
		#endregion
	}
}

namespace Solrovan {
	using System;

	using Solrovan.Sys;
	using Solrovan.AirSchedule;
	using System.Collections.Generic;

	/// <summary>
	/// Only the schedule is created here, so only it is disposed. The block and folder given at
	/// construction are left to their owners.
	/// </summary>
	internal class MediaScheduleContextImpl : IMediaScheduleContext
	{
		public MediaScheduleContextImpl (IScheduleBlock blk, DateTime sch_date, IScheduleFolder folder)
		{
			_Block = blk;
			_ScheduleDate = sch_date;
			_Folder = folder;
		}

		public IScheduleBlock ContextBlock
		{
			get {
				return _Block;
			}
		}

		/// <summary>
		/// Returns null when there is no folder. Otherwise the first read opens the schedule for
		/// _ScheduleDate and caches it, and later reads return that instance. After Dispose the
		/// cache is empty, so another read opens a new schedule.
		/// </summary>
		public ISchedule ContextSchedule
		{
			get {
				if (_Folder == null)
					return null;

				if (_Schedule != null)
					return _Schedule;

				_Schedule = _Folder.OpenSchedule (_ScheduleDate);

				return _Schedule;
			}
		}

		public IScheduleFolder ContextScheduleFolder
		{
			get {
				return _Folder;
			}
		}


		#region IDisposable Support

		/// <summary>
		/// The schedule is disposed only if it implements IDisposable, and the field is cleared
		/// either way.
		/// </summary>
		private void FreeResources()
		{
			if (_Schedule != null)
			{
				(_Schedule as IDisposable)?.Dispose();
				_Schedule = null;
			}
		}

		/// <summary>
		/// The finalizer path does nothing, because the schedule is a managed object.
		/// </summary>
		protected virtual void Dispose (bool disposing)
		{
            if (disposing)
				FreeResources();
        }

		public void Dispose()
		{
			Dispose(true);
            GC.SuppressFinalize(this);
		}

		private IScheduleBlock _Block;
		private DateTime _ScheduleDate;
		private ISchedule _Schedule;
		private IScheduleFolder _Folder;

#endregion
	}


	/// <summary>
	/// Forwards the context properties to Context_impl. Context_impl is null after disposal, so
	/// reading them then throws NullReferenceException.
	/// </summary>
	internal class MediaElemWithContext : MediaPElem, IMediaScheduleContext
	{
		/// <summary>
		/// If building the context throws, the base wrapper is disposed before the exception leaves
		/// the constructor, so a half-built object does not keep the native element.
		/// </summary>
		unsafe public MediaElemWithContext(P_ELEM *el, IScheduleBlock blk, DateTime sch_date, IScheduleFolder folder, bool destroy)
			: base(el, destroy)
		{
			bool finish_ok = false;
			try 
			{
				Context_impl = new MediaScheduleContextImpl (blk, sch_date, folder);
				finish_ok = true;
			}
			finally {
				if (!finish_ok)
					base.Dispose(true);
			}
		}

		public IScheduleBlock ContextBlock
		{
			get {
				return Context_impl.ContextBlock;
			}
		}

		public ISchedule ContextSchedule
		{
			get {
				return Context_impl.ContextSchedule;
			}
		}

		public IScheduleFolder ContextScheduleFolder
		{
			get {
				return Context_impl.ContextScheduleFolder;
			}
		}


#region IDisposable Support

		private void FreeResources() {
			if (Context_impl != null)
			{
				(Context_impl as IDisposable)?.Dispose();
				Context_impl = null;
			}
		}

		/// <summary>
		/// On disposal the context, and any schedule it opened, is released before the element. The
		/// finalizer path skips the managed context and runs only base disposal.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose (bool disposing)
		{
            if (disposing)
			{
				try
				{
					FreeResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
				base.Dispose(false);
        }

		MediaScheduleContextImpl Context_impl;

#endregion
	}
}

namespace Solrovan.Sys 
{
	
	using System;
	using System.Collections.Generic;	
	
	using Solrovan;
	using Solrovan.ExtProperty;
	using D3API.Common;

	/// <summary>
	/// The parameterless constructor and a null pointer both yield a user with empty strings, id 0
	/// and not disabled.
	/// </summary>
	internal class FentetorUser : IUser
	{
		public unsafe FentetorUser ()
		{
			Init();
		}

		public unsafe FentetorUser (ACC_USER *user)
		{
			Init();

			if (user == null)
				return;

			// Strings come from fixed offsets of the native record. The disabled flag is an int
			// where non-zero means true, and the id is the int at offset 4.
			_Login = new string (EngineGlobals.GetFieldChars((NativeStrings.NativeStringFieldPtr *)((byte *)user + 20)));
			_FullName = new string (EngineGlobals.GetFieldChars((NativeStrings.NativeStringFieldPtr *)((byte *)user + 28)));
			_Description = new string (EngineGlobals.GetFieldChars((NativeStrings.NativeStringFieldPtr *)((byte *)user + 32)));
			_Disabled = *(int *)((byte *)user + 36) != 0;
			_DbId = *(int *)((byte *)user + 4);
		}


		public string Login
		{
			get { return _Login; }
			set { _Login = value; }
		}

		public string FullName
		{
			get { return _FullName; }
			set { _FullName = value; }
		}

		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}

		public int DbId
		{
			get { return _DbId; }
			set { _DbId = value; }
		}

		public bool Disabled
		{
			get { return _Disabled; }
			set { _Disabled = value; }
		}
		
		private void Init ()
		{
			_DbId = 0;
			_Login = "";
			_FullName = "";
			_Description ="";
			_Disabled = false;
		}

		private string _Login;
		private string _FullName;
		private string _Description;
		private int _DbId;
		private bool _Disabled;
	};

	internal partial class FentetorChronosImpl : ImChronos
	{
		/// <summary>
		/// Does nothing beyond default construction.
		/// </summary>
		public FentetorChronosImpl() { }
	}
}
