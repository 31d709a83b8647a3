/*
 * One remote command: short and display names, raw command bytes, two integer fields named AtStart
 * and Preroll, and an extra string, all in GroupProp.
 */
namespace TORBEVIA.Schedule.Types
{
	using System;
	using TORBEVIA.Media.Properties;
    using CommonAttributes.PropertyEditor;

    public interface IRmtElem : ICloneable
    {
        [GroupForItem("GroupProp")]
        [PropertyItem("ShName", typeof(Resources))]
        string ShName { get; set; }
        /// <summary>
        /// Name uses the label key RmtName and Cmd uses RmtCmd, not their own property names.
        /// </summary>
        [GroupForItem("GroupProp")]
        [PropertyItem("RmtName", typeof(Resources))]
        string Name { get; set; }
        [GroupForItem("GroupProp")]
        [PropertyItem("RmtCmd", typeof(Resources))]
        byte[] Cmd { get; set; }
        [PropertyItem("AtStart", typeof(Resources))]
        [GroupForItem("GroupProp")]
        int AtStart { get; set; }
        [GroupForItem("GroupProp")]
        [PropertyItem("Preroll", typeof(Resources))]
        int Preroll { get; set; }
        [GroupForItem("GroupProp")]
        [PropertyItem("ExtStr", typeof(Resources))]
        string ExtStr { get; set; }
    }
}
