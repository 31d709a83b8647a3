/*
 * Shared byte sequences and property-name strings; the separator bytes match the " @ " text that
 * LogItem.ToString places between fields.
 */
using System;
using System.Text;

namespace TORBEVIA.LogView
{
    internal class ConstantLibrary
    {
        public static readonly Byte[] ByteOrderMark = { 0xEF, 0xBB, 0xBF };
        public static readonly Byte[] EndLine = Encoding.ASCII.GetBytes("\r\n");
        public static readonly Byte[] subItemSep = Encoding.ASCII.GetBytes(" @ ");
        public const string FieldProp = "Field";
        public const string ConditionProp = "Condition";
        public const string ValueProp = "Value";
    }
}
