/*
 * Describes one detected change to a block file on a schedule day, holding the new and old
 * FileInfo and the edit details. Block ids are taken from full file paths. The add, change and
 * remove subclasses each choose which side names the block and pass themselves to the matching
 * IMediaBlockEditor method, wrapping any block diff in a schedule diff. The time-fix variant
 * returns the editor's diff as it is.
 */
using System;
using System.IO;
using System.ServiceModel;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager.Editor;

namespace TORBEVIA.ScheduleManager.CatalogManager
{
    public class FileInfoChange : IFileInfoChange
    {
        DateTime scheduleDay;
        FileInfo newItem;
        FileInfo oldItem;
        EditOperationInfo editOperationInfo;

        public FileInfoChange(
            FileInfo new_item,
            FileInfo old_item,
            DateTime schedDay,
            EditOperationInfo info
        )
        {
            newItem = new_item;
            oldItem = old_item;
            scheduleDay = schedDay;
            editOperationInfo = info;
        }

        #region IUpdateItem

        public DateTime ScheduleDate { get { return scheduleDay; } }

        public FileInfo NewItem { get { return newItem; } }

        public FileInfo OldItem { get { return oldItem; } }

        public EditOperationInfo OperationInfo { get { return editOperationInfo; } }

        /// <summary>
        /// Returns an empty string when there is no new file, as in a removal, so callers must not
        /// treat the result as a real id.
        /// </summary>
        public string NewItemId
        {
            get
            {
                if (newItem == null)
                    return string.Empty;

                return ExtractIdFromName(newItem.FullName);
            }
        }
        /// <summary>
        /// Returns an empty string for additions, which have no old file.
        /// </summary>
        public string OldItemId
        {
            get
            {
                if (oldItem == null)
                    return string.Empty;

                return ExtractIdFromName(oldItem.FullName);
            }
        }
        #endregion
        #region IExtractId
        /// <summary>
        /// Uses the same path-to-id helper as BlockEditingSession, so ids from watcher events match
        /// ids of blocks already loaded.
        /// </summary>
        private string ExtractIdFromName(string name)
        {
            return BlockReaderHepler.BlockIdFromFilePath(name);
        }
        #endregion
    }

    public class BlkFileInfoAdd : FileInfoChange, IFreshBlockId, IApplyEditChange
    {
        /// <summary>
        /// An addition has no old file, so OldItemId is empty and BlockId comes from the new path.
        /// </summary>
        public BlkFileInfoAdd(FileInfo new_item, DateTime schedDay, EditOperationInfo info) : base(new_item, null, schedDay, info) { }
        public string BlockId
        {
            get { return NewItemId; }
        }
        #region IApplyEditChange
        /// <summary>
        /// When the editor returns no block diff, an empty MediaScheduleDif is returned instead of
        /// null, so callers always get a diff object.
        /// </summary>
        public IMediaScheduleDif ApplyChange(IMediaBlockEditor blockEditor)
        {
            MediaScheduleDif dif = new MediaScheduleDif();
            IMediaBlockDif bdif = blockEditor.AddBlock(this);
            if (bdif == null)
            {
                return dif;
            }

            dif.AddDiffItem(bdif);
            return dif;
        }
        #endregion
    }

    public class BlkFileInfoChange : FileInfoChange, IFreshBlockId, IApplyEditChange
    {
        public BlkFileInfoChange(FileInfo new_item, FileInfo old_item, DateTime schedDay, EditOperationInfo info) : base(new_item, old_item, schedDay, info) { }

        public string BlockId
        {
            get { return NewItemId; }
        }
        #region IApplyEditChange
        public IMediaScheduleDif ApplyChange(IMediaBlockEditor blockEditor)
        {
            MediaScheduleDif dif = new MediaScheduleDif();
            // The editor receives both files, so it can use OldItemId and NewItemId, which differ
            // if the block file was renamed.
            IMediaBlockDif bdif = blockEditor.UpdateBlock(this);
            if (bdif == null)
            {
                return dif;
            }
            dif.AddDiffItem(bdif);
            return dif;
        }
        #endregion
    }

    public class BlkFileInfoRemove : FileInfoChange, IFreshBlockId, IApplyEditChange
    {
        /// <summary>
        /// The new file is null, so BlockId must come from OldItemId, which is the only non-empty
        /// id here.
        /// </summary>
        public BlkFileInfoRemove(FileInfo old_item, DateTime schedDay, EditOperationInfo info) : base(null, old_item, schedDay, info) { }

        public string BlockId
        {
            get { return OldItemId; }
        }
        #region IApplyEditChange
        public IMediaScheduleDif ApplyChange(IMediaBlockEditor blockEditor)
        {
            MediaScheduleDif dif = new MediaScheduleDif();
            IMediaBlockDif bdif = blockEditor.RemoveBlock(this);
            if (bdif == null)
            {
                return dif;
            }
            dif.AddDiffItem(bdif);
            return dif;
        }
        #endregion
    }

    public class TimeFixFileInfoChange : FileInfoChange, IApplyEditChange
    {
        public TimeFixFileInfoChange(FileInfo new_item, FileInfo old_item, DateTime schedDay, EditOperationInfo info) : base(new_item, old_item, schedDay, info) { }
        #region IApplyEditChange
        public IMediaScheduleDif ApplyChange(IMediaBlockEditor blockEditor)
        {
            // Unlike the block variants, the editor builds the whole schedule diff itself, and it
            // is returned without wrapping.
            return blockEditor.ApplyAirTimeItems(this);
        }
        #endregion
    }
}
