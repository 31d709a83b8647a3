/*
 * Downmixes an element to a PCM file, reporting through CopyDelegate and a ref Exception, and
 * stretches media.
 */
using System;

namespace Solrovan.Sys
{
    public interface IMediaProcessor
    {
        bool DownmixToPcm(IMediaElem elem, String dst_file, CopyDelegate prog_delegate, IntPtr delegate_data, ref Exception error);

        IMediaElem DoStretch(D2MediaStretchParams stretch_params);
    }
}
