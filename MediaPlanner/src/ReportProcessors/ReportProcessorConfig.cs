using System;

namespace MediaPlanner.ReportProcessors
{
    /// <summary>
    /// What the media plan report form asked for, handed to an external report processor: the
    /// period, what to show, the plan's version, where the processor's templates are and where the
    /// report goes.
    /// </summary>
    public class ReportProcessorConfig
    {
        public DateTime BeginDate { get; set; }

        public DateTime EndDate { get; set; }

        public bool HideEmptyCells { get; set; }

        public bool HideEmptyRows { get; set; }

        public bool ShowDiscounts { get; set; }

        public bool ShowOneMonthOnly { get; set; }

        public bool ShowRollInfo { get; set; }

        public int Version { get; set; }

        public string TemplateFolder { get; set; }

        public string ReportFilePath { get; set; }
    }
}
