/*
 * One media entry under a block. Timing, title, artist, person name and file carry column or
 * detail attributes, while Block, Type, DB, Montage and Fade carry none.
 */
using System;
using CommonAttributes.PropertyEditor;
using Contracts.NodeListView.Attributes;

namespace TestModule.Model
{
    class MediaItem
    {
        /// <summary>
        /// Set by Emulator.CreateItem to the block that lists this item.
        /// </summary>
        public BlockItem Block { get; set; }

        [NodeColumn]
        public TimeSpan Start { get; set; }

        [NodeColumn]
        public TimeSpan Duration { get; set; }

        public MediaContainerTypeId Type { get; set; }

        [NodeColumn]
        public string Title { get; set; }

        [NodeColumn]
        public string Artist { get; set; }

        [NodeColumn]
        public TimeSpan End { get; set; }

        [NodeColumn]
        public Controls.Sample.MySimple FIO { get; set; }

        public object DB { get; set; }

        public object Montage { get; set; }

        public object Fade { get; set; }

        [ExtractProperties(UsageContextEnum.Details)]
        public MediaFile File { get; set; }
    }
}
