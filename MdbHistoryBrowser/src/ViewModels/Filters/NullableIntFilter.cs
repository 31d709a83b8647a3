/*
 * Works like IntFilter but for int? properties: the constant is typed int?, so it matches a
 * nullable member in the comparisons.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace MdbHistoryBrowser.ViewModels.Filters
{
	[DataContract(Namespace="http://filters.example",Name="NullableIntFilterOf{0}")]
	public class NullableIntFilter<T> : IntFilter<T>
	{
		public NullableIntFilter (string propName, Enum mark = null)
			: base(propName, mark)
		{}
		
		protected override ConstantExpression GetContantExpression()
		{
			return Expression.Constant(
				new Nullable<int>(this.IntValue), 
				typeof(Nullable<int>));
		}
	}
}
