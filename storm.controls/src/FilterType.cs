/*
 * Names the filter kinds a column can report, starting with None.
 */
namespace storm.controls
{
    public enum FilterType
    {
        None,
        Single,
        Multiple,
        RegularString,
        DateTime,
        Range
    }
}
