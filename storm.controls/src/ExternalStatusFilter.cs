/*
 * Collects integer status values under property names and builds a filter expression string from
 * them. Values for each property are joined with "or" or "and", depending on SplitType. Each group
 * is then wrapped in parentheses, and the groups are joined with "and".
 */
using System;
using System.Collections.Generic;
using Wintellect.PowerCollections;

namespace storm.controls
{
	[Serializable]
	public class ExternalStatusFilter
	{
		/// <summary>
		/// The false argument disallows duplicate values under one key.
		/// </summary>
		MultiDictionary<string, int> filters = new MultiDictionary<string, int>(false);

		public ExternalStatusFilter()
		{
		}

		/// <summary>
		/// With a = {1, 2} and b = {3} under OR, the result is "(a = 1 or a = 2) and (b = 3)". An
		/// empty collection, or a SplitType other than OR or AND, gives an empty string.
		/// </summary>
		public string GetSplitFilter(SplitType type)
		{
			if (filters.Count == 0)
				return String.Empty;

			List<string> filterList = new List<string>();
			// Copying the keys into a set visits each property once.
			Set<String> set = new Set<String>(filters.Keys);

			foreach (string setFilter in set)
			{
				List<string> curFilterList = new List<string>();
				foreach (int i in filters[setFilter])
					curFilterList.Add(String.Format("{0} = {1}", setFilter, i));

				String curFiler = "";
				if (type == SplitType.OR)
					curFiler = String.Join(" or ", curFilterList.ToArray());
				else if (type == SplitType.AND)
					curFiler = String.Join(" and ", curFilterList.ToArray());

				if (!String.IsNullOrEmpty(curFiler))
					filterList.Add("(" + curFiler + ")");
			}

			if (filterList.Count == 0)
				return String.Empty;

			return String.Join(" and ", filterList.ToArray());
		}

		public void AddExternalFilter(string property, int value)
		{
			this.filters.Add(property, value);
		}

		public void RemoveExternalFilter(string property, int value)
		{
			// Removing a pair that isn't present is a silent no-op.
			if (!this.filters.Contains(property, value))
				return;
			this.filters.Remove(property, value);
		}
	}
}
