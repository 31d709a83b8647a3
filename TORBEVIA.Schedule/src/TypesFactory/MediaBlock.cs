/*
 * Models one schedule block as a serializable data object: plain fields behind properties, a bit
 * set of timing and command flags, its list of schedule items, and a property storage for extra
 * values. The Type property and the integer D2Type view translate between the BlockTypes enum and
 * fixed integer codes. The boolean properties such as NoLate read and write single bits of Flags
 * through SetFlag. Blocks are made through the internal constructor, which starts CurId at 1.
 * Clone produces a copy that owns its own item list and property values, and each cloned item
 * points back at the copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Runtime.Serialization;
using TORBEVIA.Schedule.Types;
using PlayerContract;

namespace TORBEVIA.Schedule.TypesFactory
{
    /// <summary>
    /// The KnownType entries let the data-contract serializer accept Hyperlink and ScheduleItem
    /// instances where members are typed by interface, such as the elements of ScheduleItems.
    /// </summary>
    [KnownType(typeof(Hyperlink))]
    [DataContract(Namespace = "http://broadcast.example")]
	[KnownType(typeof(ScheduleItem))]
	public class MediaBlock :
		Schedule.Types.IMediaBlock
	{
		/// <summary>
		/// Integer codes that D2Type exchanges with BlockTypes; each code maps to exactly one block
		/// type and back.
		/// </summary>
		private const int BLK_TYPE_RECL = 0x1;
		private const int BLK_TYPE_NEWS = 0x2;
		private const int BLK_TYPE_PROG = 0x4;
		private const int BLK_TYPE_MUS = 0x10;
        private const int BLK_TYPE_DEF = 0x40000000;

        /// <summary>
        /// Bits are combined with | and tested with HasFlag. The masks BF_EXT_BLK_CMD and
        /// BF_TIME_MASK group several bits, so HasFlag on a mask is true only when every bit in it
        /// is set.
        /// </summary>
        [Flags]
		public enum BlockFlags : uint
		{
			BF_NOLATE				= 0x0001,
			BF_NOEARL				= 0x0004,
			BF_SPLIT_BLK			= 0x0008,
			BF_SPLIT_PH				= 0x0010,
			BF_TIME_FIX				= 0x0020,
			BF_AUTO_BLOCK			= 0x0040,
			BF_INSIDE_PROGRAM		= 0x0080,
			BF_MANUAL_LOAD			= 0x0100,
            BF_MUS_OVERPLAN         = 0x0200,

            BF_EXT_BLK_CMD_ON_START	= 0x0400,
			BF_EXT_BLK_CMD_ON_STOP	= 0x0800,
			BF_EXT_BLK_CMD_ON_OUTRO	= 0x1000,
			/// <summary>
			/// Union of the three command bits: 0x0400 | 0x0800 | 0x1000 = 0x1C00.
			/// </summary>
			BF_EXT_BLK_CMD			= ( BF_EXT_BLK_CMD_ON_STOP
										| BF_EXT_BLK_CMD_ON_START
										| BF_EXT_BLK_CMD_ON_OUTRO ),
			BF_ETIME_FIX			= 0x2000,
			BF_NTIME_FIX			= 0x4000,
			/// <summary>
			/// Union of seven timing bits: 0x1 | 0x4 | 0x8 | 0x10 | 0x20 | 0x2000 | 0x4000 =
			/// 0x603D.
			/// </summary>
			BF_TIME_MASK			= ( BF_NOLATE | BF_NOEARL | BF_SPLIT_BLK | BF_SPLIT_PH |
										BF_TIME_FIX | BF_ETIME_FIX | BF_NTIME_FIX ),
			BF_AUTO_CALC_TIME		= 0x8000,
			BF_REGIONAL				= 0x10000,
            BF_MAIN_IN_REGION      = 0x20000,
			BF_DISABLE_UPDATE_REGION = 0x40000,
		}

		/// <summary>
		/// Starts at 1 when the block is built by the internal constructor.
		/// </summary>
		private uint curId;

		/// <summary>
		/// Backing bits for Flags and for the boolean properties NoLate through NTimeFix, which all
		/// change it through SetFlag.
		/// </summary>
		private MediaBlock.BlockFlags flags;

		private string id = string.Empty;

        private string shortId = String.Empty;

		private string title = string.Empty;

		private Schedule.Types.BlockTypes blockType = Schedule.Types.BlockTypes.UndefinedBlock;

		private DateTime startTime;

		private TimeSpan size;

		private TimeSpan deltaTimeMin;

		private TimeSpan deltaTimeMax;

		private uint behaviour;

		private uint retrFlags;

		private uint retrChanNum;

		private int jnglBtn;

		private long lastSendTime;

		private uint dDB_FileID;

		private string dDB_Owner;

		private int casseteStartFPS;

		private int casseteLengthFPS;

		private string media;

		private string template;

		private string comment;

		private string description;

		private string lastOperId = String.Empty;

		private int repeatIntervalBegin;

		private string repeatScheduleName;
		private int repeatDayOffset;

        private bool cloneActive;
        private int cloneSourceBlkId;
        private long cloneSourceFileTime;
        private int cloneRepeaterCrc;

		/// <summary>
		/// Owned by this block; Clone replaces it in the copy with a new list of cloned items.
		/// </summary>
		private List<Schedule.Types.IScheduleItem> schedule_items = new List<Schedule.Types.IScheduleItem>();

        /// <summary>
        /// Serialized as a field, because the PropertyStorage property that exposes it carries no
        /// DataMember.
        /// </summary>
        [DataMember]
        private PlayerContract.PropertyStorageImpl propertyStorageImpl = new PropertyStorageImpl();

		/// <summary>
		/// Set only by the constructor, SetRevision and the protected Revision setter.
		/// </summary>
		private uint _Revision;

        /// <summary>
        /// Integer view of Type. The getter maps each BlockTypes case to its code, e.g. MusicBlock
        /// gives 0x10, and the setter maps a code back, e.g. 0x4 gives BroadcastBlock. A BlockTypes
        /// value outside the five handled cases, or any other integer, throws.
        /// </summary>
        [D2StorePath( "Type", null, D2StoreStoreType.Value )]
		public int D2Type
		{
			get
			{
				switch ( this.Type )
				{
					case Schedule.Types.BlockTypes.CommercialBlock:
						return MediaBlock.BLK_TYPE_RECL;
					case Schedule.Types.BlockTypes.NewsBlock:
						return MediaBlock.BLK_TYPE_NEWS;
					case Schedule.Types.BlockTypes.BroadcastBlock:
						return MediaBlock.BLK_TYPE_PROG;
					case Schedule.Types.BlockTypes.MusicBlock:
						return MediaBlock.BLK_TYPE_MUS;
                    case Schedule.Types.BlockTypes.UndefinedBlock:
				        return BLK_TYPE_DEF;
				}
				throw new Exception( "This type of unit does not exist" );
			}
			set
			{
				int i = value;
				if ( i == MediaBlock.BLK_TYPE_RECL )
				{
					this.Type = Schedule.Types.BlockTypes.CommercialBlock;
					return;
				}
				if ( i == MediaBlock.BLK_TYPE_NEWS )
				{
					this.Type = Schedule.Types.BlockTypes.NewsBlock;
					return;
				}
				if ( i == MediaBlock.BLK_TYPE_PROG )
				{
					this.Type = Schedule.Types.BlockTypes.BroadcastBlock;
					return;
				}
				if ( i == MediaBlock.BLK_TYPE_MUS )
				{
					this.Type = Schedule.Types.BlockTypes.MusicBlock;
					return;
				}
                if ( i == BLK_TYPE_DEF )
                {
                    this.Type = Schedule.Types.BlockTypes.UndefinedBlock;
                    return;
                }
				throw new Exception( "This type of unit does not exist" );
			}
		}

		[DataMember]
		public string Id
		{
			get { return this.id; }
			set
			{
			    this.id = value;
			}
		}

        [DataMember]
        public string ShortId
        {
            get
            {
                return shortId;
            }
            set
            {
                shortId = value;
            }
        }

	    /// <summary>
	    /// Read-only alias for Id, so it follows any change to Id.
	    /// </summary>
	    public string UID
	    {
	        get { return this.Id; }
	    }

		[DataMember]
        [D2StorePath( "CurId", null, D2StoreStoreType.Value )]
		public uint CurId
		{
			get { return this.curId; }
			set { this.curId = value; }
		}

        [D2StorePath( "Flags", null, D2StoreStoreType.Value )]
		[DataMember]
		public MediaBlock.BlockFlags Flags
		{
			get { return flags; }
            set { this.flags = value; }
		}

        [DataMember]
        public BlockTypes Type
		{
			get { return this.blockType; }
			set { this.blockType = value; }
		}

        [D2StorePath("Name", null, D2StoreStoreType.Value)]
        [DataMember]
		public string Title
		{
			get { return this.title; }
			set { this.title = value; }
		}

		[DataMember]
		public DateTime StartTime
		{
			get { return this.startTime; }
			set { this.startTime = value; }
		}

		[DataMember]
        [D2StorePath( "Size", null, D2StoreStoreType.Value )]
		public TimeSpan Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		[DataMember]
        [D2StorePath( "LastOperId", null, D2StoreStoreType.Value )]
		public string LastOperId
		{
			get { return this.lastOperId; }
			set { this.lastOperId = value; }
		}

        [D2StorePath( "DeltaTimeMin", null, D2StoreStoreType.Value )]
        [DataMember]
		public TimeSpan DeltaTimeMin
		{
			get { return this.deltaTimeMin; }
			set { this.deltaTimeMin = value; }
		}

        [D2StorePath( "DeltaTimeMax", null, D2StoreStoreType.Value )]
        [DataMember]
		public TimeSpan DeltaTimeMax
		{
			get { return this.deltaTimeMax; }
			set { this.deltaTimeMax = value; }
		}

        [D2StorePath( "Behaviour", null, D2StoreStoreType.Value )]
        [DataMember]
		public uint Behaviour
		{
			get { return this.behaviour; }
			set { this.behaviour = value; }
		}

        [D2StorePath( "RetrFlags", null, D2StoreStoreType.Value )]
		[DataMember]
		public uint RetrFlags
		{
			get { return this.retrFlags; }
			set { this.retrFlags = value; }
		}

		[DataMember]
        [D2StorePath( "RetrChanNum", null, D2StoreStoreType.Value )]
		public uint RetrChanNum
		{
			get { return this.retrChanNum; }
			set { this.retrChanNum = value; }
		}

		[DataMember]
        [D2StorePath( "JnglBtn", -1, D2StoreStoreType.Value )]
		public int JnglBtn
		{
			get { return this.jnglBtn; }
			set { this.jnglBtn = value; }
		}

		[DataMember]
        [D2StorePath( "LastSendTime", null, D2StoreStoreType.Value )]
		public long LastSendTime
		{
			get { return this.lastSendTime; }
			set { this.lastSendTime = value; }
		}

		[DataMember]
        [D2StorePath( "DDB_FileID", null, D2StoreStoreType.Value )]
		public uint DDB_FileID
		{
			get { return this.dDB_FileID; }
			set { this.dDB_FileID = value; }
		}

        [D2StorePath( "DDB_Owner", null, D2StoreStoreType.Value )]
		[DataMember]
		public string DDB_Owner
		{
			get { return this.dDB_Owner; }
			set { this.dDB_Owner = value; }
		}

		[DataMember]
        [D2StorePath( "CasseteStartFPS", null, D2StoreStoreType.Value )]
		public int CasseteStartFPS
		{
			get { return this.casseteStartFPS; }
			set { this.casseteStartFPS = value; }
		}

		[DataMember]
        [D2StorePath( "CasseteLengthFPS", null, D2StoreStoreType.Value )]
		public int CasseteLengthFPS
		{
			get { return this.casseteLengthFPS; }
			set { this.casseteLengthFPS = value; }
		}

		[DataMember]
        [D2StorePath( "Media", null, D2StoreStoreType.Value )]
		public string Media
		{
			get { return this.media; }
			set { this.media = value; }
		}

		[DataMember]
        [D2StorePath( "Template", null, D2StoreStoreType.Value )]
		public string Template
		{
			get { return this.template; }
			set { this.template = value; }
		}

        [D2StorePath( "Comment", null, D2StoreStoreType.Value )]
		[DataMember]
		public string Comment
		{
			get { return this.comment; }
			set { this.comment = value; }
		}

		[DataMember]
        [D2StorePath( "Description", null, D2StoreStoreType.Value )]
		public string Description
		{
			get { return this.description; }
			set { this.description = value; }
		}

		[DataMember]
        [D2StorePath( "RepeatIntervalBegin", null, D2StoreStoreType.Value )]
		public int RepeatIntervalBegin
		{
			get { return this.repeatIntervalBegin; }
			set { this.repeatIntervalBegin = value; }
		}

		[DataMember]
        [D2StorePath( "RepeatScheduleName", null, D2StoreStoreType.Value )]
		public string RepeatScheduleName
		{
			get { return this.repeatScheduleName; }
			set { this.repeatScheduleName = value; }
		}

        /// <summary>
        /// Stored under the path DayOffset rather than under the property's own name.
        /// </summary>
        [D2StorePath( "DayOffset", null, D2StoreStoreType.Value )]
		[DataMember]
		public int RepeatDayOffset
		{
			get { return this.repeatDayOffset; }
			set { this.repeatDayOffset = value; }
		}

        [DataMember]
        [D2StorePath("CloneActive", null, D2StoreStoreType.Value)]
        public bool CloneActive
        {
            get { return this.cloneActive; }
            set { this.cloneActive = value; }
        }
        
        /// <summary>
        /// Stored under the path SourceBlockDbId, not under the property name.
        /// </summary>
        [D2StorePath("SourceBlockDbId", null, D2StoreStoreType.Value)]
        [DataMember]
        public int CloneSourceBlkId
        {
            get { return this.cloneSourceBlkId; }
            set { this.cloneSourceBlkId = value; }
        }

        [DataMember]
        [D2StorePath("CloneSourceFileTime", null, D2StoreStoreType.Value)]
        public long CloneSourceFileTime
        {
            get { return this.cloneSourceFileTime; }
            set { this.cloneSourceFileTime = value; }
        }

        [DataMember]
        [D2StorePath("CloneRepeaterCrc", null, D2StoreStoreType.Value)]
        public int CloneRepeaterCrc
        {
            get { return this.cloneRepeaterCrc; }
            set { this.cloneRepeaterCrc = value; }
        }
        
        /// <summary>
        /// The setter replaces the list reference, so items added to the old list afterwards are
        /// not seen through this block.
        /// </summary>
        [DataMember]
		public List<Schedule.Types.IScheduleItem> ScheduleItems
		{
			get { return this.schedule_items; }
            set { this.schedule_items = value; }
		}



	    /// <summary>
	    /// Outside code can change it only through SetRevision, since the setter is protected.
	    /// </summary>
	    [DataMember]
        public uint Revision
        {
            get { return _Revision; }
            protected set { _Revision = value; }
        }

	    /// <summary>
	    /// Recomputed from PropertyStorage by UserAttributeHelpers on each read, and not a data
	    /// member itself.
	    /// </summary>
	    public List<UserAttribute> UserAttributes
        {
			get
			{
                return Schedule.Types.UserAttributeHelpers.GetUserAttributes( PropertyStorage );
			}
        }

        /// <summary>
        /// The setter uses as, so a storage of any other IPropertyStorage type is stored as null,
        /// and the next read returns null.
        /// </summary>
        [D2StorePath( "ValStorage", typeof( MediaItemPropertyImpl ), D2StoreStoreType.Container )]
        public IPropertyStorage PropertyStorage
        {
            get
            {
                return propertyStorageImpl;
            }
            set
            {
                propertyStorageImpl = value as PropertyStorageImpl;
            }
        }
        

        /// <summary>
        /// Internal, so blocks are created inside this assembly. Revision defaults to 0 and CurId
        /// starts at 1.
        /// </summary>
        internal MediaBlock(uint revision = 0)
        {
            this._Revision = revision;
			this.CurId = 1;
		}
		
        /// <summary>
        /// Public route to the revision that bypasses the protected Revision setter.
        /// </summary>
        public void SetRevision(uint rev)
		{
			this._Revision = rev;
		}

        /// <summary>
        /// Turns bits on with | or off with &amp; ~ and leaves all other bits as they were. For
        /// example, flags 0x21 (BF_NOLATE | BF_TIME_FIX) with SetFlag(BF_NOLATE, false) gives 0x20.
        /// </summary>
        private void SetFlag(MediaBlock.BlockFlags flag, bool on)
		{
			this.flags = (MediaBlock.BlockFlags)((!on) ? ((uint)( this.flags & ~flag )) : ((uint)( this.flags | flag )));
		}

		/// <summary>
		/// Each of these booleans reads and writes a single bit of flags. None of them is a data
		/// member, so they persist only through Flags.
		/// </summary>
		public bool NoLate
		{
			get { return this.flags.HasFlag( MediaBlock.BlockFlags.BF_NOLATE ); }
			set { this.SetFlag( MediaBlock.BlockFlags.BF_NOLATE, value ); }
		}

		public bool NoEarl
		{
			get { return this.flags.HasFlag( MediaBlock.BlockFlags.BF_NOEARL ); }
			set { this.SetFlag( MediaBlock.BlockFlags.BF_NOEARL, value ); }
		}

		public bool SplitBlk
		{
			get { return this.flags.HasFlag( MediaBlock.BlockFlags.BF_SPLIT_BLK ); }
			set { this.SetFlag( MediaBlock.BlockFlags.BF_SPLIT_BLK, value ); }
		}

		public bool SplitPh
		{
			get { return this.flags.HasFlag( MediaBlock.BlockFlags.BF_SPLIT_PH ); }
			set { this.SetFlag( MediaBlock.BlockFlags.BF_SPLIT_PH, value ); }
		}


		public bool TimeFix
		{
			get { return this.flags.HasFlag( MediaBlock.BlockFlags.BF_TIME_FIX ); }
			set { this.SetFlag( MediaBlock.BlockFlags.BF_TIME_FIX, value ); }
		}

		public bool ETimeFix
		{
			get { return this.flags.HasFlag( MediaBlock.BlockFlags.BF_ETIME_FIX ); }
			set { this.SetFlag( MediaBlock.BlockFlags.BF_ETIME_FIX, value ); }
		}

		public bool NTimeFix
		{
			get { return this.flags.HasFlag( MediaBlock.BlockFlags.BF_NTIME_FIX ); }
			set { this.SetFlag( MediaBlock.BlockFlags.BF_NTIME_FIX, value ); }
		}

		/// <summary>
		/// MemberwiseClone copies every field, which leaves the copy sharing the item list and
		/// property storage. Both are replaced before filling; otherwise the loops below would add
		/// into the original's collections.
		/// </summary>
		public object Clone()
		{
            MediaBlock ret = (MediaBlock)MemberwiseClone();
			ret.ScheduleItems = new List< Schedule.Types.IScheduleItem >( this.ScheduleItems.Count );
            ret.PropertyStorage = new PropertyStorageImpl();
            // Each property value is cloned, so edits to the copy's values leave the original
            // untouched.
            foreach ( IPropertyValue p in PropertyStorage.PropertyValues )
            {
                ret.PropertyStorage.AddPropertyValue((IPropertyValue)p.Clone());
            }
			foreach ( Schedule.Types.IScheduleItem i in this.ScheduleItems )
			{
				// Block is set to the copy so the item belongs to the new block, whatever the
				// item's own Clone left there.
				Schedule.Types.IScheduleItem item = (Schedule.Types.IScheduleItem)i.Clone();
				item.Block = ret;
				ret.ScheduleItems.Add( item );
			}
		    return ret;
		}
	}
}
