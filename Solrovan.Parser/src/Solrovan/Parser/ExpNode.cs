/*
 * A singly linked node holding one character, initially the null character with no successor.
 */
namespace Solrovan.Parser
{
    public class ExpNode
    {
        public char Value;
        public ExpNode Next;

        public ExpNode()
        {
            Value = '\0';
            Next = null;
        }
    }
}
