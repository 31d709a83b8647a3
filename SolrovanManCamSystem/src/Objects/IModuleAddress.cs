/*
 * Module address records, each tagged as either a SolrovanEvt name or a URI.
 */
namespace Solrovan.ManCamSystem.Objects
{
	public enum ModuleAddressType
	{
		SolrovanEvt = 0,
		URI = 1
	}

	public interface IModuleAddress
	{
		int Id { get; set; }
		string ModuleName { get; set; }
		string Address { get; set; }
		ModuleAddressType AddressType { get; set; }
	}
}
