/*
 * Builds and updates the list of media block nodes shown in a schedule node view.
 * CreateNodeItemsList turns source blocks into MediaBlockNodeItem objects and works out a scroll
 * position to the first selected schedule item. SetBlockDiff and SortBlockItem keep an observable
 * list in step with added, removed, changed and reordered blocks, and carry preview channels,
 * selection and expansion over to replacement nodes. SetRuntimeDiff and SetProgressOnBlock push
 * player runtime state into the nodes, and the caller keeps the current playing and next blocks
 * through ref parameters. All methods log to one static debug stream, and only when SetDebugLog
 * has set it.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using NetHelpers;
using Controls.ViewModels;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;

namespace PlayerUI.NodeView.ViewModels
{
    internal class NodeItemProvider
    {
        private const string _typeName = "NodeItemProvider";
        /// <summary>
        /// Stays null until SetDebugLog runs, so every write below checks it for null first.
        /// </summary>
        private static IDebugLogStream _debugLogStream = null;

        public static void SetDebugLog(IDebugLog debugLog)
        {
            // Only the first call takes effect; later calls with another log are ignored.
            if (_debugLogStream == null)
                _debugLogStream = debugLog.GetStream(_typeName);
        }


        /// <summary>
        /// Every source block gets a node, but the scroll position stops counting at the first
        /// block that reports a selection. SumIndex adds 1 for each block row plus that block's
        /// recCounter, or plus selIndex for the selected block. Example: recCounter 3 and 2, then a
        /// selection at selIndex 1 in the third block gives SumIndex (1+3)+(1+2)+(1+1) = 9,
        /// BlockIndex 2, ScheduleItemIndex 1. With no selection, BlockIndex and ScheduleItemIndex
        /// keep their ScrollPosition defaults.
        /// </summary>
        public static List<INodeItem> CreateNodeItemsList(IList<IMediaBlock> srcBlocks, out ScrollPosition nextSrollPos)
        {
            bool recCounterTriggered = false;
            nextSrollPos = new ScrollPosition();

            List<INodeItem> lst = new List<INodeItem>(srcBlocks.Count);
            for(int i = 0; i < srcBlocks.Count; i++)
            {
                IMediaBlock oneBlk = srcBlocks[i];

                int recCounter;
                int selIndex;
                MediaBlockNodeItem blk = MediaBlockNodeItem.CreateBlockNode(oneBlk, out recCounter, out selIndex);
                lst.Add(blk);

                // while no selection found, count block and schedule positions
                if (!recCounterTriggered)
                {
                    // Counts the row of the block itself.
                    nextSrollPos.SumIndex++;

                    if(selIndex != -1)
                    {
                        nextSrollPos.BlockIndex = i;
                        nextSrollPos.ScheduleItemIndex = selIndex;
                        // Adds the rows before the selected item inside its block.
                        nextSrollPos.SumIndex += selIndex;

                        recCounterTriggered = true;
                    }
                    else
                    {
                        nextSrollPos.SumIndex += recCounter;
                    }
                }
            }

            return lst;
        }

        /// <summary>
        /// Diffs are applied in the order given. Added blocks go to the end of the list, not to
        /// their source position. Diff states other than Added, Removed and Changed are ignored.
        /// </summary>
        public static void SetBlockDiff(ObservableCollection<INodeItem> scrList, IEnumerable<IMediaBlockDif> ChangedBlocks)
        {
            foreach (IMediaBlockDif blkDiff in ChangedBlocks)
            {
                switch (blkDiff.State)
                {
                    // insert
                    case DifState.Added:
                        MediaBlockNodeItem insertBlk = MediaBlockNodeItem.CreateBlockNode((IMediaBlock)blkDiff.NewItem);
                        scrList.Add(insertBlk);

                        if (_debugLogStream != null)
                            _debugLogStream.Write(LogLevelEnum.Debug, string.Format("Added MediaBlock Id = {0}", blkDiff.NewItem.Id), "SetBlockDiff");

                        break;

                    // remove
                    case DifState.Removed:

                        // The Cast requires every entry of scrList to be a MediaBlockNodeItem, or
                        // enumeration throws InvalidCastException.
                        int removeIndex = scrList.Cast<MediaBlockNodeItem>().IndexWhere(o => o.MediaBlock.Id == blkDiff.OldItem.Id);
                        // A removal for an Id that is not in the list is skipped without a log
                        // entry, unlike the Changed case.
                        if (removeIndex != -1)
                        {
                            MediaBlockNodeItem removeBlk = (MediaBlockNodeItem)scrList[removeIndex];

                            // clear preview channel for every individual ScheduleItem
                            foreach(ScheduleNodeItem oneSch in removeBlk.Items)
                            {
                                // Detaches the preview channel from each schedule node of the
                                // block before the block leaves the list.
                                if(oneSch.PreviewChannel != null)
                                    oneSch.PreviewChannel = null;
                            }

                            scrList.RemoveAt(removeIndex);

                            if (_debugLogStream != null)
                                _debugLogStream.Write(LogLevelEnum.Debug, string.Format("Removed MediaBlock Id = {0}", blkDiff.OldItem.Id), "SetBlockDiff");
                        }

                        break;


                    // replace
                    case DifState.Changed:

                        int replaceIndex = scrList.Cast<MediaBlockNodeItem>().IndexWhere(o => o.MediaBlock.Id == blkDiff.OldItem.Id);
                        if (replaceIndex == -1)
                        {
                            if (_debugLogStream != null)
                                _debugLogStream.Write(LogLevelEnum.Warning, string.Format("MediaBlockNodeItem with ID = {0} was not found", blkDiff.OldItem.Id), "SetBlockDiff");
                        }
                        else
                        {
                            MediaBlockNodeItem oldBlk = (MediaBlockNodeItem)scrList[replaceIndex];

                            MediaBlockNodeItem replaceBlk = MediaBlockNodeItem.CreateBlockNode((IMediaBlock)blkDiff.NewItem);
                            // Carries selection and expansion over so the rebuilt row keeps its
                            // view state.
                            replaceBlk.Selected = oldBlk.Selected;
                            replaceBlk.IsExpanded = oldBlk.IsExpanded;

                            // the preview channel should be on new ScheduleItem object
                            // search in the new item and pass the channel element to it
                            foreach (ScheduleNodeItem oneSch in oldBlk.Items)
                            {
                                if (oneSch.PreviewChannel != null)
                                {
                                    // Matches old and new schedule nodes by InBlockId. If no new
                                    // node matches, the channel is dropped. The old node is
                                    // cleared either way, so no two nodes share a channel.
                                    ScheduleNodeItem newSch = replaceBlk.Items.Cast<ScheduleNodeItem>().FirstOrDefault(o => o.ScheduleItem.InBlockId == oneSch.ScheduleItem.InBlockId);
                                    if (newSch != null)
                                    {
                                        newSch.PreviewChannel = oneSch.PreviewChannel;
                                    }
                                    oneSch.PreviewChannel = null;
                                }
                            }

                            // Setting through the indexer replaces the one slot in place rather
                            // than removing and inserting.
                            scrList[replaceIndex] = replaceBlk;

                            if (_debugLogStream != null)
                                _debugLogStream.Write(LogLevelEnum.Debug, string.Format("Removed and Insert MediaBlock index = {0}", replaceIndex), "SetBlockDiff");
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Walks the source order, with blockIndex as the next slot to settle. Example: list
        /// [A,B,C] and source [C,A,B]: C differs from A, the search finds C at 2, and Move(2,0)
        /// gives [C,A,B]. A and B then match in place. nodeItemsList must hold at least as many
        /// block nodes as srcBlocks.
        /// </summary>
        public static void SortBlockItem(IList<IMediaBlock> srcBlocks, ObservableCollection<INodeItem> nodeItemsList)
        {
            int blockIndex = 0;
            foreach(IMediaBlock oneSrcBlk in srcBlocks)
            {
                MediaBlockNodeItem oneNodeBlk = (MediaBlockNodeItem) nodeItemsList[blockIndex];
                if (oneSrcBlk.Id == oneNodeBlk.MediaBlock.Id)
                {
                    ++blockIndex;
                    continue;
                }

                // find old index
                // search the next matching element in the list
                int oldIndex = blockIndex;
                // Skips the first blockIndex entries, which are already in order, so the search
                // starts at the current slot.
                int searchIndex= blockIndex;
                foreach (MediaBlockNodeItem oneNode in nodeItemsList)
                {
                    if (searchIndex > 0)
                    {
                        --searchIndex;
                        continue;
                    }

                    if (oneNode.MediaBlock.Id == oneSrcBlk.Id)
                    {
                        break;
                    }

                    // If the Id is not found, oldIndex ends equal to Count.
                    ++oldIndex;
                }

                if (_debugLogStream != null)
                    _debugLogStream.Write(LogLevelEnum.Debug, string.Format("Move items oldIndex = {0}, blockIndex = {1}", oldIndex, blockIndex), "SortBlockItem");

                // When the block was not found, nothing moves and blockIndex does not advance, so
                // the next source block is compared with the same slot.
                if (oldIndex < nodeItemsList.Count)
                    nodeItemsList.Move(oldIndex, blockIndex++);
            }

        }


        /// <summary>
        /// For each schedule node, this finds the player entry with the same block Id and
        /// InBlockId. A node with no entry is still passed to SetValues, with null, only if its
        /// status is Next or Playing. Other unmatched nodes are left as they are.
        /// </summary>
        public static void SetRuntimeDiff(IList<INodeItem> srcList, IList<PlayerItemInfo> playerItemsList)
        {
            foreach (INodeItem oneBlockItem in srcList)
            {
                MediaBlockNodeItem blockNodeItem = oneBlockItem as MediaBlockNodeItem;
                if (blockNodeItem != null)
                {
                    foreach (INodeItem oneSchItem in blockNodeItem.Items)
                    {
                        ScheduleNodeItem schNodeItem = oneSchItem as ScheduleNodeItem;
                        if (schNodeItem != null)
                        {
                            // A linear search for each schedule node, so the cost grows with nodes
                            // times player items.
                            PlayerItemInfo playerSchItem = playerItemsList.FirstOrDefault(x => x.ScheduleItemId == schNodeItem.ScheduleItem.InBlockId && x.BlockId == blockNodeItem.MediaBlock.Id);
                            if (playerSchItem != null || schNodeItem.Status == EPlayerItemStatus.Next || schNodeItem.Status == EPlayerItemStatus.Playing)
                            {
                                schNodeItem.SetValues(playerSchItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// plBlock and nxtBlock hold the caller's current blocks. Each status changes only when the
        /// block at the given position differs from the one held, and default positions are
        /// skipped.
        /// </summary>
        public static void SetProgressOnBlock(IList<INodeItem> srcList, ScrollPositionsContainer posCont, ref MediaBlockNodeItem plBlock, ref MediaBlockNodeItem nxtBlock)
        {
            // set next
            if (!posCont.NextPosition.IsDefault())
            {
                MediaBlockNodeItem nextBlock = (MediaBlockNodeItem)srcList[posCont.NextPosition.BlockIndex];
                // Compares references, not Ids.
                if (nxtBlock != nextBlock)
                {
                    nxtBlock = nextBlock;
                    // The block that was next before keeps its status here.
                    nxtBlock.Status = EPlayerItemStatus.Next;
                }
            }

            // set played
            if (!posCont.PlayingPosition.IsDefault())
            {
                MediaBlockNodeItem playingBlock = (MediaBlockNodeItem)srcList[posCont.PlayingPosition.BlockIndex];
                if (plBlock != playingBlock)
                {
                    // The block that played before is marked Done when playback moves on.
                    if (plBlock != null)
                        plBlock.Status = EPlayerItemStatus.Done;

                    plBlock = playingBlock;
                    plBlock.Status = EPlayerItemStatus.Playing;
                }

                ScheduleNodeItem playingSchedule;
                // A collapsed block finds its playing item by status; an expanded block uses the
                // index from the playing position.
                if (!playingBlock.IsExpanded)
                {
                    playingSchedule = playingBlock.Items.Cast<ScheduleNodeItem>().FirstOrDefault(o => o.Status == EPlayerItemStatus.Playing);
                }
                else
                {
                    playingSchedule = (ScheduleNodeItem)playingBlock.Items[posCont.PlayingPosition.ScheduleItemIndex];
                }

                if (playingSchedule != null)
                    playingBlock.Progress = playingSchedule.Progress + playingSchedule.ScheduleItem.GetOffsetFromBlockStart();
            }


        }

      
    }
}
