namespace Solrovan.SolrovanMedia
{
    /// <summary>
    /// Base interface for filters and processors - targets for the device objects
    /// </summary>
    public interface IDmSampleProcessor
    {
        /// <summary>
        /// Called when device was stopped and new task is started
        /// </summary>
        void Start();
        /// <summary>
        /// Called by device when new sample must be processed
        /// </summary>
        /// <param name="ms"></param>
        void SetMediaSample(IDmSample ms);
        /// <summary>
        /// Called when task is completed or being cancelled
        /// </summary>
        void Stop();
    }
}
