/*
 * Base for named items: it holds one name, which is written to and read back from the data
 * contract as the "Name" member, and exposes that name read-only.
 */
using System;
using System.Runtime.Serialization;
using NetHelpers.Serialization;


namespace TORBEVIA.Core
{
	[DataContract(Namespace = "http://solrovan.ru")]
	public abstract class NameBase : IName
	{
		internal const string GroupSuffix = ":G1";
		internal const string AllProperties = "All Properties";
		protected const string _nameProperty = "Name";
		internal const string RuNameProp = "Системное имя";
		[DataMember(Name = "Name")]
		private string _name;

		protected NameBase()
		{
		}

		protected NameBase(string name)
		{
			// The field is assigned first and then checked, so both null and "" throw
			// ArgumentNullException.
			if (String.IsNullOrEmpty(_name = name)) throw new ArgumentNullException();
		}

		public string Name
		{
			get { return _name; }
		}
	}
}
