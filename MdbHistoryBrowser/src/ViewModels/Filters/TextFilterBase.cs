/*
 * Builds a LINQ predicate that calls a string method on a string property of T, with StringValue
 * as the argument. The selected TextFilterEnum value names the method, and Contains is the
 * starting selection. IgnoreCase and Not are optional toggles set through OptionalHandler. An
 * empty StringValue yields no predicate at all.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using Microsoft.Practices.Prism.Commands;
using MdbHistoryBrowser.Properties;
using TORBEVIA.ExpressionFilter;

namespace MdbHistoryBrowser.ViewModels.Filters
{
	[DataContract(Namespace="http://filters.example",Name="TextFilterBaseOf{0}")]
	public partial class TextFilterBase<T> : FilterBase<TextFilterEnum?, T>
	{
		const string _ignoreCaseProp = "IgnoreCase";
		const string _stringValueProp = "StringValue";
		
		[DataMember(Name=_ignoreCaseProp)]
		bool _ignoreCase;
		
		[DataMember(Name=_stringValueProp)]
		string _stringValue;

		public TextFilterBase(string propName, bool canDelete = true, Enum mark = null) :
			base(TextFilterEnum.Contains, propName,
			     new TextFilterEnum?[] { TextFilterEnum.Not, TextFilterEnum.IgnoreCase },
			     new TextFilterEnum?[] { TextFilterEnum.IgnoreCase }, canDelete, mark)
		{ }

		[OnDeserialized]
		void OnDeserializedMethod(StreamingContext context)
		{
			// Rebuilds the base's _rootNode from the restored SelectedItem, with the same option
			// lists the constructor passes.
			this._rootNode = this.GetRootNode(this.SelectedItem,
			                                  new TextFilterEnum?[] { TextFilterEnum.Not, TextFilterEnum.IgnoreCase }, new TextFilterEnum?[] { TextFilterEnum.IgnoreCase });
		}
		
		[DataMember]
		public IConvertible ExtendedParams { get; set; }
		
		protected override void OptionalHandler(MenuItemSelf<TextFilterEnum?> param)
		{
			if(param == null || !param.Parameter.HasValue) return;
			
			switch (param.Parameter.Value)
			{
				case TextFilterEnum.IgnoreCase:
					IgnoreCase = param.IsChecked;
					break;
				
				case TextFilterEnum.Not:
					Not = param.IsChecked;
					break;
				default:
					throw new ArgumentException();
			}
		}
		
		public bool IgnoreCase
		{
			get { return _ignoreCase; }
			set { this.SetProperty(ref _ignoreCase, value, _ignoreCaseProp); }
		}
		
		public string StringValue
		{
			get { return _stringValue; }
			set { this.SetProperty(ref _stringValue, value, _stringValueProp); }
		}

		public override Expression<Func<T, bool>> QueryExpression
		{
			get
			{
				// Null or empty text, or no selection, gives null, so the filter adds no
				// condition.
				if(string.IsNullOrEmpty(this.StringValue) || 
				   !this.SelectedItem.HasValue ||
				   string.IsNullOrEmpty(this.StringValue))
				    return null;

				// The enum value's name is looked up as a public string instance method that takes
				// one string, e.g. Contains finds string.Contains(string). A value with no such
				// method gives null here, and Expression.Call then throws.
				var method = typeof(string).GetMethod(this.SelectedItem.Value.ToString(), new[] { typeof(string) });
				var target = IgnoreCase
					? (Expression)Expression.Call(MemberExp, typeof(string).GetMethod("ToLower", Type.EmptyTypes))
					: MemberExp;
				// Example: Contains with IgnoreCase set and StringValue "AbC" gives x =>
				// x.Prop.ToLower().Contains("abc").
				var result = Expression.Call(target, method, Expression.Constant(IgnoreCase ? StringValue.ToLower() : StringValue));

				// When IgnoreCase is set, both the member and the value are lowered before comparing.
				var expression = Expression.Lambda<Func<T, bool>>
					(Not ? Expression.Not(result) : (Expression)result, ParameterExp);	

				return expression;
			}
		}
	}
}
