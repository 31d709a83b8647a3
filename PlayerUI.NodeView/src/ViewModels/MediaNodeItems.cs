/*
 * Defines the view-model nodes for the player tree: a base node that adds a status and a progress
 * time to NodeItem, and a block node wrapping an IMediaBlock. CreateBlockNode builds a block node
 * with one ScheduleNodeItem child per schedule item. It fills the block's display properties
 * through the indexer keys in Constants, and reports the item count and the position of the first
 * aired item.
 */
using System;
using System.Collections.Generic;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using Controls.ViewModels;

using Microsoft.Practices.Prism.ViewModel;
using Infrastructure.Prism;

namespace PlayerUI.NodeView.ViewModels
{
    // Base class for PlayerNodeItems
    abstract class PlayerBaseNodeItem : NodeItem
    {        
        EPlayerItemStatus _status;
        /// <summary>
        /// Starts at zero seconds rather than null.
        /// </summary>
        MediaTime _progress = MediaTime.CreateFromSecondsInTicks(0);
        protected PlayerBaseNodeItem()
        { }

        protected PlayerBaseNodeItem(List<INodeItem> nodeItems)
        : base(nodeItems)
        { }

        public EPlayerItemStatus Status
        {
            get { return _status; }
            set
            {
                SetProperty(ref _status, value);
            }
        }

        public MediaTime Progress
        {
            get { return _progress; }
            set { SetProperty(ref _progress, value); }
        }
    }


    class MediaBlockNodeItem : PlayerBaseNodeItem
    {
        public MediaBlockNodeItem(IMediaBlock mBlock)
        {
            // A null block is rejected at once, and both constructors do this, so MediaBlock is
            // never null afterwards.
            MediaBlock = mBlock ?? throw new ArgumentNullException();
        }

        public MediaBlockNodeItem(IMediaBlock mBlock, List<INodeItem> nodeItem)
            : base(nodeItem)
        {
            MediaBlock = mBlock ?? throw new ArgumentNullException();
        }

        public IMediaBlock MediaBlock { get; private set; }

        public static MediaBlockNodeItem CreateBlockNode(IMediaBlock blkItem)
        {
            // Discards both counts for callers that only need the node.
            return CreateBlockNode(blkItem, out int schCount, out int nextPlayingIndex);
        }

        public static MediaBlockNodeItem CreateBlockNode(IMediaBlock blkItem, out int schCount, out int nextPlayingIndex)
        {
            if (blkItem == null)
                throw new ArgumentNullException();

            // Stays -1 when no item has the aired (Done) status.
            nextPlayingIndex = -1;

            schCount = blkItem.ScheduleItems.Count;
            MediaBlockNodeItem node;

            // Blocks with schedule items start expanded with those items as children; an empty
            // block starts collapsed with no child list.
            if (schCount > 0)
            {
                // schedule items
                var scheduleItems = new List<INodeItem>(schCount);
                // Keeps the block's order, so child i matches ScheduleItems[i] and
                // nextPlayingIndex can index either list.
                for (int i = 0; i < schCount; i++)
                {
                    var schItem = blkItem.ScheduleItems[i];
                    // schAirTime may be null; such items still get a node but are never picked.
                    // Only the first Done item counts: statuses Next, Done, Done give 1.
                    var schAirTime = schItem.GetAirTimeInfo();

                    INodeItem newItem = new ScheduleNodeItem(schItem, schAirTime);
                    scheduleItems.Add(newItem);

                    // seach for next media
                    if (nextPlayingIndex == -1 && schAirTime != null &&
                        schAirTime.GetAirTimeStatus() == EPlayerItemStatus.Done)
                        nextPlayingIndex = i;
                }

                // creating block
                node = new MediaBlockNodeItem(blkItem, scheduleItems)
                {
                    IsExpanded = true
                };
            }
            else
            {
                node = new MediaBlockNodeItem(blkItem)
                {
                    IsExpanded = false
                };
            }

            node[Constants.IsBlockProp] = true;
            node[Constants.TypeProp] = blkItem.Type;
            // An empty or null title is replaced by a run of hash characters.
            node[Constants.TitleProp] = string.IsNullOrEmpty(blkItem.Title) ?
                "########################" : blkItem.Title;
            node[Constants.AirTimeProp] = blkItem.StartTime;
            node[Constants.DurationProp] = blkItem.GetRealDuration();

            return node;
        }
    }
}
