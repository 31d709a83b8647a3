using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.Schedule.TypesFactory
{
	/// <summary>
	/// Представление списка элементов усиления
	/// </summary>
	[DataContract(Namespace = "http://solrovan.ru")]
	[KnownType(typeof(MediaGainElem))]
	internal class MediaGain : IMediaGain
	{
		/// <summary>
		/// Значение по умолчанию
		/// </summary>
		private const int DEFAULT_DBMAX = 6;

		/// <summary>
		/// Значение по умолчанию
		/// </summary>
		private const int DEFAULT_DBMIN = -18;

		/// <summary>
		/// Тип текущего семпла
		/// </summary>
		private GainType gainType;

		/// <summary>
		/// Частота текущего семпла
		/// </summary>
		private Media.Fractional sampleRate;

		/// <summary>
		/// Максимальное значение обработки усиления
		/// </summary>
		private int dbMax = DEFAULT_DBMAX;

		/// <summary>
		/// Минимальное значение обработки усиления
		/// </summary>
		private int dbMin = DEFAULT_DBMIN;

		/// <summary>
		/// Элементы усиления
		/// </summary>
		private List<IMediaGainElem> mediaGainElems = new List<IMediaGainElem>();

		/// <summary>
		/// Конструктор по умолчанию
		/// </summary>
		public MediaGain()
		{
			// The field initializer has already created a list. DataContract deserialization runs
			// neither this constructor nor any initializer, so after deserialization the list is
			// null if the stream has no elements member.
			mediaGainElems = new List<IMediaGainElem>();
		}

		/// <summary>
		/// Deep copy: each gain element is cloned, so editing the copy's curve leaves the source
		/// untouched.
		/// </summary>
		public MediaGain(IMediaGain mediaGain)
		{
			gainType = mediaGain.GainType;
			dbMax = mediaGain.DbMax;
			dbMin = mediaGain.DbMin;
			sampleRate = mediaGain.SamplingPeriod;
			// A source with a null list gives a copy with the empty list from the field
			// initializer, not a null one.
			if (mediaGain.MediaGainElems != null)
			{
				foreach (var e in mediaGain.MediaGainElems)
				{
					// Throws InvalidCastException if an element does not implement ICloneable. If
					// Clone returns something that is not an IMediaGainElem, the "as" cast adds
					// null to the list.
					var elem = ((ICloneable)e).Clone() as IMediaGainElem;
					mediaGainElems.Add(elem);
				}
			}
		}

		#region Члены IMediaGain

		[DataMember]
		[D2StorePath("ELEM/GAIN_LIST/GainType")]
		public GainType GainType
		{
			get
			{
				return gainType;
			}
			set
			{
				gainType = value;
			}
		}

		[D2StorePath("ELEM/GAIN_LIST/DbMax")]
		[DataMember]
		public int DbMax
		{
			get
			{
				return dbMax;
			}
			set
			{
				dbMax = value;
			}
		}

		[D2StorePath("ELEM/GAIN_LIST/DbMin")]
		[DataMember]
		public int DbMin
		{
			get
			{
				return dbMin;
			}
			set
			{
				dbMin = value;
			}
		}

		[DataMember]
		public List<IMediaGainElem> MediaGainElems
		{
			get
			{
				return mediaGainElems;
			}
			set
			{
				mediaGainElems = value;
			}
		}

		/// <summary>
		/// Stored under the same path, ELEM/Freq, as MediaInfo.Freq.
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/Freq")]
		public Media.Fractional SamplingPeriod
		{
			get
			{
				return sampleRate;
			}
			set
			{
				sampleRate = value;
			}
		}

		#endregion

		#region Члены ICloneable

		/// <summary>
		/// Goes through the copy constructor, so the element list is copied deeply.
		/// </summary>
		public object Clone()
		{
			return new MediaGain(this);
		}

		#endregion

		#region public

		/// <summary>
		/// Метод формирует строку с информацией о состоянии данного объекта класса 
		/// </summary>
		/// <returns>Строка с данными об объекте</returns>
		public string GetPropertiesInfo()
		{
			string ret;
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("GainType = {0} DbMax = {1} DbMin = {2}\t", GainType, DbMax, DbMin);
			// The null check is needed because the setter and deserialization can both leave the
			// list null.
			if (MediaGainElems != null && MediaGainElems.Any())
			{
				sb.Append("MediaGainElems:");
				foreach (IMediaGainElem elem in MediaGainElems)
				{
					sb.AppendFormat("Gain = {0} Pos = {1},\t", elem.Gain, elem.Pos);
				}
			}
			ret = sb.ToString();
			sb.Clear();
			return ret;
		}

		#endregion

	}
}
