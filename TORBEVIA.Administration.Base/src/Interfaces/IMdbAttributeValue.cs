/*
 * One editable string value that points back to its attribute, with a timestamp, JM_pos and a
 * resource-labelled property-editor entry.
 */
using System;
using CommonAttributes.PropertyEditor;

namespace TORBEVIA.Administration.Base.Interfaces
{
	public interface IMdbAttributeValue : ICloneable, IMdbTableRecord, IEquatable<IMdbAttributeValue>
	{
		IMdbAttribute Attribute { get; }
		[PropertyItem("AttributeValue", typeof(Properties.Resources))]
		string AttributeValue { get; set; }
		byte[] TmStamp { get; set; }
		int JM_pos { get; set; }
	}
}
