/*
 * Lets a selector node's selector kind, XPath or regular expression, be read and set.
 */
using ValueRemoteSource.Client.Model;

namespace ValueRemoteSource.Client.ViewModel
{
    internal interface ISelectorPropertyTreeNode
    {
        SelectorTypeEnum SelectedSelectorType { get; set; }
    }
}
