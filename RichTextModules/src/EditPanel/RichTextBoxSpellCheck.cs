/*
 * A RichTextBox subclass that adds nothing to its base constructor.
 */
using System.Windows.Controls;

namespace RichTextModules.EditPanel
{
    internal class RichTextBoxSpellCheck : RichTextBox
    {
        public RichTextBoxSpellCheck()
            : base()
        {
        }
    }
}
