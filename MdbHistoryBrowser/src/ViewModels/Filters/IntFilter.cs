/*
 * Builds a LINQ predicate that compares an integer property of T with IntValue by less-than,
 * equality or greater-than, and Not can negate it. The constant comes from the virtual
 * GetContantExpression, so a subclass can give it a type that matches the property. Menu items
 * choose the comparison, and OptionalHandler toggles Not.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Microsoft.Practices.Prism.Commands;
using MdbHistoryBrowser.Properties;
using TORBEVIA.ExpressionFilter;

namespace MdbHistoryBrowser.ViewModels.Filters
{
	[DataContract(Namespace="http://filters.example",Name="IntFilterOf{0}")]
	public class IntFilter<T> : FilterBase<IntFilterEnum?, T>
	{
		public IntFilter(string propName, Enum mark = null)
			: base(IntFilterEnum.Equal, propName, new IntFilterEnum?[] { IntFilterEnum.Not }, true, mark)
		{ }

		const string _intValueProp = "IntValue";
		
		[OnDeserialized]
		void OnDeserializedMethod(StreamingContext context)
		{
			// Rebuilds the base's _rootNode from the restored SelectedItem once the data has been
			// read back.
			this._rootNode = this.GetRootNode(this.SelectedItem,
			                                  new IntFilterEnum?[] { IntFilterEnum.Not }, new IntFilterEnum?[] { IntFilterEnum.Not });
		}
			
		[DataMember(Name = _intValueProp)]
		int _intValue;
		
		protected override void OptionalHandler(MenuItemSelf<IntFilterEnum?> param)
		{
			if(param == null || !param.Parameter.HasValue) return;
		
			switch (param.Parameter.Value)
			{
				// Not is the only option here; other option values throw ArgumentException, and a
				// null item or one without a parameter is ignored.
				case IntFilterEnum.Not:
					Not = param.IsChecked;
					break;
				default:
					throw new ArgumentException();
			}
		}
		
		public int IntValue
		{
			get { return _intValue; }
			set { this.SetProperty(ref _intValue, value, _intValueProp); }
		}

		/// <summary>
		/// Typed as int to match an int property, because Expression comparisons throw when the
		/// member and the constant differ in type.
		/// </summary>
		protected virtual ConstantExpression GetContantExpression()
		{
			return Expression.Constant(IntValue, typeof(int));
		}

		public override Expression<Func<T, bool>> QueryExpression
		{
			get
			{
				if(!SelectedItem.HasValue) return null;
				
				var constant = GetContantExpression();
				BinaryExpression result = null;
				
				switch (SelectedItem.Value)
				{
					case IntFilterEnum.LessThan:
						result = Expression.LessThan(MemberExp, constant);
						break;
					
					case IntFilterEnum.Equal:
						result = Expression.Equal(MemberExp, constant);
						break;

					case IntFilterEnum.GreaterThan:
						result = Expression.GreaterThan(MemberExp, constant);
						break;
						
					default:
						throw new NotImplementedException();
				}

				// Example: IntValue 5 with GreaterThan gives x => x.Prop > 5; with Not it becomes
				// x => !(x.Prop > 5), which keeps 5 and below.
				return Expression.Lambda<Func<T, bool>>
					(Not ? Expression.Not(result) : (Expression)result, ParameterExp);	
			}
		}
	}
}
