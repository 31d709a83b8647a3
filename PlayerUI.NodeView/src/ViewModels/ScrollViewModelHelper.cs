/*
 * Finds where the Playing and cued (Next) player items sit in a list of media block nodes and
 * turns that into a scroll target. Each position holds a block index, an index inside the block,
 * and a running count of rows above it. GetProgressPosition fills a ScrollPositionsContainer, and
 * GetLowerPosition picks one of its two positions. GetVerticallOffset then steps that position
 * back toward the top of the list by a requested number of rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Controls.ViewModels;
using TORBEVIA.Schedule.Types;
using NetHelpers;

namespace PlayerUI.NodeView.ViewModels
{
    /// <summary>
    /// A row location: BlockIndex is the block's place in the list, ScheduleItemIndex is the
    /// child's place inside an expanded block, and SumIndex is the number of rows above, where
    /// every block header and each counted child is one row.
    /// </summary>
    internal struct ScrollPosition
    {
        public ScrollPosition(int blockIndex, int schItemIndex, int sumIndex)
        {
            BlockIndex = blockIndex;
            ScheduleItemIndex = schItemIndex;
            SumIndex = sumIndex;
        }

        public int BlockIndex;
        public int ScheduleItemIndex;
        public int SumIndex;

        public bool IsDefault()
        {
            // All zeros also describe the first block's own header row, so a real position there
            // reads as unset.
            return BlockIndex == 0 && ScheduleItemIndex == 0 && SumIndex == 0;
        }
    }

    internal class ScrollPositionsContainer
    {
        public ScrollPosition NextPosition;
        public ScrollPosition PlayingPosition;

        /// <summary>
        /// returns NextPosition if PlayingPosition position far out of scope of viewPort
        /// </summary>
        /// <returns></returns>
        public ScrollPosition GetLowerPosition(double viewPortHeight)
        {
            // With no cued position found, the next item alone decides the scroll target.
            if (PlayingPosition.IsDefault())
            {
                return NextPosition;
            }
            ScrollPosition sp1;
            ScrollPosition sp2;

            // sp1 becomes the position with the smaller SumIndex, that is, the one higher in the
            // list; on a tie PlayingPosition is sp1.
            if (PlayingPosition.SumIndex > NextPosition.SumIndex)
            {
                sp1 = NextPosition;
                sp2 = PlayingPosition;
            }
            else
            {
                sp1 = PlayingPosition;
                sp2 = NextPosition;
            }

            int diff = sp2.SumIndex - sp1.SumIndex;
            // Example: PlayingPosition at row 40, NextPosition at row 10 and a viewport of 20 give
            // diff 30, so NextPosition is returned; with PlayingPosition at 25 the diff of 15
            // fits, and the upper one, row 10, is returned.
            if (diff > viewPortHeight)
            {
                return NextPosition;
            }
            return sp1;
        }
    }

    internal class ScrollViewModelHelper
    {
        /// <summary>
        /// Only Playing and Next (cued) items are used. Each later match of the same status overwrites
        /// the earlier one, so the last matching player item wins.
        /// </summary>
        public static ScrollPositionsContainer GetProgressPosition(IList<INodeItem> srcList, IList<PlayerItemInfo> playerItems)
        {
            var container = new ScrollPositionsContainer();

            foreach (var itemInfo in playerItems)
            {
                var itemStatus = itemInfo.ItemStatus;
                if (itemStatus != EPlayerItemStatus.Playing && itemStatus != EPlayerItemStatus.Next)
                {
                    continue;
                }

                var scrollPos = new ScrollPosition();
                MediaBlockNodeItem blockItem = null;
                // Every element must be a MediaBlockNodeItem, since the foreach casts each one and
                // throws InvalidCastException otherwise. Each block passed over adds one header
                // row plus what GetCountExpandedChildItems reports for it, so passing a block it
                // reports 3 for adds 4 to SumIndex.
                foreach (MediaBlockNodeItem item in srcList)
                {
                    if (item.MediaBlock.Id == itemInfo.BlockId)
                    {
                        blockItem = item;
                        break;
                    }
                    scrollPos.BlockIndex++;
                    scrollPos.SumIndex++;
                    scrollPos.SumIndex += NodeItem.GetCountExpandedChildItems(item);
                }
                // A player item whose block is not in the list is skipped.
                if (blockItem == null)
                {
                    continue;
                }
                // In a collapsed block ScheduleItemIndex stays 0, and the position is the block's
                // header row.
                if (blockItem.IsExpanded)
                {
                    var scheduleCollection = blockItem.Items.Cast<ScheduleNodeItem>();
                    scrollPos.ScheduleItemIndex = scheduleCollection.IndexWhere(o => o.ScheduleItem.InBlockId == itemInfo.ScheduleItemId);
                    // A -1 from IndexWhere means no child matched; the method then returns the
                    // container as filled so far and examines no later player items.
                    if (scrollPos.ScheduleItemIndex == -1)
                    {
                        return container;
                    }
                    // The +1 steps past the block header: the first child of a block whose header
                    // is at SumIndex 4 lands on row 5.
                    scrollPos.SumIndex += scrollPos.ScheduleItemIndex + 1;
                }

                switch (itemStatus)
                {
                    case EPlayerItemStatus.Next:
                        // A cued (Next) item still at sample 0 has not started, so it is not taken as
                        // the playing position.
                        if (itemInfo.PlaybackPos.SamplePosition <= 0)
                        {
                            continue;
                        }
                        // A started Next item fills PlayingPosition, and a Playing item fills
                        // NextPosition below; a later match of either kind replaces the earlier
                        // one.
                        container.PlayingPosition = scrollPos;
                        continue;

                    case EPlayerItemStatus.Playing:
                        container.NextPosition = scrollPos;
                        break;
                }

            }
            return container;
        }

        // from top of list
        public static ScrollPosition GetVerticallOffset(IList<INodeItem> srcList, ScrollPositionsContainer scrollContainer, int offsetFromTop, double viewPortHeight)
        {
            // The chosen position is then walked back offsetFromTop rows by the overload below.
            ScrollPosition scrollPos = scrollContainer.GetLowerPosition(viewPortHeight);
            var newPosition = GetVerticallOffset(srcList, scrollPos, offsetFromTop, viewPortHeight);
            return newPosition;
        }

        // from top of list
        public static ScrollPosition GetVerticallOffset(IList<INodeItem> srcList, ScrollPosition scrollPos, int offsetFromTop, double viewPortHeight)
        {
            // A block index past the end of the list yields the default position.
            if (scrollPos.BlockIndex >= srcList.Count)
            {
                return new ScrollPosition();
            }
            MediaBlockNodeItem parentNode;
            // Set after moving to an earlier block, so the next pass starts from that block's
            // bottom, using GetCountExpandedChildItems as the child index.
            bool setEviousNode = false;
            // The do-while runs at least once, so even an offsetFromTop of 0 moves the position up
            // one step.
            do
            {
                parentNode = (MediaBlockNodeItem)srcList[scrollPos.BlockIndex];
                if (setEviousNode)
                {
                    setEviousNode = false;
                    scrollPos.ScheduleItemIndex = NodeItem.GetCountExpandedChildItems(parentNode);
                }
                // A collapsed block is a single row: step to the previous block and count one row
                // against offsetFromTop.
                if (!parentNode.IsExpanded)
                {
                    setEviousNode = true;
                    scrollPos.BlockIndex--;
                    offsetFromTop--;
                }
                else if (scrollPos.ScheduleItemIndex > 0)
                {
                    scrollPos.ScheduleItemIndex--;
                    offsetFromTop--;
                }
                else
                {
                    // At the header of an expanded block, move to the previous block without
                    // counting a row against offsetFromTop.
                    setEviousNode = true;
                    scrollPos.BlockIndex--;
                }
                // SumIndex drops by one on every pass, including header passes that leave
                // offsetFromTop unchanged.
                scrollPos.SumIndex--;
            }
            while (offsetFromTop > 0 && scrollPos.BlockIndex > 0);

            // Stepping back from block 0 leaves BlockIndex at -1, which maps to the default
            // position.
            if (scrollPos.BlockIndex < 0)
            {
                return new ScrollPosition();
            }
            return scrollPos;
        }
    }
}
