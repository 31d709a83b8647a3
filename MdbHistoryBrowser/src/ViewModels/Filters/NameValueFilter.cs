/*
 * Joins the base combiner's predicate over PH_HISTORY records with a Name filter and a text filter
 * on Value, using And or Or as selected. The Name filter offers the provider's names as choices.
 * Each child filter sits in its own labelled tree node, and the name choices are loaded again
 * after deserialization.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using LinqKit;
using MdbHistoryBrowser.Models;
using MdbHistoryBrowser.Properties;
using TORBEVIA.ExpressionFilter;

namespace MdbHistoryBrowser.ViewModels.Filters
{
	[DataContract(Namespace="http://filters.example")]
	class NameValueFilter : CombinerFilter<PH_HISTORY>
	{
		public NameValueFilter(Enum mark)
		: base(CombinerFilterEnum.And, true, mark)
		{		
			
			// Each name maps to itself as both key and shown text; a repeated name would make
			// ToDictionary throw.
			var items = PH_History_Provider.Names.ToDictionary(o => o, o => o);
			this.NameFilter = new ComboBoxFilter<PH_HISTORY, string>("Name", items, false);
			this.NameNode = new FilterTreeNode(this.NameFilter, Resources.Property, false);
			
			this.ValueFilter = new TextFilterBase<PH_HISTORY>("Value", false, null);
			this.ValueNode = new FilterTreeNode(this.ValueFilter, Resources.Value, false);
		}
		
		[OnDeserialized]
		void OnDeserializedMethod(StreamingContext context)
		{
			// After reading back, the combo box choices are filled from the provider's current
			// names; a node without a filter is left as it is.
			var filter = (ComboBoxFilter<PH_HISTORY, string>)this.NameNode.FilterAction;
			if(filter == null) return;
			
			var items = PH_History_Provider.Names.ToDictionary(o => o, o => o);
			filter.Items = items;
		}

		[DataMember]
		ComboBoxFilter<PH_HISTORY, string> NameFilter;
		
		[DataMember]
		public readonly FilterTreeNode NameNode;
		
		[DataMember]
		TextFilterBase<PH_HISTORY> ValueFilter;
		
		[DataMember]
		public readonly FilterTreeNode ValueNode;
		
		public override Expression<Func<PH_HISTORY, bool>> QueryExpression
		{
			get {
				var result = base.QueryExpression;
				// When the base gives no predicate, null is returned and the name and value
				// filters are not applied either.
				if(result == null) return result;

				foreach (var item in new FilterBase<PH_HISTORY>[] { this.NameFilter, this.ValueFilter })
				{
					var nextExp = item.QueryExpression;
					// A child with no predicate, such as a Value filter with empty text, is
					// skipped rather than combined.
					if (nextExp == null) continue;
					
					// And and Or are the only cases; any other selection leaves the result
					// unchanged.
					switch ((CombinerFilterEnum)this.SelectedItem)
					{
						case CombinerFilterEnum.And:
							result = result.And(nextExp);
							break;
						
						case CombinerFilterEnum.Or:
							result = result.Or(nextExp);
							break;
					}
				}
				
				return result;
			}
		}
	}
}
