/*
 * Wraps one Solrovan.IValueContainer node, readable and replaceable through Node.
 */
namespace RouterManualControl
{
    public interface ICommonValue
    {
        Solrovan.IValueContainer Node { get; set; }
    }
}
