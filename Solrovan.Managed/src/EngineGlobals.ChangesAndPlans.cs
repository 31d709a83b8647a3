/*
 * Low-level helpers on EngineGlobals that work on native structures through fixed byte offsets.
 * They cover reference-counted pointer pairs, ranges of column info, extender actions and
 * block-command pointers, copy and delete routines for change, map, plan and database records, and
 * small accessors on lists. Where this code stores a pointer it writes it as a 32-bit int, so
 * every layout here assumes 4-byte pointers. The ReleaseAndAssign methods add a reference to the
 * incoming control block and then call the matching Assign, which drops the old reference before
 * writing the new pair. Each Delete method runs its teardown first and frees storage only when bit
 * 0 of flags is set; the Free wrappers pass 0, so they destroy without freeing.
 */
#pragma warning disable 0169, 0414, 0649, 8981
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using NativeStrings;

internal unsafe partial class EngineGlobals
{
    /// <summary>
    /// Stores the value returned by InitializeManagedHost in the shared managedHostState field; a
    /// second call overwrites the earlier value.
    /// </summary>
    internal static void InitDjk()
    {
        managedHostState = InitializeManagedHost();
    }

    /// <summary>
    /// Takes an extra reference on the incoming control block, then lets AssignVideoFormat release
    /// the old one. The increment must come first: if the new block is the one already held with a
    /// count of 1, it goes to 2 and back to 1 instead of reaching 0 between the two steps. A null
    /// control block is stored with no count change.
    /// </summary>
    internal static void ReleaseAndAssignVideoFormat(Std.VideoFormatPtr* self, NMedia.VIDEO_FORMAT* _Other_ptr, Std._Ref_count_base* _Other_rep)
    {
        if (_Other_rep != null)
        {
            IncrementReference(_Other_rep);
        }
        AssignVideoFormat(self, _Other_ptr, _Other_rep);
    }

    /// <summary>
    /// Same increment-then-assign order as the video variant, here for audio format pairs; keep the
    /// increment ahead of AssignAudioFormat.
    /// </summary>
    internal static void ReleaseAndAssignAudioFormat(Std.AudioFormatPtr* self, NMedia.AUDIO_FORMAT* _Other_ptr, Std._Ref_count_base* _Other_rep)
    {
        if (_Other_rep != null)
        {
            IncrementReference(_Other_rep);
        }
        AssignAudioFormat(self, _Other_ptr, _Other_rep);
    }

    /// <summary>
    /// Same increment-then-assign order, ending in AssignVideoFormatPair.
    /// </summary>
    internal static void ReleaseAndAssignVideoFormatPair(Std.TreeBase* self, NMedia.VIDEO_FORMAT* _Other_ptr, Std._Ref_count_base* _Other_rep)
    {
        if (_Other_rep != null)
        {
            IncrementReference(_Other_rep);
        }
        AssignVideoFormatPair(self, _Other_ptr, _Other_rep);
    }

    /// <summary>
    /// Same increment-then-assign order, ending in AssignAudioFormatPair.
    /// </summary>
    internal static void ReleaseAndAssignAudioFormatPair(Std.MapBase* self, NMedia.AUDIO_FORMAT* _Other_ptr, Std._Ref_count_base* _Other_rep)
    {
        if (_Other_rep != null)
        {
            IncrementReference(_Other_rep);
        }
        AssignAudioFormatPair(self, _Other_ptr, _Other_rep);
    }

    /// <summary>
    /// Reads the 32-bit int at byte offset 4 and reinterprets it as unsigned, so a stored -1 comes
    /// back as 4294967295.
    /// </summary>
    internal static uint GetStoredCount(Std.SaveOptionsCore* self)
    {
        uint result = (uint)(*(int*)((nint)self + 4));
        return result;
    }

    /// <summary>
    /// Same increment-then-assign order, ending in AssignFieldDescriptor.
    /// </summary>
    internal static void ReleaseAndAssignFieldDescriptor(Std.ListNode* self, IFieldDescriptor* _Other_ptr, Std._Ref_count_base* _Other_rep)
    {
        if (_Other_rep != null)
        {
            IncrementReference(_Other_rep);
        }
        AssignFieldDescriptor(self, _Other_ptr, _Other_rep);
    }

    /// <summary>
    /// Same offset-4 read as GetStoredCount, on a list base.
    /// </summary>
    internal static uint GetStoredLength(Std.StdListBase* self)
    {
        uint result = (uint)(*(int*)((nint)self + 4));
        return result;
    }

    /// <summary>
    /// Same increment-then-assign order, ending in AssignBlockSetParams.
    /// </summary>
    internal static void ReleaseAndAssignBlockSetParams(Std.StateBase* self, BLK_SET_PARAMS* _Other_ptr, Std._Ref_count_base* _Other_rep)
    {
        if (_Other_rep != null)
        {
            IncrementReference(_Other_rep);
        }
        AssignBlockSetParams(self, _Other_ptr, _Other_rep);
    }

    /// <summary>
    /// The target is two 32-bit slots: the data pointer at offset 0 and the control block at offset
    /// 4. A non-zero old control block is released first. The new one is stored without an
    /// increment, so the caller's reference is adopted. Callers that keep their own reference must
    /// add one beforehand, as the ReleaseAndAssign methods do.
    /// </summary>
    internal static void AssignMediaFormat(Std.NodeBase* self, NMedia.MEDIA_FORMAT* _Other_ptr, Std._Ref_count_base* _Other_rep)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            DecrementReference(*(int*)((nint)self + 4));
        }
        *(int*)((nint)self + 4) = (int) _Other_rep;
        *(int*)self = (int) _Other_ptr;
    }

    /// <summary>
    /// Same two-slot layout and adoption rule as AssignMediaFormat.
    /// </summary>
    internal static void AssignVideoFormat(Std.VideoFormatPtr* self, NMedia.VIDEO_FORMAT* _Other_ptr, Std._Ref_count_base* _Other_rep)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            DecrementReference(*(int*)((nint)self + 4));
        }
        *(int*)((nint)self + 4) = (int) _Other_rep;
        *(int*)self = (int) _Other_ptr;
    }

    /// <summary>
    /// Same two-slot layout and adoption rule as AssignMediaFormat.
    /// </summary>
    internal static void AssignAudioFormat(Std.AudioFormatPtr* self, NMedia.AUDIO_FORMAT* _Other_ptr, Std._Ref_count_base* _Other_rep)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            DecrementReference(*(int*)((nint)self + 4));
        }
        *(int*)((nint)self + 4) = (int) _Other_rep;
        *(int*)self = (int) _Other_ptr;
    }

    /// <summary>
    /// Same two-slot layout and adoption rule as AssignMediaFormat.
    /// </summary>
    internal static void AssignVideoFormatPair(Std.TreeBase* self, NMedia.VIDEO_FORMAT* _Other_ptr, Std._Ref_count_base* _Other_rep)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            DecrementReference(*(int*)((nint)self + 4));
        }
        *(int*)((nint)self + 4) = (int) _Other_rep;
        *(int*)self = (int) _Other_ptr;
    }

    /// <summary>
    /// Same two-slot layout and adoption rule as AssignMediaFormat.
    /// </summary>
    internal static void AssignAudioFormatPair(Std.MapBase* self, NMedia.AUDIO_FORMAT* _Other_ptr, Std._Ref_count_base* _Other_rep)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            DecrementReference(*(int*)((nint)self + 4));
        }
        *(int*)((nint)self + 4) = (int) _Other_rep;
        *(int*)self = (int) _Other_ptr;
    }

    /// <summary>
    /// Same two-slot layout and adoption rule as AssignMediaFormat.
    /// </summary>
    internal static void AssignFieldDescriptor(Std.ListNode* self, IFieldDescriptor* _Other_ptr, Std._Ref_count_base* _Other_rep)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            DecrementReference(*(int*)((nint)self + 4));
        }
        *(int*)((nint)self + 4) = (int) _Other_rep;
        *(int*)self = (int) _Other_ptr;
    }

    /// <summary>
    /// Same two-slot layout and adoption rule as AssignMediaFormat.
    /// </summary>
    internal static void AssignBlockSetParams(Std.StateBase* self, BLK_SET_PARAMS* _Other_ptr, Std._Ref_count_base* _Other_rep)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            DecrementReference(*(int*)((nint)self + 4));
        }
        *(int*)((nint)self + 4) = (int) _Other_rep;
        *(int*)self = (int) _Other_ptr;
    }

    /// <summary>
    /// Builds one extender action at _Ptr from source by passing source through
    /// ForwardExtenderActionArgument and into ConstructExtenderAction with the allocator.
    /// </summary>
    internal static void UninitializedCopyExtenderActions(Std.ExtenderActionAllocator* _Al, ExtenderActionParameters* _Ptr, ExtenderActionParameters* source)
    {
        ConstructExtenderAction(_Al, _Ptr, ForwardExtenderActionArgument(source));
    }

    /// <summary>
    /// Returns its argument unchanged so the pointer reaches ConstructBlockCmdPointer as given.
    /// </summary>
    internal static P_BLOCK_CMD** ForwardBlockCmdPointer(P_BLOCK_CMD** _Arg)
    {
        P_BLOCK_CMD** result = _Arg;
        return result;
    }

    /// <summary>
    /// Constructs one block-command pointer slot at _Ptr from value through the allocator.
    /// </summary>
    internal static void UninitializedCopyBlockCmdPointers(Std.BlockCmdAllocator* _Al, P_BLOCK_CMD** _Ptr, P_BLOCK_CMD** value)
    {
        ConstructBlockCmdPointer(_Al, _Ptr, ForwardBlockCmdPointer(value));
    }

    /// <summary>
    /// Returns its argument unchanged for AllocateAndCopyBlockCmd.
    /// </summary>
    internal static P_BLOCK_CMD** ForwardBlockCmdPointerCopy(P_BLOCK_CMD** _Arg)
    {
        P_BLOCK_CMD** result = _Arg;
        return result;
    }

    /// <summary>
    /// Fills the single slot at _Ptr by copying the 4-byte pointer value held at value.
    /// </summary>
    internal static void UninitializedFillBlockCmdPointers(Std.BlockCmdAllocator* _Al, P_BLOCK_CMD** _Ptr, P_BLOCK_CMD** value)
    {
        AllocateAndCopyBlockCmd(_Al, _Ptr, ForwardBlockCmdPointerCopy(value));
    }

    /// <summary>
    /// The tag carries no data and neither pointer is read; only its type matters to the range
    /// methods that take it.
    /// </summary>
    internal static Std._Nonscalar_ptr_iterator_tag SelectNonscalarIteratorTag(COLUMN_INFO* first, COLUMN_INFO* last)
    {
        Std._Nonscalar_ptr_iterator_tag result, tag = default(Std._Nonscalar_ptr_iterator_tag);
        result = tag;
        return result;
    }

    /// <summary>
    /// Walks the half-open range [_First, _Last) in 56-byte steps, one COLUMN_INFO per step, and
    /// destroys each entry through the proxy. Equal pointers do nothing. _Last must lie a whole
    /// number of steps from _First. Example: three records from 0x2000 visit 0x2000, 0x2038 and
    /// 0x2070, then stop at 0x20A8.
    /// </summary>
    internal static void DestroyColumnInfoRange(COLUMN_INFO* _First, COLUMN_INFO* _Last, Std.ColumnInfoAllocatorProxy* _Al, Std._Nonscalar_ptr_iterator_tag tag)
    {
        while (_First != _Last)
        {
            DestroyColumnInfo(_Al, _First);
            _First = (COLUMN_INFO*)((nint)_First + 56);
        }
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static BLK_SET_PARAMS** ForwardBlockSetParamsPointer(BLK_SET_PARAMS** _Arg)
    {
        BLK_SET_PARAMS** result = _Arg;
        return result;
    }

    /// <summary>
    /// Same data-free tag as SelectNonscalarIteratorTag, for extender action ranges; the pointers
    /// are not read.
    /// </summary>
    internal static Std._Nonscalar_ptr_iterator_tag SelectExtenderIteratorTag(ExtenderActionParameters* first, ExtenderActionParameters* last)
    {
        Std._Nonscalar_ptr_iterator_tag result, tag = default(Std._Nonscalar_ptr_iterator_tag);
        result = tag;
        return result;
    }

    /// <summary>
    /// Same walk as DestroyColumnInfoRange, with a 44-byte stride. Example: two entries from 0x3000
    /// visit 0x3000 and 0x302C, stopping at 0x3058.
    /// </summary>
    internal static void DestroyExtenderActionRange(ExtenderActionParameters* _First, ExtenderActionParameters* _Last, Std.ExtenderActionAllocatorProxy* _Al, Std._Nonscalar_ptr_iterator_tag tag)
    {
        while (_First != _Last)
        {
            DestroyExtenderAction(_Al, _First);
            _First = (ExtenderActionParameters*)((nint)_First + 44);
        }
    }

    /// <summary>
    /// Returns the scalar tag for ranges of block-command pointers; the pointers are not read.
    /// </summary>
    internal static Std._Scalar_ptr_iterator_tag SelectScalarIteratorTag(P_BLOCK_CMD** first, P_BLOCK_CMD** last)
    {
        Std._Scalar_ptr_iterator_tag result, tag = default(Std._Scalar_ptr_iterator_tag);
        result = tag;
        return result;
    }

    /// <summary>
    /// The body is empty: entries in the range are neither destroyed nor changed, and the allocator
    /// and tag are unused.
    /// </summary>
    internal static void DestroyBlockCmdRange(P_BLOCK_CMD** _First, P_BLOCK_CMD** _Last, Std.BlockCmdAllocatorProxy* _Al, Std._Scalar_ptr_iterator_tag tag)
    {
    }

    /// <summary>
    /// Asks PlacementNew for a 4-byte slot at _Ptr. When the slot is non-null, it copies the 32-bit
    /// pointer value from _Val into it. The allocator is not used.
    /// </summary>
    internal static void AllocateAndCopyBlockCmd(Std.BlockCmdAllocator* allocator, P_BLOCK_CMD** _Ptr, P_BLOCK_CMD** _Val)
    {
        P_BLOCK_CMD** slot = (P_BLOCK_CMD**) PlacementNew(4U, (void*) _Ptr);
        P_BLOCK_CMD** result;
        if (slot != null)
        {
            *(int*)slot = *(int*)_Val;
            result = slot;
        }
        else
        {
            result = null;
        }
    }

    /// <summary>
    /// The three tags and the final int are ignored. It takes the key of _Rootnode with GetNodeKey
    /// and returns FindTreePosition's answer for that key, with self viewed as a tree.
    /// </summary>
    internal static Std.SaveOptionsNode* FindInsertPosition(Std.SaveOptionsCore* self, Std.SaveOptionsNode* _Rootnode, Std.AllocatorTag allocatorTag, Std.AllocatorTag2 keyTag, Std.AllocatorTag2 valueTag, int unused)
    {
        Std.SaveOptionsNode* result = FindTreePosition((Std.SaveOptionsTree*)self, GetNodeKey(_Rootnode));
        return result;
    }

    /// <summary>
    /// Same shape for list storage: the key comes from GetListNodeKey and the position from
    /// FindListPosition.
    /// </summary>
    internal static Std.ListBaseNode* FindInsertPositionAlt(Std.StdListBase* self, Std.ListBaseNode* _Rootnode, Std.AllocatorTag allocatorTag, Std.AllocatorTag2 keyTag, Std.AllocatorTag valueTag, int unused)
    {
        Std.ListBaseNode* result = FindListPosition((Std.ListStorage*)self, GetListNodeKey(_Rootnode));
        return result;
    }

    /// <summary>
    /// Casts the proxy to the allocator type and forwards. The chain ends in DeleteColumnInfo with
    /// flags 0, so the entry is destroyed but its memory is kept.
    /// </summary>
    internal static void DestroyColumnInfo(Std.ColumnInfoAllocatorProxy* self, COLUMN_INFO* _Ptr)
    {
        DestroyColumnInfoAllocated((Std.ColumnInfoAllocator*)self, _Ptr);
    }

    /// <summary>
    /// Same forwarding as DestroyColumnInfo; it ends in DeleteExtenderAction with flags 0.
    /// </summary>
    internal static void DestroyExtenderAction(Std.ExtenderActionAllocatorProxy* self, ExtenderActionParameters* _Ptr)
    {
        DestroyExtenderActionAllocated((Std.ExtenderActionAllocator*)self, _Ptr);
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe ExtenderActionParameters* ForwardExtenderActionPointer(ExtenderActionParameters* _Src)
    {
        ExtenderActionParameters* result = _Src;
        return result;
    }

    /// <summary>
    /// Picks the non-scalar tag from _First and _Dest, then hands the copy to
    /// CopyExtenderActionRange with a null extra pointer; its return value is passed straight back.
    /// </summary>
    internal static unsafe ExtenderActionParameters* UninitializedCopyExtenderActionsRange(ExtenderActionParameters* _First, ExtenderActionParameters* _Last, ExtenderActionParameters* _Dest, Std.ExtenderActionAllocatorProxy* _Al)
    {
        ExtenderActionParameters* result;
        Std._Nonscalar_ptr_iterator_tag tag = SelectExtenderIteratorTag(_First, _Dest);
        result = CopyExtenderActionRange(_First, _Last, _Dest, _Al, NullExtenderActionPointer(_First), tag);
        return result;
    }

    /// <summary>
    /// Writes _Src into *_Dest as a 32-bit int and returns _Dest so calls can be chained.
    /// </summary>
    internal static unsafe ExtenderActionParameters** AssignExtenderActionPointer(ExtenderActionParameters** _Dest, ExtenderActionParameters* _Src)
    {
        *(int*)_Dest = (int) _Src;
        ExtenderActionParameters** result = _Dest;
        return result;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static P_BLOCK_CMD** ForwardBlockCmdPointerSource(P_BLOCK_CMD** _Src)
    {
        P_BLOCK_CMD** result = _Src;
        return result;
    }

    /// <summary>
    /// The copy is a raw byte move: after picking the scalar tag, it calls MoveBlockCmdRange with a
    /// null extra pointer, so no per-element construction takes place.
    /// </summary>
    internal static P_BLOCK_CMD** CopyBlockCmdRange(P_BLOCK_CMD** _First, P_BLOCK_CMD** _Last, P_BLOCK_CMD** _Dest, Std.BlockCmdAllocatorProxy* _Al)
    {
        P_BLOCK_CMD** result;
        Std._Scalar_ptr_iterator_tag tag = SelectScalarIteratorTag(_First, _Dest);
        result = MoveBlockCmdRange(_First, _Last, _Dest, _Al, NullBlockCmdPointer(_First), tag);
        return result;
    }

    /// <summary>
    /// Same store-and-return as AssignExtenderActionPointer, one pointer level deeper.
    /// </summary>
    internal static P_BLOCK_CMD*** AssignBlockCmdPointer(P_BLOCK_CMD*** _Dest, P_BLOCK_CMD** _Src)
    {
        *(int*)_Dest = (int) _Src;
        P_BLOCK_CMD*** result = _Dest;
        return result;
    }

    /// <summary>
    /// Forwards to FreeColumnInfo; the allocator is not used further.
    /// </summary>
    internal static void DestroyColumnInfoAllocated(Std.ColumnInfoAllocator* _Al, COLUMN_INFO* _Ptr)
    {
        FreeColumnInfo(_Al, _Ptr);
    }

    /// <summary>
    /// Forwards to FreeExtenderAction.
    /// </summary>
    internal static void DestroyExtenderActionAllocated(Std.ExtenderActionAllocator* _Al, ExtenderActionParameters* _Ptr)
    {
        FreeExtenderAction(_Al, _Ptr);
    }

    /// <summary>
    /// Returns null in every case; source is not read.
    /// </summary>
    internal static ExtenderActionParameters* NullExtenderActionPointer(ExtenderActionParameters* source)
    {
        ExtenderActionParameters* result = null;
        return result;
    }

    /// <summary>
    /// Returns null in every case; source is not read.
    /// </summary>
    internal static P_BLOCK_CMD** NullBlockCmdPointer(P_BLOCK_CMD** source)
    {
        P_BLOCK_CMD** result = null;
        return result;
    }

    internal static P_BLOCK_CMD** MoveBlockCmdRange(P_BLOCK_CMD** _First, P_BLOCK_CMD** _Last, P_BLOCK_CMD** _Dest, Std.BlockCmdAllocatorProxy* allocator, P_BLOCK_CMD** unused, Std._Scalar_ptr_iterator_tag tag)
    {
        // The element count is the byte distance shifted right by 2, that is, divided by the
        // 4-byte pointer size. For example, _First at 0x1000 and _Last at 0x100C give 3.
        uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        // memmove copies count*4 bytes and allows the ranges to overlap. It returns _Dest, so
        // adding the byte count gives one past the last written slot: _Dest 0x2000 with 3 elements
        // yields 0x200C. An empty range moves 0 bytes and returns _Dest.
        P_BLOCK_CMD** result = (P_BLOCK_CMD**) ((nint)memmove(_Dest, _First, count * 4U) + (int) (count * 4U));
        return result;
    }

    /// <summary>
    /// Passes flags 0 to DeleteColumnInfo, so the record is destructed but not freed; the allocator
    /// argument is unused.
    /// </summary>
    internal static void FreeColumnInfo(Std.ColumnInfoAllocator* allocator, COLUMN_INFO* _Ptr)
    {
        DeleteColumnInfo(_Ptr, (uint) 0);
    }

    /// <summary>
    /// Passes flags 0 to DeleteExtenderAction, so the parameters are cleared but not freed.
    /// </summary>
    internal static void FreeExtenderAction(Std.ExtenderActionAllocator* allocator, ExtenderActionParameters* _Ptr)
    {
        DeleteExtenderAction(_Ptr, (uint) 0);
    }

    internal static void* DeleteColumnInfo(COLUMN_INFO* self, uint flags)
    {
        DestructColumnInfo(self);
        if ((flags & 1) != 0)
        {
            @delete(self);
        }

        void* result = self;
        return result;
    }

    /// <summary>
    /// Same flag rule, with ClearExtenderParameters as the teardown step.
    /// </summary>
    internal static void* DeleteExtenderAction(ExtenderActionParameters* self, uint flags)
    {
        ClearExtenderParameters(self);
        if ((flags & 1) != 0)
        {
            @delete(self);
        }

        void* result = self;
        return result;
    }

    /// <summary>
    /// Zeroes only the 32-bit field at offset 16 and returns self.
    /// </summary>
    internal static Std.CountedStorageA* ResetAlwCount(Std.CountedStorageA* self)
    {
        *(int*)((nint)self + 16) = 0;
        return self;
    }

    /// <summary>
    /// Zeroes only the 32-bit field at offset 16 and returns self.
    /// </summary>
    internal static Std.CountedStorageB* ResetAlyCount(Std.CountedStorageB* self)
    {
        *(int*)((nint)self + 16) = 0;
        return self;
    }

    /// <summary>
    /// Zeroes only the 32-bit field at offset 16 and returns self.
    /// </summary>
    internal static Std.CountedStorageC* ResetAmaCount(Std.CountedStorageC* self)
    {
        *(int*)((nint)self + 16) = 0;
        return self;
    }

    /// <summary>
    /// Initializes self through InitStdListBase and returns the allocator argument, not self.
    /// </summary>
    internal static Std.ListAllocatorArgument* InitFromAkc(Std.StdListBase* self, Std.ListAllocatorArgument* allocator)
    {
        InitStdListBase((Std.ListValue*)self, allocator);
        Std.ListAllocatorArgument* result = allocator;
        return result;
    }

    /// <summary>
    /// The second argument is ignored; setup continues through InitWithAllocator into
    /// InitAlvWithAllocator.
    /// </summary>
    internal static Std.ListValue* InitBaseWithAllocator(Std.ListValue* self, Std.ListAllocatorArgument* unused, Std.ListAllocator* _Al)
    {
        InitWithAllocator((Std.ListStorage*)self, _Al);
        return self;
    }

    /// <summary>
    /// Forwards to InitAlvWithAllocator and returns self.
    /// </summary>
    internal static Std.ListStorage* InitWithAllocator(Std.ListStorage* self, Std.ListAllocator* _Al)
    {
        InitAlvWithAllocator((Std.ListAllocatorBase*)self, _Al);
        return self;
    }

    /// <summary>
    /// ResetAofCounts runs first, so both 32-bit slots are zero before AllocateListHead sees the
    /// object. The head it returns then overwrites slot 0, while slot 4 stays zero. The allocator
    /// argument is not used.
    /// </summary>
    internal static Std.ListAllocatorBase* InitAlvWithAllocator(Std.ListAllocatorBase* self, Std.ListAllocator* allocator)
    {
        ResetAofCounts((Std.ListPair*)self);
        *(int*)self = AllocateListHead(self);
        return self;
    }

    /// <summary>
    /// Zeroes the two 32-bit slots at offsets 0 and 4.
    /// </summary>
    internal static Std.ListPair* ResetAofCounts(Std.ListPair* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        return self;
    }

    /// <summary>
    /// Stores a whole number of seconds as a 64-bit value. lDays is widened to long before
    /// multiplying, so the sum is built in long arithmetic. Example: 1 day, 2 hours, 3 minutes and
    /// 4 seconds give 4 + (3 + (2 + 24) * 60) * 60 = 93784. Negative parts are summed as given.
    /// </summary>
    internal static CTimeSpan* SetTimeSpanFromParts(CTimeSpan* self, int lDays, int nHours, int nMins, int nSecs)
    {
        *(long*) self = nSecs + (nMins + (nHours + (long) lDays * 24L) * 60L) * 60L;
        return self;
    }

    /// <summary>
    /// Returns the raw 64-bit value, which SetTimeSpanFromParts writes as seconds.
    /// </summary>
    internal static long GetTimeSpanTicks(CTimeSpan* self)
    {
        long result = *(long*)self;
        return result;
    }

    /// <summary>
    /// Views self as CTime so AddTimeSpan adjusts it in place, then returns self for chaining.
    /// </summary>
    internal static CTime_U* AddTimeSpanToCTime(CTime_U* self, CTimeSpan span)
    {
        AddTimeSpan((CTime*)self, span);
        CTime_U* result = self;
        return result;
    }

    /// <summary>
    /// Treats the UStr as a native string field and returns its character pointer from
    /// GetStringPointer.
    /// </summary>
    internal static sbyte* GetUStrText(UStr* self)
    {
        sbyte* result = GetStringPointer((NativeStringFieldPtr*)self);
        return result;
    }

    /// <summary>
    /// Forwards to ClearAsyncState on the base view of the state.
    /// </summary>
    internal static void ClearAicState(Std.AsyncState* self)
    {
        ClearAsyncState((Std.AsyncStateBase*)self);
    }

    /// <summary>
    /// The Bounds at offset 0 and three string lists at 4, 16 and 28, each 12 bytes apart, are
    /// copied through their own helpers. The five 32-bit fields from 40 to 56 are copied by value.
    /// </summary>
    internal static WISH_INFO* CopyWishInfo(WISH_INFO* self, WISH_INFO* source)
    {
        CopyBounds((Bounds*)self, (Bounds*)source);
        CopyStringList((STR_LIST_W*)((nint)self + 4), (STR_LIST_W*)((nint)source + 4));
        CopyStringList((STR_LIST_W*)((nint)self + 16), (STR_LIST_W*)((nint)source + 16));
        CopyStringList((STR_LIST_W*)((nint)self + 28), (STR_LIST_W*)((nint)source + 28));
        *(int*)((nint)self + 40) = *(int*)((nint)source + 40);
        *(int*)((nint)self + 44) = *(int*)((nint)source + 44);
        *(int*)((nint)self + 48) = *(int*)((nint)source + 48);
        *(int*)((nint)self + 52) = *(int*)((nint)source + 52);
        *(int*)((nint)self + 56) = *(int*)((nint)source + 56);
        WISH_INFO* result = self;
        return result;
    }

    /// <summary>
    /// Tears down the change list through the shared CList2ElBs element-list routine.
    /// </summary>
    internal static void DestroyCList2ElBs(ChangeList* self)
    {
        DestroyElementList((CList2ElBs*)self);
    }

    /// <summary>
    /// Copies through the shared element-list routine and returns self.
    /// </summary>
    internal static ChangeList* CopyCList2ElBs(ChangeList* self, ChangeList* source)
    {
        CopyElementList((CList2ElBs*)self, (CList2ElBs*)source);
        ChangeList* result = self;
        return result;
    }

    /// <summary>
    /// The element list sits at offset 0 and the Bounds at 12. Four 32-bit fields from 16 to 28 and
    /// one 64-bit field at 32 are copied by value.
    /// </summary>
    internal static CHANGE_ELEM* CopyChangeElem(CHANGE_ELEM* self, CHANGE_ELEM* source)
    {
        CopyCList2ElBs((ChangeList*)self, (ChangeList*)source);
        CopyBounds((Bounds*)((nint)self + 12), (Bounds*)((nint)source + 12));
        *(int*)((nint)self + 16) = *(int*)((nint)source + 16);
        *(int*)((nint)self + 20) = *(int*)((nint)source + 20);
        *(int*)((nint)self + 24) = *(int*)((nint)source + 24);
        *(int*)((nint)self + 28) = *(int*)((nint)source + 28);
        *(long*)((nint)self + 32) = *(long*)((nint)source + 32);
        CHANGE_ELEM* result = self;
        return result;
    }

    /// <summary>
    /// Same flag rule: DestructChangeElem always runs, and bit 0 decides whether storage is freed.
    /// </summary>
    internal static void* DeleteChangeElem(CHANGE_ELEM* self, uint flags)
    {
        DestructChangeElem(self);
        if ((flags & 1) != 0)
        {
            @delete(self);
        }

        void* result = self;
        return result;
    }

    /// <summary>
    /// Same flag rule, with DestroyCList2ElBs as the teardown step.
    /// </summary>
    internal static void* DeleteCList2ElBs(ChangeList* self, uint flags)
    {
        DestroyCList2ElBs(self);
        if ((flags & 1) != 0)
        {
            @delete(self);
        }

        void* result = self;
        return result;
    }

    internal static CHANGE_FIXER* CopyChangeFixer(CHANGE_FIXER* self, CHANGE_FIXER* source)
    {
        CHANGE_FIXER* result = self;
        return result;
    }

    /// <summary>
    /// Same flag rule, with DestructChangeFixer as the teardown step.
    /// </summary>
    internal static void* DeleteChangeFixer(CHANGE_FIXER* self, uint flags)
    {
        DestructChangeFixer(self);
        if ((flags & 1) != 0)
        {
            @delete(self);
        }

        void* result = self;
        return result;
    }

    /// <summary>
    /// Copies the int at offset 0 by value and the two strings at 4 and 8 through AssignAnsiString.
    /// </summary>
    internal static GENERATE_MAP_ARRAY_INFO* CopyGenerateMapArrayInfo(GENERATE_MAP_ARRAY_INFO* self, GENERATE_MAP_ARRAY_INFO* source)
    {
        *(int*)self = *(int*)source;
        AssignAnsiString((AnsiString*)((nint)self + 4), (AnsiString*)((nint)source + 4));
        AssignAnsiString((AnsiString*)((nint)self + 8), (AnsiString*)((nint)source + 8));
        GENERATE_MAP_ARRAY_INFO* result = self;
        return result;
    }

    /// <summary>
    /// ResetMapBase runs first, so every field, including the string at 12, is in a known state
    /// before the name is assigned. Then from, free and flags fill offsets 16, 20 and 8, while
    /// offsets 0, 4, 24 and 28 stay zero.
    /// </summary>
    internal static void InitMapBase(MAP_BASE* self, sbyte* str, int from, int free, uint flags)
    {
        ResetMapBase(self);
        AssignAnsiString((AnsiString*)((nint)self + 12), str);
        *(int*)((nint)self + 16) = from;
        *(int*)((nint)self + 20) = free;
        *(int*)((nint)self + 8) = (int) flags;
    }

    /// <summary>
    /// Zeroes every 32-bit field except offset 12, where the string field is initialized instead of
    /// written.
    /// </summary>
    internal static void ResetMapBase(MAP_BASE* self)
    {
        *(int*)((nint)self + 28) = 0;
        *(int*)((nint)self + 24) = 0;
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        InitNativeStringField((NativeStringFieldPtr*)((nint)self + 12));
        *(int*)((nint)self + 16) = 0;
        *(int*)((nint)self + 20) = 0;
    }

    /// <summary>
    /// Stores the name pointer itself at offset 48; the text is not copied, so it must stay alive
    /// as long as the object uses it.
    /// </summary>
    internal static void SetMapPosName(MAP_POS* self, sbyte* name)
    {
        *(int*)((nint)self + 48) = (int) name;
    }

    /// <summary>
    /// The MAP_BASE part sits at offset 4 and spans 32 bytes, ending where the four ints at 36 to
    /// 48 begin. Offset 48 holds the raw name pointer from SetMapPosName, so after a copy both
    /// objects point at the same text.
    /// </summary>
    internal static MAP_POS* CopyMapPos(MAP_POS* self, MAP_POS* source)
    {
        MAP_POS* result;
        if (source != null)
        {
            result = (MAP_POS*)((nint)source + 4);
        }
        else
        {
            result = null;
        }
        CopyMapBase((MAP_BASE*)((nint)self + 4), (MAP_BASE*)result);
        *(int*)((nint)self + 36) = *(int*)((nint)source + 36);
        *(int*)((nint)self + 40) = *(int*)((nint)source + 40);
        *(int*)((nint)self + 44) = *(int*)((nint)source + 44);
        *(int*)((nint)self + 48) = *(int*)((nint)source + 48);
        MAP_POS* result2 = self;
        return result2;
    }

    /// <summary>
    /// Same flag rule, with DestructMapPos as the teardown step.
    /// </summary>
    internal static void* DeleteMapPos(MAP_POS* self, uint flags)
    {
        DestructMapPos(self);
        if ((flags & 1) != 0)
        {
            @delete(self);
        }

        void* result = self;
        return result;
    }

    /// <summary>
    /// Destroys only the string at offset 12; the numeric fields are untouched.
    /// </summary>
    internal static void DestroyMapBaseName(MAP_BASE* self)
    {
        DestroyAnsiString((AnsiString*)((nint)self + 12));
    }

    /// <summary>
    /// Copies all 32 bytes: the ints at 0, 4 and 8, the string at 12 through AssignAnsiString, and
    /// the ints at 16 to 28.
    /// </summary>
    internal static MAP_BASE* CopyMapBase(MAP_BASE* self, MAP_BASE* source)
    {
        *(int*)self = *(int*)source;
        *(int*)((nint)self + 4) = *(int*)((nint)source + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)source + 8);
        AssignAnsiString((AnsiString*)((nint)self + 12), (AnsiString*)((nint)source + 12));
        *(int*)((nint)self + 16) = *(int*)((nint)source + 16);
        *(int*)((nint)self + 20) = *(int*)((nint)source + 20);
        *(int*)((nint)self + 24) = *(int*)((nint)source + 24);
        *(int*)((nint)self + 28) = *(int*)((nint)source + 28);
        MAP_BASE* result = self;
        return result;
    }

    /// <summary>
    /// Forwards to ReleaseBufferElements with a fixed argument of 1.
    /// </summary>
    internal static void DestroyBegElements(BufferHeader* self)
    {
        ReleaseBufferElements(self, 1);
    }

    /// <summary>
    /// Same flag rule, with DestructMapArray as the teardown step.
    /// </summary>
    internal static void* DeleteMapArray(MAP_ARRAY* self, uint flags)
    {
        DestructMapArray(self);
        if ((flags & 1) != 0)
        {
            @delete(self);
        }

        void* result = self;
        return result;
    }

    /// <summary>
    /// Copies the thirteen 32-bit fields from offset 4 to 52 by value; offset 0 is not written.
    /// </summary>
    internal static AUTO_NEXT_INFO* CopyAutoNextInfo(AUTO_NEXT_INFO* self, AUTO_NEXT_INFO* source)
    {
        *(int*)((nint)self + 4) = *(int*)((nint)source + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)source + 8);
        *(int*)((nint)self + 12) = *(int*)((nint)source + 12);
        *(int*)((nint)self + 16) = *(int*)((nint)source + 16);
        *(int*)((nint)self + 20) = *(int*)((nint)source + 20);
        *(int*)((nint)self + 24) = *(int*)((nint)source + 24);
        *(int*)((nint)self + 28) = *(int*)((nint)source + 28);
        *(int*)((nint)self + 32) = *(int*)((nint)source + 32);
        *(int*)((nint)self + 36) = *(int*)((nint)source + 36);
        *(int*)((nint)self + 40) = *(int*)((nint)source + 40);
        *(int*)((nint)self + 44) = *(int*)((nint)source + 44);
        *(int*)((nint)self + 48) = *(int*)((nint)source + 48);
        *(int*)((nint)self + 52) = *(int*)((nint)source + 52);
        AUTO_NEXT_INFO* result = self;
        return result;
    }

    /// <summary>
    /// Same flag rule, with DestructAutoNextInfo as the teardown step.
    /// </summary>
    internal static void* DeleteAutoNextInfo(AUTO_NEXT_INFO* self, uint flags)
    {
        DestructAutoNextInfo(self);
        if ((flags & 1) != 0)
        {
            @delete(self);
        }

        void* result = self;
        return result;
    }

    /// <summary>
    /// Returns 1 only when the int at offset 52 is exactly 1. A value of 0, or any other value such
    /// as 2, gives 0.
    /// </summary>
    internal static int GetListFlagAt52(P_LIST* self)
    {
        int result;
        if (*(int*)((nint)self + 52) == 1)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        int result2 = result;
        return result2;
    }

    /// <summary>
    /// Any non-zero int at offset 56 gives true, so unlike GetListFlagAt52 a value of 2 counts. The
    /// result is marshaled as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasListFlagAt56(P_LIST* self)
    {
        int result;
        if (*(int*)((nint)self + 56) != 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        bool result2 = result != 0;
        return result2;
    }

    /// <summary>
    /// Same as SetFileEditInfo except that 1 is passed as the fifth argument to
    /// SetFileEditInfoCore.
    /// </summary>
    internal static int SetFileEditInfoForced(P_LIST* self, uint blk_global_id, uint elem_id, uint mask, P_FILE_EDIT_INFO* be_info)
    {
        int result = SetFileEditInfoCore(self, blk_global_id, elem_id, mask, 1, be_info);
        return result;
    }

    /// <summary>
    /// Passes 0 as the fifth argument to SetFileEditInfoCore and returns its result.
    /// </summary>
    internal static int SetFileEditInfo(P_LIST* self, uint blk_global_id, uint elem_id, uint mask, P_FILE_EDIT_INFO* be_info)
    {
        int result = SetFileEditInfoCore(self, blk_global_id, elem_id, mask, 0, be_info);
        return result;
    }

    /// <summary>
    /// Same as SetFileEditInfoByMask except that 1 is passed to SetFileEditInfoByMaskCore.
    /// </summary>
    internal static int SetFileEditInfoByMaskForced(P_LIST* self, uint mask, P_FILE_EDIT_INFO* be_info)
    {
        int result = SetFileEditInfoByMaskCore(self, mask, 1, be_info);
        return result;
    }

    /// <summary>
    /// Passes 0 as the third argument to SetFileEditInfoByMaskCore and returns its result.
    /// </summary>
    internal static int SetFileEditInfoByMask(P_LIST* self, uint mask, P_FILE_EDIT_INFO* be_info)
    {
        int result = SetFileEditInfoByMaskCore(self, mask, 0, be_info);
        return result;
    }

    /// <summary>
    /// Passes 0 as the second argument to AddTemplateFileCore; the other arguments and the result
    /// pass through unchanged.
    /// </summary>
    internal static int AddTemplateFile(P_LIST* self, sbyte* templ_file, uint flags, sbyte* blk_media)
    {
        int result = AddTemplateFileCore(self, 0, templ_file, flags, blk_media);
        return result;
    }

    /// <summary>
    /// Passes 0 as the second argument to AddPresetCore; the other arguments and the result pass
    /// through unchanged.
    /// </summary>
    internal static int AddPreset(P_LIST* self, sbyte* preset_name, Bounds* title, uint flags, sbyte* def_templ, sbyte* allowed_file_mask, sbyte* blk_media, int force_ok_if_only)
    {
        int result = AddPresetCore(self, 0, preset_name, title, flags, def_templ, allowed_file_mask, blk_media, force_ok_if_only);
        return result;
    }

    /// <summary>
    /// Reads the 32-bit count at offset 352; ResetListCountAt352 sets it back to zero.
    /// </summary>
    internal static int GetListCountAt352(P_LIST* self)
    {
        int result = *(int*)((nint)self + 352);
        return result;
    }

    internal static void ResetListCountAt352(P_LIST* self)
    {
        *(int*)((nint)self + 352) = 0;
    }

    /// <summary>
    /// Tears down the container through the shared element-list routine.
    /// </summary>
    internal static void DestroyBehList(PListContainer* self)
    {
        DestroyElementList((CList2ElBs*)self);
    }

    /// <summary>
    /// Copies through the shared element-list routine and returns self.
    /// </summary>
    internal static PListContainer* CopyBehList(PListContainer* self, PListContainer* source)
    {
        CopyElementList((CList2ElBs*)self, (CList2ElBs*)source);
        PListContainer* result = self;
        return result;
    }

    /// <summary>
    /// Same flag rule, with DestroyBehList as the teardown step.
    /// </summary>
    internal static void* DeleteBehList(PListContainer* self, uint flags)
    {
        DestroyBehList(self);
        if ((flags & 1) != 0)
        {
            @delete(self);
        }

        void* result = self;
        return result;
    }

    /// <summary>
    /// Reads the 32-bit value at offset 164.
    /// </summary>
    internal static int GetManCountAt164(P_MAN* self)
    {
        int result = *(int*)((nint)self + 164);
        return result;
    }

    /// <summary>
    /// The list base sits at offset 4, not at the start of the set.
    /// </summary>
    internal static void DestroyBeiBase(ListSet* self)
    {
        DestroyListBase((CList2Base*)((nint)self + 4));
    }

    /// <summary>
    /// The ASYNC_WORK part fills the first 72 bytes, the Bounds sit at 72, and four 32-bit fields
    /// from 76 to 88 are copied by value.
    /// </summary>
    internal static ASK_PELEM* CopyAskPelem(ASK_PELEM* self, ASK_PELEM* source)
    {
        CopyAsyncWork((ASYNC_WORK*)self, (ASYNC_WORK*)source);
        CopyBounds((Bounds*)((nint)self + 72), (Bounds*)((nint)source + 72));
        *(int*)((nint)self + 76) = *(int*)((nint)source + 76);
        *(int*)((nint)self + 80) = *(int*)((nint)source + 80);
        *(int*)((nint)self + 84) = *(int*)((nint)source + 84);
        *(int*)((nint)self + 88) = *(int*)((nint)source + 88);
        ASK_PELEM* result = self;
        return result;
    }

    /// <summary>
    /// Same flag rule, with DestructAskPelem as the teardown step.
    /// </summary>
    internal static void* DeleteAskPelem(ASK_PELEM* self, uint flags)
    {
        DestructAskPelem(self);
        if ((flags & 1) != 0)
        {
            @delete(self);
        }

        void* result = self;
        return result;
    }

    /// <summary>
    /// Writes type at 0, id at 4, ph_id at 8, the 64-bit time at 16 and the string at 24. Bytes 12
    /// to 15 are not written.
    /// </summary>
    internal static PLAN_ID* InitPlanId(PLAN_ID* self, HIST_TABLE_TYPE type, uint id, uint ph_id, long time, sbyte* str)
    {
        *(int*)self = (int) type;
        *(int*)((nint)self + 4) = (int) id;
        *(int*)((nint)self + 8) = (int) ph_id;
        *(long*)((nint)self + 16) = time;
        InitAnsiString((AnsiString*)((nint)self + 24), str);
        return self;
    }

    /// <summary>
    /// True only when both the type at 0 and the id at 4 are non-zero; ph_id, time and name are not
    /// checked. After ResetPlanId the type is 0, so the result is false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsPlanIdValid(PLAN_ID* self)
    {
        int result;
        if (*(int*)self != 0 && *(int*)((nint)self + 4) != 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        bool result2 = result != 0;
        return result2;
    }

    /// <summary>
    /// Gives the same answer as IsPlanIdValid.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsPlanIdSet(PLAN_ID* self)
    {
        bool result = IsPlanIdValid(self);
        return result;
    }

    /// <summary>
    /// Destroys only the name string at offset 24.
    /// </summary>
    internal static void DestroyPlanIdName(PLAN_ID* self)
    {
        DestroyAnsiString((AnsiString*)((nint)self + 24));
    }

    /// <summary>
    /// Copies the same numeric fields as CopyPlanId, but the name at 24 goes through InitAnsiString
    /// rather than AssignAnsiString; both methods return self.
    /// </summary>
    [SpecialName]
    internal static PLAN_ID* AssignPlanId(PLAN_ID* self, PLAN_ID* source)
    {
        *(int*)self = *(int*)source;
        *(int*)((nint)self + 4) = *(int*)((nint)source + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)source + 8);
        *(long*)((nint)self + 16) = *(long*)((nint)source + 16);
        InitAnsiString((AnsiString*)((nint)self + 24), (AnsiString*)((nint)source + 24));
        return self;
    }

    /// <summary>
    /// Copies type, id and ph_id, the 64-bit time at 16, and the name at 24 through
    /// AssignAnsiString.
    /// </summary>
    internal static PLAN_ID* CopyPlanId(PLAN_ID* self, PLAN_ID* source)
    {
        *(int*)self = *(int*)source;
        *(int*)((nint)self + 4) = *(int*)((nint)source + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)source + 8);
        *(long*)((nint)self + 16) = *(long*)((nint)source + 16);
        AssignAnsiString((AnsiString*)((nint)self + 24), (AnsiString*)((nint)source + 24));
        PLAN_ID* result = self;
        return result;
    }

    /// <summary>
    /// Calls InitPlanId with a zero type, zero ids and time, and a null name, so IsPlanIdValid
    /// returns false afterwards.
    /// </summary>
    internal static void ResetPlanId(PLAN_ID* self)
    {
        InitPlanId(self, default(HIST_TABLE_TYPE), 0U, 0U, 0L, null);
    }

    /**
     * @brief
     * Copy constructor
     */
    internal static unsafe tDB_PhPlaylistCache* CopyPlaylistCache(tDB_PhPlaylistCache* self, tDB_PhPlaylistCache* source)
    {
        // The critical section fills the first 64 bytes and is copied by its own routine. Four
        // 32-bit fields from 64 to 76 follow by value, and the item container at 80 is copied
        // last.
        CopyCriticalSection((CRIT_SEC*)self, (CRIT_SEC*)source);
        *(int*)((nint)self + 64) = *(int*)((nint)source + 64);
        *(int*)((nint)self + 68) = *(int*)((nint)source + 68);
        *(int*)((nint)self + 72) = *(int*)((nint)source + 72);
        *(int*)((nint)self + 76) = *(int*)((nint)source + 76);
        CopyPlaylistCacheItems((Std.PlaylistCacheItems*)((nint)self + 80), (Std.PlaylistCacheItems*)((nint)source + 80));
        tDB_PhPlaylistCache* result = self;
        return result;
    }

    /// <summary>
    /// Tears down the items through the vector routine.
    /// </summary>
    internal static void DestroyPlaylistCacheItems(Std.PlaylistCacheItems* self)
    {
        DestroyPlaylistCacheVector((Std.PlaylistCacheVector*)self);
    }

    /// <summary>
    /// Delegates the field copy to CopyDbStructItemCore and returns self.
    /// </summary>
    internal static DB_STRUCT_ITEM* CopyDbStructItem(DB_STRUCT_ITEM* self, DB_STRUCT_ITEM* @ref)
    {
        CopyDbStructItemCore(self, @ref);
        DB_STRUCT_ITEM* result = self;
        return result;
    }

    /// <summary>
    /// Same flag rule, with DestructDbStructItem as the teardown step.
    /// </summary>
    internal static void* DeleteDbStructItem(DB_STRUCT_ITEM* self, uint flags)
    {
        DestructDbStructItem(self);
        if ((flags & 1) != 0)
        {
            @delete(self);
        }

        void* result = self;
        return result;
    }

    /// <summary>
    /// Delegates to CopyDbStructItemsCore and returns self.
    /// </summary>
    internal static DB_STRUCT_ITEMS* CopyDbStructItems(DB_STRUCT_ITEMS* self, DB_STRUCT_ITEMS* @ref)
    {
        CopyDbStructItemsCore(self, @ref);
        DB_STRUCT_ITEMS* result = self;
        return result;
    }

    /// <summary>
    /// Forwards to ReleaseDbStructElements with a fixed argument of 1.
    /// </summary>
    internal static void DestroyBelElements(DbStructCollection* self)
    {
        ReleaseDbStructElements(self, 1);
    }

    /// <summary>
    /// Same flag rule, with DestructDbStructItems as the teardown step.
    /// </summary>
    internal static void* DeleteDbStructItems(DB_STRUCT_ITEMS* self, uint flags)
    {
        DestructDbStructItems(self);
        if ((flags & 1) != 0)
        {
            @delete(self);
        }

        void* result = self;
        return result;
    }

    /// <summary>
    /// Zeroes exactly 26 bytes starting at self.
    /// </summary>
    internal static unsafe BIND_PARAM* ZeroBindParam(BIND_PARAM* self)
    {
        memset(self, 0, 26U);
        return self;
    }

    /// <summary>
    /// Reads the 32-bit value at offset 4 and returns it as a string pointer.
    /// </summary>
    internal static unsafe sbyte* GetSelectDataKey(SQL_SELECT_DATA* self)
    {
        sbyte* result = (sbyte*) *(int*)((nint)self + 4);
        return result;
    }

    /// <summary>
    /// Compares key with the stored key using strcmpi, which ignores case; 0 means a match.
    /// key_type is not read.
    /// </summary>
    internal static unsafe int CompareSelectDataKey(SQL_SELECT_DATA* self, void* key, uint key_type)
    {
        int result = strcmpi((sbyte*)key, GetSelectDataKey(self));
        return result;
    }

    /// <summary>
    /// Returns the same stored key pointer; key_type is not read.
    /// </summary>
    internal static unsafe void* GetSelectDataValue(SQL_SELECT_DATA* self, uint key_type)
    {
        void* result = GetSelectDataKey(self);
        return result;
    }

    /// <summary>
    /// Same flag rule, with DestructSelectData as the teardown step.
    /// </summary>
    internal static void* DeleteSelectData(SQL_SELECT_DATA* self, uint flags)
    {
        DestructSelectData(self);
        if ((flags & 1) != 0)
        {
            @delete(self);
        }

        void* result = self;
        return result;
    }

    /// <summary>
    /// Tears down the answer list through the shared element-list routine.
    /// </summary>
    internal static void DestroyBeoBase(AnswerList* self)
    {
        DestroyElementList((CList2ElBs*)self);
    }

    internal static AnswerList* CopyBeoBase(AnswerList* self, AnswerList* source)
    {
        CopyElementList((CList2ElBs*)self, (CList2ElBs*)source);
        AnswerList* result = self;
        return result;
    }

    /// <summary>
    /// The answer-list base fills offsets 0 to 11, two 32-bit fields at 12 and 16 are copied by
    /// value, and the list core at 20 is copied through CopyListCore.
    /// </summary>
    internal static tDB_AnswerElem* CopyAnswerElem(tDB_AnswerElem* self, tDB_AnswerElem* source)
    {
        CopyBeoBase((AnswerList*)self, (AnswerList*)source);
        *(int*)((nint)self + 12) = *(int*)((nint)source + 12);
        *(int*)((nint)self + 16) = *(int*)((nint)source + 16);
        CopyListCore((Std.ListCore*)((nint)self + 20), (Std.ListCore*)((nint)source + 20));
        tDB_AnswerElem* result = self;
        return result;
    }
}
