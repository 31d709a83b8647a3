/*
 * Passes PCM downmix and stretch requests straight to Implementation.
 */
using System;

namespace Solrovan.Sys
{
    /// <summary>
    /// Static facade; Implementation is set by SolrovanEnvironment.Init.
    /// </summary>
    public static class MediaProcessor
    {
        internal static IMediaProcessor Implementation;

        /// <summary>
        /// Returns a bool and reports failure detail through the ref error argument. Progress goes
        /// through prog_delegate, together with delegate_data.
        /// </summary>
        public static bool DownmixToPcm(IMediaElem elem, string dst_file, CopyDelegate prog_delegate,
            IntPtr delegate_data, ref Exception error)
        {
            return Implementation.DownmixToPcm(elem, dst_file, prog_delegate, delegate_data, ref error);
        }

        public static IMediaElem DoStretch(D2MediaStretchParams stretch_params)
        {
            return Implementation.DoStretch(stretch_params);
        }
    }
}
