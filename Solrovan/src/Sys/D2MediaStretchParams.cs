/*
 * Input for MediaProcessor.DoStretch: the source element, destination file, maximum stretch and
 * planned duration.
 */
using System;
using Solrovan.FileIO;

namespace Solrovan.Sys
{
    public class D2MediaStretchParams
    {
        public IMediaElem SrcElem { get; set; }
        public string DstFile { get; set; }
        public Double MaxStretch { get; set; }
        public int PlanDuration { get; set; }
    }
}
