using System.Text;

namespace TORBEVIA.Media
{
    /// <summary>
    /// Media Format Helper
    /// </summary>
    public static class MediaFormatHelper
    {
        /// <summary>
        /// Are that media format internal
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        public static bool IsDefaultMediaFormat(this IMediaFormat fmt)
        {
            IAudioFormat aFmt = fmt as IAudioFormat;
            if (aFmt != null)
            {
                return aFmt.IsDefaultAudioFormat();
            }
            IVideoFormat vFmt = fmt as IVideoFormat;
            // A format that is neither audio nor video is never treated as default.
            return vFmt != null && vFmt.IsDefaultVideoFormat();
        }
        
        /// <summary>
        /// Returns unique string which fully describe
        /// specified format
        /// </summary>
        /// <returns></returns>
        public static string FormatId(this IMediaFormat fmt)
        {
	        IAudioFormat aFmt = fmt as IAudioFormat; 
	
	        if (aFmt != null)
	        {
		        return aFmt.FormatId();
	        }
	        else
	        {
		        IVideoFormat vFmt = fmt as IVideoFormat; 
		        
		        if (vFmt != null)
		        {
			        return vFmt.FormatId();
		        }
	        }

	        // Formats that are neither audio nor video get an empty id, so they all share one id.
	        string id = "";
	        
	        return id;
        }

		/// <summary>
		/// Calculate the expected size of formatted media
		/// </summary>
		/// <param name="fmt"></param>
		/// <returns></returns>
		public static uint FormatBlockingSize(this IMediaFormat fmt)
		{
			IAudioFormat aFmt = fmt as IAudioFormat; 

			if (aFmt != null)
			{
				return aFmt.FormatBlockingSize();
			}
			else
			{
				IVideoFormat vFmt = fmt as IVideoFormat; 
		
				if (vFmt != null)
				{
					return vFmt.FormatBlockingSize();
				}
			}

			return 1;
		}

        /// <summary>
        /// Equals two IMediaFormat instances, intending upon on the encoding
        /// and format type
        /// </summary>
        /// <param name="t"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        public static bool InternalEquals(IMediaFormat t, IMediaFormat o)
        {
            // Two null formats compare equal, while a null and a non-null format do not.
            if (t == null)
            {
                return o == null;
            }
            if (o == null)
            {
                return false;
            }
            if (ReferenceEquals(t, o))
            {
                return true;
            }
            // CodecSpecificData is compared with ==, so a reference type only matches by reference
            // unless it defines the operator.
            if (t.FormatType == o.FormatType &&
                t.Encoding == o.Encoding &&
				t.SamplingPeriod == o.SamplingPeriod &&
                t.CodecSpecificData == o.CodecSpecificData)
            {
                //Simple search about other pcms
                if (t.Encoding.StartsWith("pcm."))
                {
                    return true;
                }
                return t.BitRate == o.BitRate;
            }
            return false;
        }
    }
}
