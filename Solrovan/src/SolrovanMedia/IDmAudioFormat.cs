/*
 * Audio format settings: sample rate, channel count, bits per sample, and whether samples are
 * integers (0) or floating point (1).
 */
using System;

namespace Solrovan.SolrovanMedia
{
    public enum AudioSampleTypes
    {
        Int = 0,
        Float
    }

    public interface IDmAudioFormat : IDmFormat, IDisposable
    {
        int SamplesPerSec { get; set; }
        int Channels { get; set; }
        int BitsPerSample { get; set; }
        AudioSampleTypes SampleType { get; set; }
    }
}
