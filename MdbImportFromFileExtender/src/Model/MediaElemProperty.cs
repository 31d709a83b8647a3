/*
 * Names one target of a column mapping; IsUserAttribute isn't saved.
 */
using Solrovan;
using Newtonsoft.Json;

namespace MdbImportFromFileExtender.Model
{
	public class MediaElemProperty
	{
		public string PropertyName { get; set; }

		[JsonIgnore]
		public bool IsUserAttribute { get; set; }
	}
}
