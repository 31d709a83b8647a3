/*
 * Two plain holders for property editing: ValueOf wraps one untyped value, and ValueSet groups a
 * list of them under a string identity. PropertyItem attributes tie each property to Resources.
 */
using CommonAttributes.PropertyEditor;
using TORBEVIA.Schedule.Types.Properties;
using System.Collections.Generic;

namespace TORBEVIA.Schedule.TypesFactory
{
	/// <summary>
	/// Значение
	/// </summary>
	public class ValueOf
	{
		[PropertyItem("Value", typeof(Resources))]
		public object Value { get; set; }
	}

	/// <summary>
	/// Значения
	/// </summary>
	public class ValueSet
	{
		[PropertyItem("Identity", typeof(Resources))]
		public string Identity { get; set; }

		[PropertyItem("Values", typeof(Resources))]
		public List<ValueOf> Values { get; set; }
	}
}
