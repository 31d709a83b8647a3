/*
 * Entry point for media work. It lists devices and creates or deletes them, and builds samples for
 * a set of streams. It opens sources from files or media elements, creates file destinations, and
 * measures audio loudness over a time range with a gain.
 */
using System;
using System.Collections.Generic;
using Solrovan.Actions;

namespace Solrovan.SolrovanMedia
{
    public interface IDmManager
    {
        List<IDmDeviceInfo> GetMediaDevicesInfo();
        IDmDevice CreateMediaDevice(IDmDeviceInfo info);
        IDmSample CreateMediaSample(IEnumerable<IDmStreamInfo> streams);
        void DeleteMediaDevice(IDmDevice device);
        IDmSampleSrc OpenMediaFile(string file);
        IDmSampleDst CreateMediaFile(string file);
        IDmSampleSrc OpenMediaElem(IMediaElem elem);
        /// <summary>
        /// Progress goes to the given callback, which can also carry a cancel handle.
        /// </summary>
        LoudnessCalcResult CalculateAudioLogLoudness(string file, DateTime from, DateTime to, double gain, IProgressCallback callback);
    }
}
