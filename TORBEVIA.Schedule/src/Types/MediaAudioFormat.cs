using System.Runtime.Serialization;
using TORBEVIA.Media.ScheduleTypes;

namespace TORBEVIA.Schedule.Types
{
	/// <summary>
	/// Формат аудио
	/// </summary>
	[DataContract(Namespace = "http://solrovan.ru")]
	public class MediaAudioFormat : MediaFormat, IMediaAudioFormat
	{
		#region Данные формата

		/// <summary>
		/// тип формата
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/AudioFormat/type")]
		public MediaFormatType MediaFormatType { get; set; }

		/// <summary>
		/// имя кодека
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/AudioFormat/CodecName")]
		public string CodecName { get; set; }

		/// <summary>
		/// частота кадров
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/AudioFormat/FramesRate")]
		public double FramesRate { get; set; }

		/// <summary>
		/// количество каналов
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/AudioFormat/nChannels")]
		public uint Channels { get; set; }

		/// <summary>
		/// частота дискретизации
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/AudioFormat/sampleRate")]
		public uint SampleRate { get; set; }

		/// <summary>
		/// слой mpeg-a, закодированный формат 
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/AudioFormat/mpegLayer")]
		public uint MpegLayer { get; set; }

		/// <summary>
		/// битовая скорость записи данных
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/AudioFormat/bitRate")]
		public uint BitRate { get; set; }

		#endregion

		#region IMediaAudioFormat

		/// <summary>
		/// Copies this class's fields shallowly; CodecName is a string, so sharing it between
		/// copies is harmless.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}

		/// <summary>
		/// CodecName must be null, not merely empty, for the format to count as empty.
		/// MediaFormatType is not checked, so a format with only its type set still reports empty.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// Every numeric field must be exactly zero; a FramesRate of 0.0001 already makes
				// the format non-empty.
				return
					CodecName == null &&
						FramesRate == 0 &&
							Channels == 0 &&
								SampleRate == 0 &&
									MpegLayer == 0 &&
										BitRate == 0;
			}
		}

		#endregion
	}
}
