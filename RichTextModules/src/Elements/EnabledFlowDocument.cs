/*
 * A FlowDocument whose content always reports enabled, whatever its host's state.
 */
using System.Windows.Documents;

namespace RichTextModules.Elements
{
    public class EnabledFlowDocument : FlowDocument
    {
        protected override bool IsEnabledCore
        {
            get { return true; }
        }
    }
}
