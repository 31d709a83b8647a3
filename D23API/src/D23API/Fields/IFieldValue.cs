/*
 * Contract for a single untyped field value that can be read and written.
 */
namespace D23API.Fields
{
    public interface IFieldValue
    {
        object Value { get; set; }
    }
}
