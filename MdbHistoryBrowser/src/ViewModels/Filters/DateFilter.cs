/*
 * Builds a LINQ predicate that tests a date property of T against one date (Before, After) or a
 * date range (Between), and Not can negate it. Menu items choose the comparison: OptionalHandler
 * toggles Not, and a non-optional menu command also makes the parent tree node take this filter as
 * its action. QueryExpression reads SelectedItem, DateTimeValue and ToDateTimeValue each time it
 * is read, so the predicate always follows the current settings.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Microsoft.Practices.Prism.Commands;
using MdbHistoryBrowser.Properties;
using TORBEVIA.ExpressionFilter;

namespace MdbHistoryBrowser.ViewModels.Filters
{
	[DataContract(Namespace="http://filters.example",Name="DateFilterOf{0}")]
	public class DateFilter<T> : FilterBase<DataFilterEnum?, T>
	{
		public DateFilter(string propName, FilterTreeNodeBase<T> parent)
			: base(DataFilterEnum.After, propName, new DataFilterEnum?[] { DataFilterEnum.Not }, true)
		{
			// The parent is required because the menu command assigns this filter to it; a null
			// parent throws.
			if ((_parent = parent) == null)
			{
				throw new ArgumentNullException();
			}
		}

		const string _dateTimeProp = "DateTimeValue";
		
		const string _toDateTimeProp = "ToDateTimeValue";
		
		[OnDeserialized]
		void OnDeserializedMethod(StreamingContext context)
		{
			// After deserialization the base's _rootNode is rebuilt from the restored
			// SelectedItem, with Not as the option.
			this._rootNode = this.GetRootNode(this.SelectedItem, 
			                                  new DataFilterEnum?[] { DataFilterEnum.Not }, new DataFilterEnum?[] { DataFilterEnum.Not });
		}
		
		[DataMember(Name = _dateTimeProp)]
		DateTime _dateTimeValue = DateTime.Now;
		
		[DataMember(Name = _toDateTimeProp)]
		DateTime _toDateTimeValue = DateTime.Now;
		
		[DataMember]
		FilterTreeNodeBase<T> _parent;
		
		protected override void OptionalHandler(MenuItemSelf<DataFilterEnum?> param)
		{
			if(param == null || !param.Parameter.HasValue) return;
		
			// Not is the only option handled here; any other option value throws
			// ArgumentException, while a null item or one without a parameter is ignored.
			switch (param.Parameter.Value)
			{
				case DataFilterEnum.Not:
					Not = param.IsChecked;
					break;
				default:
					throw new ArgumentException();
			}
		}
				
		public override DelegateCommand<MenuItemSelf<DataFilterEnum?>> DelegateCommand
		{
			get
			{
				if (_delegateCommand == null)
				{
					_delegateCommand = new DelegateCommand<MenuItemSelf<DataFilterEnum?>>(o =>
					{
						DelegateCommandHandler(o);
						if(o.IsOptional) return;

						// Clearing the action first means the next assignment always changes the
						// parent's FilterAction, even when this filter already was its action.
						// Optional items such as the Not toggle return earlier and leave the
						// parent untouched.
						_parent.FilterAction = null;
						_parent.FilterAction = this;
					});
				}
				return _delegateCommand;
			}
		}
		
		public DateTime DateTimeValue
		{
			get { return _dateTimeValue; }
			set
			{
				if(_dateTimeValue == value) return;
				
				// DateTime.MinValue is refused: the field keeps its previous value, yet the change
				// notification is still raised, so a listener reading the property back gets the
				// kept value.
				if (DateTime.MinValue != value)
					_dateTimeValue = value;
				
				RaisePropertyChanged(_dateTimeProp);
			}
		}

		public DateTime ToDateTimeValue
		{
			get { return _toDateTimeValue; }
			set
			{
				if(_toDateTimeValue == value) return;
				
				if(value != DateTime.MinValue)
					_toDateTimeValue = value;
				
				RaisePropertyChanged(_toDateTimeProp);
			}
		}

		public override Expression<Func<T, bool>> QueryExpression
		{
			get
			{
				if(!this.SelectedItem.HasValue) return null;
			
				var constant = Expression.Constant(this.DateTimeValue);
				BinaryExpression result = null;
				
				// Before and After are strict comparisons; Between is inclusive at both ends, with
				// DateTimeValue as the lower and ToDateTimeValue as the upper bound, so bounds
				// given in reverse order match nothing.
				switch (this.SelectedItem.Value)
				{
					case DataFilterEnum.Before:
						result = Expression.LessThan(MemberExp, constant);
						break;
					
					case DataFilterEnum.After:
						result = Expression.GreaterThan(MemberExp, constant);
						break;

					case DataFilterEnum.Between:
						var exp1 = Expression.GreaterThanOrEqual(MemberExp, constant);
						var exp2 = Expression.LessThanOrEqual(MemberExp, Expression.Constant(this.ToDateTimeValue));

						result = Expression.AndAlso(exp1, exp2);
						break;
						
					default:
						throw new NotImplementedException();
				}

				// Not wraps the whole comparison, so Not with After keeps values at or before
				// DateTimeValue.
				return Expression.Lambda<Func<T, bool>>
					(Not ? Expression.Not(result) : (Expression)result, ParameterExp);	
			}
		}
	}
}
