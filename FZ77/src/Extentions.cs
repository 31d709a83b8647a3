/*
 * Extension helpers that read attributes, air time and duration from media elements. They also
 * convert between DmTime, TimeSpan and display strings, strip invalid file-name characters, and
 * pick an audio stream's format for NAudio.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan.SolrovanMedia;
using Solrovan.Helpers;
using NAudio.Wave;
using Solrovan;
using System.Text;
using System.Runtime.CompilerServices;
using System.IO;

namespace FZ77
{
	public static class Extentions
	{
		public static string GetAttributeValue(this IMediaElem element, uint id)
		{
			List<AttributeValue> list = element.GetAttibuteValues(new Solrovan.Attribute(id));
			string result = list == null ? "" : string.Join(";", list.ConvertAll(value => value.Name));
			// Values are joined with ';', and null is returned instead of an empty string when
			// there are no values.
			return result == "" ? null : result;
		}

		public static string GetAttributeValue(this IMediaElem element, string name)
		{
			List<AttributeValue> list = element.GetAttibuteValues(new Solrovan.Attribute(name));
			string result = list == null ? "" : string.Join(";", list.ConvertAll(value => value.Name));
			return result == "" ? null : result;
		}

        public static TimeSpan? GetAirTime(this IMediaElem element)
        {
            // Будем считать, что периода нет
            if (element.Cmd.HasFlag(TypeCmd.PLCMD_FIX_TIME) && element.StartTime >= 0)
            {
                // TimeSpan ticks are 100 ns, so multiplying by 10000 reads StartTime as
                // milliseconds. This applies only to fixed-time elements with a non-negative
                // start.
                return new TimeSpan(element.StartTime * 10000L);
            }
            return null;
        }

		public static TimeSpan GetDuration(this IMediaElem element)
		{
            if (element.CurrentMarkup.SamplingFrequency != 0)
            {
                // Seconds are Playtime divided by SamplingFrequency, and multiplying by 10000000
                // ticks first keeps sub-second precision: 441000 at 44100 gives 10 s. A zero
                // frequency returns zero instead of dividing by zero.
                return new TimeSpan(
                    10000000L * element.CurrentMarkup.Playtime / element.CurrentMarkup.SamplingFrequency);
            }
            else
            {
                return TimeSpan.Zero;
            }
		}

        public static double AsSeconds(this DmTime time)
        {
            return (double)time.Value * time.Ticks.Num / (double)time.Ticks.Den;
        }

        public static TimeSpan AsTime(this DmTime time)
        {
            return TimeSpan.FromSeconds(AsSeconds(time));
        }

        public static DmTime AsDmTime(this TimeSpan time, DmFractional ticks)
        {
            // Inverse of AsSeconds, giving seconds times Den over Num as whole units; integer
            // division drops any remainder.
            return new DmTime(time.Ticks * (long)ticks.Den / ((long)10000000 * ticks.Num), ticks);
        }

        public static string AsDurationString(this TimeSpan time, bool showHours = false)
        {
            StringBuilder sb = new StringBuilder();
            // TotalHours is truncated, so spans over a day keep counting hours: 26 h 5 min 3 s
            // gives "26 ч. 05 мин. 03 сек. " with a trailing space. Hours are left out when zero
            // unless showHours is set.
            int allHours = (int)time.TotalHours;
            int minutes = time.Minutes;
            int seconds = time.Seconds;

            if (showHours || allHours != 0)
            {
                sb.Append(allHours).Append(" ч. ");
            }
            sb.Append(minutes.ToString().PadLeft(2, '0')).Append(" мин. ");
            sb.Append(seconds.ToString().PadLeft(2, '0')).Append(" сек. ");
            return sb.ToString();
        }

        public static DateTime EndOfDay(this DateTime dateTime)
        {
            // Gives the last whole second of the day, so times later than 23:59:59 fall after it.
            return dateTime.Date + new TimeSpan(23, 59, 59);
        }


        public static string RemoveBadSymbols(this string path)
        {
            HashSet<char> bads = new HashSet<char>(Path.GetInvalidFileNameChars());
            var sb = new StringBuilder(path.Length);
            foreach (char c in path)
                if (!bads.Contains(c))
                    sb.Append(c);
            return sb.ToString();
        }

        public static WaveFormat AsWaveFormat(this IDmAudioFormat audioFormat)
        {
            // Float samples need the IEEE float format, and every other sample type is built as
            // PCM with the given bit depth.
            if(audioFormat.SampleType == AudioSampleTypes.Float)
            {
                return WaveFormat.CreateIeeeFloatWaveFormat(audioFormat.SamplesPerSec, audioFormat.Channels);
            }
            else
            {
                return new WaveFormat(audioFormat.SamplesPerSec, audioFormat.BitsPerSample, audioFormat.Channels);
            }
        }

        public static IDmAudioFormat GetAudioFormat(this IDmSampleSrc sampleSrc, out int streamIndex)
        {
            streamIndex = 0;
            while (streamIndex < sampleSrc.Streams.Count)
            {
                var stream = sampleSrc.Streams[streamIndex];
                var unmanagedFormat = stream.Format;
                // Returns the first audio stream's format, which the caller then owns, and
                // disposes the formats of the streams it skips. With no audio stream, the index is
                // reset to 0 and null is returned.
                if (stream.Format.Type == EDmType.Audio)
                {
                    return (IDmAudioFormat)unmanagedFormat;
                }
                else
                {
                    unmanagedFormat.Dispose();
                }
                ++streamIndex;
            }
            streamIndex = 0;
            return null;
        }

	}
}
