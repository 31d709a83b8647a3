using InputType = MatrixTypes.InputType;
using Solrovan;

namespace MatrixConfigurator.Model
{
    /// <summary>
    /// An Axia node: AxiaNode holds it, AxiaNodeViewModel edits it.
    /// </summary>
    public interface IAxiaNode
    {
        string Id { get; set; }
        string Ip { get; set; }
        string Login { get; set; }
        string Password { get; set; }
        double PeekMeterOffset { get; set; }
    }

    /// <summary>
    /// A physical input or output of a node: DevicePin holds it, DevicePinViewModel edits it.
    /// </summary>
    public interface IDevicePin
    {
        string DeviceId { get; }
        InputType Type { get; set; }
        int Number { get; set; }
        double DetectTreshold { get; set; }
        double DetectOffTime { get; set; }
        double ClipDetectOffTime { get; set; }
        double ClipDetectThreshold { get; set; }
        bool ClearDisabledMeters { get; set; }
    }

    /// <summary>
    /// An input or output of the matrix: MatrixPin holds it, MatrixPinViewModel edits it.
    /// </summary>
    public interface IMatrixPin
    {
        string Name { get; set; }
        InputType Type { get; set; }
        string DeviceId { get; set; }
        string MatrixId { get; set; }
        bool Cue { get; set; }
        bool IsReadOnly { get; }
    }

    /// <summary>
    /// A virtual line (or input group) that adds one matrix input and one output, named by its
    /// matrix id and the suffixes.
    /// </summary>
    public interface IVirtualLine
    {
        string Name { get; set; }
        string MatrixId { get; set; }
        bool Cue { get; set; }
        string SuffixIn { get; }
        string SuffixOut { get; }
    }

    /// <summary>
    /// Takes the values of another object of the same kind (an edited copy on OK).
    /// </summary>
    public interface ISetValues<T>
    {
        void SetValues(T values);
    }

    /// <summary>
    /// Reads an object from its configuration node and writes it as a new child of a parent node.
    /// </summary>
    public interface IValueContainerHelper
    {
        void Load(IValueContainer cont);
        void Save(IValueContainer parentNode);
    }
}
