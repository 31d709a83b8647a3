/*
 * Holds the descriptive and scheduling data of one media item: timing, levels, ownership, media
 * plan links and optional audio and video formats. Most values sit in plain backing fields behind
 * properties whose DataMember and D2StorePath attributes tie them to data-contract serialization
 * and to store paths. Only a few members do more than pass values through. The Duration setter
 * normalizes zero, PriorityDuration chooses between real and planned length, Version maps a value
 * and a null flag onto a nullable int, and Clone copies the two format objects separately.
 */
using System;
using System.Runtime.Serialization;
using TORBEVIA.Media;
using TORBEVIA.Media.ScheduleTypes;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.Types.Properties;

namespace TORBEVIA.Schedule.TypesFactory
{
	/// <summary>
	/// Методы для работы с информацией
	/// </summary>
	[DataContract(Namespace = "http://solrovan.ru")]
	[KnownType(typeof(MediaAudioFormat))]
	[KnownType(typeof(MediaVideoFormat))]
	internal class MediaInfo : ICloneable, IMediaInfo
	{
		#region fields

		/// <summary>
		/// The nullable Version is persisted as two plain fields, because the Version property
		/// itself has no DataMember; this one holds the number and is meaningful only when
		/// versionIsNull is false.
		/// </summary>
		[D2StorePath("ELEM/FONO_INFO/Version")]
		[DataMember(Name = "Version")]
		private int version;

		/// <summary>
		/// Starts true, so a new or freshly deserialized object without this member reports Version
		/// as null rather than 0.
		/// </summary>
		[D2StorePath("ELEM/FONO_INFO/VersionIsNull")]
		[DataMember(Name = "VersionIsNull")]
		private bool versionIsNull = true;

		/// <summary>
		/// These backing fields carry no attributes of their own; each is serialized and mapped
		/// only through the attributes on the property that wraps it.
		/// </summary>
		private MediaType mediaType;
		private uint state;
		private TimeSpan planRuntime;
		private uint freq;
		private MediaTime duration;
		private int maxLvlOk;
		private float maxLvl;
		private float loudness;
		private RuntimePriorities runtimePriority;
		private int radioID;
		private int remoteCmd;
		private string idNumber;

		private int casseteStartFPS;
		private int casseteLengthFPS;
		private int keyFrame;
		private int protyagFirst;
		private int protyagLast;
		private int leftRightCh;
		private long origModifyTime;
		private int origFileSize;
		private string rds;
		private int textSizeMs;
		private int jnglBtn;
		private string impLastFileName;
		private string lcCode;
		private string publisher;
		private string cdId;
		private uint cdTrackId;
		private uint ddbID;
		private string ddbOwner;
		private string ownerName;
		private uint primaryCat;
		private string mediaPlanDbUid;
		private uint mediaPlanId;
		private uint mediaPlanItemId;
		private uint mediaPlanSchId;
		private uint mediaPlanDbItemId;
		/// <summary>
		/// Starts at -1, the same value the ChanToPlay property passes to its D2StorePath
		/// attribute.
		/// </summary>
		private int chanToPlay = -1;
		private string formatConstraintName;
		private string mediaFormatId;

		/// <summary>
		/// MemberwiseClone in Clone copies this reference, so the original and the clone share one
		/// byte array.
		/// </summary>
		private byte[] keyFrameIcon;

		#endregion

		/// <summary>
		/// Конструктор объекта данных
		/// </summary>
		public MediaInfo()
		{
			// Writes the field directly, not through the Duration setter, so the zero-length value
			// built here is kept as is rather than replaced by default(MediaTime).
			duration = MediaTime.CreateFromSecondsInTicks(0);
		}

		#region IMediaInfo Members

		/// <summary>
		/// Тип медиаматериала
		/// </summary>
		[DataMember]
		public MediaType Type
		{
			get
			{
				return mediaType;
			}
			set
			{
				mediaType = value;
			}
		}

		/// <summary>
		/// Тип фонограммы, связан с творческой работой менеджера
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/PhonoType")]
		public PhonoType PhonoType { get; set; } = PhonoType.PHONOGRAM;

		[D2StorePath("ELEM/State")]
		[DataMember]
		public uint State
		{
			get
			{
				return state;
			}
			set
			{
				state = value;
			}
		}

		/// <summary>
		/// Длительность трансляции
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/Size")]
		public TimeSpan PlanRuntime
		{
			get
			{
				return planRuntime;
			}
			set
			{
				planRuntime = value;
			}
		}

		[D2StorePath("ELEM/FONO_INFO/RuntimePriority")]
		[DataMember]
		public RuntimePriorities RuntimePriority
		{
			get
			{
				return runtimePriority;
			}
			set
			{
				runtimePriority = value;
			}
		}

		[D2StorePath("ELEM/Freq")]
		[DataMember]
		public uint Freq
		{
			get
			{
				return freq;
			}
			set
			{
				freq = value;
			}
		}

		/// <summary>
		/// Длительность файла
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/SmplRealSize")]
		public MediaTime Duration
		{
			get
			{
				return duration;
			}
			set
			{
				// Any value whose IsZero is true is stored as default(MediaTime), so every zero
				// duration that passes through this setter ends up as the same value.
				this.duration = value.IsZero ? default(MediaTime) : value;
			}
		}

		/// <summary>
		/// Приоритетная длительность
		/// </summary>
		public MediaTime PriorityDuration
		{
			// Checks in this order: a defined Duration wins when RuntimePriority is Real;
			// otherwise a nonzero PlanRuntime is converted to media time; otherwise Duration is
			// returned as it is. Example: priority not Real, PlanRuntime 30 s, Freq 48000 gives
			// MediaTime.CreateFromSeconds(30, 1/48000). Computed on each read and not serialized.
			get
			{
				if(Duration.IsDefined &&
					RuntimePriority == RuntimePriorities.Real)
				{
					return Duration;
				}

				// Uses Freq as the denominator of the time base, so the planned length is
				// expressed in the item's own sampling units.
				if(PlanRuntime.Ticks != 0)
				{
					return MediaTime.CreateFromSeconds(PlanRuntime.TotalSeconds, new Fractional(1, Freq));
				}

				return Duration;
			}
		}

		[D2StorePath("ELEM/FONO_INFO/MaxLvlOk")]
		[DataMember]
		public int MaxLvlOk
		{
			get
			{
				return maxLvlOk;
			}
			set
			{
				maxLvlOk = value;
			}
		}

		[D2StorePath("ELEM/FONO_INFO/MaxLvl", 0f)]
		[DataMember]
		public float MaxLvl
		{
			get
			{
				return maxLvl;
			}
			set
			{
				maxLvl = value;
			}
		}

		[DataMember]
		[D2StorePath("ELEM/FONO_INFO/Loudness", 0f)]
		public float Loudness
		{
			get
			{
				return loudness;
			}
			set
			{
				loudness = value;
			}
		}

		[DataMember]
		[D2StorePath("ELEM/FONO_INFO/RadioID")]
		public int RadioID
		{
			get
			{
				return radioID;
			}
			set
			{
				radioID = value;
			}
		}

		[D2StorePath("ELEM/FONO_INFO/RemoteCmd")]
		[DataMember]
		public int RemoteCmd
		{
			get
			{
				return remoteCmd;
			}
			set
			{
				remoteCmd = value;
			}
		}

		[DataMember]
		[D2StorePath("ELEM/FONO_INFO/ID_Number")]
		public string ID_Number
		{
			get
			{
				return idNumber;
			}
			set
			{
				idNumber = value;
			}
		}

		/// <summary>
		/// Not a data member; reads and writes go to version and versionIsNull. Example: setting 5
		/// stores false and 5, so reading returns 5. Setting null stores true and resets version to
		/// 0, so reading returns null.
		/// </summary>
		public int? Version
		{
			get
			{
				return versionIsNull ? null : (int?)version;
			}
			set
			{
				if(value.HasValue)
				{
					versionIsNull = false;
					version = value.Value;
				}
				else
				{
					versionIsNull = true;
					version = 0;
				}
			}
		}

		[DataMember]
		[D2StorePath("ELEM/FONO_INFO/KeyFrame")]
		public int KeyFrame
		{
			get
			{
				return keyFrame;
			}
			set
			{
				keyFrame = value;
			}
		}

		[D2StorePath("ELEM/FONO_INFO/ProtyagFirst")]
		[DataMember]
		public int ProtyagFirst
		{
			get
			{
				return protyagFirst;
			}
			set
			{
				protyagFirst = value;
			}
		}

		[DataMember]
		[D2StorePath("ELEM/FONO_INFO/ProtyagLast")]
		public int ProtyagLast
		{
			get
			{
				return protyagLast;
			}
			set
			{
				protyagLast = value;
			}
		}

		[D2StorePath("ELEM/FONO_INFO/LeftRightCh")]
		[DataMember]
		public int LeftRightCh
		{
			get
			{
				return leftRightCh;
			}
			set
			{
				leftRightCh = value;
			}
		}

		[D2StorePath("ELEM/FONO_INFO/OrigModifyTime")]
		[DataMember]
		public long OrigModifyTime
		{
			get
			{
				return origModifyTime;
			}
			set
			{
				origModifyTime = value;
			}
		}

		[D2StorePath("ELEM/FONO_INFO/OrigFileSize")]
		[DataMember]
		public int OrigFileSize
		{
			get
			{
				return origFileSize;
			}
			set
			{
				origFileSize = value;
			}
		}

		[DataMember]
		[D2StorePath("ELEM/Rds")]
		public string Rds
		{
			get
			{
				return rds;
			}
			set
			{
				rds = value;
			}
		}

		/// <summary>
		/// Has a store path but no DataMember, so data-contract serialization leaves this value
		/// out; the same holds for ImpLastFileName, CasseteStartFPS and CasseteLengthFPS.
		/// </summary>
		[D2StorePath("ELEM/TextSizeMs")]
		public int TextSizeMs
		{
			get
			{
				return textSizeMs;
			}
			set
			{
				textSizeMs = value;
			}
		}

		[D2StorePath("ELEM/JnglBtn")]
		[DataMember]
		public int JnglBtn
		{
			get
			{
				return jnglBtn;
			}
			set
			{
				jnglBtn = value;
			}
		}

		[D2StorePath("ELEM/ImpLastFileName")]
		public string ImpLastFileName
		{
			get
			{
				return impLastFileName;
			}
			set
			{
				impLastFileName = value;
			}
		}

		[D2StorePath("ELEM/LcCode")]
		[DataMember]
		public string LcCode
		{
			get
			{
				return lcCode;
			}
			set
			{
				lcCode = value;
			}
		}

		[DataMember]
		[D2StorePath("ELEM/Publisher")]
		public string Publisher
		{
			get
			{
				return publisher;
			}
			set
			{
				publisher = value;
			}
		}

		[DataMember]
		[D2StorePath("ELEM/CDId")]
		public string CDId
		{
			get
			{
				return cdId;
			}
			set
			{
				cdId = value;
			}
		}

		[DataMember]
		[D2StorePath("ELEM/CDTrackId")]
		public uint CDTrackId
		{
			get
			{
				return cdTrackId;
			}
			set
			{
				cdTrackId = value;
			}
		}

		[DataMember]
		[D2StorePath("ELEM/DDB_ID")]
		public uint DDB_ID
		{
			get
			{
				return ddbID;
			}
			set
			{
				ddbID = value;
			}
		}

		[DataMember]
		[D2StorePath("ELEM/DDB_Owner")]
		public string DDB_Owner
		{
			get
			{
				return ddbOwner;
			}
			set
			{
				ddbOwner = value;
			}
		}

		[D2StorePath("ELEM/OwnerName")]
		[DataMember]
		public string OwnerName
		{
			get
			{
				return ownerName;
			}
			set
			{
				ownerName = value;
			}
		}

		[D2StorePath("ELEM/CasseteStartFPS")]
		public int CasseteStartFPS
		{
			get
			{
				return casseteStartFPS;
			}
			set
			{
				casseteStartFPS = value;
			}
		}

		[D2StorePath("ELEM/CasseteLengthFPS")]
		public int CasseteLengthFPS
		{
			get
			{
				return casseteLengthFPS;
			}
			set
			{
				casseteLengthFPS = value;
			}
		}

		[D2StorePath("ELEM/PrimaryCat")]
		[DataMember]
		public uint PrimaryCat
		{
			get
			{
				return primaryCat;
			}
			set
			{
				primaryCat = value;
			}
		}

		[DataMember]
		[D2StorePath("ELEM/MediaPlanDbUid")]
		public string MediaPlanDbUid
		{
			get
			{
				return mediaPlanDbUid;
			}
			set
			{
				mediaPlanDbUid = value;
			}
		}

		[D2StorePath("ELEM/MediaPlanId")]
		[DataMember]
		public uint MediaPlanId
		{
			get
			{
				return mediaPlanId;
			}
			set
			{
				mediaPlanId = value;
			}
		}

		[D2StorePath("ELEM/MediaPlanItemId")]
		[DataMember]
		public uint MediaPlanItemId
		{
			get
			{
				return mediaPlanItemId;
			}
			set
			{
				mediaPlanItemId = value;
			}
		}

		[DataMember]
		[D2StorePath("ELEM/MediaPlanSchId")]
		public uint MediaPlanSchId
		{
			get
			{
				return mediaPlanSchId;
			}
			set
			{
				mediaPlanSchId = value;
			}
		}

		[D2StorePath("ELEM/MediaPlanDbItemId")]
		[DataMember]
		public uint MediaPlanDbItemId
		{
			get
			{
				return mediaPlanDbItemId;
			}
			set
			{
				mediaPlanDbItemId = value;
			}
		}

		[DataMember]
		[D2StorePath("ELEM/ChanToPlay", -1)]
		public int ChanToPlay
		{
			get
			{
				return chanToPlay;
			}
			set
			{
				chanToPlay = value;
			}
		}

		[D2StorePath("ELEM/FormatConstraintName")]
		[DataMember]
		public string FormatConstraintName
		{
			get
			{
				return formatConstraintName;
			}
			set
			{
				formatConstraintName = value;
			}
		}

		[D2StorePath("ELEM/MediaFormatId")]
		[DataMember]
		public string MediaFormatId
		{
			get
			{
				return mediaFormatId;
			}
			set
			{
				mediaFormatId = value;
			}
		}

		[DataMember]
		[D2StorePath("ELEM/KeyFrameIcon")]
		public byte[] KeyFrameIcon
		{
			get
			{
				return keyFrameIcon;
			}
			set
			{
				keyFrameIcon = value;
			}
		}

		/// <summary>
		/// Declared as interfaces; the KnownType attributes on the class let the serializer resolve
		/// MediaAudioFormat and MediaVideoFormat as the concrete types behind these two members.
		/// </summary>
		[DataMember]
		public IMediaAudioFormat AudioFormat { get; set; }

		[DataMember]
		public IMediaVideoFormat VideoFormat { get; set; }

		#endregion

		#region ICloneable Members

		/// <summary>
		/// MemberwiseClone copies every field, including the version pair, while reference fields
		/// such as strings and KeyFrameIcon keep pointing at the same objects. Each non-null format
		/// is then cloned through ICloneable, and MediaAudioFormat and MediaVideoFormat answer with
		/// their own MemberwiseClone, so the copy can change its formats without touching this
		/// instance.
		/// </summary>
		public object Clone()
		{
			MediaInfo retObj = (MediaInfo)MemberwiseClone();
			if(AudioFormat != null)
			{
				retObj.AudioFormat = (IMediaAudioFormat)((ICloneable)AudioFormat).Clone();
			}
			if(VideoFormat != null)
			{
				retObj.VideoFormat = (IMediaVideoFormat)((ICloneable)VideoFormat).Clone();
			}

			return retObj;
		}

		#endregion
	}
}
