/*
 * A mutable generic key/value pair whose Key and Value are serialized as data members under
 * Constants.RootNameSpace.
 */
using System.Runtime.Serialization;

namespace TORBEVIA.Core
{
    [DataContract(Namespace = Constants.RootNameSpace)]
	public class CustomKeyValuePair<TKey, TValue> 
	{
		[DataMember]
		public TKey Key { get; set;}

		[DataMember]
		public TValue Value { get; set;}

        public CustomKeyValuePair() { }
        public CustomKeyValuePair(TKey key, TValue value)
		{
			Key = key;
			Value = value;
		}
	}
}
