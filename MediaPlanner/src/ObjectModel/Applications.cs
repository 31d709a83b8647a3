using System.Collections.Generic;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// The programs reports open in; each call gives new objects, so every template holds its own.
    /// </summary>
    public static class Applications
    {
        public static List<ReportApplication> GetApplications()
        {
            return new List<ReportApplication>
            {
                GetApplicationByType(ApplicationTypes.excel),
                GetApplicationByType(ApplicationTypes.word),
                GetApplicationByType(ApplicationTypes.iexplorer)
            };
        }

        public static ReportApplication GetApplicationByType(ApplicationTypes type)
        {
            switch (type)
            {
                case ApplicationTypes.excel:
                    return new ReportApplication(type, "Microsoft Excel", "excel.exe");
                case ApplicationTypes.word:
                    return new ReportApplication(type, "Microsoft Word", "winword.exe");
                default:
                    return new ReportApplication(ApplicationTypes.iexplorer, "Internet Explorer", "iexplore.exe");
            }
        }
    }
}
