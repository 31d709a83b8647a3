internal partial class SjmGlobals
{
    /// <summary>
    /// Copies the allocator in _Al into self by calling ConstructAllocatorCopy with source first
    /// and target second, the reverse of this method's own parameter order, and returns self.
    /// </summary>
    internal static unsafe std.Allocator* InitAllocatorFrom(std.Allocator* self, std.Allocator* _Al)
    {
        ConstructAllocatorCopy(_Al, self);
        std.Allocator* result = self;
        return result;
    }

    /// <summary>
    /// Zeroes the 32-bit fields at offsets 16 and 20. GetStringBufferPtr reads offset 20 as the
    /// capacity, and at 0 it returns the object's own address, so the pointer slot at offset 0
    /// needs no clearing.
    /// </summary>
    internal static unsafe std.StringBuffer* InitStringBuffer(std.StringBuffer* self)
    {
        *((int*)((nint)self + 16)) = 0;
        *((int*)((nint)self + 20)) = 0;
        return self;
    }

    internal static unsafe sbyte* GetStringBufferPtr(std.StringBuffer* self)
    {
        sbyte* pointer;
        // A capacity of 16 or more at offset 20 means the characters sit in a separate block whose
        // address is stored at offset 0. Below 16 they are stored inline in the first bytes of the
        // object itself. For example, capacity 15 yields self and capacity 31 yields the stored
        // pointer.
        if (16u <= (uint)(*((int*)((nint)self + 20))))
        {
            pointer = BytePointer(*((sbyte**)self));
        }
        else
        {
            pointer = (sbyte*)self;
        }

        sbyte* result = pointer;
        return result;
    }

    /// <summary>
    /// Truncates the string held in the object to _Off characters, using the length at offset 16.
    /// An offset past the current length first goes through dlt, and then dlr is called with _Off.
    /// </summary>
    internal static unsafe std.NativeVector24* Erase(std.NativeVector24* self, uint _Off)
    {
        if ((uint)(*((int*)((nint)self + 16))) < _Off)
        {
            dlt(self);
        }

        dlr(self, _Off);
        std.NativeVector24* result = self;
        return result;
    }

    /// <summary>
    /// Removes up to _Count characters starting at _Off. When the count reaches or passes the end,
    /// the string is simply cut at _Off. Otherwise the characters after the removed span are handed
    /// to dfk and the length shrinks by _Count.
    /// </summary>
    internal static unsafe std.NativeVector24* Erase(std.NativeVector24* self, uint _Off, uint _Count)
    {
        if ((uint)(*((int*)((nint)self + 16))) < _Off)
        {
            dlt(self);
        }

        uint newSize;
        std.NativeVector24* result;
        // The unsigned difference of length minus _Off is the number of characters from _Off to
        // the end. If _Count covers all of them, nothing needs to be moved and only the length
        // changes.
        if ((uint)(*((int*)((nint)self + 16)) - (int)_Off) <= _Count)
        {
            dlr(self, _Off);
        }
        else
        {
            // A zero count in this branch leaves the string unchanged, skipping both dfk and the
            // length update.
            if (0u < _Count)
            {
                // Worked example with length 10, _Off 3 and _Count 4: start is character 3 (byte
                // offset 6) and newSize is 6. dfk receives start, the address 4 characters further
                // (character 7), and 3, the number of characters from there to the old end. dlr
                // then receives 6.
                char* start = (char*)((nint)GetWideStringPtr((std.WideStringBase*)self) + (int)(_Off * 2u));
                newSize = (uint)(*((int*)((nint)self + 16))) - _Count;
                dfk(start, (char*)((nint)start + (int)(_Count * 2u)), newSize - _Off);
                dlr(self, newSize);
            }
        }

        result = self;
        return result;
    }

    /// <summary>
    /// Prepares the wide string for _Newsize characters and reports whether that size is non-zero.
    /// Sizes above dmr(self) go through dmu first. Sizes above the capacity at offset 20 go to dms
    /// together with the current length at offset 16.
    /// </summary>
    internal static unsafe bool Grow(std.NativeVector24* self, uint _Newsize, bool _Trim)
    {
        if (dmr(self) < _Newsize)
        {
            dmu(self);
        }

        uint keepLength;
        if ((uint)(*((int*)((nint)self + 20))) < _Newsize)
        {
            dms(self, _Newsize, (uint)(*((int*)((nint)self + 16))));
        }
        else
        {
            // With trimming requested and a target under 8 characters, the threshold below which
            // GetWideStringPtr reads characters inline, dkf is called with the smaller of the
            // target and the current length. For example, length 5 with target 3 passes 3, and
            // length 2 with target 6 passes 2.
            if (_Trim && _Newsize < 8u)
            {
                if (_Newsize < (uint)(*((int*)((nint)self + 16))))
                {
                    keepLength = _Newsize;
                }
                else
                {
                    keepLength = (uint)(*((int*)((nint)self + 16)));
                }

                dkf(self, true, keepLength);
            }
            else
            {
                // Without trimming, a zero target only leads to dlr with 0. A non-zero target that
                // already fits in the capacity needs no call at all.
                if (_Newsize == 0u)
                {
                    dlr(self, 0u);
                }
            }
        }

        int hasSize;
        // The result depends only on _Newsize, not on which branch ran: true for any positive
        // size, false for 0.
        if (0u < _Newsize)
        {
            hasSize = 1;
        }
        else
        {
            hasSize = 0;
        }

        bool result = hasSize != 0;
        return result;
    }

    /// <summary>
    /// Initialises the buffer by treating its start as a WideAllocator and passing it to dkg. The
    /// buffer and its allocator share the same address.
    /// </summary>
    internal static unsafe std.WideStringBuffer* InitWideStringBuffer(std.WideStringBuffer* self)
    {
        dkg((std.WideAllocator*)self);
        return self;
    }

    /// <summary>
    /// The copy only calls WideAllocatorCopy, which returns without reading _Right, so no state
    /// moves across.
    /// </summary>
    internal static unsafe std.WideStringBuffer* InitWideStringBuffer(std.WideStringBuffer* self, std.WideAllocator* _Right)
    {
        WideAllocatorCopy((std.WideAllocator*)self, _Right);
        return self;
    }

    /// <summary>
    /// Frees through the allocator at the start of the buffer. DeallocateWide ignores _Count and
    /// releases the block with delete.
    /// </summary>
    internal static unsafe void DeallocateWideBuffer(std.WideStringBuffer* self, char* _Ptr, uint _Count)
    {
        DeallocateWide((std.WideAllocator*)self, _Ptr, _Count);
    }

    /// <summary>
    /// Same pattern as InitAllocatorFrom: _Al is the source and self the target of
    /// ConstructWideAllocatorCopy.
    /// </summary>
    internal static unsafe std.WideAllocator* InitWideAllocatorFrom(std.WideAllocator* self, std.WideAllocator* _Al)
    {
        ConstructWideAllocatorCopy(_Al, self);
        std.WideAllocator* result = self;
        return result;
    }

    /// <summary>
    /// Zeroes the length at offset 16 and the capacity at offset 20. A capacity of 0 puts
    /// GetWideStringPtr on the inline path.
    /// </summary>
    internal static unsafe std.WideStringBase* InitWideStringBase(std.WideStringBase* self)
    {
        *((int*)((nint)self + 16)) = 0;
        *((int*)((nint)self + 20)) = 0;
        return self;
    }

    internal static unsafe char* GetWideStringPtr(std.WideStringBase* self)
    {
        char* pointer;
        // The inline area before the length field at offset 16 is 16 bytes, which holds 8 two-byte
        // characters, so the switch to a separate block happens at capacity 8 rather than 16. For
        // example, capacity 7 returns self and capacity 8 returns the pointer at offset 0.
        if (8u <= (uint)(*((int*)((nint)self + 20))))
        {
            pointer = CharPointer(*((char**)self));
        }
        else
        {
            pointer = (char*)self;
        }

        char* result = pointer;
        return result;
    }

    /// <summary>
    /// Counts elements using the begin pointer at offset 0 and the end pointer at offset 4, both
    /// read as 32-bit values. The difference is divided by the 24-byte element size. Example: begin
    /// 1000 and end 1072 give 3.
    /// </summary>
    internal static unsafe uint RecordCount(std.RecordVector* self)
    {
        uint result = (uint)((*((int*)((nint)self + 4)) - *((int*)self)) / 24);
        return result;
    }

    /// <summary>
    /// Returns the new record capacity needed to hold at least _Count elements, normally the
    /// current capacity plus half, but never less than _Count. For example, capacity 10 with _Count
    /// 12 gives 15, and with _Count 20 gives 20. When dlz(self) minus half the capacity is below
    /// the capacity, the 1.5 growth is dropped and _Count itself is returned.
    /// </summary>
    internal static unsafe uint CalculateGrowth(std.RecordVector* self, uint _Count)
    {
        uint capacity = RecordCapacity(self);
        uint grown;
        if (dlz(self) - capacity / 2u < capacity)
        {
            grown = 0u;
        }
        else
        {
            grown = capacity + capacity / 2u;
        }

        capacity = grown;
        if (capacity < _Count)
        {
            capacity = _Count;
        }

        uint result = capacity;
        return result;
    }

    /// <summary>
    /// Treats the reference's own address as a RecordAllocator and hands it to dks.
    /// </summary>
    internal static unsafe std.RecordAllocatorRef* InitRecordAllocatorRef(std.RecordAllocatorRef* self)
    {
        dks((std.RecordAllocator*)self);
        return self;
    }

    /// <summary>
    /// RecordAllocatorCopy returns without reading _Right, so this only returns self.
    /// </summary>
    internal static unsafe std.RecordAllocatorRef* InitRecordAllocatorRef(std.RecordAllocatorRef* self, std.RecordAllocator* _Right)
    {
        RecordAllocatorCopy((std.RecordAllocator*)self, _Right);
        return self;
    }

    /// <summary>
    /// Requests storage for _Count 24-byte records. The request passes through
    /// AllocateRecordStorage to AllocateRecordArray.
    /// </summary>
    internal static unsafe std.NativeVector24* AllocateRecords(std.RecordAllocatorRef* self, uint _Count)
    {
        std.NativeVector24* result = AllocateRecordStorage((std.RecordAllocator*)self, _Count);
        return result;
    }

    /// <summary>
    /// The count is passed along, but DeallocateRecordStorage ignores it and deletes the block.
    /// </summary>
    internal static unsafe void DeallocateRecords(std.RecordAllocatorRef* self, std.NativeVector24* _Ptr, uint _Count)
    {
        DeallocateRecordStorage((std.RecordAllocator*)self, _Ptr, _Count);
    }

    /// <summary>
    /// _Al is the source and self the target, matching the other Init...From methods.
    /// </summary>
    internal static unsafe std.RecordAllocator* InitRecordAllocatorFrom(std.RecordAllocator* self, std.RecordAllocator* _Al)
    {
        ConstructRecordAllocatorCopy(_Al, self);
        std.RecordAllocator* result = self;
        return result;
    }

    /// <summary>
    /// Zeroes three consecutive 32-bit words at offsets 0, 4 and 8.
    /// </summary>
    internal static unsafe std.VectorCore* InitVectorCore(std.VectorCore* self)
    {
        *((int*)self) = 0;
        *((int*)((nint)self + 4)) = 0;
        *((int*)((nint)self + 8)) = 0;
        return self;
    }

    /// <summary>
    /// Brings the 4-byte-element buffer at offset 4 in line with the count at offset 8, working in
    /// blocks of the size at offset 16 (set to 100 by InitGrowableArray). Both the count and the
    /// current allocation at offset 12 are rounded up to whole blocks. Memory is touched only when
    /// these differ or the count exceeds the allocation. The block size must be non-zero because it
    /// is a divisor.
    /// </summary>
    internal static unsafe void ResizeStorage(GrowableArray* self)
    {
        int required;
        void* buffer;
        int roundedCapacity, roundedCount;
        if (*((int*)((nint)self + 8)) != 0)
        {
            int lastIndex;
            if (*((int*)((nint)self + 8)) - 1 > 0)
            {
                lastIndex = *((int*)((nint)self + 8)) - 1;
            }
            else
            {
                lastIndex = 0;
            }

            // Rounds up to a whole number of blocks. Count 250 with block 100 gives (249 / 100 +
            // 1) * 100 = 300; count 100 stays 100; count 1 becomes 100. The clamp keeps lastIndex
            // at 0 for a count of 1 or less.
            roundedCount = (lastIndex / *((int*)((nint)self + 16)) + 1) * *((int*)((nint)self + 16));
        }
        else
        {
            roundedCount = 0;
        }

        required = roundedCount;
        if (*((int*)((nint)self + 12)) != 0)
        {
            int lastSlot;
            if (*((int*)((nint)self + 12)) - 1 > 0)
            {
                lastSlot = *((int*)((nint)self + 12)) - 1;
            }
            else
            {
                lastSlot = 0;
            }

            roundedCapacity = (lastSlot / *((int*)((nint)self + 16)) + 1) * *((int*)((nint)self + 16));
        }
        else
        {
            roundedCapacity = 0;
        }

        int allocated = roundedCapacity;
        // Equal rounded sizes with the count inside the allocation mean the current blocks already
        // fit, so the buffer is kept as it is.
        if (required == allocated && *((int*)((nint)self + 8)) <= *((int*)((nint)self + 12)))
        {
        }
        else
        {
            // Each slot is 4 bytes, so 300 slots take 1200 bytes. An existing buffer is resized
            // with realloc, otherwise a fresh one comes from malloc, and offset 12 records the new
            // slot count.
            if (required != 0)
            {
                if (*((int*)((nint)self + 4)) != 0)
                {
                    buffer = realloc(*((void**)((nint)self + 4)), (uint)(required * 4));
                }
                else
                {
                    buffer = malloc((uint)(required * 4));
                }

                *((void**)((nint)self + 4)) = buffer;
                *((int*)((nint)self + 12)) = required;
            }
            else
            {
                // A count of 0 frees the buffer and resets the pointer and allocation to empty, so
                // the next growth starts again from malloc.
                free(*((void**)((nint)self + 4)));
                *((void**)((nint)self + 4)) = null;
                *((int*)((nint)self + 12)) = 0;
            }
        }
    }

    /// <summary>
    /// Empties the count, allocation and buffer pointer, and sets the block size at offset 16 to
    /// 100, which ResizeStorage uses as its rounding unit. No memory is allocated here.
    /// </summary>
    internal static unsafe void InitGrowableArray(GrowableArray* self)
    {
        *((int*)((nint)self + 8)) = 0;
        *((int*)((nint)self + 12)) = 0;
        *((int*)((nint)self + 4)) = 0;
        *((int*)((nint)self + 16)) = 100;
    }

    /// <summary>
    /// Stores the element pointer in the iterator's first slot, which IteratorPointer reads back,
    /// then hands the iterator and container to dfr.
    /// </summary>
    internal static unsafe std.RecordIterator* InitRecordIterator(std.RecordIterator* self, std.NativeVector24* _Parg, std._Container_base0* _Pvector)
    {
        *((std.NativeVector24**)self) = _Parg;
        dfr((std._Iterator_base0*)self, (void*)_Pvector);
        return self;
    }

    internal static unsafe void CopyRecordIterator(std.RecordIterator* self, std.RecordIterator* other)
    {
    }

    /// <summary>
    /// Takes source first and target second, then calls AllocatorCopy, which holds no state and
    /// returns the target unchanged.
    /// </summary>
    internal static unsafe std.Allocator* ConstructAllocatorCopy(std.Allocator* source, std.Allocator* target)
    {
        AllocatorCopy(target, source);
        std.Allocator* result = target;
        return result;
    }

    internal static unsafe std.Allocator* AllocatorCopy(std.Allocator* self, std.Allocator* other)
    {
        return self;
    }

    /// <summary>
    /// The count is ignored; the block is released with delete.
    /// </summary>
    internal static unsafe void DeallocateBytes(std.Allocator* self, sbyte* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Reports whether _Ptr points at one of the string's current characters. It must be non-null,
    /// at or after the first character, and before first + length * 2 bytes, with the length read
    /// from offset 16. Example: with data at 2000 and length 5, 2008 is inside and 2010 is not.
    /// </summary>
    internal static unsafe bool IsInside(std.NativeVector24* self, char* _Ptr)
    {
        bool result;
        if (_Ptr == null || (nuint)(nint)_Ptr < (nuint)(nint)GetWideStringPtr((std.WideStringBase*)self) || (nuint)((nint)GetWideStringPtr((std.WideStringBase*)self) + *((int*)((nint)self + 16)) * 2) <= (nuint)(nint)_Ptr)
        {
            result = false;
        }
        else
        {
            result = true;
        }

        return result;
    }

    internal static unsafe std.WideAllocator* ConstructWideAllocatorCopy(std.WideAllocator* source, std.WideAllocator* target)
    {
        WideAllocatorCopy(target, source);
        std.WideAllocator* result = target;
        return result;
    }

    internal static unsafe std.WideAllocator* WideAllocatorCopy(std.WideAllocator* self, std.WideAllocator* other)
    {
        return self;
    }

    internal static unsafe void DeallocateWide(std.WideAllocator* self, char* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Capacity is the capacity-end pointer at offset 8 minus begin at offset 0, counted in 24-byte
    /// elements. RecordCount uses the same begin with the end pointer at offset 4.
    /// </summary>
    internal static unsafe uint RecordCapacity(std.RecordVector* self)
    {
        uint result = (uint)((*((int*)((nint)self + 8)) - *((int*)self)) / 24);
        return result;
    }

    internal static unsafe std.RecordAllocator* ConstructRecordAllocatorCopy(std.RecordAllocator* source, std.RecordAllocator* target)
    {
        RecordAllocatorCopy(target, source);
        std.RecordAllocator* result = target;
        return result;
    }

    internal static unsafe std.RecordAllocator* RecordAllocatorCopy(std.RecordAllocator* self, std.RecordAllocator* other)
    {
        return self;
    }

    internal static unsafe void DeallocateRecordStorage(std.RecordAllocator* self, std.NativeVector24* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Ignores self and asks AllocateRecordArray for _Count records with no hint.
    /// </summary>
    internal static unsafe std.NativeVector24* AllocateRecordStorage(std.RecordAllocator* self, uint _Count)
    {
        std.NativeVector24* result = AllocateRecordArray(_Count, null);
        return result;
    }

    internal static unsafe uint GetRecordMaxSize(std.RecordAllocatorRef* self)
    {
        uint result = QueryRecordMaxSize((std.RecordAllocator*)self);
        return result;
    }

    /// <summary>
    /// Zeroes all counted elements, 4 bytes each, without changing the count or releasing memory.
    /// When dkz returns no buffer, nothing is done.
    /// </summary>
    internal static unsafe void ClearGrowableArray(GrowableArray* self)
    {
        uint* data = dkz(self);
        if (data == null)
        {
        }
        else
        {
            memset(data, 0, (uint)(*((int*)((nint)self + 8)) * 4));
        }
    }

    internal static unsafe sbyte* AllocateBytes(std.ByteAllocatorRef* self, uint _Count)
    {
        sbyte* result = AllocateByteStorage((std.Allocator*)self, _Count);
        return result;
    }

    /// <summary>
    /// The byte limit comes from ByteAllocatorMaxSize by way of QueryByteMaxSize.
    /// </summary>
    internal static unsafe uint GetByteMaxSize(std.ByteAllocatorRef* self)
    {
        uint result = QueryByteMaxSize((std.Allocator*)self);
        return result;
    }

    /// <summary>
    /// The buffer's start serves as its WideAllocator; the request ends in AllocateCharArray.
    /// </summary>
    internal static unsafe char* AllocateWideChars(std.WideStringBuffer* self, uint _Count)
    {
        char* result = AllocateWideStorage((std.WideAllocator*)self, _Count);
        return result;
    }

    internal static unsafe uint GetWideMaxSize(std.WideStringBuffer* self)
    {
        uint result = QueryWideMaxSize((std.WideAllocator*)self);
        return result;
    }

    internal static unsafe uint QueryRecordMaxSize(std.RecordAllocator* _Al)
    {
        uint result = RecordAllocatorMaxSize(_Al);
        return result;
    }

    internal static unsafe sbyte* AllocateByteStorage(std.Allocator* self, uint _Count)
    {
        sbyte* result = AllocateByteArray(_Count, null);
        return result;
    }

    internal static unsafe uint QueryByteMaxSize(std.Allocator* _Al)
    {
        uint result = ByteAllocatorMaxSize(_Al);
        return result;
    }

    internal static unsafe char* AllocateWideStorage(std.WideAllocator* self, uint _Count)
    {
        char* result = AllocateCharArray(_Count, null);
        return result;
    }

    internal static unsafe uint QueryWideMaxSize(std.WideAllocator* _Al)
    {
        uint result = WideAllocatorMaxSize(_Al);
        return result;
    }

    /// <summary>
    /// 178956970 is uint.MaxValue divided by 24 and rounded down. It is the largest record count
    /// whose byte size, at 24 bytes each, still fits in a uint. AllocateRecordArray checks against
    /// the same limit.
    /// </summary>
    internal static unsafe uint RecordAllocatorMaxSize(std.RecordAllocator* self)
    {
        uint result = 178956970u;
        return result;
    }

    /// <summary>
    /// Elements are one byte each, so every uint count is allowed.
    /// </summary>
    internal static unsafe uint ByteAllocatorMaxSize(std.Allocator* self)
    {
        uint result = uint.MaxValue;
        return result;
    }

    /// <summary>
    /// 2147483647 is uint.MaxValue / 2 rounded down, the largest count of two-byte characters whose
    /// byte size fits in a uint.
    /// </summary>
    internal static unsafe uint WideAllocatorMaxSize(std.WideAllocator* self)
    {
        uint result = 2147483647u;
        return result;
    }

    /// <summary>
    /// Adds two uints and writes the sum only when it fits. Overflow is detected before adding, by
    /// checking whether tRight exceeds the room left above tLeft. For example, 4294967290 + 10
    /// leaves room for only 5, so the HRESULT built from Win32 code 534 is returned and *ptResult
    /// stays as it was. By contrast, 5 + 10 stores 15 and returns 0.
    /// </summary>
    internal static unsafe int SafeAddUInt(uint* ptResult, uint tLeft, uint tRight)
    {
        int result;
        if (4294967295u - tLeft < tRight)
        {
            result = HRESULT_FROM_WIN32(534u);
        }
        else
        {
            *((int*)ptResult) = (int)(tLeft + tRight);
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Each InitTraceCategory overload ignores the name and returns self unchanged.
    /// </summary>
    internal static unsafe ATL.km* InitTraceCategory(ATL.km* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.ko* InitTraceCategory(ATL.ko* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.kq* InitTraceCategory(ATL.kq* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.ks* InitTraceCategory(ATL.ks* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.ku* InitTraceCategory(ATL.ku* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.kw* InitTraceCategory(ATL.kw* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.ky* InitTraceCategory(ATL.ky* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.la* InitTraceCategory(ATL.la* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.lc* InitTraceCategory(ATL.lc* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.le* InitTraceCategory(ATL.le* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.lg* InitTraceCategory(ATL.lg* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.li* InitTraceCategory(ATL.li* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.lk* InitTraceCategory(ATL.lk* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.lm* InitTraceCategory(ATL.lm* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.lo* InitTraceCategory(ATL.lo* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.lr* InitTraceCategory(ATL.lr* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.lt* InitTraceCategory(ATL.lt* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.lv* InitTraceCategory(ATL.lv* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.lx* InitTraceCategory(ATL.lx* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.lz* InitTraceCategory(ATL.lz* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.mb* InitTraceCategory(ATL.mb* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.md* InitTraceCategory(ATL.md* self, char* pszCategoryName)
    {
        return self;
    }

    internal static unsafe ATL.mf* InitTraceCategory(ATL.mf* self, char* pszCategoryName)
    {
        return self;
    }

    /// <summary>
    /// Same check and result codes as SafeAddUInt.
    /// </summary>
    internal static unsafe int SafeAddSize(uint* ptResult, uint tLeft, uint tRight)
    {
        int result;
        if (4294967295u - tLeft < tRight)
        {
            result = HRESULT_FROM_WIN32(534u);
        }
        else
        {
            *((int*)ptResult) = (int)(tLeft + tRight);
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Signed form of the same check: the sum is stored only when tRight is no greater than
    /// int.MaxValue minus tLeft. For example, 2147483640 + 10 returns the error, while 2147483640 +
    /// 7 stores int.MaxValue and returns 0.
    /// </summary>
    internal static unsafe int SafeAddInt(int* ptResult, int tLeft, int tRight)
    {
        int result;
        if (2147483647 - tLeft < tRight)
        {
            result = HRESULT_FROM_WIN32(534u);
        }
        else
        {
            *ptResult = tLeft + tRight;
            result = 0;
        }

        return result;
    }

    internal static unsafe void ReleaseStringData(ATL.gd* self)
    {
        // Passes the object straight to dis.
        dis(self);
    }

    /// <summary>
    /// Rounds n up to a multiple of nAlign, which must be a power of two for the mask to work.
    /// Because + binds before &amp;, this evaluates as (n + nAlign - 1) &amp; ~(nAlign - 1).
    /// Example: n 13 with nAlign 8 gives 20 &amp; ~7 = 16, and n 16 stays 16.
    /// </summary>
    internal static int AlignUp(int n, uint nAlign)
    {
        int result = n + ((int)nAlign - 1) & ~((int)nAlign - 1);
        return result;
    }

    internal static unsafe void DisposeResourceHolder(ResourceHolder* self)
    {
        dlf(self);
    }

    /// <summary>
    /// Returns its argument unchanged, as do RecordAddress, MoveRecord, BytePointer, CharPointer
    /// and the other Forward helpers.
    /// </summary>
    internal static unsafe std.NativeVector24* ForwardRecord(std.NativeVector24* _Arg)
    {
        std.NativeVector24* result = _Arg;
        return result;
    }

    internal static unsafe std.NativeVector24* RecordAddress(std.NativeVector24* _Val)
    {
        std.NativeVector24* result = _Val;
        return result;
    }

    /// <summary>
    /// Forwards the construction of a record at _Ptr from value through AllocatorConstructRecord to
    /// dqe.
    /// </summary>
    internal static unsafe void ConstructRecord(std.RecordAllocatorRef* self, std.NativeVector24* _Ptr, std.NativeVector24* value)
    {
        AllocatorConstructRecord((std.RecordAllocator*)self, _Ptr, ForwardRecord(value));
    }

    internal static unsafe void ConstructBytePointer(std.ByteAllocatorRef* self, sbyte** _Ptr, sbyte** value)
    {
        AllocatorConstructBytePointer((std.Allocator*)self, _Ptr, ForwardBytePointer(value));
    }

    internal static unsafe void DestroyBytePointer(std.ByteAllocatorRef* self, sbyte** _Ptr)
    {
        AllocatorDestroyBytePointer((std.Allocator*)self, _Ptr);
    }

    internal static unsafe sbyte* BytePointer(sbyte* _Val)
    {
        sbyte* result = _Val;
        return result;
    }

    internal static unsafe void ConstructCharPointer(std.WideStringBuffer* self, char** _Ptr, char** value)
    {
        AllocatorConstructCharPointer((std.WideAllocator*)self, _Ptr, ForwardCharPointer(value));
    }

    internal static unsafe void DestroyCharPointer(std.WideStringBuffer* self, char** _Ptr)
    {
        AllocatorDestroyCharPointer((std.WideAllocator*)self, _Ptr);
    }

    internal static unsafe char* CharPointer(char* _Val)
    {
        char* result = _Val;
        return result;
    }

    /// <summary>
    /// Builds the iterator tag with PointerCategory and dispatches to the four-argument
    /// DestroyRange.
    /// </summary>
    internal static unsafe void DestroyRange(std.NativeVector24* _First, std.NativeVector24* _Last, std.RecordAllocatorRef* _Al)
    {
        std._Nonscalar_ptr_iterator_tag category = PointerCategory(_First, _Last);
        DestroyRange(_First, _Last, _Al, category);
    }

    /// <summary>
    /// Returns null without allocating for a count of 0. Counts up to 178956970 allocate _Count *
    /// 24 bytes with new, so 3 records request 72 bytes. A larger count leaves the buffer null and
    /// reaches euv in the same way a failed allocation does.
    /// </summary>
    internal static unsafe std.NativeVector24* AllocateRecordArray(uint _Count, std.NativeVector24* hint)
    {
        void* buffer = null;
        if (_Count == 0u)
        {
        }
        else
        {
            if (178956970u >= _Count)
            {
                buffer = @new(_Count * 24u);
            }

            if (buffer == null)
            {
                euv();
            }
        }

        std.NativeVector24* result = (std.NativeVector24*)buffer;
        return result;
    }

    /// <summary>
    /// The limit check always passes for a uint, so only a zero count or a null result from new
    /// changes the path.
    /// </summary>
    internal static unsafe sbyte* AllocateByteArray(uint _Count, sbyte* hint)
    {
        void* buffer = null;
        if (_Count == 0u)
        {
        }
        else
        {
            if (4294967295u >= _Count)
            {
                buffer = @new(_Count);
            }

            if (buffer == null)
            {
                euv();
            }
        }

        sbyte* result = (sbyte*)buffer;
        return result;
    }

    /// <summary>
    /// Characters are 2 bytes, so 10 characters request 20 bytes. Counts above 2147483647 skip new
    /// and reach euv.
    /// </summary>
    internal static unsafe char* AllocateCharArray(uint _Count, char* hint)
    {
        void* buffer = null;
        if (_Count == 0u)
        {
        }
        else
        {
            if (2147483647u >= _Count)
            {
                buffer = @new(_Count * 2u);
            }

            if (buffer == null)
            {
                euv();
            }
        }

        char* result = (char*)buffer;
        return result;
    }

    internal static unsafe void AllocatorConstructRecord(std.RecordAllocator* _Al, std.NativeVector24* _Ptr, std.NativeVector24* value)
    {
        dqe(_Al, _Ptr, ForwardRecord(value));
    }

    internal static unsafe sbyte** ForwardBytePointer(sbyte** _Arg)
    {
        sbyte** result = _Arg;
        return result;
    }

    internal static unsafe void AllocatorConstructBytePointer(std.Allocator* _Al, sbyte** _Ptr, sbyte** value)
    {
        dqf(_Al, _Ptr, ForwardBytePointer(value));
    }

    internal static unsafe void AllocatorDestroyBytePointer(std.Allocator* _Al, sbyte** _Ptr)
    {
        DestroyBytePointerTarget(_Al, _Ptr);
    }

    internal static unsafe char** ForwardCharPointer(char** _Arg)
    {
        char** result = _Arg;
        return result;
    }

    internal static unsafe void AllocatorConstructCharPointer(std.WideAllocator* _Al, char** _Ptr, char** value)
    {
        dqh(_Al, _Ptr, ForwardCharPointer(value));
    }

    internal static unsafe void AllocatorDestroyCharPointer(std.WideAllocator* _Al, char** _Ptr)
    {
        DestroyCharPointerTarget(_Al, _Ptr);
    }

    /// <summary>
    /// Returns an empty tag value whose only role is its type, which selects the DestroyRange
    /// overload.
    /// </summary>
    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategory(std.NativeVector24* first, std.NativeVector24* last)
    {
        std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
        return result;
    }

    /// <summary>
    /// Walks from _First to _Last in 24-byte steps, destroying each record in place. Equal pointers
    /// destroy nothing. _Last must be _First plus a whole number of records.
    /// </summary>
    internal static unsafe void DestroyRange(std.NativeVector24* _First, std.NativeVector24* _Last, std.RecordAllocatorRef* _Al, std._Nonscalar_ptr_iterator_tag category)
    {
        for (; (nint)_First != (nint)_Last; _First = (std.NativeVector24*)((nint)_First + 24))
        {
            DestroyRecord(_Al, _First);
        }
    }

    internal static unsafe std.NativeVector24* MoveRecord(std.NativeVector24* _Src)
    {
        std.NativeVector24* result = _Src;
        return result;
    }

    /// <summary>
    /// Builds the tag with PointerCategoryForCopy, then passes the range, destination and allocator
    /// to dqm and returns its result.
    /// </summary>
    internal static unsafe std.NativeVector24* UninitializedCopy(std.NativeVector24* _First, std.NativeVector24* _Last, std.NativeVector24* _Dest, std.RecordAllocatorRef* _Al)
    {
        std.NativeVector24* result;
        std._Nonscalar_ptr_iterator_tag category = PointerCategoryForCopy(_First, _Dest);
        result = dqm(_First, _Last, _Dest, _Al, category);
        return result;
    }

    internal static unsafe std.NativeVector24** StorePointer(std.NativeVector24** _Dest, std.NativeVector24* _Src)
    {
        *_Dest = _Src;
        std.NativeVector24** result = _Dest;
        return result;
    }

    internal static unsafe void DestroyBytePointerTarget(std.Allocator* self, sbyte** _Ptr)
    {
    }

    internal static unsafe void DestroyCharPointerTarget(std.WideAllocator* self, char** _Ptr)
    {
    }

    internal static unsafe void DestroyRecord(std.RecordAllocatorRef* self, std.NativeVector24* _Ptr)
    {
        AllocatorDestroyRecord((std.RecordAllocator*)self, _Ptr);
    }

    /// <summary>
    /// Works like UninitializedCopy but calls dqp, with RecordValueType's null pointer as an extra
    /// argument that carries only a type.
    /// </summary>
    internal static unsafe std.NativeVector24* UninitializedMove(std.NativeVector24* _First, std.NativeVector24* _Last, std.NativeVector24* _Dest, std.RecordAllocatorRef* _Al)
    {
        std.NativeVector24* result;
        std._Nonscalar_ptr_iterator_tag category = PointerCategory(_First, _Dest);
        result = dqp(_First, _Last, _Dest, _Al, RecordValueType(_First), category);
        return result;
    }

    /// <summary>
    /// Reads the element pointer that InitRecordIterator stored at offset 0.
    /// </summary>
    internal static unsafe std.NativeVector24* IteratorPointer(std.RecordIterator* self)
    {
        std.NativeVector24* result = *((std.NativeVector24**)self);
        return result;
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag PointerCategoryForCopy(std.NativeVector24* first, std.NativeVector24* dest)
    {
        std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
        return result;
    }

    internal static unsafe void AllocatorDestroyRecord(std.RecordAllocator* _Al, std.NativeVector24* _Ptr)
    {
        DestroyRecordAt(_Al, _Ptr);
    }

    /// <summary>
    /// Always null; only the pointer type is carried.
    /// </summary>
    internal static unsafe std.NativeVector24* RecordValueType(std.NativeVector24* first)
    {
        std.NativeVector24* result = null;
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe void ConstructRecordCopy(std.RecordAllocatorRef* self, std.NativeVector24* _Ptr, std.NativeVector24* value)
    {
        AllocatorConstructRecordCopy((std.RecordAllocator*)self, _Ptr, ForwardRecordArg(value));
    }

    /// <summary>
    /// Passes flags 0, so DestroyRecordObject only runs diy on the record and leaves its storage in
    /// place.
    /// </summary>
    internal static unsafe void DestroyRecordAt(std.RecordAllocator* self, std.NativeVector24* _Ptr)
    {
        DestroyRecordObject(_Ptr, 0u);
    }

    /// <summary>
    /// Runs diy on the object, then deletes its memory only when bit 0 of flags is set. Either way
    /// the original pointer is returned.
    /// </summary>
    internal static unsafe void* DestroyRecordObject(std.NativeVector24* self, uint flags)
    {
        diy(self);
        if ((flags & 1u) != 0u)
        {
            delete((void*)self);
        }

        void* result = (void*)self;
        return result;
    }

    internal static unsafe std.NativeVector24* ForwardRecordArg(std.NativeVector24* _Arg)
    {
        std.NativeVector24* result = _Arg;
        return result;
    }

    internal static unsafe void AllocatorConstructRecordCopy(std.RecordAllocator* _Al, std.NativeVector24* _Ptr, std.NativeVector24* value)
    {
        dqv(_Al, _Ptr, ForwardRecordArg(value));
    }

    /// <summary>
    /// Compares the two GUIDs byte for byte over all 16 bytes, returning 1 for equal and 0
    /// otherwise.
    /// </summary>
    internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        int equal;
        if (memcmp(rguid1, rguid2, 16u) == 0)
        {
            equal = 1;
        }
        else
        {
            equal = 0;
        }

        int result = equal;
        return result;
    }

    /// <summary>
    /// Turns IsEqualGUID's int result into a bool.
    /// </summary>
    internal static unsafe bool GuidEquals(_GUID* guidOne, _GUID* guidOther)
    {
        int equal;
        if (IsEqualGUID(guidOne, guidOther) != 0)
        {
            equal = 1;
        }
        else
        {
            equal = 0;
        }

        bool result = equal != 0;
        return result;
    }

    /// <summary>
    /// Passes the 32-bit value at offset 0 to SysFreeString. The field itself is not cleared, so it
    /// still holds that value afterwards.
    /// </summary>
    internal static unsafe void FreeBstr(ATL.CComBSTR* self)
    {
        SysFreeString(*((int*)self));
    }

    /// <summary>
    /// Stores the span as a total number of seconds in 64 bits. The 24L factor makes all the
    /// arithmetic long. Example: 1 day, 2 hours, 3 minutes and 4 seconds gives ((24 + 2) * 60 + 3)
    /// * 60 + 4 = 93784.
    /// </summary>
    internal static unsafe ATL.CTimeSpan* InitTimeSpan(ATL.CTimeSpan* self, int lDays, int nHours, int nMins, int nSecs)
    {
        *((long*)self) = nSecs + (nMins + (nHours + lDays * 24L) * 60L) * 60L;
        return self;
    }

    internal static unsafe long GetTotalSeconds(ATL.CTimeSpan* self)
    {
        long result = *((long*)self);
        return result;
    }

    /// <summary>
    /// _time64 with a null argument returns the current time in seconds, which InitTime stores as
    /// the object's single 64-bit field.
    /// </summary>
    internal static unsafe ATL.CTime* InitCurrentTime(ATL.CTime* self)
    {
        InitTime(self, _time64(null));
        ATL.CTime* result = self;
        return result;
    }

    internal static unsafe ATL.CTime* InitTime(ATL.CTime* self, long time)
    {
        *((long*)self) = time;
        return self;
    }

    /// <summary>
    /// Zeroes both 32-bit coordinates at offsets 0 and 4.
    /// </summary>
    internal static unsafe CPoint* InitPoint(CPoint* self)
    {
        *((int*)self) = 0;
        *((int*)((nint)self + 4)) = 0;
        return self;
    }

    internal static unsafe CObject* InitObject(CObject* self)
    {
        return self;
    }

    internal static unsafe void DestroyObject(CObject* self)
    {
    }

    internal static unsafe void SerializeObject(CObject* self, CArchive* ar)
    {
    }

    internal static unsafe void DeleteObject(void* p)
    {
        delete(p);
    }

    internal static unsafe void AssertValid(CObject* self)
    {
    }

    internal static unsafe void Dump(CObject* self, CDumpContext* dc)
    {
    }

    /// <summary>
    /// Stores the result of dfa() in the static field bmb.
    /// </summary>
    internal static void InitializeModuleState()
    {
        bmb = dfa();
    }

    internal static unsafe void DoDataExchange(CWnd* self, CDataExchange* pDX)
    {
    }

    /// <summary>
    /// Reads the window handle stored as a 32-bit value at offset 32 and passes it to EnableWindow
    /// with 0. EnableControl does the same with 1.
    /// </summary>
    internal static unsafe void DisableControl(CWnd* self)
    {
        EnableWindow(*((int*)((nint)self + 32)), 0);
    }

    internal static unsafe void EnableControl(CWnd* self)
    {
        EnableWindow(*((int*)((nint)self + 32)), 1);
    }

    internal static unsafe void ReleaseDispidName(ATL.CComTypeInfoHolder.stringdispid* self)
    {
        FreeBstr((ATL.CComBSTR*)self);
    }

    internal static unsafe CTime_U* AddTimeSpan(CTime_U* self, ATL.CTimeSpan span)
    {
        dtg((ATL.CTime*)self, span);
        CTime_U* result = self;
        return result;
    }

    /// <summary>
    /// Follows the same pattern as DestroyRecordObject: runs euf, deletes only when bit 0 of flags
    /// is set, and returns self.
    /// </summary>
    internal static unsafe void* DestroyWideString(ATL.cy* self, uint flags)
    {
        euf(self);
        if ((flags & 1u) != 0u)
        {
            delete((void*)self);
        }

        void* result = (void*)self;
        return result;
    }

    /// <summary>
    /// Keeps two forms of one string together, the member at offset 0 and the wide member at offset
    /// 4. This overload assigns offset 0 with evk first and only then sets offset 4 from etz of
    /// that member, so the order of the two calls matters.
    /// </summary>
    internal static unsafe UStr* AssignUStr(UStr* self, ATL.NativeRef4* stra)
    {
        evk((ATL.NativeRef4*)self, stra);
        eug((ATL.cy*)((nint)self + 4), etz((ATL.gb*)self));
        UStr* result = self;
        return result;
    }

    /// <summary>
    /// Mirrors the overload above: the member at offset 4 is assigned first, then offset 0 is
    /// rebuilt from eub of it.
    /// </summary>
    internal static unsafe UStr* AssignUStr(UStr* self, ATL.cy* strw)
    {
        eug((ATL.cy*)((nint)self + 4), strw);
        evk((ATL.NativeRef4*)self, eub((ATL.gc*)((nint)self + 4)));
        UStr* result = self;
        return result;
    }

    /// <summary>
    /// Reads the wide member at offset 4 through eub.
    /// </summary>
    internal static unsafe char* GetUStrWide(UStr* self)
    {
        char* result = eub((ATL.gc*)((nint)self + 4));
        return result;
    }

    /// <summary>
    /// The list element defaults do nothing of their own: color queries return the caller's
    /// default, while QueryCell, GetCellText and GetCellFlags return 0 and DrawCell draws nothing.
    /// </summary>
    internal static unsafe uint GetDefaultColor(LIST_WIN_ELEM* self, uint def_color)
    {
        uint result = def_color;
        return result;
    }

    /// <summary>
    /// value and flags are left untouched.
    /// </summary>
    internal static unsafe int QueryCell(LIST_WIN_ELEM* self, int row, int* value, uint* flags)
    {
        int result = 0;
        return result;
    }

    internal static unsafe void DrawCell(LIST_WIN_ELEM* self, CDC* dc, int row, LW_COL_ID* column, tagRECT cellRect, tagRECT clipRect, uint state)
    {
    }

    internal static unsafe int GetCellText(LIST_WIN_ELEM* self, ATL.cy* text, int row, LW_COL_ID* column)
    {
        int result = 0;
        return result;
    }

    internal static unsafe uint GetCellFlags(LIST_WIN_ELEM* self, int row, LW_COL_ID* column, uint flags)
    {
        uint result = 0u;
        return result;
    }

    internal static unsafe uint GetCellColor(LIST_WIN_ELEM* self, int row, LW_COL_ID* column, uint def_color, uint state)
    {
        uint result = def_color;
        return result;
    }

    /// <summary>
    /// Appends each element of arr to self in index order through AddDword. The count of arr is
    /// read again on every pass of the loop.
    /// </summary>
    internal static unsafe void AppendDwords(T_DWORD_ARR* self, T_DWORD_ARR* arr)
    {
        for (int index = 0; index < GetDwordCount((DwordArrayBase*)arr); index = index + 1)
        {
            AddDword((DwordArrayBase*)self, (uint)(*((int*)GetDwordAt((DwordArrayBase*)arr, index))));
        }
    }

    /// <summary>
    /// Empties self first, so after the call it holds only what AppendDwords copies from arr.
    /// </summary>
    internal static unsafe T_DWORD_ARR* AssignDwords(T_DWORD_ARR* self, T_DWORD_ARR* arr)
    {
        ClearDwords((DwordArrayBase*)self);
        AppendDwords(self, arr);
        T_DWORD_ARR* result = self;
        return result;
    }

    internal static unsafe void DestroyStringArray(STRING_ARRAY* self)
    {
        evb((STR_ARR*)self);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NMedia.yo* AssignVideoFormatList(NMedia.yo* self, NMedia.yo* other)
    {
        // Assignment is carried out on the shared base type through AssignVideoFormats;
        // AssignAudioFormatList does the same with AssignAudioFormats.
        AssignVideoFormats((std.AbxBase*)self, (std.AbxBase*)other);
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NMedia.yp* AssignAudioFormatList(NMedia.yp* self, NMedia.yp* other)
    {
        AssignAudioFormats((std.AbyBase*)self, (std.AbyBase*)other);
        return self;
    }

    internal static unsafe void DestroySaveOptions(std.SaveOptionsBase* self)
    {
        evr((std.AceBase*)self);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe PELEM_NC_SAVE_OPTIONS* AssignSaveOptions(PELEM_NC_SAVE_OPTIONS* self, PELEM_NC_SAVE_OPTIONS* other)
    {
        evq((std.SaveOptionsBase*)self, (std.SaveOptionsBase*)other);
        return self;
    }

    /// <summary>
    /// Runs dwp on self before copying src into it with VariantCopy.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe VAR* AssignVar(VAR* self, VAR* src)
    {
        dwp(self);
        CopyVar(self, src);
        return self;
    }

    internal static unsafe VAR* CopyVar(VAR* self, VAR* src)
    {
        VariantCopy((tagVARIANT*)self, (tagVARIANT*)src);
        VAR* result = self;
        return result;
    }

    /// <summary>
    /// Runs dws on the object, then returns its own address as the GUID, so the GUID sits at offset
    /// 0.
    /// </summary>
    internal static unsafe _GUID* GetGuid(COM_ID* self)
    {
        dws(self);
        _GUID* result = (_GUID*)self;
        return result;
    }

    internal static unsafe void DestroyComId(COM_ID* self)
    {
        // Only the member at offset 16 is handled, through eua.
        eua((ATL.NativeRef4*)((nint)self + 16));
    }

    internal static unsafe INTERF_BASE* AssignInterface(INTERF_BASE* self, INTERF_BASE* src)
    {
        // Copies just the COM_ID member at offset 4 from src through dwx; no other field is
        // touched.
        dwx((COM_ID*)((nint)self + 4), (COM_ID*)((nint)src + 4));
        INTERF_BASE* result = self;
        return result;
    }

    internal static unsafe void DestroyDispatch(I_DISPATCH* self)
    {
        dyp((acq*)self);
    }

    internal static unsafe void DestroyZeRef(std.ZeRef* self)
    {
        evs((std.AcrBase*)self);
    }

    /// <summary>
    /// Sets the 32-bit flag at offset 4 to 0. SetRowFlag sets it to 1, and SetRowIdentity writes
    /// offset 8.
    /// </summary>
    internal static unsafe void ClearRowFlag(ROW_DATA_SRC* self)
    {
        *((int*)((nint)self + 4)) = 0;
    }

    internal static unsafe void SetRowFlag(ROW_DATA_SRC* self)
    {
        *((int*)((nint)self + 4)) = 1;
    }

    internal static unsafe void SetRowIdentity(ROW_DATA_SRC* self, uint identity)
    {
        *((int*)((nint)self + 8)) = (int)identity;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.xw* AssignComPtr(ATL.xw* self, ATL.xw* lp)
    {
        // Passes the 32-bit value at offset 0 of lp to dzq.
        dzq((ATL.zt*)self, *((int*)lp));
        return self;
    }

    /// <summary>
    /// The element count lives at offset 8. AddDword and ClearDwords read and write the same field.
    /// </summary>
    internal static unsafe int GetDwordCount(DwordArrayBase* self)
    {
        int result = *((int*)((nint)self + 8));
        return result;
    }

    /// <summary>
    /// Calls dzu with index -1, then returns the count read afterwards minus one, which is the
    /// index of the last element.
    /// </summary>
    internal static unsafe int AddDword(DwordArrayBase* self, uint what)
    {
        dzu(self, -1, what);
        int result = *((int*)((nint)self + 8)) - 1;
        return result;
    }

    /// <summary>
    /// The count is set to 0 before ResizeBuffer runs, so the resize sees an empty array.
    /// </summary>
    internal static unsafe void ClearDwords(DwordArrayBase* self)
    {
        *((int*)((nint)self + 8)) = 0;
        ResizeBuffer(self);
    }

    internal static unsafe uint* GetDwordAt(DwordArrayBase* self, int ind)
    {
        uint* result = dzv(self, ind);
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.AbtBase* AssignMediaFormats(std.AbtBase* self, std.AbtBase* _Other)
    {
        // Each Assign...Formats and AssignFieldDescriptors method resets its target pair first and
        // then assigns from _Other, and each Destroy... method releases the pair.
        ResetMediaFormatPair((std.AfoBase*)self);
        AssignMediaFormat((std.AfoBase*)self, (std.AfoBase*)_Other);
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.AbxBase* AssignVideoFormats(std.AbxBase* self, std.AbxBase* _Other)
    {
        ResetVideoFormatPair((std.AfqBase*)self);
        AssignVideoFormat((std.AfqBase*)self, (std.AfqBase*)_Other);
        return self;
    }

    internal static unsafe void DestroyVideoFormats(std.AbxBase* self)
    {
        ReleaseVideoFormatPair((std.AfqBase*)self);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.AbyBase* AssignAudioFormats(std.AbyBase* self, std.AbyBase* _Other)
    {
        ResetAudioFormatPair((std.AfrBase*)self);
        AssignAudioFormat((std.AfrBase*)self, (std.AfrBase*)_Other);
        return self;
    }

    internal static unsafe void DestroyAudioFormats(std.AbyBase* self)
    {
        ReleaseAudioFormatPair((std.AfrBase*)self);
    }

    /// <summary>
    /// Always reports true. DispatchDetach does nothing.
    /// </summary>
    internal static unsafe bool DispatchIsAlive(acq* self)
    {
        bool result = true;
        return result;
    }

    internal static unsafe void DispatchDetach(acq* self)
    {
    }

    internal static unsafe void* DispatchGetPointer(acq* self)
    {
        // Returns the result of dyu as an untyped pointer.
        void* result = (void*)dyu(self);
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.ZdBase* AssignFieldDescriptors(std.ZdBase* self, std.ZdBase* _Other)
    {
        ResetFieldDescriptorPair((std.AgbBase*)self);
        AssignFieldDescriptor((std.AgbBase*)self, (std.AgbBase*)_Other);
        return self;
    }

    internal static unsafe void DestroyFieldDescriptors(std.ZdBase* self)
    {
        ReleaseFieldDescriptorPair((std.AgbBase*)self);
    }

    internal static unsafe void ReleaseAdk(std.AdkBase* self)
    {
        eas(self);
    }

    internal static unsafe std.AdrBase* InitStringPairList(std.AdrBase* self)
    {
        // Hands the list to eaz through its base type and returns self. DestroyStringPairList
        // releases it through ReleaseStringPair.
        eaz((std.AgsBase*)self);
        return self;
    }

    internal static unsafe void DestroyStringPairList(std.AdrBase* self)
    {
        ReleaseStringPair((std.AgsBase*)self);
    }
}
