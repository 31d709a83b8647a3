/*
 * Extension methods that read per-pixel sample values from and copy raw samples out of a
 * signalogram item's SignalogramInfo. Data is interleaved by channel, so stereo pixel i occupies
 * elements 2i and 2i+1.
 */
namespace Controls.Signalogram.Models
{
    using System;
    using System.Windows;

    static class SignalogramItemModelHelper
    {
        public static float[] GetY(this ISignalogramItemModel model, int index, int channels, out bool isValid)
        {
            var sgi = model.SignalogramInfo;
            // An index at or past Pixels is invalid and gives an all-zero array of the requested
            // length; channel counts of zero or less also leave the array zero.
            isValid = (index < sgi.Pixels);
            var Y = new float[channels];
            if (isValid)
            {
                if (sgi.Channels > 2)
                {
                    throw new NotImplementedException();
                }
                else if (sgi.Channels == 2)
                {
                    if (channels!=2)
                        throw new NotImplementedException();  

                    for (int ch = 0; ch < channels; ch++)
                    {
                        // Stereo data is read interleaved: pixel 3 gives Data[6] and Data[7].
                        Y[ch] = sgi.Data!=null ? sgi.Data[index * channels + ch] : 0;
                    }
                }
                else if (sgi.Channels == 1)
                {
                    for (int ch = 0; ch < channels; ch++)
                    {
                        // Mono data repeats the one sample for pixel index in every requested
                        // channel.
                        Y[ch] = sgi.Data != null ? sgi.Data[index] : 0;
                    }
                }
            }
            return Y;
        }

        public static void WriteBuffer(this ISignalogramItemModel model, float[] data, int index, int length)
        {
            var sgi = model.SignalogramInfo;
            if (sgi.Channels != 2)
                throw new NotImplementedException();  
            if (sgi.Data != null)
            {
                // Copies from SignalogramInfo.Data, starting at element index, into data starting
                // at 0; index counts array elements, not pixels. The count is length * Channels,
                // reduced to what remains in the source and what fits in data. For example,
                // Data.Length 100, index 90 and length 10 give 20, cut to 10, and then to 8 if
                // data holds only 8 elements.
                int scount = length * sgi.Channels;
                if (scount > sgi.Data.Length - index)
                {
                    scount = sgi.Data.Length - index;
                }
                if (scount > data.Length)
                {
                    scount = data.Length;
                }
                Array.Copy(sgi.Data, index, data, 0, scount);
            }
        }
    }
}
