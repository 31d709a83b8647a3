/*
 * Wraps a list of remote command elements, shown in GroupProp on the RemoteCommand tab, which has
 * Order 6.
 */
namespace TORBEVIA.Schedule.Types
{
    using System;
    using System.Collections.Generic;
    using CommonAttributes.PropertyEditor;
    using TORBEVIA.Media.Properties;

    [Tab("RemoteCommand", typeof(Resources), Order = 6)]
    [GroupForTab("GroupProp", typeof(Resources), "RemoteCommand")]
    public interface IRmt : ICloneable
    {
        #region Properties
        /// <summary>
        /// The property has both a getter and a setter, so callers may replace the whole list.
        /// </summary>
        [GroupForItem("GroupProp")]
        [PropertyItem("RmtElems", typeof(Resources))]
        List<IRmtElem> RmtElems { get; set; }
        #endregion
    }
}
