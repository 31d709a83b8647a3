/*
 * Helpers that work on native structures by reading and writing 32-bit words at fixed byte
 * offsets, covering growable int buffers, keyed maps, pointer-triple vectors and small iterators.
 * Buffer records of this shape keep a block pointer at +4, an element count at +8, a capacity at
 * +12 and a growth step at +16. The Init*Buffer methods zero the record and set the step, the
 * Trim* methods resize the block to the count rounded up to that step, and the Clear* methods zero
 * the count and then trim. Map wrappers pass work to header-level routines: the entry header sits
 * at offset 0 and the node header at offset 8, and bit 15 of the key type is cleared before each
 * call. Vector helpers read begin, end and capacity words, count elements by pointer difference,
 * and reserve by checking capacity, then the maximum size, then reallocating to a grown capacity.
 */
using System;

internal partial class EngineGlobals
{
    /// <summary>
    /// Resizes the int block at +4 so its capacity becomes the count rounded up to a multiple of
    /// the step at +16; with a count of 0 the block is freed. The step must be nonzero because both
    /// roundings divide by it.
    /// </summary>
    internal static unsafe void TrimCapacity(CountedItemC* a)
    {
        int b;
        void* c;
        int e;
        int f;
        // Target size is (max(count - 1, 0) / step + 1) * step, and 0 when the count is 0. With
        // step 1024, a count of 1024 gives 1023/1024 + 1 = 1, so 1024; a count of 1025 gives 2048.
        f = *(int*)((IntPtr)a + 8) == 0 ? 0 : ((*(int*)((IntPtr)a + 8) - 1 > 0 ? (*(int*)((IntPtr)a + 8) - 1) : 0) / *(int*)((IntPtr)a + 16) + 1) * *(int*)((IntPtr)a + 16);
        b = f;
        // The current capacity is rounded the same way, so the two are compared in whole steps; a
        // capacity of 1600 with step 1024 rounds to 2048.
        e = *(int*)((IntPtr)a + 12) == 0 ? 0 : ((*(int*)((IntPtr)a + 12) - 1 > 0 ? (*(int*)((IntPtr)a + 12) - 1) : 0) / *(int*)((IntPtr)a + 16) + 1) * *(int*)((IntPtr)a + 16);
        var h = (int)e;
        // Returns early only when both rounded sizes match and the count still fits in the real
        // capacity. Count 1500 with capacity 1600 returns (both 2048); count 1700 with capacity
        // 1600 falls through and reallocates to 2048.
        if (b == (int)h && *(int*)((IntPtr)a + 8) <= *(int*)((IntPtr)a + 12))
        {
            return;
        }
        if (b != 0)
        {
            // An existing block is resized in place with realloc, while a zero pointer takes the
            // malloc path; the byte size is the target times four.
            if (*(int*)((IntPtr)a + 4) != 0)
            {
                c = (void*)realloc(*(int*)((IntPtr)a + 4), (uint)b * checked((uint)sizeof(int)));
            }
            else
            {
                c = (void*)malloc((uint)b * checked((uint)sizeof(int)));
            }
            ;
            *(int*)((IntPtr)a + 4) = (int)c;
            *(int*)((IntPtr)a + 12) = b;
        }
        else
        {
            // A zero target releases the block and zeroes both the pointer and the capacity, so a
            // later trim that grows again goes through malloc.
            free(*(int*)((IntPtr)a + 4));
            *(int*)((IntPtr)a + 4) = 0;
            *(int*)((IntPtr)a + 12) = 0;
        }
    }
    internal static unsafe void ClearAndTrim(CountedItemC* a)
    {
        *(int*)((IntPtr)a + 8) = 0;
        TrimCapacity(a);
    }
    /// <summary>
    /// Same rounding and resize rules as TrimCapacity, applied to the record layout of
    /// CountedItemD.
    /// </summary>
    internal static unsafe void TrimWideCapacity(CountedItemD* a)
    {
        int b;
        void* c;
        int e;
        int f;
        f = *(int*)((IntPtr)a + 8) == 0 ? 0 : ((*(int*)((IntPtr)a + 8) - 1 > 0 ? (*(int*)((IntPtr)a + 8) - 1) : 0) / *(int*)((IntPtr)a + 16) + 1) * *(int*)((IntPtr)a + 16);
        b = f;
        e = *(int*)((IntPtr)a + 12) == 0 ? 0 : ((*(int*)((IntPtr)a + 12) - 1 > 0 ? (*(int*)((IntPtr)a + 12) - 1) : 0) / *(int*)((IntPtr)a + 16) + 1) * *(int*)((IntPtr)a + 16);
        var h = (int)e;
        if (b == (int)h && *(int*)((IntPtr)a + 8) <= *(int*)((IntPtr)a + 12))
        {
            return;
        }
        if (b != 0)
        {
            if (*(int*)((IntPtr)a + 4) != 0)
            {
                c = (void*)realloc(*(int*)((IntPtr)a + 4), (uint)b * checked((uint)sizeof(int)));
            }
            else
            {
                c = (void*)malloc((uint)b * checked((uint)sizeof(int)));
            }
            ;
            *(int*)((IntPtr)a + 4) = (int)c;
            *(int*)((IntPtr)a + 12) = b;
        }
        else
        {
            free(*(int*)((IntPtr)a + 4));
            *(int*)((IntPtr)a + 4) = 0;
            *(int*)((IntPtr)a + 12) = 0;
        }
    }
    internal static unsafe void ClearAndTrimWide(CountedItemD* a)
    {
        *(int*)((IntPtr)a + 8) = 0;
        TrimWideCapacity(a);
    }
    internal static unsafe void* LookupSchedule(ScheduleMap* a, SCHEDULE* el, uint key_type)
    {
        // The key type has bit 0x8000 masked off before the lookup, and the map is read as an
        // entry header at offset 0.
        var b = (void*)LookupScheduleHeader((srutil.ScheduleHeader*)(IntPtr)a, el, key_type & ~32768u);
        return b;
    }
    internal static unsafe int EraseScheduleKey(ScheduleMap* a, SCHEDULE* el, void* key, uint key_type)
    {
        // Erasure works on the node header at offset 8 of the map, with the same 0x8000 bit
        // cleared from the key type.
        var b = EraseScheduleNodeKey((srutil.ScheduleNodeHeader*)((IntPtr)a + 8), el, (void*)key, key_type & ~32768u);
        return b;
    }
    internal static unsafe bool HasScheduleEntries(ScheduleMap* a)
    {
        // True when the root word of the entry header at +4 is nonzero.
        var b = HasScheduleRoot((srutil.ScheduleHeader*)(IntPtr)a);
        return b;
    }
    internal static unsafe bool HasScheduleNodes(ScheduleMap* a)
    {
        // Same root test, but against the node header at offset 8.
        var b = HasScheduleNodeRoot((srutil.ScheduleNodeHeader*)((IntPtr)a + 8));
        return b;
    }
    internal static unsafe srutil.ScheduleHeader* InitScheduleHeader(srutil.ScheduleHeader* a)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        return a;
    }
    internal static unsafe srutil.ScheduleNodeHeader* InitScheduleNodeHeader(srutil.ScheduleNodeHeader* a)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        return a;
    }
    internal static unsafe void* LookupNetwork(NetworkMap2* a, NETWORK* el, uint key_type)
    {
        // Same layout as the schedule map: entry header at 0, node header at 8, key type bit
        // 0x8000 cleared.
        var b = (void*)LookupNetworkHeader((srutil.NetworkHeader*)(IntPtr)a, el, key_type & ~32768u);
        return b;
    }
    internal static unsafe int EraseNetworkKey(NetworkMap2* a, NETWORK* el, void* key, uint key_type)
    {
        // Erases through the node header at offset 8.
        var b = EraseNetworkNodeKey((srutil.NetworkNodeHeader*)((IntPtr)a + 8), el, (void*)key, key_type & ~32768u);
        return b;
    }
    internal static unsafe bool HasNetworkEntries(NetworkMap2* a)
    {
        // Reads the root word of the entry header.
        var b = HasNetworkRoot((srutil.NetworkHeader*)(IntPtr)a);
        return b;
    }
    internal static unsafe bool HasNetworkNodes(NetworkMap2* a)
    {
        var b = HasNetworkNodeRoot((srutil.NetworkNodeHeader*)((IntPtr)a + 8));
        return b;
    }
    internal static unsafe srutil.NetworkHeader* InitNetworkHeader(srutil.NetworkHeader* a)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        return a;
    }
    internal static unsafe srutil.NetworkNodeHeader* InitNetworkNodeHeader(srutil.NetworkNodeHeader* a)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        return a;
    }
    internal static unsafe void* LookupClockElement(ClockMap2* a, CLOCK_ELEM* el, uint key_type)
    {
        // The clock map follows the same split between entry header and node header, with the same
        // key type mask.
        var b = (void*)LookupClockHeader((srutil.ClockHeader*)(IntPtr)a, el, key_type & ~32768u);
        return b;
    }
    internal static unsafe int EraseClockElementKey(ClockMap2* a, CLOCK_ELEM* el, void* key, uint key_type)
    {
        // Erases through the clock node header at offset 8.
        var b = EraseClockNodeKey((srutil.ClockNodeHeader*)((IntPtr)a + 8), el, (void*)key, key_type & ~32768u);
        return b;
    }
    internal static unsafe bool HasClockEntries(ClockMap2* a)
    {
        var b = HasClockRoot((srutil.ClockHeader*)(IntPtr)a);
        return b;
    }
    internal static unsafe bool HasClockNodes(ClockMap2* a)
    {
        var b = HasClockNodeRoot((srutil.ClockNodeHeader*)((IntPtr)a + 8));
        return b;
    }
    internal static unsafe srutil.ClockHeader* InitClockHeader(srutil.ClockHeader* a)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        return a;
    }
    internal static unsafe srutil.ClockNodeHeader* InitClockNodeHeader(srutil.ClockNodeHeader* a)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        return a;
    }
    internal static unsafe bool ContainsPointer(Std.StdContainer* a, UserAttribProp* _Ptr)
    {
        // Half-open range test on unsigned addresses: true when begin (word 0) <= ptr < end (word
        // +4). With begin 0x1000 and end 0x1040, 0x1040 itself is outside.
        var b = !((UInt32)_Ptr >= (UInt32)(*(int*)((IntPtr)a + 4))) && (UInt32)(*(int*)a) <= (UInt32)_Ptr;
        return b;
    }
    internal static unsafe void ReserveCapacity(Std.StdContainer* a, uint _Count)
    {
        // Reallocates only when the slot capacity is smaller than the requested count.
        if (GetSlotCount(a) < _Count)
        {
            // The length error is raised before any allocation if size + count would pass the
            // maximum size; subtracting first keeps the check from overflowing.
            if (GetMaxSize(a) - GetContainerSize(a) < _Count)
                ThrowLengthError(a);
            // The new capacity comes from ComputeGrowth on size + count. For example, size 10 with
            // a request of 20 asks ComputeGrowth for at least 30.
            Reallocate(a, ComputeGrowth(a, GetContainerSize(a) + _Count));
        }
    }
    internal static unsafe void ClearRange(Std.StdContainer* a, UserAttribProp* first, UserAttribProp* last)
    {
    }
    internal static unsafe Std.UserAttribAllocator* ReturnBaseHandle(Std.UserAttribAllocator* a)
    {
        // Returns its argument unchanged.
        return a;
    }
    internal static unsafe Std.UserAttribAllocatorBase* InitFromBase(Std.UserAttribAllocatorBase* a, Std.UserAttribAllocator* allocator)
    {
        // Zeroes the three pointer words of the base so it starts as an empty vector.
        InitHeaderFields((Std.PointerTriple*)a);
        return a;
    }
    internal static unsafe Std.UserAttribAllocatorProxy* InitAllocatorHandle(Std.UserAttribAllocatorBase* a, Std.UserAttribAllocatorProxy* b)
    {
        // Sets up the base handle of b and returns b as the proxy type.
        InitBaseHandle(b);
        var c = (Std.UserAttribAllocatorProxy*)b;
        return c;
    }
    internal static unsafe Std.ListIteratorBase* InitVectorIterator(Std.ListIteratorBase* a, UserAttribProp* _Parg, Std._Container_base0* _Pvector)
    {
        *(int*)a = (int)_Parg;
        InitIteratorBase((Std._Iterator_base0*)a, (void*)(IntPtr)_Pvector);
        return a;
    }
    internal static unsafe Std.ListIteratorBase* AdvanceIterator(Std.ListIteratorBase* a)
    {
        *(int*)a = *(int*)a + 32;
        var b = a;
        return b;
    }
    internal static unsafe void CopyIterator(Std.ListIteratorBase* a, Std.ListIteratorBase* source)
    {
    }
    internal static unsafe Std.ListHeadPointer* InitCheckedIterator(Std.ListHeadPointer* a, UserAttribProp* _Parg, Std._Container_base0* _Pvector)
    {
        // A checked iterator is set up exactly like a plain vector iterator.
        InitVectorIterator((Std.ListIteratorBase*)a, _Parg, _Pvector);
        return a;
    }
    internal static unsafe Std.ListHeadPointer* OffsetIterator(Std.ListHeadPointer* a, int _Off)
    {
        // Moves by _Off elements of 32 bytes each; a negative offset moves back.
        AdvanceIteratorBy((Std.ListIteratorBase*)a, _Off);
        var b = a;
        return b;
    }
    /// <summary>
    /// Same trim logic as TrimCapacity, applied to RawBuffer: the count at +8 is rounded up to the
    /// step at +16 and the block is resized or freed.
    /// </summary>
    internal static unsafe void TrimStorage(RawBuffer* a)
    {
        int b;
        void* c;
        int e;
        int f;
        f = *(int*)((IntPtr)a + 8) == 0 ? 0 : ((*(int*)((IntPtr)a + 8) - 1 > 0 ? (*(int*)((IntPtr)a + 8) - 1) : 0) / *(int*)((IntPtr)a + 16) + 1) * *(int*)((IntPtr)a + 16);
        b = f;
        e = *(int*)((IntPtr)a + 12) == 0 ? 0 : ((*(int*)((IntPtr)a + 12) - 1 > 0 ? (*(int*)((IntPtr)a + 12) - 1) : 0) / *(int*)((IntPtr)a + 16) + 1) * *(int*)((IntPtr)a + 16);
        var h = (int)e;
        if (b == (int)h && *(int*)((IntPtr)a + 8) <= *(int*)((IntPtr)a + 12))
        {
            return;
        }
        if (b != 0)
        {
            if (*(int*)((IntPtr)a + 4) != 0)
            {
                c = (void*)realloc(*(int*)((IntPtr)a + 4), (uint)b * checked((uint)sizeof(int)));
            }
            else
            {
                c = (void*)malloc((uint)b * checked((uint)sizeof(int)));
            }
            ;
            *(int*)((IntPtr)a + 4) = (int)c;
            *(int*)((IntPtr)a + 12) = b;
        }
        else
        {
            free(*(int*)((IntPtr)a + 4));
            *(int*)((IntPtr)a + 4) = 0;
            *(int*)((IntPtr)a + 12) = 0;
        }
    }
    internal static unsafe void ClearStorage(RawBuffer* a)
    {
        *(int*)((IntPtr)a + 8) = 0;
        TrimStorage(a);
    }
    /// <summary>
    /// Same trim logic applied to RawBufferWide.
    /// </summary>
    internal static unsafe void TrimWideStorage(RawBufferWide* a)
    {
        int b;
        void* c;
        int e;
        int f;
        f = *(int*)((IntPtr)a + 8) == 0 ? 0 : ((*(int*)((IntPtr)a + 8) - 1 > 0 ? (*(int*)((IntPtr)a + 8) - 1) : 0) / *(int*)((IntPtr)a + 16) + 1) * *(int*)((IntPtr)a + 16);
        b = f;
        e = *(int*)((IntPtr)a + 12) == 0 ? 0 : ((*(int*)((IntPtr)a + 12) - 1 > 0 ? (*(int*)((IntPtr)a + 12) - 1) : 0) / *(int*)((IntPtr)a + 16) + 1) * *(int*)((IntPtr)a + 16);
        var h = (int)e;
        if (b == (int)h && *(int*)((IntPtr)a + 8) <= *(int*)((IntPtr)a + 12))
        {
            return;
        }
        if (b != 0)
        {
            if (*(int*)((IntPtr)a + 4) != 0)
            {
                c = (void*)realloc(*(int*)((IntPtr)a + 4), (uint)b * checked((uint)sizeof(int)));
            }
            else
            {
                c = (void*)malloc((uint)b * checked((uint)sizeof(int)));
            }
            ;
            *(int*)((IntPtr)a + 4) = (int)c;
            *(int*)((IntPtr)a + 12) = b;
        }
        else
        {
            free(*(int*)((IntPtr)a + 4));
            *(int*)((IntPtr)a + 4) = 0;
            *(int*)((IntPtr)a + 12) = 0;
        }
    }
    internal static unsafe void ClearWideStorage(RawBufferWide* a)
    {
        *(int*)((IntPtr)a + 8) = 0;
        TrimWideStorage(a);
    }
    internal static unsafe void ClearContainer(Std.MapBaseVector* a)
    {
        // Delegates all teardown of the vector's storage to TidyMapBaseVector.
        TidyMapBaseVector(a);
    }
    internal static unsafe uint GetElementCount(Std.MapBaseVector* a)
    {
        // Element count is (end - begin) >> 2, so 4-byte slots; begin 0x2000 and end 0x2010 give
        // 4.
        var b = (uint)(*(int*)((IntPtr)a + 4) - *(int*)(IntPtr)a >> 2);
        return b;
    }
    internal static unsafe DequeHeader.Iter* InitElementIterator(DequeHeader.Iter* a, DequeHeader* obj, int ind)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)a = (int)obj;
        *(int*)((IntPtr)a + 4) = ind;
        return a;
    }
    internal static unsafe bool IsValidIterator(Std.NodeHeaderOwner* a)
    {
        // A valid iterator is one whose node header is not empty.
        var b = !IsNodeHeaderEmpty((Std.NodeHeader*)(IntPtr)a);
        return b;
    }
    internal static unsafe ListSet.Iter* InitListIterator(ListSet.Iter* a, P_LIST* elem)
    {
        // Forward and reverse list iterators share the same base binding to a list element.
        BindIteratorToList((ListSet.BaseIter*)a, elem);
        return a;
    }
    internal static unsafe ListSet.RIter* InitListReverseIterator(ListSet.RIter* a, P_LIST* elem)
    {
        // The reverse iterator is bound exactly like the forward one; only its type differs.
        BindIteratorToList((ListSet.BaseIter*)a, elem);
        return a;
    }
    internal static unsafe void ResetStorage(Std.DbStructItemVector* a)
    {
        // Storage release is left to TidyDbStructItems.
        TidyDbStructItems(a);
    }
    internal static unsafe uint GetCount(Std.DbStructItemVector* a)
    {
        // Counts 4-byte slots between begin and end.
        var b = (uint)(*(int*)((IntPtr)a + 4) - *(int*)(IntPtr)a >> 2);
        return b;
    }
    internal static unsafe DbItemArray.Iter* InitIndexIterator(DbItemArray.Iter* a, DbItemArray* obj, int ind)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)a = (int)obj;
        *(int*)((IntPtr)a + 4) = ind;
        return a;
    }
    internal static unsafe void ResetTable(Std.SchOrderElemVector* a)
    {
        // Teardown is done by TidySchOrderElems.
        TidySchOrderElems(a);
    }
    internal static unsafe uint GetTableCount(Std.SchOrderElemVector* a)
    {
        // Same pointer-difference count, divided by 4.
        var b = (uint)(*(int*)((IntPtr)a + 4) - *(int*)(IntPtr)a >> 2);
        return b;
    }
    internal static unsafe CursorSet.Iter* InitCursor(CursorSet.Iter* a, CursorSet* obj, int ind)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)a = (int)obj;
        *(int*)((IntPtr)a + 4) = ind;
        return a;
    }
    internal static unsafe void ResetSet(Std.PhElemVector* a)
    {
        // Teardown is done by TidyPhElems.
        TidyPhElems(a);
    }
    internal static unsafe uint GetSetCount(Std.PhElemVector* a)
    {
        // Counts 4-byte slots between begin and end.
        var b = (uint)(*(int*)((IntPtr)a + 4) - *(int*)(IntPtr)a >> 2);
        return b;
    }
    internal static unsafe ArrayHeader.Iter* InitSetIterator(ArrayHeader.Iter* a, ArrayHeader* obj, int ind)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)a = (int)obj;
        *(int*)((IntPtr)a + 4) = ind;
        return a;
    }
    internal static unsafe void ResetSequence(Std.AttribElemVector* a)
    {
        // Teardown is done by TidyAttribElems.
        TidyAttribElems(a);
    }
    internal static unsafe uint GetSequenceCount(Std.AttribElemVector* a)
    {
        // Counts 4-byte slots between begin and end.
        var b = (uint)(*(int*)((IntPtr)a + 4) - *(int*)(IntPtr)a >> 2);
        return b;
    }
    internal static unsafe AttribElemVector.Iter* InitSequenceIterator(AttribElemVector.Iter* a, AttribElemVector* obj, int ind)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)a = (int)obj;
        *(int*)((IntPtr)a + 4) = ind;
        return a;
    }
    internal static unsafe void ResetBlock(Std.AttrValElemVector* a)
    {
        // Teardown is done by TidyAttrValElems.
        TidyAttrValElems(a);
    }
    internal static unsafe uint GetBlockCount(Std.AttrValElemVector* a)
    {
        // Counts 4-byte slots between begin and end.
        var b = (uint)(*(int*)((IntPtr)a + 4) - *(int*)(IntPtr)a >> 2);
        return b;
    }
    internal static unsafe BlockSet.Iter* InitBlockIterator(BlockSet.Iter* a, BlockSet* obj, int ind)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)a = (int)obj;
        *(int*)((IntPtr)a + 4) = ind;
        return a;
    }
    internal static unsafe void ResetNodeList(Std.JBtnElemVector* a)
    {
        // Teardown is done by TidyJBtnElems.
        TidyJBtnElems(a);
    }
    internal static unsafe uint GetNodeListCount(Std.JBtnElemVector* a)
    {
        // Counts 4-byte slots between begin and end.
        var b = (uint)(*(int*)((IntPtr)a + 4) - *(int*)(IntPtr)a >> 2);
        return b;
    }
    internal static unsafe ConditionHeader.Iter* InitNodeIterator(ConditionHeader.Iter* a, ConditionHeader* obj, int ind)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)a = (int)obj;
        *(int*)((IntPtr)a + 4) = ind;
        return a;
    }
    internal static unsafe AttribList.Iter* InitPathIterator(AttribList.Iter* a, AttribList* obj, int ind)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)a = (int)obj;
        *(int*)((IntPtr)a + 4) = ind;
        return a;
    }
    internal static unsafe void ResetPathList(Std.ScheduleVector* a)
    {
        // Teardown is done by TidySchedules.
        TidySchedules(a);
    }
    internal static unsafe uint GetPathListCount(Std.ScheduleVector* a)
    {
        // Counts 4-byte slots between begin and end.
        var b = (uint)(*(int*)((IntPtr)a + 4) - *(int*)(IntPtr)a >> 2);
        return b;
    }
    internal static unsafe AllocatorHeader.Iter* InitPathCursor(AllocatorHeader.Iter* a, AllocatorHeader* obj, int ind)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)a = (int)obj;
        *(int*)((IntPtr)a + 4) = ind;
        return a;
    }
    internal static unsafe void ResetRing(Std.NetworkVector* a)
    {
        // Teardown is done by TidyNetworks.
        TidyNetworks(a);
    }
    internal static unsafe uint GetRingCount(Std.NetworkVector* a)
    {
        // Counts 4-byte slots between begin and end.
        var b = (uint)(*(int*)((IntPtr)a + 4) - *(int*)(IntPtr)a >> 2);
        return b;
    }
    internal static unsafe NetworkList.Iter* InitRingIterator(NetworkList.Iter* a, NetworkList* obj, int ind)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)a = (int)obj;
        *(int*)((IntPtr)a + 4) = ind;
        return a;
    }
    internal static unsafe void ResetStack(Std.ClockElemVector* a)
    {
        // Teardown is done by TidyClockElems.
        TidyClockElems(a);
    }
    internal static unsafe uint GetStackCount(Std.ClockElemVector* a)
    {
        // Counts 4-byte slots between begin and end.
        var b = (uint)(*(int*)((IntPtr)a + 4) - *(int*)(IntPtr)a >> 2);
        return b;
    }
    internal static unsafe ClockList.Iter* InitStackIterator(ClockList.Iter* a, ClockList* obj, int ind)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)a = (int)obj;
        *(int*)((IntPtr)a + 4) = ind;
        return a;
    }
    internal static unsafe bool HasStackItems(Std.ClockHeadOwner* a)
    {
        // True when the clock head is not empty.
        var b = !IsClockHeadEmpty((Std.BmrHolder*)(IntPtr)a);
        return b;
    }
    internal static unsafe ListProxy.Iter* InitSetNodeIterator(ListProxy.Iter* a, PLAY_X_SET_ELEM* elem)
    {
        // Forward and reverse set iterators share this element binding.
        BindPlayXSetIteratorToElem((ListProxy.BaseIter*)a, elem);
        return a;
    }
    internal static unsafe ListProxy.RIter* InitSetReverseIterator(ListProxy.RIter* a, PLAY_X_SET_ELEM* elem)
    {
        BindPlayXSetIteratorToElem((ListProxy.BaseIter*)a, elem);
        return a;
    }
    /// <summary>
    /// Releases the element list first. The object's own memory is freed only when bit 0 of flags is
    /// set. The pointer is returned either way, so callers must not touch it after a deleting call.
    /// </summary>
    internal static unsafe void* DestroySyncInfo(CAT_SYNC_INFO* a, uint flags)
    {
        // The element list is destroyed while the object's memory is still valid; freeing first
        // would leave that list unreachable.
        ReleaseSyncInfo(a);
        if ((flags & 1) != 0)
            delete((void*)a);
        var b = (void*)a;
        return b;
    }
    internal static unsafe void ReleaseSyncInfo(CAT_SYNC_INFO* a)
    {
        // The element list is embedded at offset 4 of the sync info.
        DestroyElementList((ElementListBase*)((IntPtr)a + 4));
    }
    /// <summary>
    /// Same trim logic applied to KeyBuffer: the count is rounded up to the step and the block is
    /// resized or freed to match.
    /// </summary>
    internal static unsafe void TrimKeyStorage(KeyBuffer* a)
    {
        int b;
        void* c;
        int e;
        int f;
        f = *(int*)((IntPtr)a + 8) == 0 ? 0 : ((*(int*)((IntPtr)a + 8) - 1 > 0 ? (*(int*)((IntPtr)a + 8) - 1) : 0) / *(int*)((IntPtr)a + 16) + 1) * *(int*)((IntPtr)a + 16);
        b = f;
        e = *(int*)((IntPtr)a + 12) == 0 ? 0 : ((*(int*)((IntPtr)a + 12) - 1 > 0 ? (*(int*)((IntPtr)a + 12) - 1) : 0) / *(int*)((IntPtr)a + 16) + 1) * *(int*)((IntPtr)a + 16);
        var h = (int)e;
        if (b == (int)h && *(int*)((IntPtr)a + 8) <= *(int*)((IntPtr)a + 12))
        {
            return;
        }
        if (b != 0)
        {
            if (*(int*)((IntPtr)a + 4) != 0)
            {
                c = (void*)realloc(*(int*)((IntPtr)a + 4), (uint)b * checked((uint)sizeof(int)));
            }
            else
            {
                c = (void*)malloc((uint)b * checked((uint)sizeof(int)));
            }
            ;
            *(int*)((IntPtr)a + 4) = (int)c;
            *(int*)((IntPtr)a + 12) = b;
        }
        else
        {
            free(*(int*)((IntPtr)a + 4));
            *(int*)((IntPtr)a + 4) = 0;
            *(int*)((IntPtr)a + 12) = 0;
        }
    }
    internal static unsafe Std.AngVector* InitListDefault(Std.AngVector* a)
    {
        // Default construction is handed to the base routine.
        PassThroughAomBase((Std.AngVectorBase*)a);
        return a;
    }
    internal static unsafe Std.AngVector* InitListCopy(Std.AngVector* a, Std.AngVectorBase* _Right)
    {
        // Copy construction assigns from _Right through the base routine.
        AssignAomBase((Std.AngVectorBase*)a, _Right);
        return a;
    }
    internal static unsafe Std.AngVectorBase* CopyListAllocator(Std.AngVectorBase* a, Std.AngVectorBase* _Al)
    {
        // The argument order is source first and destination second, so _Al's allocator is copied
        // into a.
        CopyAomAllocator(_Al, a);
        var b = (Std.AngVectorBase*)a;
        return b;
    }
    internal static unsafe Std.BnjAllocator* InitSetDefault(Std.BnjAllocator* a)
    {
        // Default construction is handed to the base routine.
        PassThroughBnkBase((Std.BnjVectorBase*)a);
        return a;
    }
    internal static unsafe Std.BnjAllocator* InitSetCopy(Std.BnjAllocator* a, Std.BnjVectorBase* _Right)
    {
        AssignBnkBase((Std.BnjVectorBase*)a, _Right);
        return a;
    }
    internal static unsafe Std.BnjVectorBase* CopySetAllocator(Std.BnjVectorBase* a, Std.BnjVectorBase* _Al)
    {
        // Copies from _Al into a, then returns a as its base type.
        CopyBnkAllocator(_Al, a);
        var b = (Std.BnjVectorBase*)a;
        return b;
    }
    internal static unsafe bool HasBckEntries(srutil.BckSlot* a)
    {
        // True when the word at +4 is nonzero.
        var b = *(int*)((IntPtr)a + 4) != 0;
        return b;
    }
    internal static unsafe bool HasBclEntries(srutil.BclSlot* a)
    {
        var b = *(int*)((IntPtr)a + 4) != 0;
        return b;
    }
    internal static unsafe void AssignSharedHandle(Std.BkqBuffer* a, Std.BkqBuffer* _Right)
    {
        // Swaps the reference-count pointers at +4 and then the context pointers at 0, so
        // ownership moves between the two handles without any count changing.
        SwapRefCount((Std._Ref_count_base**)((IntPtr)a + 4), (Std._Ref_count_base**)((IntPtr)_Right + 4));
        SwapContextPointer((SqlContext**)a, (SqlContext**)_Right);
    }
    internal static unsafe bool HasBcpEntries(srutil.BcpSlot* a)
    {
        var b = *(int*)((IntPtr)a + 4) != 0;
        return b;
    }
    internal static unsafe bool HasBcqEntries(srutil.BcqSlot* a)
    {
        var b = *(int*)((IntPtr)a + 4) != 0;
        return b;
    }
    internal static unsafe bool HasBcvEntries(srutil.BcvSlot* a)
    {
        var b = *(int*)((IntPtr)a + 4) != 0;
        return b;
    }
    internal static unsafe bool HasBcwEntries(srutil.BcwSlot* a)
    {
        var b = *(int*)((IntPtr)a + 4) != 0;
        return b;
    }
    internal static unsafe bool HasBcyEntries(srutil.AttribKeyCompareState* a)
    {
        var b = *(int*)((IntPtr)a + 4) != 0;
        return b;
    }
    internal static unsafe bool HasBczEntries(srutil.AttribKeyHashState* a)
    {
        var b = *(int*)((IntPtr)a + 4) != 0;
        return b;
    }
    internal static unsafe bool HasBdaEntries(srutil.AttrValueTableCore* a)
    {
        var b = *(int*)((IntPtr)a + 4) != 0;
        return b;
    }
    internal static unsafe bool HasBdbEntries(srutil.AttrValueTableIndex* a)
    {
        var b = *(int*)((IntPtr)a + 4) != 0;
        return b;
    }
    /// <summary>
    /// Stores the node pointer in the word at +16.
    /// </summary>
    internal static unsafe void SetOwnerPointer(Std.ClientListHeader* a, Std.ClientListNode* _Ptr)
    {
        *(int*)((IntPtr)a + 16) = (int)_Ptr;
    }
    internal static unsafe bool IsSelfOwned(Std.ClientListHeader* a)
    {
        // True when the word at +16 holds the header's own address.
        var b = (uint)*(int*)((IntPtr)a + 16) == (uint)a;
        return b;
    }
    internal static unsafe void InitBijBuffer(CountedItemA* a)
    {
        *(int*)((IntPtr)a + 8) = 0;
        *(int*)((IntPtr)a + 12) = 0;
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)((IntPtr)a + 16) = 1024;
    }
    internal static unsafe void InitBilBuffer(CountedItemB* a)
    {
        *(int*)((IntPtr)a + 8) = 0;
        *(int*)((IntPtr)a + 12) = 0;
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)((IntPtr)a + 16) = 1024;
    }
    internal static unsafe void InitBinBuffer(CountedItemC* a)
    {
        *(int*)((IntPtr)a + 8) = 0;
        *(int*)((IntPtr)a + 12) = 0;
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)((IntPtr)a + 16) = 1024;
    }
    internal static unsafe void InitBipBuffer(CountedItemD* a)
    {
        *(int*)((IntPtr)a + 8) = 0;
        *(int*)((IntPtr)a + 12) = 0;
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)((IntPtr)a + 16) = 1024;
    }
    internal static unsafe bool HasScheduleRoot(srutil.ScheduleHeader* a)
    {
        // Root word at +4; zero means no entries.
        var b = *(int*)((IntPtr)a + 4) != 0;
        return b;
    }
    internal static unsafe bool HasScheduleNodeRoot(srutil.ScheduleNodeHeader* a)
    {
        var b = *(int*)((IntPtr)a + 4) != 0;
        return b;
    }
    internal static unsafe bool HasNetworkRoot(srutil.NetworkHeader* a)
    {
        var b = *(int*)((IntPtr)a + 4) != 0;
        return b;
    }
    internal static unsafe bool HasNetworkNodeRoot(srutil.NetworkNodeHeader* a)
    {
        var b = *(int*)((IntPtr)a + 4) != 0;
        return b;
    }
    internal static unsafe bool HasClockRoot(srutil.ClockHeader* a)
    {
        var b = *(int*)((IntPtr)a + 4) != 0;
        return b;
    }
    internal static unsafe bool HasClockNodeRoot(srutil.ClockNodeHeader* a)
    {
        var b = *(int*)((IntPtr)a + 4) != 0;
        return b;
    }
    internal static unsafe uint GetSlotCount(Std.StdContainer* a)
    {
        // Capacity in 32-byte slots from the words at +8 and +4; a difference of 0x100 bytes gives
        // 8.
        var b = (uint)((int)(*(int*)((IntPtr)a + 8) - *(int*)((IntPtr)a + 4)) >> 5);
        return b;
    }
    internal static unsafe uint ComputeGrowth(Std.StdContainer* a, uint _Count)
    {
        uint b;
        uint c;
        // The base for growth is the current count.
        b = GetWideVectorCount(a);
        // Grows by half, b + b/2, unless that would pass the maximum size, in which case it gives
        // 0. For example 10 gives 15.
        c = GetMaxSize(a) - b / 2 < b ? 0 : b + b / 2;
        b = (uint)c;
        // The result is never below the requested count, so a request of 20 on size 10 yields 20,
        // and a 0 from the overflow guard is replaced by the request.
        if (b < _Count)
            b = _Count;
        c = (uint)b;
        return c;
    }
    internal static unsafe Std.UserAttribAllocatorProxy* InitBaseHandle(Std.UserAttribAllocatorProxy* a)
    {
        ReturnBaseHandle((Std.UserAttribAllocator*)a);
        return a;
    }
    internal static unsafe void ReleaseRange(Std.UserAttribAllocatorProxy* a, UserAttribProp* _Ptr, uint _Count)
    {
        // Passes the block and its element count to FreeUserAttribBlock.
        FreeUserAttribBlock((Std.UserAttribAllocator*)a, (UserAttribProp*)_Ptr, _Count);
    }
    internal static unsafe Std.PointerTriple* InitHeaderFields(Std.PointerTriple* a)
    {
        *(int*)a = 0;
        *(int*)((IntPtr)a + 4) = 0;
        *(int*)((IntPtr)a + 8) = 0;
        return a;
    }
    internal static unsafe Std.ListIteratorBase* AdvanceIteratorBy(Std.ListIteratorBase* a, int _Off)
    {
        *(int*)a = *(int*)a + _Off * 32;
        var b = a;
        return b;
    }
    internal static unsafe Std.UserAttribHead* ResetAuxCount(Std.UserAttribHead* a)
    {
        *(int*)((IntPtr)a + 16) = 0;
        return a;
    }
    internal static unsafe void ResetAux(Std.UserAttribHead* a)
    {
        ReleaseUserAttribHead(a);
    }
    internal static unsafe void ResetLinks(Std.SelfLinkHead* a)
    {
        ReleaseSelfLinkHead(a);
    }
    internal static unsafe void MoveAssignVector(Std.MapBaseVector* a, Std.MapBaseVector* _Right, Std.AllocatorTag2 tag)
    {
        // The container bases are swapped before the storage words are taken.
        SwapContainerBase((Std._Container_base0*)a, (Std._Container_base0*)_Right);
        *(int*)a = *(int*)_Right;
        *(int*)((IntPtr)a + 4) = *(int*)((IntPtr)_Right + 4);
        *(int*)((IntPtr)a + 8) = *(int*)((IntPtr)_Right + 8);
        *(int*)_Right = 0;
        *(int*)((IntPtr)_Right + 4) = 0;
        *(int*)((IntPtr)_Right + 8) = 0;
    }
    internal static unsafe bool ContainsSlot(Std.MapBaseVector* a, MAP_BASE** _Ptr)
    {
        // Half-open range test: begin <= ptr < end, compared as unsigned addresses.
        var b = !((UInt32)_Ptr >= (UInt32)(*(int*)((IntPtr)a + 4))) && (UInt32)(*(int*)a) <= (UInt32)_Ptr;
        return b;
    }
    internal static unsafe void ReserveVector(Std.MapBaseVector* a, uint _Count)
    {
        // Reallocates only when the current capacity is below the request.
        if (GetMapBaseCount(a) < _Count)
        {
            // Raises the length error when size + count would pass the maximum size.
            if (GetMapBaseMaxSize(a) - GetElementCount(a) < _Count)
                ThrowMapBaseLengthError(a);
            // The growth capacity is computed for size + count and the vector is reallocated to
            // it.
            ReallocateMapBase(a, GetMapBaseGrowthCapacity(a, GetElementCount(a) + _Count));
        }
    }
}
