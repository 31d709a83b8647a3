/*
 * Data for one block node: a title and duration shown as columns, plus the media items created for
 * it.
 */
using System;
using System.Collections.Generic;
using Contracts.NodeListView.Attributes;

namespace TestModule.Model
{
    class BlockItem
    {
        [NodeColumn]
        public TimeSpan Duration { get; set; }

        [NodeColumn]
        public string Title { get; set; }

        public List<MediaItem> Items = new List<MediaItem>();
    }
}
