namespace Solrovan
{
    /// <summary>
    /// Options handed to IVCSerializable.SaveTo; each kind of object reads its own options class
    /// (e.g. ScheduleSerializeOptions), and null means the defaults.
    /// </summary>
    public interface ISerializeOptions
    {
    }
}
