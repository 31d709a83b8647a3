/*
 * Lets a variable node's previous value be read and set.
 */
namespace ValueRemoteSource.Client.ViewModel
{
    internal interface IVariablePropertyTreeNode
    {
        string PreviousValue { get; set; }
    }
}
