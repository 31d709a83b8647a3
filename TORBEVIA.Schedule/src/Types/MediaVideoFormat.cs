using System.Runtime.Serialization;
using TORBEVIA.Media.ScheduleTypes;

namespace TORBEVIA.Schedule.Types
{
	/// <summary>
	/// Формат видео
	/// </summary>
	[DataContract(Namespace = "http://solrovan.ru")]
	public class MediaVideoFormat : MediaFormat, IMediaVideoFormat
	{
		#region Данные формата

		/// <summary>
		/// тип формата
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/VideoFormat/type")]
		public MediaFormatType MediaFormatType { get; set; }

		/// <summary>
		/// имя кодека
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/VideoFormat/CodecName")]
		public string CodecName { get; set; }

		/// <summary>
		/// частота кадров
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/VideoFormat/FramesRate")]
		public double FramesRate { get; set; }

		/// <summary>
		/// частота кадров (числитель)
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/VideoFormat/FrameRateNum")]
		public uint FrameRateNum { get; set; }

		/// <summary>
		/// частота кадров (знаменатель)
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/VideoFormat/FrameRateDen")]
		public uint FrameRateDen { get; set; }

		/// <summary>
		/// битовая скорость записи данных
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/VideoFormat/BitRate")]
		public int BitRate { get; set; }

		/// <summary>
		/// формат пикселов
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/VideoFormat/PixFmt")]
		public int PixelFormat { get; set; }

		/// <summary>
		/// ширина кадра видео
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/VideoFormat/biWidth")]
		public int Width { get; set; }

		/// <summary>
		/// высота кадра видео
		/// </summary>
		[DataMember]
		[D2StorePath("ELEM/VideoFormat/biHeight")]
		public int Height { get; set; }

		#endregion

		#region IMediaVideoFormat

		/// <summary>
		/// Copies this class's fields shallowly; all of them are value types or a string.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}

		/// <summary>
		/// BitRate and MediaFormatType are not checked, so a format with only a bit rate set still
		/// reports empty. CodecName must be null; an empty string is not enough.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// FramesRate and the FrameRateNum/FrameRateDen pair are tested separately because
				// nothing here keeps them in sync.
				return
					CodecName == null &&
						FramesRate == 0 &&
							FrameRateNum == 0 &&
								FrameRateDen == 0 &&
									PixelFormat == 0 &&
										Width == 0 &&
											Height == 0;
			}
		}

		#endregion
	}
}
