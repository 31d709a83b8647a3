/*
 * Native-memory helpers that work directly on the raw layouts of a few container and stream types:
 * a growable array of 208-byte StreamConnectInfo records, a growable array of 592-byte
 * _WIN32_FIND_DATAW entries, a binary node tree with a nil flag per node, and a string stream
 * buffer. Each array is three 4-byte pointers (first, last, end of storage), so counts,
 * capacities, iterators and bounds tests are pointer differences divided by the element size, and
 * every offset assumes 4-byte pointers. Reserve calls size a new block with the growth helpers and
 * hand it to the native reallocation routines, while allocation goes through the size-capped array
 * allocators. The stream buffer keeps a state word at offset 60, built by ConvertOpenMode, and a
 * high-water pointer at offset 56; AssignStreamBuffer sets both up, ReadBuffered reads them and
 * ResetStreamState clears them. Many of the remaining members only pass a pointer through or
 * return a fixed limit.
 */
using System;
using System.Runtime.InteropServices;

internal partial class EngineGlobals
{
    /// <summary>
    /// Copies a sound data source in two parts: the reference part at offset 0 goes through
    /// GetSndDataSourceRef, then the 4-byte fields at offsets 4 and 8 are copied as plain ints.
    /// Target is returned so calls can be chained.
    /// </summary>
    internal static unsafe SND_SRC_DATA_SOURCE* CopySourceData(SND_SRC_DATA_SOURCE* target, SND_SRC_DATA_SOURCE* source)
    {
        GetSndDataSourceRef((SOME_SND_DATA_SOURCE*)target, (SOME_SND_DATA_SOURCE*)source);
        *(int*)((byte*)target + 4) = *(int*)((byte*)source + 4);
        *(int*)((byte*)target + 8) = *(int*)((byte*)source + 8);
        return target;
    }

    /// <summary>
    /// Runs xxv on the object and also frees its memory only when bit 0 of flags is set. The same
    /// pointer comes back in both cases, so after a freeing call it may be compared but must not be
    /// dereferenced.
    /// </summary>
    internal static unsafe void* DestroySourceData(SND_SRC_DATA_SOURCE* source, uint flags)
    {
        xxv(source);
        if ((flags & 1u) != 0u)
        {
            delete((void*)source);
        }
        return (void*)source;
    }

    /// <summary>
    /// Reads the 64-bit offset stored at byte 16 of the target record.
    /// </summary>
    internal static unsafe long GetFileTargetOffset(SND_FILE_TARGET* target)
    {
        return *(long*)((byte*)target + 16);
    }

    /// <summary>
    /// Same teardown pattern as DestroySourceData, with xxu as the cleanup step; bit 0 of flags
    /// decides whether the block is also deleted.
    /// </summary>
    internal static unsafe void* DestroyCopyConvertInfo(COPY_CONVERT_INFO* info, uint flags)
    {
        xxu(info);
        if ((flags & 1u) != 0u)
        {
            delete((void*)info);
        }
        return (void*)info;
    }

    internal static unsafe br_wstring* AssignWideString(br_wstring* target, br_wstring* source)
    {
        // The value ulm produces from the source is handed to lmt together with target, and target
        // is returned for chaining.
        lmt((Std.NativeStreamStringRef*)target, ulm((Std.NativeStreamStringRef*)source));
        return target;
    }

    /// <summary>
    /// Copies count signed bytes into a new managed array and keeps each bit pattern unchanged, so
    /// -1 becomes 255. A count of 0 gives an empty array. A count above int.MaxValue turns negative
    /// in the cast, and creating the array then throws.
    /// </summary>
    internal static unsafe byte[] GetData(sbyte* pData, uint count)
    {
        byte[] data = new byte[(int)count];
        for (uint index = 0u; index < count; index++)
        {
            data[(int)index] = (byte)pData[index];
        }
        return data;
    }

    /// <summary>
    /// Takes strLen bytes from the native string's buffer and returns them as Base64; for example
    /// the bytes 0x01 0x02 0x03 encode to AQID. A negative strLen reaches GetData as a value above
    /// int.MaxValue, so array creation throws.
    /// </summary>
    internal static unsafe string Base64Encode(NativeStrings.AnsiString* encodeStr, int strLen)
    {
        byte[] data = GetData(xws((NativeStrings.NativeStringFieldPtr*)encodeStr), (uint)strLen);
        return Convert.ToBase64String(data);
    }

    /// <summary>
    /// Returns local wall-clock time in 100-nanosecond ticks. The value jumps when the local clock
    /// or time zone changes, so it is not a monotonic timer.
    /// </summary>
    internal static long GetInt64TimeTicks()
    {
        DateTime now = DateTime.Now;
        return now.Ticks;
    }

    internal static unsafe sbyte* GetStringData(Std.NarrowString* value)
    {
        return lop((Std.StringStorage*)value);
    }

    internal static unsafe Std.NativeStreamStringRef* AppendCString(Std.NativeStreamStringRef* target, char* _Ptr)
    {
        return lor(target, _Ptr);
    }

    /// <summary>
    /// Ensures room for _Count elements in total, not _Count more. Nothing happens if capacity
    /// already reaches _Count. Otherwise wfc is called first when the wey limit is below _Count,
    /// and wfa is then asked for exactly _Count with no extra growth. ReserveStreams is the variant
    /// that adds the request to the current size.
    /// </summary>
    internal static unsafe void ReserveIfNeeded(Std.VectorSentinel* vector, uint _Count)
    {
        if (GetStreamCapacity(vector) < _Count)
        {
            if (wey(vector) < _Count)
            {
                wfc(vector);
            }
            wfa(vector, _Count);
        }
    }

    internal static unsafe Std.StreamIterator* GetBeginIterator(Std.VectorSentinel* vector, Std.StreamIterator* result)
    {
        // The first pointer at offset 0 becomes the iterator position, and the vector itself is
        // recorded as the iterator's container.
        InitStreamIteratorAt(result, (StreamConnectInfo*)*(int*)vector, (Std._Container_base0*)vector);
        return result;
    }

    internal static unsafe Std.StreamIterator* GetEndIterator(Std.VectorSentinel* vector, Std.StreamIterator* result)
    {
        // Uses the last pointer at offset 4, one element past the final stream, so this iterator
        // must not be dereferenced.
        InitStreamIteratorAt(result, (StreamConnectInfo*)*(int*)((byte*)vector + 4), (Std._Container_base0*)vector);
        return result;
    }

    internal static unsafe uint GetStreamCount(Std.VectorSentinel* vector)
    {
        // Size is (last - first) / 208. For example, pointers 0x1000 and 0x1270 are 624 bytes
        // apart and give 3 streams. An empty or never-allocated vector has equal pointers and
        // gives 0.
        return (uint)((*(int*)((byte*)vector + 4) - *(int*)vector) / 208);
    }

    internal static unsafe StreamConnectInfo* GetStreamAt(Std.VectorSentinel* vector, uint _Pos)
    {
        // Indexes by byte arithmetic from first with no bounds check, so _Pos 2 gives first + 416.
        // Positions at or past GetStreamCount point outside the live elements.
        return (StreamConnectInfo*)(*(int*)vector + (int)(_Pos * 208u));
    }

    internal static unsafe StreamConnectInfo* GetStreamAtPosition(Std.VectorSentinel* vector, uint _Pos)
    {
        // Same computation as GetStreamAt, also without a bounds check.
        return (StreamConnectInfo*)(*(int*)vector + (int)(_Pos * 208u));
    }

    internal static unsafe void ClearStreams(Std.VectorSentinel* vector)
    {
        // xjr runs on the container base, vsp then receives the live range [first, last), and last
        // is finally set back to first. The end-of-storage pointer at offset 8 is untouched, so
        // capacity survives and later inserts reuse the same block.
        xjr((Std._Container_base0*)vector);
        vsp(vector, *(int*)vector, *(int*)((byte*)vector + 4));
        *(int*)((byte*)vector + 4) = *(int*)vector;
    }

    internal static unsafe StreamConnectInfo* GetIteratorTarget(Std.StreamIterator* iterator)
    {
        // Reads the raw element pointer held in the iterator's first field.
        return (StreamConnectInfo*)*(int*)iterator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIteratorNotEqual(Std.StreamIterator* iterator, Std.StreamIterator* _Right)
    {
        bool result;

        // Plain negation of AreIteratorsEqual, so only positions are compared and containers are
        // not.
        if (!AreIteratorsEqual(iterator, _Right))
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    internal static unsafe void ClearEntries(Std.FindDataVector* entries)
    {
        // The whole clear is delegated to wfj; unlike ClearStreams, no pointer field is written
        // here.
        wfj(entries);
    }

    internal static unsafe Std.FindDataIterator* GetFirstEntry(Std.FindDataVector* entries, Std.FindDataIterator* result)
    {
        // Mirrors GetBeginIterator for the find-data vector, whose elements are 592 bytes.
        InitFindDataIterator(result, (_WIN32_FIND_DATAW*)*(int*)entries, (Std._Container_base0*)entries);
        return result;
    }

    internal static unsafe Std.FindDataIterator* GetEndEntry(Std.FindDataVector* entries, Std.FindDataIterator* result)
    {
        // One-past-the-end position, taken from the last pointer at offset 4.
        InitFindDataIterator(result, (_WIN32_FIND_DATAW*)*(int*)((byte*)entries + 4), (Std._Container_base0*)entries);
        return result;
    }

    internal static unsafe uint GetEntryCount(Std.FindDataVector* entries)
    {
        // (last - first) / 592; two entries span 1184 bytes and give 2.
        return (uint)((*(int*)((byte*)entries + 4) - *(int*)entries) / 592);
    }

    internal static unsafe int ReadBuffered(Std.StringStreamBuffer* buffer)
    {
        Std.StreamBufferBase* streamBuffer = (Std.StreamBufferBase*)buffer;
        int result;

        // A null xxa result means no read area exists, so the result is end-of-file.
        if (xxa(streamBuffer) == null)
        {
            result = GetEofValue();
        }
        else if (xxa(streamBuffer) < xxd(streamBuffer))
        {
            // While xxa is below xxd an unread byte is already available, and it is returned
            // through GetByteValue without changing the buffer.
            result = GetByteValue(xxa(streamBuffer));
        }
        else if ((*(int*)((byte*)buffer + 60) & 4) != 0 || xxc(streamBuffer) == null || xxc(streamBuffer) <= xxa(streamBuffer) && !((uint)(*(int*)((byte*)buffer + 56)) > (uint)xxa(streamBuffer)))
        {
            // End-of-file is returned when state bit 4 is set (ConvertOpenMode sets it when input
            // was not requested), when xxc is null, or when neither xxc nor the high-water pointer
            // at offset 56 lies beyond xxa. In each of these cases there is no written data left
            // to expose.
            result = GetEofValue();
        }
        else
        {
            // Written data exists past xxa. The high-water pointer is first raised to xxc if it
            // lags, so it never moves backward; a mark of 0x100 with xxc at 0x140 becomes 0x140.
            if (!((uint)(*(int*)((byte*)buffer + 56)) >= (uint)xxc(streamBuffer)))
            {
                *(int*)((byte*)buffer + 56) = (int)xxc(streamBuffer);
            }
            // xxf gets xwz, the current xxa and the high-water pointer as its new three-pointer
            // area, and then the byte at xxa is read.
            xxf(streamBuffer, xwz(streamBuffer), xxa(streamBuffer), (sbyte*)*(int*)((byte*)buffer + 56));
            result = GetByteValue(xxa(streamBuffer));
        }
        return result;
    }

    internal static unsafe _WIN32_FIND_DATAW* GetFindDataTarget(Std.FindDataConstIterator* iterator)
    {
        // Reads the element pointer and passes it through ForwardFindDataPointer, which returns it
        // unchanged.
        return ForwardFindDataPointer(GetFindDataPointer(iterator));
    }

    /// <summary>
    /// Moves one entry forward by adding 592 bytes. There is no end check, so callers compare
    /// against GetEndEntry before dereferencing.
    /// </summary>
    internal static unsafe Std.FindDataConstIterator* AdvanceFindData(Std.FindDataConstIterator* iterator)
    {
        *(int*)iterator = *(int*)iterator + 592;
        return iterator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFindDataNotEqual(Std.FindDataConstIterator* iterator, Std.FindDataConstIterator* _Right)
    {
        bool result;

        if (!AreFindDataIteratorsEqual(iterator, _Right))
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Initialises the tree head through InitIteratorFromBase with the given argument and
    /// allocator, and returns head for chaining.
    /// </summary>
    internal static unsafe Std.TreeHeader* ConstructTreeHead(Std.TreeHeader* head, Std.IteratorBase* _Parg, Std.MapAllocator* _Al)
    {
        InitIteratorFromBase((Std.MapBase3*)head, _Parg, _Al);
        return head;
    }

    internal static unsafe Std.TreeIterator* InsertKeyValue(Std.TreeHeader* tree, Std.TreeIterator* result, int* _Keyval)
    {
        // wgb is called with the tree and the key, and the node it returns is wrapped into an
        // iterator whose container is the tree.
        InitTreeIterator(result, wgb(tree, _Keyval), (Std.ListHeaderNode*)tree);
        return result;
    }

    internal static unsafe int* FindNodeValue(Std.TreeHeader* tree, Std.TreeNode3* _Pnode)
    {
        // The node's value area is reinterpreted as an int pointer through GetNodeKeyPointer, so
        // the key is read from the first 4 bytes of the value.
        return GetNodeKeyPointer(tree, GetNodeHeaderPtr(_Pnode));
    }

    internal static unsafe Std.MapAllocator* ReturnSameAllocator(Std.MapAllocator* allocator)
    {
        return allocator;
    }

    internal static unsafe uint GetStreamCapacity(Std.VectorSentinel* vector)
    {
        // Capacity is (end - first) / 208, the number of records the current block holds before
        // another allocation is needed.
        return (uint)((*(int*)((byte*)vector + 8) - *(int*)vector) / 208);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsStreamPointerValid(Std.VectorSentinel* vector, StreamConnectInfo* _Ptr)
    {
        bool result;

        // True only when first <= _Ptr < last. The last pointer itself and any spare capacity
        // count as outside, so with first 0x1000 and last 0x11A0 a pointer of 0x11A0 is rejected.
        // Unsigned comparisons keep high addresses in the right order.
        if (!((uint)_Ptr >= (uint)(*(int*)((byte*)vector + 4))) && !((uint)(*(int*)vector) > (uint)_Ptr))
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Makes room for _Count more streams beyond the current size. Example: capacity 10 with 8 used
    /// and _Count 5 leaves only 2 free, so wfa receives GetStreamGrowthCapacity(13), which is 15
    /// because growing by half already covers 13.
    /// </summary>
    internal static unsafe void ReserveStreams(Std.VectorSentinel* vector, uint _Count)
    {
        if (GetStreamFreeCount(vector) < _Count)
        {
            // wfc runs first when the allowance left under wey cannot cover the request.
            if (wey(vector) - GetStreamCount(vector) < _Count)
            {
                wfc(vector);
            }
            wfa(vector, GetStreamGrowthCapacity(vector, GetStreamCount(vector) + _Count));
        }
    }

    /// <summary>
    /// Has an empty body, so a call with any range has no effect.
    /// </summary>
    internal static unsafe void NoOpStreamRange(Std.VectorSentinel* vector, StreamConnectInfo* first, StreamConnectInfo* last)
    {
    }

    internal static unsafe Std.StreamAllocatorHolder* InitializeStreamAllocator(Std.StreamAllocatorHolder* holder, Std.StreamAllocatorBase* allocator)
    {
        // The allocator argument is ignored; only the three pointer fields are zeroed, which
        // leaves an empty vector with no storage.
        ClearVectorFields((Std.VectorFields*)holder);
        return holder;
    }

    /// <summary>
    /// Stores the element pointer as a 4-byte value, then lets InitIteratorBase record the owning
    /// container.
    /// </summary>
    internal static unsafe Std.StreamIterator* InitStreamIteratorAt(Std.StreamIterator* iterator, StreamConnectInfo* _Parg, Std._Container_base0* _Pvector)
    {
        *(int*)iterator = (int)_Parg;
        InitIteratorBase((Std._Iterator_base0*)iterator, (void*)_Pvector);
        return iterator;
    }

    /// <summary>
    /// Steps forward one 208-byte StreamConnectInfo record with no bound check.
    /// </summary>
    internal static unsafe Std.StreamIterator* AdvanceStreamIterator(Std.StreamIterator* iterator)
    {
        *(int*)iterator = *(int*)iterator + 208;
        return iterator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreIteratorsEqual(Std.StreamIterator* iterator, Std.StreamIterator* _Right)
    {
        // Only the stored positions are compared. NoOpIteratorCheck has an empty body, so
        // iterators from different vectors are not rejected.
        NoOpIteratorCheck(iterator, _Right);
        bool result;

        if (*(int*)iterator == *(int*)_Right)
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEntryPointerValid(Std.FindDataVector* entries, _WIN32_FIND_DATAW* _Ptr)
    {
        bool result;

        // Same half-open test as IsStreamPointerValid, using the find-data vector's first and last
        // pointers.
        if (!((uint)_Ptr >= (uint)(*(int*)((byte*)entries + 4))) && !((uint)(*(int*)entries) > (uint)_Ptr))
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Same logic as ReserveStreams for 592-byte find-data entries: wgk is the limit, wgo runs when
    /// that limit is too small, and wgn receives the grown capacity.
    /// </summary>
    internal static unsafe void ReserveEntries(Std.FindDataVector* entries, uint _Count)
    {
        if (GetEntryFreeCount(entries) < _Count)
        {
            if (wgk(entries) - GetEntryCount(entries) < _Count)
            {
                wgo(entries);
            }
            wgn(entries, GetEntryGrowthCapacity(entries, GetEntryCount(entries) + _Count));
        }
    }

    internal static unsafe void NoOpEntryRange(Std.FindDataVector* entries, _WIN32_FIND_DATAW* first, _WIN32_FIND_DATAW* last)
    {
    }

    internal static unsafe Std.FindDataAllocator* ReturnSameAllocatorRef(Std.FindDataAllocator* allocator)
    {
        return allocator;
    }

    internal static unsafe Std.FindDataAllocatorHolder* InitializeNameAllocator(Std.FindDataAllocatorHolder* holder, Std.FindDataAllocator* allocator)
    {
        // The allocator argument is ignored; the three pointers start at zero.
        InitializeNameState((Std.FindDataVectorFields*)holder);
        return holder;
    }

    internal static unsafe Std.FindDataVectorAllocator* ResetNameAllocator(Std.FindDataAllocatorHolder* holder, Std.FindDataVectorAllocator* result)
    {
        // The holder is not read; result passes through ResetNameAllocatorState, which only
        // forwards it.
        ResetNameAllocatorState(result);
        return result;
    }

    internal static unsafe void ResetStreamState(Std.StringStreamBuffer* buffer)
    {
        Std.StreamBufferBase* streamBuffer = (Std.StreamBufferBase*)buffer;
        // State bit 1 is set by AssignStreamBuffer only after it allocated a block, so only then
        // is a block released here.
        if ((*(int*)((byte*)buffer + 60) & 1) != 0)
        {
            sbyte* end;

            // The block length runs from xwz to xxg when xxc is non-null, and to xxd otherwise.
            // lrz then frees that many bytes through the allocator stored at offset 64.
            if (xxc(streamBuffer) != null)
            {
                end = xxg(streamBuffer);
            }
            else
            {
                end = xxd(streamBuffer);
            }
            lrz((Std.ByteAllocator*)((byte*)buffer + 64), xwz(streamBuffer), (uint)(int)(end - xwz(streamBuffer)));
        }
        // Both three-pointer areas are cleared, the high-water pointer is zeroed and bit 1 is
        // dropped with & -2, so a second call finds nothing to free.
        xxf(streamBuffer, null, null, null);
        xxi(streamBuffer, null, null);
        *(int*)((byte*)buffer + 56) = 0;
        *(int*)((byte*)buffer + 60) = *(int*)((byte*)buffer + 60) & -2;
    }

    internal static unsafe Std.FindDataIterator* InitFindDataIterator(Std.FindDataIterator* iterator, _WIN32_FIND_DATAW* _Parg, Std._Container_base0* _Pvector)
    {
        InitFindDataAt((Std.FindDataConstIterator*)iterator, _Parg, _Pvector);
        return iterator;
    }

    internal static unsafe _WIN32_FIND_DATAW* GetFindDataPointer(Std.FindDataConstIterator* iterator)
    {
        // Reads the raw entry pointer from the iterator's first field.
        return (_WIN32_FIND_DATAW*)*(int*)iterator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreFindDataIteratorsEqual(Std.FindDataConstIterator* iterator, Std.FindDataConstIterator* _Right)
    {
        NoOpFindDataCheck(iterator, _Right);
        bool result;

        if (*(int*)iterator == *(int*)_Right)
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Puts the 64-bit offset at byte 0 and zeroes the second 64-bit field at byte 8 and the int at
    /// byte 16. GetOffsetSum adds the first two fields, so a position built from 500 reports 500.
    /// </summary>
    internal static unsafe Std.StreamPosition* InitOffsetState(Std.StreamPosition* position, long _Off)
    {
        *(long*)position = _Off;
        *(long*)((byte*)position + 8) = 0L;
        *(int*)((byte*)position + 16) = 0;
        return position;
    }

    internal static unsafe long GetOffsetSum(Std.StreamPosition* position)
    {
        return *(long*)position + *(long*)((byte*)position + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSentryOk(Std.BasicStream.sentry* sentry)
    {
        // The sentry counts as successful when its byte at offset 4 is non-zero.
        return *((byte*)sentry + 4) != 0;
    }

    internal static unsafe Std.NodeValue* GetMapNodeValue(Std.TreeIterator* iterator)
    {
        // Reads the node pointer held by the iterator, takes its value area through
        // GetNodeHeaderPtr and returns that area after GetNodeValuePtr.
        return ForwardMapValue(GetMapNodeValuePtr(iterator));
    }

    internal static unsafe _WIN32_FIND_DATAW* ForwardFindDataPointer(_WIN32_FIND_DATAW* _Val)
    {
        return ForwardFindDataPtr(_Val);
    }

    internal static unsafe int* GetNodeKeyPointer(Std.TreeHeader* tree, Std.NodeValue* _Val)
    {
        return CastToIntPointer(_Val);
    }

    internal static unsafe uint GetStreamFreeCount(Std.VectorSentinel* vector)
    {
        // Free slots are (end - last) / 208; ReserveStreams compares this value with the request.
        return (uint)((*(int*)((byte*)vector + 8) - *(int*)((byte*)vector + 4)) / 208);
    }

    internal static unsafe uint GetStreamGrowthCapacity(Std.VectorSentinel* vector, uint _Count)
    {
        uint capacity = GetStreamCapacity(vector);
        int grown;
        // Growth adds half the current capacity, but only while capacity plus that half stays
        // within wey; otherwise the candidate drops to 0 and the requested count wins. Example:
        // capacity 10 grows to 15, so a request of 12 gets 15 and a request of 20 gets 20.
        // Capacity 0 also yields the request.
        if (wey(vector) - capacity / 2u < capacity)
        {
            grown = 0;
        }
        else
        {
            grown = (int)(capacity + capacity / 2u);
        }
        capacity = (uint)grown;
        // Whichever branch ran, the result is never below _Count.
        if (capacity < _Count)
        {
            capacity = _Count;
        }
        return capacity;
    }

    internal static unsafe StreamConnectInfo* AllocateStreams(Std.StreamAllocator* allocator, uint _Count)
    {
        // The allocator is not used; the request goes straight to AllocateStreamArray.
        return AllocateStreamBlock((Std.StreamAllocatorBase*)allocator, _Count);
    }

    internal static unsafe uint GetMaxStreamCount(Std.StreamAllocator* allocator)
    {
        return GetStreamMaxAllocation((Std.StreamAllocatorBase*)allocator);
    }

    /// <summary>
    /// Zeroes first, last and end, the empty state in which both size and capacity compute to 0.
    /// </summary>
    internal static unsafe Std.VectorFields* ClearVectorFields(Std.VectorFields* fields)
    {
        *(int*)fields = 0;
        *(int*)((byte*)fields + 4) = 0;
        *(int*)((byte*)fields + 8) = 0;
        return fields;
    }

    internal static unsafe void NoOpIteratorCheck(Std.StreamIterator* iterator, Std.StreamIterator* other)
    {
    }

    internal static unsafe uint GetEntryFreeCount(Std.FindDataVector* entries)
    {
        // Free entry slots are (end - last) / 592.
        return (uint)((*(int*)((byte*)entries + 8) - *(int*)((byte*)entries + 4)) / 592);
    }

    internal static unsafe uint GetEntryGrowthCapacity(Std.FindDataVector* entries, uint _Count)
    {
        // Same half-growth rule as GetStreamGrowthCapacity, limited by wgk and counted in 592-byte
        // entries.
        uint capacity = GetEntryCapacity(entries);
        int grown;
        if (wgk(entries) - capacity / 2u < capacity)
        {
            grown = 0;
        }
        else
        {
            grown = (int)(capacity + capacity / 2u);
        }
        capacity = (uint)grown;
        if (capacity < _Count)
        {
            capacity = _Count;
        }
        return capacity;
    }

    internal static unsafe Std.FindDataVectorAllocator* ResetNameAllocatorState(Std.FindDataVectorAllocator* allocator)
    {
        ReturnSameAllocatorRef((Std.FindDataAllocator*)allocator);
        return allocator;
    }

    internal static unsafe void DeallocateFindData(Std.FindDataVectorAllocator* allocator, _WIN32_FIND_DATAW* _Ptr, uint _Count)
    {
        DeallocateFindDataBlock((Std.FindDataAllocator*)allocator, _Ptr, _Count);
    }

    internal static unsafe Std.FindDataVectorFields* InitializeNameState(Std.FindDataVectorFields* fields)
    {
        *(int*)fields = 0;
        *(int*)((byte*)fields + 4) = 0;
        *(int*)((byte*)fields + 8) = 0;
        return fields;
    }

    internal static unsafe void AssignStreamBuffer(Std.StringStreamBuffer* buffer, sbyte* _Ptr, uint _Count, int _State)
    {
        Std.StreamBufferBase* streamBuffer = (Std.StreamBufferBase*)buffer;
        *(int*)((byte*)buffer + 56) = 0;
        *(int*)((byte*)buffer + 60) = _State;
        // No copy is made when _Count is 0 or when bits 2 and 4 are both set, which means neither
        // side of the buffer is used. In those cases bit 1 stays clear, so ResetStreamState has
        // nothing to free.
        if (_Count != 0u && (*(int*)((byte*)buffer + 60) & 6) != 6)
        {
            // lvr allocates _Count bytes from the allocator at offset 64. The input is copied in,
            // and the high-water pointer is placed one past the copied bytes.
            sbyte* data = lvr((Std.ByteAllocator*)((byte*)buffer + 64), _Count);
            CopyBytes(data, _Ptr, _Count);
            *(int*)((byte*)buffer + 56) = (int)(data + _Count);
            // With bit 4 clear, the read area spans the whole copy and the read position starts at
            // its beginning.
            if ((*(int*)((byte*)buffer + 60) & 4) == 0)
            {
                xxf(streamBuffer, data, data, data + _Count);
            }
            // With bit 2 clear, xxi gets a write area over the same block.
            if ((*(int*)((byte*)buffer + 60) & 2) == 0)
            {
                sbyte* next;

                // With bit 8 or 16 set, the write position starts after the copied bytes so writes
                // append; otherwise it starts at data and overwrites from the front. For example,
                // 10 bytes with bit 16 set give a write position of data + 10.
                if ((*(int*)((byte*)buffer + 60) & 24) != 0)
                {
                    next = data + _Count;
                }
                else
                {
                    next = data;
                }
                xxi(streamBuffer, data, next, data + _Count);
                // When xxa is still null after the write setup, xxf is called with data, null and
                // data, so the block start is passed in even though reading was not set up.
                if (xxa(streamBuffer) == null)
                {
                    xxf(streamBuffer, data, null, data);
                }
            }
            *(int*)((byte*)buffer + 60) = *(int*)((byte*)buffer + 60) | 1;
        }
    }

    /// <summary>
    /// Turns open-mode bits into the state word. A missing mode bit 1 sets state 4 (no read area),
    /// a missing mode bit 2 sets state 2 (no write area), mode 8 maps to 8 and mode 4 maps to 16;
    /// the last two both make AssignStreamBuffer put the write position at the end. Examples: mode
    /// 3 gives 0, mode 1 gives 2, and mode 10 gives 4 | 8 = 12.
    /// </summary>
    internal static unsafe int ConvertOpenMode(Std.StringStreamBuffer* buffer, int _Mode)
    {
        int state = 0;
        if ((_Mode & 1) == 0)
        {
            state = state | 4;
        }
        if ((_Mode & 2) == 0)
        {
            state = state | 2;
        }
        if ((_Mode & 8) != 0)
        {
            state = state | 8;
        }
        if ((_Mode & 4) != 0)
        {
            state = state | 16;
        }
        return state;
    }

    internal static unsafe Std.FindDataConstIterator* InitFindDataAt(Std.FindDataConstIterator* iterator, _WIN32_FIND_DATAW* _Parg, Std._Container_base0* _Pvector)
    {
        *(int*)iterator = (int)_Parg;
        InitIteratorBase((Std._Iterator_base0*)iterator, (void*)_Pvector);
        return iterator;
    }

    internal static unsafe void NoOpFindDataCheck(Std.FindDataConstIterator* iterator, Std.FindDataConstIterator* other)
    {
    }

    internal static unsafe Std.NodeValue* GetMapNodeValuePtr(Std.TreeIterator* iterator)
    {
        return GetMapHeadNode((Std.TreeIteratorBase*)iterator);
    }

    internal static unsafe Std.NodeValue* ForwardMapValue(Std.NodeValue* _Val)
    {
        return GetNodeValuePtr(_Val);
    }

    internal static unsafe Std.NodeValue* GetMapHeadNode(Std.TreeIteratorBase* iterator)
    {
        // The iterator's first field is the current node pointer, and its value area comes from
        // GetNodeHeaderPtr.
        return GetNodeHeaderPtr((Std.TreeNode3*)*(int*)iterator);
    }

    internal static unsafe StreamConnectInfo* AllocateStreamBlock(Std.StreamAllocatorBase* allocator, uint _Count)
    {
        return AllocateStreamArray(_Count, null);
    }

    internal static unsafe uint GetStreamMaxAllocation(Std.StreamAllocatorBase* _Al)
    {
        return GetStreamMaxSize(_Al);
    }

    internal static unsafe uint GetEntryCapacity(Std.FindDataVector* entries)
    {
        // Capacity in entries is (end - first) / 592.
        return (uint)((*(int*)((byte*)entries + 8) - *(int*)entries) / 592);
    }

    internal static unsafe void DeallocateFindDataBlock(Std.FindDataAllocator* allocator, _WIN32_FIND_DATAW* _Ptr, uint count)
    {
        // The count is not used; the whole block is released with delete.
        delete((void*)_Ptr);
    }

    internal static unsafe _WIN32_FIND_DATAW* AllocateFindDataBlock(Std.FindDataVectorAllocator* allocator, uint _Count)
    {
        return AllocateFindDataRaw((Std.FindDataAllocator*)allocator, _Count);
    }

    internal static unsafe uint GetFindDataMaxAllocation(Std.FindDataVectorAllocator* allocator)
    {
        return GetFindDataMaxSize((Std.FindDataAllocator*)allocator);
    }

    internal static unsafe uint GetStreamMaxSize(Std.StreamAllocatorBase* allocator)
    {
        // Fixed element-count ceiling for stream allocation. AllocateStreamArray checks the same
        // literal directly, so the two values must be changed together.
        return 20648881u;
    }

    internal static unsafe _WIN32_FIND_DATAW* AllocateFindDataRaw(Std.FindDataAllocator* allocator, uint _Count)
    {
        return AllocateFindDataArray(_Count, null);
    }

    internal static unsafe uint GetFindDataMaxSize(Std.FindDataAllocator* _Al)
    {
        return GetFindDataMaxCount(_Al);
    }

    internal static unsafe uint GetFindDataMaxCount(Std.FindDataAllocator* allocator)
    {
        // Fixed ceiling for find-data entries, repeated as a literal in AllocateFindDataArray;
        // keep the two in step.
        return 7255012u;
    }

    internal static unsafe void ReleaseAiiInterface(DJinFS.FsNativeRecord* iface)
    {
        xxs(iface);
    }

    internal static unsafe void ReleaseAqgInterface(DJinFS.FindNativeRecord* iface)
    {
        xxt(iface);
    }

    internal static unsafe Std.NarrowString* ForwardStringRef(Std.NarrowString* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Std.KeyTuple* InitPairFromIntPointer(Std.KeyTuple* pair, int* value)
    {
        // uan transforms the int pointer before InitPairFromArg stores the result in the pair.
        InitPairFromArg(pair, uan(value));
        return pair;
    }

    internal static unsafe Std.TreeIterator* EmplacePairNode(Std.TreeHeader* tree, Std.TreeIterator* result, Std.TreeIteratorBase _Where, Std.piecewise_construct_t* tag, Std.KeyTuple* keyArgs, Std.GtRef* valueArgs)
    {
        // wiv builds a node from the piecewise tag, the key tuple and the value arguments. wiw
        // then links that node into the tree at the _Where hint, receiving both the node and its
        // value area, and fills result.
        Std.TreeNode3* node = wiv((Std.MapBaseImpl*)tree, ForwardPiecewiseTag(tag), ForwardPairArg(keyArgs), ForwardTupleArg(valueArgs));
        wiw(tree, result, _Where, GetNodeHeaderPtr(node), node);
        return result;
    }

    internal static unsafe StreamConnectInfo* ForwardStreamPointer(StreamConnectInfo* _Val)
    {
        return _Val;
    }

    internal static unsafe void InsertStreamAt(Std.StreamAllocator* allocator, StreamConnectInfo* _Ptr, StreamConnectInfo* value)
    {
        // The forwarding helpers return value unchanged, and ConstructStreamAt passes it with _Ptr
        // on to wjx.
        ConstructStreamAt((Std.StreamAllocatorBase*)allocator, _Ptr, ForwardStreamArg(value));
    }

    internal static unsafe void MoveStreamAt(Std.StreamAllocator* allocator, StreamConnectInfo* _Ptr, StreamConnectInfo* value)
    {
        // Move variant of InsertStreamAt: the chain ends in wjm instead of wjx.
        ConstructStreamAtMove((Std.StreamAllocatorBase*)allocator, _Ptr, ForwardStreamValue(value));
    }

    internal static unsafe _WIN32_FIND_DATAW* ForwardFindDataPtr(_WIN32_FIND_DATAW* _Val)
    {
        return _Val;
    }

    internal static unsafe void InsertFindDataAt(Std.FindDataVectorAllocator* allocator, _WIN32_FIND_DATAW* _Ptr, _WIN32_FIND_DATAW* value)
    {
        ConstructFindDataAt((Std.FindDataAllocator*)allocator, _Ptr, ForwardFindDataArg(value));
    }

    internal static unsafe void MoveFindDataAt(Std.FindDataVectorAllocator* allocator, _WIN32_FIND_DATAW* _Ptr, _WIN32_FIND_DATAW* value)
    {
        ConstructFindDataAtMove((Std.FindDataAllocator*)allocator, _Ptr, ForwardFindDataValue(value));
    }

    internal static unsafe int* CastToIntPointer(Std.NodeValue* _Val)
    {
        return (int*)_Val;
    }

    internal static unsafe void DestroyFindDataRange(_WIN32_FIND_DATAW* _First, _WIN32_FIND_DATAW* _Last, Std.FindDataVectorAllocator* _Al)
    {
        // The tag is a default value that only selects the tagged overload; it carries no data.
        Std._Nonscalar_ptr_iterator_tag tag = GetIteratorTag(_First, _Last);
        DestroyFindDataRangeTagged(_First, _Last, _Al, tag);
    }

    internal static unsafe StreamConnectInfo* AllocateStreamArray(uint _Count, StreamConnectInfo* unused)
    {
        // A count of zero returns null without allocating and without reaching xjo.
        void* memory = null;
        if (_Count != 0u)
        {
            // The product _Count * 208 is computed only for counts within the same ceiling that
            // GetStreamMaxSize reports; a larger count leaves memory null.
            if (20648881u >= _Count)
            {
                memory = @new(_Count * 208u);
            }
            // Both an over-limit count and a null result from @new lead to xjo.
            if (memory == null)
            {
                xjo();
            }
        }
        return (StreamConnectInfo*)memory;
    }

    internal static unsafe _WIN32_FIND_DATAW* AllocateFindDataArray(uint _Count, _WIN32_FIND_DATAW* unused)
    {
        void* memory = null;
        if (_Count != 0u)
        {
            // Same pattern for 592-byte entries, capped by the value GetFindDataMaxCount reports.
            if (7255012u >= _Count)
            {
                memory = @new(_Count * 592u);
            }
            if (memory == null)
            {
                xjo();
            }
        }
        return (_WIN32_FIND_DATAW*)memory;
    }

    internal static unsafe int CompareFindDataIterators(Std.FindDataIterator* iterator, Std.FindDataConstIterator* _Right)
    {
        // Distance in entries from _Right to this iterator, computed by ComputeFindDataDistance.
        return ComputeFindDataDistance((Std.FindDataConstIterator*)iterator, _Right);
    }

    internal static unsafe Std.KeyTuple* InitPairFromArg(Std.KeyTuple* pair, int* _This_arg)
    {
        // GetGtPointer is called on the pair and its result is discarded; the pair's int field is
        // then set from _This_arg.
        GetGtPointer((Std.GtRef*)pair);
        InitFromIntArg((Std.IntTupleValue*)pair, _This_arg);
        return pair;
    }

    internal static unsafe int ComputeFindDataDistance(Std.FindDataConstIterator* iterator, Std.FindDataConstIterator* _Right)
    {
        NoOpFindDataCheck(iterator, _Right);
        // Signed byte difference divided by 592, so an iterator 1184 bytes before _Right gives -2.
        // Division truncates toward zero, so the two positions are expected to be a whole number
        // of entries apart.
        int distance = (*(int*)iterator - *(int*)_Right) / 592;
        return distance;
    }

    internal static unsafe Std.piecewise_construct_t* ForwardPiecewiseTag(Std.piecewise_construct_t* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Std.KeyTuple* ForwardPairArg(Std.KeyTuple* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Std.GtRef* ForwardTupleArg(Std.GtRef* _Arg)
    {
        return _Arg;
    }

    internal static unsafe StreamConnectInfo* ForwardStreamArg(StreamConnectInfo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructStreamAt(Std.StreamAllocatorBase* _Al, StreamConnectInfo* _Ptr, StreamConnectInfo* value)
    {
        wjx(_Al, _Ptr, ForwardStreamArg(value));
    }

    internal static unsafe StreamConnectInfo* ForwardStreamValue(StreamConnectInfo* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructStreamAtMove(Std.StreamAllocatorBase* _Al, StreamConnectInfo* _Ptr, StreamConnectInfo* value)
    {
        wjm(_Al, _Ptr, ForwardStreamValue(value));
    }

    internal static unsafe _WIN32_FIND_DATAW* ForwardFindDataArg(_WIN32_FIND_DATAW* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructFindDataAt(Std.FindDataAllocator* _Al, _WIN32_FIND_DATAW* _Ptr, _WIN32_FIND_DATAW* value)
    {
        wjy(_Al, _Ptr, ForwardFindDataArg(value));
    }

    internal static unsafe _WIN32_FIND_DATAW* ForwardFindDataValue(_WIN32_FIND_DATAW* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ConstructFindDataAtMove(Std.FindDataAllocator* _Al, _WIN32_FIND_DATAW* _Ptr, _WIN32_FIND_DATAW* value)
    {
        wjn(_Al, _Ptr, ForwardFindDataValue(value));
    }

    internal static unsafe Std.TreeIterator* ForwardMapNode(Std.TreeIterator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe Std._Nonscalar_ptr_iterator_tag GetIteratorTag(_WIN32_FIND_DATAW* first, _WIN32_FIND_DATAW* last)
    {
        return default(Std._Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe void DestroyFindDataRangeTagged(_WIN32_FIND_DATAW* _First, _WIN32_FIND_DATAW* _Last, Std.FindDataVectorAllocator* _Al, Std._Nonscalar_ptr_iterator_tag tag)
    {
        // Destroys each entry in [_First, _Last) one 592-byte step at a time. _Last must lie
        // exactly a whole number of entries past _First; otherwise the inequality test never ends
        // the loop.
        while (_First != _Last)
        {
            DestroyFindDataElement(_Al, _First);
            _First = (_WIN32_FIND_DATAW*)((byte*)_First + 592);
        }
    }

    internal static unsafe Std.IntTupleValue* InitFromIntArg(Std.IntTupleValue* value, int* _Arg)
    {
        *(int*)value = (int)uan(_Arg);
        return value;
    }

    internal static unsafe Std.TreeIteratorBase* ResetTreeHead(Std.TreeIteratorBase* head)
    {
        // Sets the iterator's node pointer to null through ClearTreeNodeHead.
        ClearTreeNodeHead((Std.TreeNodeIterator*)head);
        return head;
    }

    internal static unsafe Std.TreeIteratorBase* AdvanceTreeNode(Std.TreeIteratorBase* iterator)
    {
        // Steps through AdvanceTreeIterator, which moves to the in-order predecessor.
        AdvanceTreeIterator((Std.TreeNodeIterator*)iterator);
        return iterator;
    }

    internal static unsafe _WIN32_FIND_DATAW* GetFindDataValue(Std.FindDataIterator* iterator)
    {
        return (_WIN32_FIND_DATAW*)*(int*)iterator;
    }

    internal static unsafe Std.TreeNodeIterator* ClearTreeNodeHead(Std.TreeNodeIterator* iterator)
    {
        *(int*)iterator = 0;
        return iterator;
    }

    internal static unsafe Std.TreeNodeIterator* AdvanceTreeIterator(Std.TreeNodeIterator* iterator)
    {
        Std.TreeNode3* current = (Std.TreeNode3*)*(int*)iterator;
        // On the nil head, the step goes to the node held in the head's right link.
        if (*GetNodeIsNilPtr(current) != 0)
        {
            current = (Std.TreeNode3*)*(int*)GetNodeRightLink(current);
        }
        else if (*GetNodeIsNilPtr((Std.TreeNode3*)*(int*)GetNodeLeftLink(current)) == 0)
        {
            // When a real left subtree exists, the predecessor is the rightmost node of that
            // subtree.
            current = (Std.TreeNode3*)FindRightmostNode((Std.TreeNode3*)*(int*)GetNodeLeftLink(current));
        }
        else
        {
            Std.TreeNode3* parent;
            // With no left subtree, the loop climbs while the current node is its parent's left
            // child. It stops at the first parent reached from its right side, or at the nil head
            // above the root.
            while (true)
            {
                parent = (Std.TreeNode3*)*(int*)GetNodeParentLink(current);
                if (*GetNodeIsNilPtr(parent) != 0 || current != (Std.TreeNode3*)*(int*)GetNodeLeftLink(parent))
                {
                    break;
                }
                current = parent;
            }
            // current is non-nil on every path into this branch, so it is replaced by parent. That
            // is either the first earlier ancestor or, when the start was the first node in order,
            // the nil head.
            if (*GetNodeIsNilPtr(current) == 0)
            {
                current = parent;
            }
        }
        *(int*)iterator = (int)current;
        return iterator;
    }

    internal static unsafe void ConstructTreeNode(Std.NodeAllocator* allocator, Std.NodeValue* _Ptr, Std.piecewise_construct_t* tag, Std.KeyTuple* keyArgs, Std.GtRef* valueArgs)
    {
        // Forwards the allocator and the piecewise arguments to ConstructMapNodeAt, which passes
        // them on to wli.
        ConstructMapNodeAt((Std.NodeAllocatorBase*)allocator, _Ptr, ForwardPiecewiseTag(tag), ForwardPairArg(keyArgs), ForwardTupleArg(valueArgs));
    }

    internal static unsafe StreamConnectInfo* ForwardStreamSource(StreamConnectInfo* _Src)
    {
        return _Src;
    }

    internal static unsafe StreamConnectInfo* CopyStreamRange(StreamConnectInfo* _First, StreamConnectInfo* _Last, StreamConnectInfo* _Dest, Std.StreamAllocator* _Al)
    {
        // wky receives the source range, the destination and the allocator, plus a null pointer
        // and a default tag that only select the overload; its return value is passed back.
        Std._Nonscalar_ptr_iterator_tag tag = GetStreamRangeIteratorTag(_First, _Dest);
        return wky(_First, _Last, _Dest, _Al, GetNullStreamRef(_First), tag);
    }

    internal static unsafe StreamConnectInfo** AssignStreamPointer(StreamConnectInfo** _Dest, StreamConnectInfo* _Src)
    {
        *(int*)_Dest = (int)_Src;
        return _Dest;
    }

    internal static unsafe void DestroyFindDataElement(Std.FindDataVectorAllocator* allocator, _WIN32_FIND_DATAW* _Ptr)
    {
        // Per-entry teardown is passed through DeallocateFindDataSingle on to ResetFindEntry.
        DeallocateFindDataSingle((Std.FindDataAllocator*)allocator, _Ptr);
    }

    internal static unsafe _WIN32_FIND_DATAW* ForwardFindDataSource(_WIN32_FIND_DATAW* _Src)
    {
        return _Src;
    }

    internal static unsafe _WIN32_FIND_DATAW* CopyFindDataRange(_WIN32_FIND_DATAW* _First, _WIN32_FIND_DATAW* _Last, _WIN32_FIND_DATAW* _Dest, Std.FindDataVectorAllocator* _Al)
    {
        // Find-data counterpart of CopyStreamRange: wla gets the range, destination, allocator, a
        // null pointer and a default tag.
        Std._Nonscalar_ptr_iterator_tag tag = GetIteratorTag(_First, _Dest);
        return wla(_First, _Last, _Dest, _Al, GetNullFindDataPointer(_First), tag);
    }

    internal static unsafe _WIN32_FIND_DATAW** AssignFindDataPointer(_WIN32_FIND_DATAW** _Dest, _WIN32_FIND_DATAW* _Src)
    {
        *(int*)_Dest = (int)_Src;
        return _Dest;
    }

    internal static unsafe Std.TreeIterator* ResetMapNode(Std.TreeIterator* iterator)
    {
        // Same backward tree step as AdvanceTreeNode, applied to a map iterator.
        AdvanceTreeNode((Std.TreeIteratorBase*)iterator);
        return iterator;
    }

    internal static unsafe uint GetMapMaxSize(Std.NodeAllocator* allocator)
    {
        return GetMapMaxSizeValue((Std.NodeAllocatorBase*)allocator);
    }

    internal static unsafe uint GetMapMaxSizeValue(Std.NodeAllocatorBase* _Al)
    {
        return GetMapMaxCount(_Al);
    }

    internal static unsafe uint GetMapMaxCount(Std.NodeAllocatorBase* allocator)
    {
        // Fixed ceiling reported as the map's maximum node count.
        return 107374182u;
    }

    internal static unsafe void SwapFindData(_WIN32_FIND_DATAW* _Left, _WIN32_FIND_DATAW* _Right)
    {
        wlc(_Left, _Right);
    }

    /// <summary>
    /// Copies the pointer values that _Val1 and _Val2 point to into the pair's slots at offsets 0
    /// and 4.
    /// </summary>
    internal static unsafe Std.FindDataPointerPair* InitPairFromPointers(Std.FindDataPointerPair* pair, _WIN32_FIND_DATAW** _Val1, _WIN32_FIND_DATAW** _Val2)
    {
        *(int*)pair = *(int*)ForwardFindDataPointerRef(_Val1);
        *(int*)((byte*)pair + 4) = *(int*)ForwardFindDataPointerRef(_Val2);
        return pair;
    }

    internal static unsafe int* GetNullStreamPointer(_WIN32_FIND_DATAW* unused)
    {
        // Returns null; the argument is not read.
        return null;
    }

    internal static unsafe _WIN32_FIND_DATAW* GetNullFindDataPointer(_WIN32_FIND_DATAW* unused)
    {
        return null;
    }

    internal static unsafe void ConstructMapNodeAt(Std.NodeAllocatorBase* _Al, Std.NodeValue* _Ptr, Std.piecewise_construct_t* tag, Std.KeyTuple* keyArgs, Std.GtRef* valueArgs)
    {
        wli(_Al, _Ptr, ForwardPiecewiseTag(tag), ForwardPairArg(keyArgs), ForwardTupleArg(valueArgs));
    }

    internal static unsafe Std.TreeNode3* ForwardTreeNode(Std.TreeHeader* tree, Std.TreeNode3* _Node, Std.NodeValue* unused)
    {
        return _Node;
    }

    internal static unsafe StreamConnectInfo* GetNullStreamRef(StreamConnectInfo* unused)
    {
        return null;
    }

    internal static unsafe void DeallocateFindDataSingle(Std.FindDataAllocator* _Al, _WIN32_FIND_DATAW* _Ptr)
    {
        // Passes the single entry to ResetFindEntry together with the allocator.
        ResetFindEntry(_Al, _Ptr);
    }

    internal static unsafe _WIN32_FIND_DATAW** ForwardFindDataPointerRef(_WIN32_FIND_DATAW** _Arg)
    {
        return _Arg;
    }

    internal static unsafe _WIN32_FIND_DATAW* ForwardFindDataAddress(_WIN32_FIND_DATAW* _Arg)
    {
        return _Arg;
    }
}
