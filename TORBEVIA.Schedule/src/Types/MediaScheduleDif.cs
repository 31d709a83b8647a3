/*
 * Accumulates a schedule difference as two serialized lists, changed media blocks and air-time
 * changes. Callers merge other differences with ApplyScheduleDif, which copies both lists.
 * ApplyScheduleDifInfo copies only block changes and reduces each new item to its Id. The Add and
 * Remove methods change single entries or groups. Nothing removes duplicates, so merging the same
 * difference twice doubles its entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;

namespace TORBEVIA.Schedule.Types
{
    [DataContract(Namespace = "http://solrovan.ru")]
    public class MediaScheduleDif : IMediaScheduleDif
    {
        [DataMember]
        protected List<PlayerContract.MediaBlockDifImpl> changedBlocks = new List<PlayerContract.MediaBlockDifImpl>();

        [DataMember]
        protected List<AirTimeInfoDif> airTimeInfoDifs = new List<AirTimeInfoDif>();

        public MediaScheduleDif()
        {
        }

        public void ApplyScheduleDifInfo(IMediaScheduleDif diff)
        {
            foreach (IMediaBlockDif mediaBlockDif in diff.ChangedBlocks)
            {
                // The new item is rebuilt as a MediaBlockInfo carrying only its Id, and a null
                // NewItem stays null. The old item and the edit operation pass through unchanged,
                // and the diff's air-time changes are not copied.
                changedBlocks.Add(new PlayerContract.MediaBlockDifImpl(mediaBlockDif.NewItem != null ? new MediaBlockInfo(mediaBlockDif.NewItem.Id) : null, mediaBlockDif.OldItem, mediaBlockDif.EditOperationInfo));                
            }
        }
        
        public void ApplyScheduleDif(IMediaScheduleDif scheduleDif)
        {
            changedBlocks.AddRange(scheduleDif.ChangedBlocks);
            airTimeInfoDifs.AddRange(scheduleDif.AirTimeInfoDifs);

        }

        public void AddDiffItem(IMediaBlockDif mediaBlockDif)
        {
            // The cast throws InvalidCastException unless the block difference is a
            // PlayerContract.MediaBlockDifImpl.
            changedBlocks.Add((PlayerContract.MediaBlockDifImpl)mediaBlockDif);
        }

        public void AddDiffItems(List<PlayerContract.MediaBlockDifImpl> items)
        {
            changedBlocks.AddRange(items);
        }

        public void AddRuntimeDiffItem(AirTimeInfoDif airTimeDiff)
        {
            airTimeInfoDifs.Add(airTimeDiff);
        }

        public void AddRuntimeDiffItems(List<AirTimeInfoDif> airTimeDiffs)
        {
            airTimeInfoDifs.AddRange(airTimeDiffs);
        }

        public void RemoveRuntimeDiffItems(List<AirTimeInfoDif> items)
        {
            // Removes every entry that items contains, compared by Equals. Contains is a linear
            // scan, so cost grows with the product of both list sizes.
            airTimeInfoDifs.RemoveAll(x => items.Contains(x));
        }

        public IEnumerable<PlayerContract.MediaBlockDifImpl> ChangedBlocks
        {
            get { return changedBlocks; }
        }

        public IEnumerable<AirTimeInfoDif> AirTimeInfoDifs
        {
            get { return airTimeInfoDifs; }
        }

        public int ChangedBlocksCount
        {
            get { return changedBlocks.Count; }
        }

        public int AirTimeInfoDifsCount
        {
            get { return airTimeInfoDifs.Count; }
        }
    }
}
