using System.ComponentModel;

namespace Solrovan.SolrovanMedia
{
    /// <summary>
    /// Severity of a detected problem. Warning is 0 and Defect is 1.
    /// </summary>
    public enum EDmSampleDetectResult
    {
        // defenition - if one value is less than threshold defenition can be detected
        Warning = 0,

        // defenition - if one value is higher than threshold defenition can be detected
        Defect = 1,
    }

    /// <summary>
    /// A detected defect. It raises property changes because Complete and Duration can change while
    /// the defect is still in progress.
    /// </summary>
    public interface IDmSampleDetectDefect : INotifyPropertyChanged
    {
        EDmSampleDetectResult Result { get; }
        DmTime Position { get; }
        DmTime Duration { get; }
        bool Complete { get; }
        string Description { get; }
    }

    /// <summary>
    /// Receives the findings of a detector: log lines and defects.
    /// </summary>
    public interface IDmSampleDetectResult
    {
        void AddLog(string description);
        void DefectDetected(IDmSampleDetectDefect defect);
    }
}
