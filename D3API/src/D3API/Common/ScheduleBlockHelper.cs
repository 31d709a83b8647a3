/*
 * Wraps an IScheduleBlock and exposes its raw flag words as typed flags and individual on/off
 * switches, while passing every other block property and the value-container, enumeration,
 * serialization and clone calls through to the wrapped block. The wrapper keeps no data of its
 * own: each switch reads or rewrites the block's Flags or RetrFlags word on every access, so
 * setting one switch preserves all other bits. The time-fix mode setter keeps at most one mode bit
 * set, and the not-earlier, not-later and cut switches turn a mode on when none is set. A separate
 * small class holds clone information as four settable values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Solrovan.AirSchedule;
using Solrovan;

namespace D3API.Common
{
    /// <summary>
    /// Обертка для удобного доступа к свойствам IScheduleBlock
    /// </summary>
    public class ScheduleBlockHelper : IScheduleBlock
    {
        /// <summary>
        /// This block is the wrapper's only state: every property below reads and writes it, so
        /// changes made through the wrapper are seen by any other holder of the same block. A null
        /// source is accepted here and fails only when a member is first used.
        /// </summary>
        IScheduleBlock Block;
        public ScheduleBlockHelper(IScheduleBlock src)
        {
            Block = src;
        }

        #region Свойства для FileTypes
        /// <summary>
        /// Casts the raw Flags word to the enum and back without masking, so bits the enum does not
        /// name survive a read-modify-write through this property.
        /// </summary>
        public D23API.BlockFlags BlockFlags
        {
            get { return (D23API.BlockFlags)Block.Flags; }
            set { Block.Flags = (uint)value; }
        }

        /// <summary>
        /// The same cast-through view for RetrFlags. Each Retr switch works through it and touches
        /// only its own bit, except RetrStartByXPlayer, which is inverted: true means
        /// BRF_IGNORE_X_CMD is clear.
        /// </summary>
        public D23API.BlockRetrFlags BlockRetrFlags
        {
            get { return (D23API.BlockRetrFlags)Block.RetrFlags; }
            set { Block.RetrFlags = (uint)value; }
        }

        /// <summary>
        /// Флаги фиксации времени
        /// </summary>
        public FixTimeModes FixTimeMode
        {
            // The mode bits are tested in the order Begin, NextBlock, End. If
            // several are set, the first one found is reported.
            get
            {
                // Example: Flags with both BF_NTIME_FIX and BF_ETIME_FIX set, which a raw Flags
                // write can produce, reads as NextBlock.
                D23API.BlockFlags flags = BlockFlags;
                if ((flags & D23API.BlockFlags.BF_TIME_FIX) != 0)
                    return FixTimeModes.Begin;
                if ((flags & D23API.BlockFlags.BF_NTIME_FIX) != 0)
                    return FixTimeModes.NextBlock;
                if ((flags & D23API.BlockFlags.BF_ETIME_FIX) != 0)
                    return FixTimeModes.End;
                return FixTimeModes.None;
            }
            set
            {
                // Example: flags holding BF_TIME_FIX and BF_NOEARL, set to End. The mask clears
                // BF_TIME_FIX and keeps BF_NOEARL, and End then adds BF_ETIME_FIX, so the block
                // ends up with BF_ETIME_FIX | BF_NOEARL.
                D23API.BlockFlags flags = BlockFlags & ~(D23API.BlockFlags.BF_ETIME_FIX | D23API.BlockFlags.BF_TIME_FIX | D23API.BlockFlags.BF_NTIME_FIX);
                FixTimeModes fmod = value;
                switch (fmod)
                {
                    case FixTimeModes.Begin: flags |= D23API.BlockFlags.BF_TIME_FIX; break;
                    case FixTimeModes.NextBlock: flags |= D23API.BlockFlags.BF_NTIME_FIX; break;
                    case FixTimeModes.End: flags |= D23API.BlockFlags.BF_ETIME_FIX; break;
                    // None, or any value not listed here, leaves every mode bit clear.
                    case FixTimeModes.None: break;
                }
                BlockFlags = flags;
            }
        }
        /// <summary>
        /// Не начинать раньше
        /// </summary>
        public bool FixTimeNotEarlier
        {
            // Reports only the BF_NOEARL bit and does not check that a time-fix mode is set, since
            // Flags can also be written directly.
            get { return (BlockFlags & D23API.BlockFlags.BF_NOEARL) != 0; }
            // Turning this on while the mode is None switches the mode to Begin first, so the
            // option never stands without a mode. Turning it off leaves the mode as it is.
            set { if (value) { if (FixTimeMode == FixTimeModes.None) FixTimeMode = FixTimeModes.Begin; BlockFlags |= D23API.BlockFlags.BF_NOEARL; } else BlockFlags &= ~D23API.BlockFlags.BF_NOEARL; }
        }
        /// <summary>
        /// Не начинать позже
        /// </summary>
        public bool FixTimeNotLater
        {
            get { return (BlockFlags & D23API.BlockFlags.BF_NOLATE) != 0; }
            // Same rule as FixTimeNotEarlier: setting true with mode None forces Begin first.
            set { if (value) { if (FixTimeMode == FixTimeModes.None) FixTimeMode = FixTimeModes.Begin; BlockFlags |= D23API.BlockFlags.BF_NOLATE; } else BlockFlags &= ~D23API.BlockFlags.BF_NOLATE; }
        }
        /// <summary>
        /// Обрезать блоки после окончания периода зафиксированного времени
        /// </summary>
        public bool FixTimeCutBlocks
        {
            get { return (BlockFlags & D23API.BlockFlags.BF_SPLIT_BLK) != 0; }
            // Same rule: setting true with mode None forces Begin first.
            set { if (value) { if (FixTimeMode == FixTimeModes.None) FixTimeMode = FixTimeModes.Begin; BlockFlags |= D23API.BlockFlags.BF_SPLIT_BLK; } else BlockFlags &= ~D23API.BlockFlags.BF_SPLIT_BLK; }
        }
        /// <summary>
        /// Обрезать фонограммы после окончания периода зафиксированного времени
        /// </summary>
        public bool FixTimeCutPhonograms
        {
            get { return (BlockFlags & D23API.BlockFlags.BF_SPLIT_PH) != 0; }
            // Same rule: setting true with mode None forces Begin first.
            set { if (value) { if (FixTimeMode == FixTimeModes.None) FixTimeMode = FixTimeModes.Begin; BlockFlags |= D23API.BlockFlags.BF_SPLIT_PH; } else BlockFlags &= ~D23API.BlockFlags.BF_SPLIT_PH; }
        }
        /// <summary>
        /// Запуск только по команде
        /// </summary>
        public bool RetrStartByCommandOnly { get { return (BlockRetrFlags & D23API.BlockRetrFlags.BRF_DTMF_ONLY) != 0; } set { if (value) BlockRetrFlags |= D23API.BlockRetrFlags.BRF_DTMF_ONLY; else BlockRetrFlags &= ~D23API.BlockRetrFlags.BRF_DTMF_ONLY; } }
        /// <summary>
        /// Обрезать предыдущую музыку
        /// </summary>
        public bool RetrCutMusic { get { return (BlockRetrFlags & D23API.BlockRetrFlags.BRF_SPLIT_MUS) != 0; } set { if (value) BlockRetrFlags |= D23API.BlockRetrFlags.BRF_SPLIT_MUS; else BlockRetrFlags &= ~D23API.BlockRetrFlags.BRF_SPLIT_MUS; } }
        /// <summary>
        /// Обрезать предыдущий блок
        /// </summary>
        public bool RetrCutBlocks { get { return (BlockRetrFlags & D23API.BlockRetrFlags.BRF_SPLIT_BLK) != 0; } set { if (value) BlockRetrFlags |= D23API.BlockRetrFlags.BRF_SPLIT_BLK; else BlockRetrFlags &= ~D23API.BlockRetrFlags.BRF_SPLIT_BLK; } }
        /// <summary>
        /// Обрезать предыдущую фонограмму
        /// </summary>
        public bool RetrCutElements { get { return (BlockRetrFlags & D23API.BlockRetrFlags.BRF_SPLIT_PH) != 0; } set { if (value) BlockRetrFlags |= D23API.BlockRetrFlags.BRF_SPLIT_PH; else BlockRetrFlags &= ~D23API.BlockRetrFlags.BRF_SPLIT_PH; } }
        /// <summary>
        /// Не проигрывать первый элемент
        /// </summary>
        public bool RetrSkipFirstJingle { get { return (BlockRetrFlags & D23API.BlockRetrFlags.BRF_SKIP_FIRST_ON_DTMF) != 0; } set { if (value) BlockRetrFlags |= D23API.BlockRetrFlags.BRF_SKIP_FIRST_ON_DTMF; else BlockRetrFlags &= ~D23API.BlockRetrFlags.BRF_SKIP_FIRST_ON_DTMF; } }
        /// <summary>
        /// Возможен запуск от Х-плеера
        /// </summary>
        public bool RetrStartByXPlayer { get { return (BlockRetrFlags & D23API.BlockRetrFlags.BRF_IGNORE_X_CMD) == 0; } set { if (!value) BlockRetrFlags |= D23API.BlockRetrFlags.BRF_IGNORE_X_CMD; else BlockRetrFlags &= ~D23API.BlockRetrFlags.BRF_IGNORE_X_CMD; } }
        /// <summary>
        /// Действие по подрезанию предыдущего блока
        /// </summary>
        public RetrBlockEnds RetrBlockEnds { get { return (RetrBlockEnds)D3API.Common.ValueContainer.VCLoader.Load((IValueContainer)Block, "RetrChanEnd", 0); } set { Block.SetValue("RetrChanEnd", (int)value); } }
        #endregion
        #region IBlockData members

        /// <summary>
        /// From here down, each IBlockData member forwards its get and set straight to the wrapped
        /// block, with no validation, caching or change notification added.
        /// </summary>
        public EBlockBehaviour BlockBehaviour
        {
            get
            {
                return Block.BlockBehaviour;
            }
            set
            {
                Block.BlockBehaviour = value;
            }
        }

        public int Type
        {
            get
            {
                return Block.Type;
            }
            set
            {
                Block.Type = value;
            }
        }

        /// <summary>
        /// Flags and RetrFlags expose the same words that the typed and switch properties above
        /// edit, so writing a raw value here replaces every mode and switch at once. For example,
        /// setting Flags to 0 leaves FixTimeMode at None and every FixTime switch false.
        /// </summary>
        public uint Flags
        {
            get
            {
                return Block.Flags;
            }
            set
            {
                Block.Flags = value;
            }
        }

        public uint RetrFlags
        {
            get
            {
                return Block.RetrFlags;
            }
            set
            {
                Block.RetrFlags = value;
            }
        }

        /// <summary>
        /// Only a getter is offered, as with FileName and ContainerName, so the wrapper cannot
        /// change these.
        /// </summary>
        public int ContentVersion
        {
            get { return Block.ContentVersion; }
        }

        public int Time
        {
            get
            {
                return Block.Time;
            }
            set
            {
                Block.Time = value;
            }
        }

        public int DeltaTimeMin
        {
            get
            {
                return Block.DeltaTimeMin;
            }
            set
            {
                Block.DeltaTimeMin = value;
            }
        }

        public int DeltaTimeMax
        {
            get
            {
                return Block.DeltaTimeMax;
            }
            set
            {
                Block.DeltaTimeMax = value;
            }
        }

        public int Size
        {
            get
            {
                return Block.Size;
            }
            set
            {
                Block.Size = value;
            }
        }

        public int RealSize
        {
            get
            {
                return Block.RealSize;
            }
            set
            {
                Block.RealSize = value;
            }
        }

        public string Name
        {
            get
            {
                return Block.Name;
            }
            set
            {
                Block.Name = value;
            }
        }

        public string Comment
        {
            get
            {
                return Block.Comment;
            }
            set
            {
                Block.Comment = value;
            }
        }

        public string Description
        {
            get
            {
                return Block.Description;
            }
            set
            {
                Block.Description = value;
            }
        }

        public string FileName
        {
            get { return Block.FileName; }
        }

        public uint GlobalId
        {
            get
            {
                return Block.GlobalId;
            }
            set
            {
                Block.GlobalId = value;
            }
        }

        /// <summary>
        /// Hands back whatever sequence the block returns, without copying or wrapping it.
        /// </summary>
        public System.Collections.IEnumerable Elements
        {
            get
            {
                return Block.Elements;
            }
        }

        /// <summary>
        /// Clone info passes through as an object reference; an instance of BlockCloneInfo below is
        /// one value that can be assigned here.
        /// </summary>
        public IBlockCloneInfo CloneInfo
        {
            get
            {
                return Block.CloneInfo;
            }
            set
            {
                Block.CloneInfo = value;
            }
        }

        #endregion

        #region IValueContainer Members

        /// <summary>
        /// The IValueContainer members forward paths and values untouched. RetrBlockEnds above uses
        /// this same store under the key RetrChanEnd, so GetValue("RetrChanEnd") and that property
        /// see one value.
        /// </summary>
        public string ContainerName
        {
            get { return Block.ContainerName; }
        }

        public void SetValue(string path, object value)
        {
            Block.SetValue(path, value);
        }

        public object GetValue(string path)
        {
            return Block.GetValue(path);
        }

        public IValueContainer CreateNode(string path, string name_for_user)
        {
            return Block.CreateNode(path, name_for_user);
        }

        public IValueContainer FindNode(string path)
        {
            return Block.FindNode(path);
        }

        public IEnumerable Values
        {
            get { return Block.Values; }
        }

        #endregion

        #region IEnumerable Members

        public System.Collections.IEnumerator GetEnumerator()
        {
            return ((IEnumerable)Block).GetEnumerator();
        }

        #endregion

        #region IVCSerializable Members

        /// <summary>
        /// Serialization is delegated by casting the block to IVCSerializable, so a block that does
        /// not implement it makes this call throw InvalidCastException. The wrapper itself adds
        /// nothing to what is saved.
        /// </summary>
        public void SaveTo(Solrovan.IValueContainer dst, Solrovan.ISerializeOptions options)
        {
            ((IVCSerializable)Block).SaveTo(dst, options);
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Returns a new wrapper around the same block rather than a copy of the block, so edits
        /// made through the clone change the original block too.
        /// </summary>
        public object Clone()
        {
            return new ScheduleBlockHelper(Block);
        }

        #endregion
    }

    /// <summary>
    /// A plain settable holder for four clone-info values; nothing is checked or computed.
    /// </summary>
    public class BlockCloneInfo : IBlockCloneInfo
    {

        #region IBlockCloneInfo Members

        public bool Active
        {
            get;
            set;
        }

        public uint DbId
        {
            get;
            set;
        }

        public ulong DbTimestamp
        {
            get;
            set;
        }

        public uint RepeaterCrc
        {
            get;
            set;
        }

        /// <summary>
        /// Arguments map in order to Active, DbId, DbTimestamp and RepeaterCrc; the last one, cnt,
        /// is stored in RepeaterCrc as given.
        /// </summary>
        public BlockCloneInfo(bool active, uint db_id, UInt64 stamp, uint cnt)
        {
            Active = active;
            DbId = db_id;
            DbTimestamp = stamp;
            RepeaterCrc = cnt;
        }

        #endregion
    }
}
