/*
 * Element that keeps the result of cloning a media element. Duration is read from the markup once
 * at construction, and DbId reads through to the kept clone.
 */
using Solrovan;
using Solrovan.SolrovanMedia;
using System;


namespace FZ77
{
	public class SimpleElement : Element
	{
		public SimpleElement(IMediaElem mediaElem) : base (mediaElem)
		{
            MediaElem = (IMediaElem)mediaElem.Clone();
            Duration = mediaElem.GetDuration();
		}

        public IMediaElem MediaElem { get; private set; }
        
        public uint DbId { get { return MediaElem.DbId; } }

        public override TimeSpan Duration { get; set;  }
    }
}
