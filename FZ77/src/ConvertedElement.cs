/*
 * Copies an element and adds the converted file's path and size. DbId comes from a SimpleElement
 * source and is 0 for any other source.
 */
using System;
using Solrovan;
using Solrovan.SolrovanMedia;

namespace FZ77
{
	public class ConvertedElement : Element
	{

		public string FileName { get; set; }

		public long FileSize { get; set; }

		public override TimeSpan Duration { get; set; }

		public uint DbId { get; private set; }

		public ConvertedElement(Element element) : base(element)
		{
			var sEl = element as SimpleElement;
			DbId = sEl == null ? 0:sEl.DbId;
		}
	}

}
