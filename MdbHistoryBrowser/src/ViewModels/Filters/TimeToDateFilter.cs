/*
 * Builds a LINQ predicate on the time-of-day part of a property of T. The time can be before or
 * after FromTime, or between FromTime and ToTime inclusive, and Not can negate the result. Menu
 * items pick the comparison and OptionalHandler toggles Not. A non-optional menu command also
 * makes the parent tree node take this filter as its action, but only when a parent is set.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Microsoft.Practices.Prism.Commands;
using MdbHistoryBrowser.Properties;
using TORBEVIA.ExpressionFilter;

namespace MdbHistoryBrowser.ViewModels.Filters
{
	[DataContract(Namespace="http://filters.example",Name="TimeToDateFilterOf{0}")]
	public class TimeToDateFilter<T> : FilterBase<DataFilterEnum?, T>
	{
		const string _fromTimeProp = "FromTime";
		const string _toTimeProp = "ToTime";
		
		/// <summary>
		/// Not a data member, so after deserialization it stays null and the menu command then
		/// skips reassigning the parent's action.
		/// </summary>
		FilterTreeNodeBase<T> _parent;
		
		public TimeToDateFilter(string propName, FilterTreeNodeBase<T> parent) : 
			base(DataFilterEnum.After, propName, 
			     new DataFilterEnum?[] { DataFilterEnum.Not }, true)	
		{ 
			// A parent is required at construction; a null parent throws.
			if((this._parent = parent) == null)
			   throw new ArgumentNullException();
		}

		[OnDeserialized]
		void OnDeserializedMethod(StreamingContext context)
		{
			// Rebuilds the base's _rootNode from the restored SelectedItem, with Not as the
			// option.
			this._rootNode = this.GetRootNode(this.SelectedItem,
			                                  new DataFilterEnum?[] { DataFilterEnum.Not }, new DataFilterEnum?[] { DataFilterEnum.Not });
		}
		
		/// <summary>
		/// The default bounds span every possible time span, so Between with untouched bounds
		/// matches every time of day.
		/// </summary>
		[DataMember(Name=_fromTimeProp)]
		TimeSpan _fromTime = TimeSpan.MinValue;

		[DataMember(Name=_toTimeProp)]
		TimeSpan _toTime = TimeSpan.MaxValue;
		
		public TimeSpan FromTime
		{
			get { return this._fromTime; }
			set { this.SetProperty(ref this._fromTime, value, _fromTimeProp); }
		}

		public TimeSpan ToTime
		{
			get { return this._toTime; }
			set { this.SetProperty(ref this._toTime, value, _toTimeProp); }
		}

		protected override void OptionalHandler(MenuItemSelf<DataFilterEnum?> param)
		{
			if(param == null || !param.Parameter.HasValue) return;
		
			switch (param.Parameter.Value)
			{
				// Not is the only option handled; other option values throw ArgumentException, and
				// a null item or one without a parameter is ignored.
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
				if (this._delegateCommand == null)
				{
					this._delegateCommand = 
						new DelegateCommand<MenuItemSelf<DataFilterEnum?>>(o =>
					{
						this.DelegateCommandHandler(o);
						if(o.IsOptional || this._parent == null) return;

						// Clearing first makes the next assignment a real change, even if this
						// filter already was the parent's action.
						this._parent.FilterAction = null;
						this._parent.FilterAction = this;
					});
				}
				return this._delegateCommand;
			}
		}

		public override Expression<Func<T, bool>> QueryExpression
		{
			get
			{
				if(!this.SelectedItem.HasValue) return null;

				// The member must expose a TimeOfDay property; otherwise Expression.Property
				// throws.
				var memberExp = Expression.Property(MemberExp, "TimeOfDay");
				
				// Before and After compare against FromTime; ToTime is used only by Between.
				var constant = Expression.Constant(this.FromTime);
				BinaryExpression result = null;
				
				switch (this.SelectedItem.Value)
				{
					case DataFilterEnum.Before:
						result = Expression.LessThan(memberExp, constant);
						break;
					
					// With FromTime left at TimeSpan.MinValue, After matches every record, since a
					// time of day is never negative.
					case DataFilterEnum.After:
						result = Expression.GreaterThan(memberExp, constant);
						break;

					case DataFilterEnum.Between:
						// Example: FromTime 08:00 and ToTime 17:00 keep times from 08:00 to 17:00
						// inclusive; with Not, only the times outside that range are kept.
						var exp1 = Expression.GreaterThanOrEqual(memberExp, Expression.Constant(this.FromTime));
						var exp2 = Expression.LessThanOrEqual(memberExp, Expression.Constant(this.ToTime));

						result = Expression.AndAlso(exp1, exp2);
						break;
						
					default:
						throw new NotImplementedException();
				}

				return Expression.Lambda<Func<T, bool>>
					(Not ? Expression.Not(result) : (Expression)result, ParameterExp);
			}
		}
	}
}
