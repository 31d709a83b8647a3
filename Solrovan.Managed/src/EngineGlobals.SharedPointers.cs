internal partial class EngineGlobals
{
    /// <summary>
    /// Runs xit on the string, then calls delete on it only when bit 0 of flags is set. The same
    /// pointer is returned either way, so a caller passing flags 0 keeps the memory and only the
    /// contents are released.
    /// </summary>
    internal static unsafe void* ReleaseOptionallyFree(NativeStrings.AnsiString* self, uint flags)
    {
        xit(self);
        if ((flags & 1u) != 0u)
        {
            delete((void*)self);
        }

        // When bit 0 was set, this address has already been given to delete. It can still be
        // compared, but must not be dereferenced.
        void* result = (void*)self;
        return result;
    }

    /// <summary>
    /// Follows the same flag rule as ReleaseOptionallyFree. The contents go through
    /// ReleaseStdBuffer, and the memory is freed only when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DisposeStdOptionallyFree(Std.oe* self, uint flags)
    {
        ReleaseStdBuffer(self);
        if ((flags & 1u) != 0u)
        {
            delete((void*)self);
        }

        void* result = (void*)self;
        return result;
    }

    internal static unsafe void ReleaseStdBuffer(Std.oe* self)
    {
        // Std.oe is read with the Std.qm layout: an object pointer at offset 0 and a
        // Std._Ref_count_base pointer at offset 4.
        ReleaseSharedRep((Std.qm*)self);
    }

    /// <summary>
    /// Releases the pair's control block but leaves both words as they were. A pair released this
    /// way must be zeroed with ResetSharedRep, or refilled, before it is read again.
    /// </summary>
    internal static unsafe void ReleaseSharedRep(Std.qm* self)
    {
        // Offset 4 holds the control block. Zero there means the pair is empty, so ljz is skipped.
        if (*(int*)((nint)self + 4) != 0)
        {
            ljz((Std._Ref_count_base*)*(int*)((nint)self + 4));
        }
    }

    /// <summary>
    /// Returns its argument unchanged. The construct helpers below route the value through this on
    /// each hop, so the pointer reaching mcf is the caller's own.
    /// </summary>
    internal static unsafe Std.od* PassThroughOd(Std.od* arg)
    {
        Std.od* result = arg;
        return result;
    }

    internal static unsafe void CopyConstructOd(Std.mw* self, Std.od* ptr, Std.od* value)
    {
        // The call chain is CopyConstructOd, then ConstructOd, then mcf. The Std.mw receiver is
        // reinterpreted as Std.nn on the way.
        ConstructOd((Std.nn*)self, ptr, PassThroughOd(value));
    }

    internal static unsafe NativeStrings.AnsiString* PassThroughGr(NativeStrings.AnsiString* arg)
    {
        NativeStrings.AnsiString* result = arg;
        return result;
    }

    internal static unsafe void CopyConstructGr(Std.mz* self, NativeStrings.AnsiString* ptr, NativeStrings.AnsiString* value)
    {
        // Follows the same chain as CopyConstructOd, for AnsiString elements. The Std.mz receiver
        // is reinterpreted as Std.nr, and mcg receives the unchanged value pointer.
        ConstructGr((Std.nr*)self, ptr, PassThroughGr(value));
    }

    internal static unsafe Std.oe* PassThroughOe(Std.oe* arg)
    {
        Std.oe* result = arg;
        return result;
    }

    internal static unsafe void CopyConstructOe(Std.nd* self, Std.oe* ptr, Std.oe* value)
    {
        // Follows the same chain again, for Std.oe elements. The Std.nv receiver ends at mch.
        ConstructOe((Std.nv*)self, ptr, PassThroughOe(value));
    }

    internal static unsafe void ConstructOd(Std.nn* allocator, Std.od* ptr, Std.od* value)
    {
        mcf(allocator, ptr, PassThroughOd(value));
    }

    internal static unsafe void ConstructGr(Std.nr* allocator, NativeStrings.AnsiString* ptr, NativeStrings.AnsiString* value)
    {
        mcg(allocator, ptr, PassThroughGr(value));
    }

    internal static unsafe void ConstructOe(Std.nv* allocator, Std.oe* ptr, Std.oe* value)
    {
        mch(allocator, ptr, PassThroughOe(value));
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe Std.oe* AssignFrom(Std.oe* self, Std.oe* other)
    {
        // Self is treated as raw storage. ResetSharedRep zeroes both words, so AssignSharedRep
        // finds no earlier control block, and whatever self held is overwritten without going to
        // ljz.
        ResetSharedRep((Std.qm*)self);
        // AssignSharedRepParts calls ljy on other's control block, so other stays intact and both
        // pairs refer to it afterward.
        AssignSharedRep((Std.qm*)self, (Std.qm*)other);
        return self;
    }

    internal static unsafe lh* CopyHandle(lh* self, lh* source)
    {
        // Only the pointer at offset 4 of source is read. SetHandlePtr then writes it into both
        // pointer words of self.
        SetHandlePtr(self, GetHandlePtr(source));
        lh* result = self;
        return result;
    }

    internal static unsafe Std.qm* ResetSharedRep(Std.qm* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        return self;
    }

    internal static unsafe EVENT_CLIENT* GetHandlePtr(lh* self)
    {
        // Offset 4 of lh is the handle's pointer. SetHandlePtr stores the same value at offset 8,
        // but only offset 4 is read here.
        EVENT_CLIENT* result = (EVENT_CLIENT*)*(int*)((nint)self + 4);
        return result;
    }

    internal static unsafe void SetHandlePtr(lh* self, EVENT_CLIENT* ptr)
    {
        // xjc runs on the incoming pointer before xjd runs on the current one. When both are the
        // same object, xjc therefore reaches it first. A null ptr skips xjc and simply empties the
        // handle.
        if (ptr != null)
        {
            xjc((REF_COUNTED_OBJ*)ptr);
        }

        // Once the old pointer has gone to xjd, the new one is stored at both offset 4 and offset
        // 8.
        if (*(int*)((nint)self + 4) != 0)
        {
            xjd((REF_COUNTED_OBJ*)*(int*)((nint)self + 4));
        }

        *(int*)((nint)self + 4) = (int)ptr;
        *(int*)((nint)self + 8) = (int)ptr;
    }

    internal static unsafe void AssignSharedRep(Std.qm* self, Std.qm* other)
    {
        // Splits other into its object pointer at offset 0, typed as REMOTE_SUBSCRIPTION, and its
        // control block at offset 4. Other itself is never modified.
        AssignSharedRepParts(self, (REMOTE_SUBSCRIPTION*)*(int*)other, (Std._Ref_count_base*)*(int*)((nint)other + 4));
    }

    internal static unsafe void AssignSharedRepParts(Std.qm* self, REMOTE_SUBSCRIPTION* otherPtr, Std._Ref_count_base* otherRep)
    {
        // ljy runs on the incoming control block before ReplaceSharedRepParts gives the old one to
        // ljz. If both are the same block, ljy is therefore applied first. A null control block
        // skips ljy.
        if (otherRep != null)
        {
            ljy(otherRep);
        }

        ReplaceSharedRepParts(self, otherPtr, otherRep);
    }

    /// <summary>
    /// Gives self's current control block to ljz when it is non-zero, then stores the new pair.
    /// This method never calls ljy, so a caller sharing otherRep with another owner must call ljy
    /// beforehand, as AssignSharedRepParts does.
    /// </summary>
    internal static unsafe void ReplaceSharedRepParts(Std.qm* self, REMOTE_SUBSCRIPTION* otherPtr, Std._Ref_count_base* otherRep)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            ljz((Std._Ref_count_base*)*(int*)((nint)self + 4));
        }

        *(int*)((nint)self + 4) = (int)otherRep;
        *(int*)self = (int)otherPtr;
    }

    internal static void InitializeDjkHandle()
    {
        // Each call overwrites djk with a fresh result from InitializeManagedHost.
        // InitializeDjkHandleAlt does exactly the same.
        djk = InitializeManagedHost();
    }

    /// <summary>
    /// Writes the value's 32 bits unchanged through an int view. For example, 4294967295 is stored
    /// as the int -1, which is the same bit pattern.
    /// </summary>
    internal static unsafe void StoreCounter(uint* counter, uint value)
    {
        *(int*)counter = (int)value;
    }

    /// <summary>
    /// Both arguments are ignored and the result is always null.
    /// </summary>
    internal static unsafe void* GetNullPointer(Std._Ref_count_base* self, type_info* type)
    {
        void* result = null;
        return result;
    }

    /// <summary>
    /// Has an empty body. ResetWindowWithCount and ResetCallbackWithCount call it after storing a
    /// new pointer pair.
    /// </summary>
    internal static unsafe void NoOpTwoPointers(void* first, void* second)
    {
    }

    internal static unsafe AsyncProgressWindow* AssignProgressWindow(AsyncProgressWindow* self, AsyncProgressWindow* other)
    {
        // xjv assigns the Value base part first. mgb then assigns the callback vector at offset
        // 44, the same offset DisposeProgressWindow tears down.
        xjv((Value*)self, (Value*)other);
        mgb((Std.aac*)((nint)self + 44), (Std.aac*)((nint)other + 44));
        AsyncProgressWindow* result = self;
        return result;
    }

    /// <summary>
    /// Has an empty body, so the reported time has no effect.
    /// </summary>
    internal static unsafe void ReportProgressTime(NativeProgressCallback* self, int time)
    {
    }

    /// <summary>
    /// Has an empty body as well. The time argument is ignored.
    /// </summary>
    internal static unsafe void ReportProgressTimeOnce(NativeProgressCallback* self, int time)
    {
    }

    internal static unsafe void FreeCallbackHandle(NativeProgressCallback* self)
    {
        // The GC handle slot sits at offset 8 of NativeProgressCallback. FreeGcHandle frees the
        // handle and zeroes the slot.
        FreeGcHandle((ProgressCallbackSlot*)((nint)self + 8));
    }

    internal static unsafe NativeProgressCallback* AssignProgressCallback(NativeProgressCallback* self, NativeProgressCallback* other)
    {
        // PassThroughProgressor returns self without touching either object, so nothing is copied
        // for the IProgressor part.
        PassThroughProgressor((IProgressor*)self, (IProgressor*)other);
        *(int*)((nint)self + 4) = *(int*)((nint)other + 4);
        // Self keeps its own GC handle and only retargets it to other's callback object. Self's
        // slot must therefore already hold an allocated handle.
        AssignGcHandleTarget((ProgressCallbackSlot*)((nint)self + 8), (ProgressCallbackSlot*)((nint)other + 8));
        NativeProgressCallback* result = self;
        return result;
    }

    internal static unsafe IProgressor* PassThroughProgressor(IProgressor* self, IProgressor* other)
    {
        // Returns self and never reads other.
        IProgressor* result = self;
        return result;
    }

    internal static unsafe void DisposeProgressWindow(AsyncProgressWindow* self)
    {
        // Closes the progress window through the helper before any of this object's storage is
        // torn down.
        TaskProgressIndication.Helpers.TaskProgressHelper.CloseProgressWindow();
        Std.aac* callbacks = (Std.aac*)((nint)self + 44);
        // Tears down the elements first. ReleaseVectorStorage runs mgt over begin to end and then
        // sets end equal to begin, so the buffer stays allocated at this point.
        ReleaseVectorStorage(callbacks);
        // Offset 0 is the vector's begin pointer. Zero means no buffer was ever allocated, so
        // there is nothing to free.
        if (*(int*)callbacks != 0)
        {
            // CountElements measures from begin to the capacity end at offset 8. FreeBlock ignores
            // the count and simply deletes the buffer.
            FreeBlock(null, (Std.aad*)*(int*)callbacks, CountElements(callbacks));
            // Zeroes begin, end and capacity end, so the vector reads as empty and IsEmpty returns
            // true afterward.
            ZeroNodeList((Std.aan*)callbacks);
        }

        // xju runs on the Value base only after the vector at offset 44 has been emptied.
        xju((Value*)self);
    }

    internal static unsafe void ResetVectorStorage(Std.aac* self)
    {
        mgw(self);
    }

    internal static unsafe void ReleaseVectorStorage(Std.aac* self)
    {
        xjr((Std._Container_base0*)self);
        // mgt receives the element range from begin at offset 0 to end at offset 4.
        mgt(self, (Std.aad*)*(int*)self, (Std.aad*)*(int*)((nint)self + 4));
        *(int*)((nint)self + 4) = *(int*)self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ProgressCallbackSlot* AssignGcHandle(ProgressCallbackSlot* self, ProgressCallbackSlot* other)
    {
        // Handles are stored as 32-bit ints in the slot. This layout relies on handle values
        // fitting in 32 bits, as they do in a 32-bit process.
        nint source = new System.IntPtr(*(int*)other);
        System.IntPtr copy;
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)source;
        // Allocates a new handle on the same target instead of copying the handle value. Each slot
        // then owns its own handle, so freeing one slot leaves the other valid.
        copy = (nint)System.Runtime.InteropServices.GCHandle.Alloc(handle.Target);
        *(int*)self = (int)copy.ToPointer();
        return self;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeGcHandle(ProgressCallbackSlot* self)
    {
        // A zero slot makes the GCHandle conversion throw InvalidOperationException. Because the
        // slot is zeroed after Free, a second call throws rather than freeing twice.
        nint pointer = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Free();
        *(int*)self = 0;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe ProgressCallbackSlot* SetGcHandleTarget(ProgressCallbackSlot* self, Solrovan.Actions.IProgressCallback target)
    {
        ProgressCallbackSlot* result;
        nint pointer = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        // Retargets the handle that is already in the slot. No new handle is allocated, so the
        // slot must not be zero.
        handle.Target = (object)target;
        result = self;
        return result;
    }

    internal static unsafe ProgressCallbackSlot* AssignGcHandleTarget(ProgressCallbackSlot* self, ProgressCallbackSlot* other)
    {
        Solrovan.Actions.IProgressCallback callback = null;
        // Other's target is read before self's handle is written. Afterward both slots keep
        // separate handles that point to the same callback object.
        callback = GetGcHandleTarget(other);
        ProgressCallbackSlot* result;
        nint pointer = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = (object)callback;
        result = self;
        return result;
    }

    internal static unsafe Std.aaa* AssignWindowList(Std.aaa* self, Std.aaa* right)
    {
        // Casts the list to the Std.aak pair layout. AssignSharedWindow zeroes self and then swaps
        // with right, so right is left empty.
        AssignSharedWindow((Std.aak*)self, (Std.aak*)PassThroughWindowList(right));
        return self;
    }

    internal static unsafe void ClearWindowList(Std.aaa* self)
    {
        // Releases the control block but leaves the window pointer and the control-block word in
        // place.
        ReleaseSharedWindow((Std.aak*)self);
    }

    internal static unsafe AsyncProgressWindow* GetFirstWindow(Std.aaa* self)
    {
        // Reads the window pointer at offset 0. This does not change ownership or any reference
        // count.
        AsyncProgressWindow* result = GetSharedWindow((Std.aak*)self);
        return result;
    }

    internal static unsafe void ReleaseCallbackBuffer(Std.aad* self)
    {
        // The element is read with the Std.aal layout: a callback pointer at offset 0 and a
        // control block at offset 4.
        ReleaseSharedCallback((Std.aal*)self);
    }

    internal static unsafe NativeProgressCallback* GetFirstCallback(Std.aad* self)
    {
        NativeProgressCallback* result = GetSharedCallback((Std.aal*)self);
        return result;
    }

    /// <summary>
    /// Its body is identical to GetFirstCallback.
    /// </summary>
    internal static unsafe NativeProgressCallback* GetFirstCallbackAlt(Std.aad* self)
    {
        NativeProgressCallback* result = GetSharedCallback((Std.aal*)self);
        return result;
    }

    internal static unsafe uint CountElements(Std.aac* self)
    {
        // Subtraction binds tighter than the shift, so this computes (capacity end − begin) >> 3
        // over 8-byte elements. This is the total allocated slot count. For example, begin 4096
        // and capacity end 4160 give 64 bytes, which is 8 slots.
        uint result = (uint)(*(int*)((nint)self + 8) - *(int*)self >> 3);
        return result;
    }

    internal static unsafe Std.zt* MakeBeginIterator(Std.aac* self, Std.zt* iterator)
    {
        // The iterator stores the begin pointer and records self as its container through
        // InitIteratorBase.
        InitIterator(iterator, (Std.aad*)*(int*)self, (Std._Container_base0*)self);
        Std.zt* result = iterator;
        return result;
    }

    internal static unsafe Std.zt* MakeEndIterator(Std.aac* self, Std.zt* iterator)
    {
        // Uses offset 4, the end pointer, which is one slot past the last element.
        InitIterator(iterator, (Std.aad*)*(int*)((nint)self + 4), (Std._Container_base0*)self);
        Std.zt* result = iterator;
        return result;
    }

    internal static unsafe uint SizeOfVector(Std.aac* self)
    {
        // Uses the end pointer at offset 4, so this is the element count. For example, begin 4096
        // and end 4120 give 24 bytes, which is 3 elements.
        uint result = (uint)(*(int*)((nint)self + 4) - *(int*)self >> 3);
        return result;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEmpty(Std.aac* self)
    {
        int empty;
        // Only begin and end are compared. A vector with allocated but unused capacity still
        // counts as empty.
        if (*(int*)self == *(int*)((nint)self + 4))
        {
            empty = 1;
        }
        else
        {
            empty = 0;
        }

        bool result = empty != 0;
        return result;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsInRange(Std.aac* self, Std.aad* ptr)
    {
        int inside;
        // Inside means begin <= ptr < end, compared unsigned. A ptr equal to end is outside, and a
        // ptr equal to begin is inside.
        if (!((nuint)(nint)ptr >= (uint)(*(int*)((nint)self + 4))) && !((uint)(*(int*)self) > (nuint)(nint)ptr))
        {
            inside = 1;
        }
        else
        {
            inside = 0;
        }

        bool result = inside != 0;
        return result;
    }

    internal static unsafe void ReserveCapacity(Std.aac* self, uint count)
    {
        // CapacityOf counts only the unused slots past end. Growth happens only when fewer than
        // count slots remain free.
        if (CapacityOf(self) < count)
        {
            // mho is called when mhl(self) minus the current size is less than count. It is called
            // before any growth attempt.
            if (mhl(self) - SizeOfVector(self) < count)
            {
                mho(self);
            }

            // Growth is computed for the new total of size plus count. For example, size 4 with
            // count 1 asks ComputeGrowth for at least 5.
            mhn(self, ComputeGrowth(self, SizeOfVector(self) + count));
        }
    }

    /// <summary>
    /// Has an empty body. All three arguments are ignored.
    /// </summary>
    internal static unsafe void NoOpRange(Std.aac* self, Std.aad* first, Std.aad* last)
    {
    }

    internal static unsafe Std.aaf* PassThroughAllocator(Std.aaf* self)
    {
        return self;
    }

    internal static unsafe Std.aag* ResetNodeList(Std.aag* self, Std.aaf* allocator)
    {
        // The allocator argument is ignored. Only the three pointer words are zeroed.
        ZeroNodeList((Std.aan*)self);
        return self;
    }

    internal static unsafe void NoOpDeallocate(Std.aag* self, Std.aah* allocator)
    {
    }

    internal static unsafe Std.aah* PrepareSequence(Std.aag* self, Std.aah* holder)
    {
        // InitAllocatorHolder has no effect beyond returning its argument, so holder comes back
        // unchanged and self is unused.
        InitAllocatorHolder(holder);
        Std.aah* result = holder;
        return result;
    }

    internal static unsafe void DeallocateBlock(Std.aah* self, Std.aad* ptr, uint count)
    {
        // Forwards to FreeBlock, which ignores count.
        FreeBlock((Std.aaf*)self, ptr, count);
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe Solrovan.Actions.IProgressCallback GetGcHandleTarget(ProgressCallbackSlot* self)
    {
        Solrovan.Actions.IProgressCallback result;
        nint pointer = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        // The cast throws InvalidCastException if the target is some other type. A null target
        // yields null.
        result = (Solrovan.Actions.IProgressCallback)handle.Target;
        return result;
    }

    internal static unsafe Std.aak* AssignSharedWindow(Std.aak* self, Std.aak* right)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        // Self was just zeroed, so swapping moves right's pointer and control block into self and
        // leaves right empty. Self's earlier contents are discarded without going to ljz.
        AssignSharedWindowIfDifferent(self, PassThroughSharedWindow(right));
        return self;
    }

    internal static unsafe AsyncProgressWindow* GetSharedWindow(Std.aak* self)
    {
        AsyncProgressWindow* result = (AsyncProgressWindow*)*(int*)self;
        return result;
    }

    internal static unsafe void ReleaseSharedWindow(Std.aak* self)
    {
        // Releases the control block at offset 4 if there is one. Neither word is cleared.
        if (*(int*)((nint)self + 4) != 0)
        {
            ljz((Std._Ref_count_base*)*(int*)((nint)self + 4));
        }
    }

    internal static unsafe NativeProgressCallback* GetSharedCallback(Std.aal* self)
    {
        NativeProgressCallback* result = (NativeProgressCallback*)*(int*)self;
        return result;
    }

    internal static unsafe void ReleaseSharedCallback(Std.aal* self)
    {
        // Uses the same rule as ReleaseSharedWindow, for callback pairs.
        if (*(int*)((nint)self + 4) != 0)
        {
            ljz((Std._Ref_count_base*)*(int*)((nint)self + 4));
        }
    }

    internal static unsafe uint CapacityOf(Std.aac* self)
    {
        // Measures the free slots between end at offset 4 and capacity end at offset 8, not the
        // total capacity. For example, end 4120 and capacity end 4160 give 40 bytes, which is 5
        // free slots.
        uint result = (uint)(*(int*)((nint)self + 8) - *(int*)((nint)self + 4) >> 3);
        return result;
    }

    internal static unsafe uint ComputeGrowth(Std.aac* self, uint count)
    {
        // Despite the local's name, this is the total allocated slot count from CountElements.
        uint capacity = CountElements(self);
        int grown;
        // Growth is by half when mhl(self) leaves room for it. Otherwise grown becomes 0, and the
        // result falls back to exactly count.
        if (mhl(self) - capacity / 2u < capacity)
        {
            grown = 0;
        }
        else
        {
            grown = (int)(capacity + capacity / 2u);
        }

        capacity = (uint)grown;
        if (capacity < count)
        {
            // Ensures the result is at least count. Capacity 4 with count 5 gives 6. Capacity 0
            // with count 1 gives 0 from growth, raised to 1. Capacity 10 with count 20 gives 15,
            // raised to 20.
            capacity = count;
        }

        uint result = capacity;
        return result;
    }

    internal static unsafe void FreeBlock(Std.aaf* self, Std.aad* ptr, uint count)
    {
        // Both self and count are ignored. The whole buffer goes to delete.
        delete((void*)ptr);
    }

    internal static unsafe Std.aah* InitAllocatorHolder(Std.aah* self)
    {
        // The result is discarded, so this has no effect.
        PassThroughAllocator((Std.aaf*)self);
        return self;
    }

    internal static unsafe Std.aah* AssignAllocatorHolder(Std.aah* self, Std.aaf* right)
    {
        // AssignAllocator copies nothing, so the holder is returned unchanged.
        AssignAllocator((Std.aaf*)self, right);
        return self;
    }

    internal static unsafe Std.aad* AllocateBlock(Std.aah* self, uint count)
    {
        // Passes through AllocateRaw to AllocateElements with a null hint.
        Std.aad* result = AllocateRaw((Std.aaf*)self, count);
        return result;
    }

    internal static unsafe Std.aaf* MoveAllocator(Std.aaf* self, Std.aaf* allocator)
    {
        // The arguments are swapped on purpose: CopyAllocatorTo assigns allocator into self.
        // Because AssignAllocator copies nothing, no state actually moves.
        CopyAllocatorTo(allocator, self);
        Std.aaf* result = self;
        return result;
    }

    /// <summary>
    /// Clears the begin, end and capacity-end words that the vector helpers read at offsets 0, 4
    /// and 8.
    /// </summary>
    internal static unsafe Std.aan* ZeroNodeList(Std.aan* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    internal static unsafe void AssignSharedWindowIfDifferent(Std.aak* self, Std.aak* right)
    {
        // Identical addresses skip the swap.
        if ((nint)self != (nint)right)
        {
            SwapSharedWindow(self, right);
        }
    }

    internal static unsafe Std.zt* InitIterator(Std.zt* self, Std.aad* ptr, Std._Container_base0* container)
    {
        *(int*)self = (int)ptr;
        // The element pointer goes at offset 0, which GetIteratorTarget reads back.
        // InitIteratorBase then records the container.
        InitIteratorBase((Std._Iterator_base0*)self, (void*)container);
        return self;
    }

    internal static unsafe Std.aaf* CopyAllocatorTo(Std.aaf* self, Std.aaf* target)
    {
        AssignAllocator(target, self);
        Std.aaf* result = target;
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe Std.aaf* AssignAllocator(Std.aaf* self, Std.aaf* other)
    {
        // Nothing is copied, so the allocators here carry no state.
        return self;
    }

    internal static unsafe Std.aad* AllocateRaw(Std.aaf* self, uint count)
    {
        Std.aad* result = AllocateElements(count, null);
        return result;
    }

    internal static unsafe uint MaxSizeOf(Std.aah* self)
    {
        uint result = MaxSizeAlloc((Std.aaf*)self);
        return result;
    }

    internal static unsafe void SwapSharedWindow(Std.aak* self, Std.aak* right)
    {
        // mit exchanges the control-block words at offset 4. miu then exchanges the window
        // pointers at offset 0.
        mit((Std._Ref_count_base**)((nint)self + 4), (Std._Ref_count_base**)((nint)right + 4));
        miu((AsyncProgressWindow**)self, (AsyncProgressWindow**)right);
    }

    internal static unsafe uint MaxSizeAlloc(Std.aaf* allocator)
    {
        uint result = MaxElementCount(allocator);
        return result;
    }

    internal static unsafe uint MaxElementCount(Std.aaf* self)
    {
        // 536870911 times 8 is 4294967288, the largest multiple of 8 below 2^32. Any count up to
        // this limit keeps count * 8u in AllocateElements from overflowing a uint.
        uint result = 536870911u;
        return result;
    }

    internal static unsafe Std.aaa* ReassignWindow(Std.aaa* self, AsyncProgressWindow* window)
    {
        // The pair is zeroed without release before mjb gets the new window, so an earlier owner
        // is not given to ljz here.
        ResetSharedWindow((Std.aak*)self);
        mjb(self, window);
        return self;
    }

    internal static unsafe Std.aad* ReassignCallback(Std.aad* self, NativeProgressCallback* callback)
    {
        // The callback pair is zeroed without release before mjc gets the new callback, so an
        // earlier owner is not given to ljz here.
        ResetSharedCallback((Std.aal*)self);
        mjc(self, callback);
        return self;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool NotEqualAllocator(Std.aah* left, Std.aah* right)
    {
        int differs;
        // Returns the negation of mje's result.
        if (!mje(left, right))
        {
            differs = 1;
        }
        else
        {
            differs = 0;
        }

        bool result = differs != 0;
        return result;
    }

    internal static unsafe Std.aad* CopyRange(Std.aad* first, Std.aad* last, Std.aad* dest)
    {
        Std.aad* result;
        // The tag is always default, whatever the arguments.
        Std._Nonscalar_ptr_iterator_tag tag = SelectIteratorTag(first, dest);
        result = CopyRangeTagged(first, last, dest, tag);
        return result;
    }

    internal static unsafe Std.aad* PassThroughPointer(Std.aad* value)
    {
        Std.aad* result = value;
        return result;
    }

    internal static unsafe void ConstructElement(Std.aah* self, Std.aad* ptr, Std.aad* value)
    {
        // The call chain is ConstructElement, then ConstructElementAt, then mkn, with the value
        // forwarded unchanged.
        ConstructElementAt((Std.aaf*)self, ptr, PassThroughElement(value));
    }

    internal static unsafe void ConstructElementFrom(Std.aah* self, Std.aad* ptr, Std.aad* value)
    {
        // This ends in ConstructElementValue, which builds a copy of value in the 8-byte slot at
        // ptr.
        AssignElementAt((Std.aaf*)self, ptr, PassThroughSource(value));
    }

    internal static unsafe Std.aaa* PassThroughWindowList(Std.aaa* arg)
    {
        Std.aaa* result = arg;
        return result;
    }

    internal static unsafe void DestroyRange(Std.aad* first, Std.aad* last, Std.aah* allocator)
    {
        Std._Nonscalar_ptr_iterator_tag tag = SelectIteratorTag(first, last);
        // Every element in first to last goes through DestroyElementAt.
        DestroyRangeTagged(first, last, allocator, tag);
    }

    internal static unsafe Std.aak* PassThroughSharedWindow(Std.aak* arg)
    {
        Std.aak* result = arg;
        return result;
    }

    internal static unsafe Std.aad* AllocateElements(uint count, Std.aad* unused)
    {
        // Count 0 returns null without calling xjo.
        void* memory = null;
        if (count != 0u)
        {
            // A count above 536870911 leaves memory null, so xjo is called instead of allocating.
            // Count 3 asks for 24 bytes.
            if (536870911u >= count)
            {
                memory = @new(count * 8u);
            }

            if (memory == null)
            {
                xjo();
            }
        }

        Std.aad* result = (Std.aad*)memory;
        return result;
    }

    internal static unsafe Std.aak* ResetSharedWindow(Std.aak* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        return self;
    }

    internal static unsafe Std.aal* ResetSharedCallback(Std.aal* self)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        return self;
    }

    internal static unsafe Std._Nonscalar_ptr_iterator_tag SelectIteratorTag(Std.aad* first, Std.aad* second)
    {
        Std._Nonscalar_ptr_iterator_tag tag = default;
        return tag;
    }

    internal static unsafe Std.aad* CopyRangeTagged(Std.aad* first, Std.aad* last, Std.aad* dest, Std._Nonscalar_ptr_iterator_tag tag)
    {
        // Steps 8 bytes per element, calling mjr(dest, first). The return value is dest just past
        // the last element written. For example, 3 elements advance dest by 24 bytes.
        while ((nint)first != (nint)last)
        {
            mjr(dest, first);
            dest = (Std.aad*)((nint)dest + 8);
            first = (Std.aad*)((nint)first + 8);
        }

        Std.aad* result = dest;
        return result;
    }

    internal static unsafe Std.aad* PassThroughElement(Std.aad* arg)
    {
        Std.aad* result = arg;
        return result;
    }

    internal static unsafe void ConstructElementAt(Std.aaf* allocator, Std.aad* ptr, Std.aad* value)
    {
        // Forwards the allocator, slot and unchanged value to mkn.
        mkn(allocator, ptr, PassThroughElement(value));
    }

    internal static unsafe Std.aad* PassThroughSource(Std.aad* arg)
    {
        Std.aad* result = arg;
        return result;
    }

    internal static unsafe void AssignElementAt(Std.aaf* allocator, Std.aad* ptr, Std.aad* value)
    {
        ConstructElementValue(allocator, ptr, PassThroughSource(value));
    }

    internal static unsafe void DestroyRangeTagged(Std.aad* first, Std.aad* last, Std.aah* allocator, Std._Nonscalar_ptr_iterator_tag tag)
    {
        // Each element goes through DestroyElementAt to DisposeElementOptionally with flags 0.
        // This releases each control block, but leaves the buffer itself for FreeBlock.
        while ((nint)first != (nint)last)
        {
            DestroyElementAt(allocator, first);
            first = (Std.aad*)((nint)first + 8);
        }
    }

    internal static unsafe Std._Ref_count_base** PassThroughRefCountPtr(Std._Ref_count_base** arg)
    {
        Std._Ref_count_base** result = arg;
        return result;
    }

    internal static unsafe AsyncProgressWindow** PassThroughWindowPtr(AsyncProgressWindow** arg)
    {
        AsyncProgressWindow** result = arg;
        return result;
    }

    internal static unsafe void* DisposeWindowOptionally(AsyncProgressWindow* self, uint flags)
    {
        // mfv runs on the window first. delete follows only when bit 0 of flags is set.
        mfv(self);
        if ((flags & 1u) != 0u)
        {
            delete((void*)self);
        }

        void* result = (void*)self;
        return result;
    }

    internal static unsafe void* DisposeCallbackOptionally(NativeProgressCallback* self, uint flags)
    {
        // The GC handle is freed before the memory, and the memory only when bit 0 is set.
        FreeCallbackHandle(self);
        if ((flags & 1u) != 0u)
        {
            delete((void*)self);
        }

        void* result = (void*)self;
        return result;
    }

    internal static unsafe void ConstructElementValue(Std.aaf* self, Std.aad* ptr, Std.aad* value)
    {
        // Places an 8-byte element at ptr. When the slot is non-null, AssignElementPointer zeroes
        // it and then copies value in with ljy.
        Std.aad* slot = (Std.aad*)PlacementNew(
            8u, (void*)ptr);
        Std.aad* constructed;
        if (slot != null)
        {
            // The constructed pointer is not used further. Only the effect on the slot matters.
            constructed = AssignElementPointer(slot, value);
        }
        else
        {
            constructed = null;
        }
    }

    internal static unsafe void ReleaseWindowHolder(Std.aao* self)
    {
        // The holder keeps its window pointer at offset 12. A null pointer skips disposal.
        AsyncProgressWindow* window = (AsyncProgressWindow*)*(int*)((nint)self + 12);
        void* disposed;
        if (window != null)
        {
            // Flags 1 makes DisposeWindowOptionally also delete the window's memory.
            disposed = DisposeWindowOptionally(window, 1u);
        }
        else
        {
            disposed = null;
        }
    }

    internal static unsafe void ReleaseCallbackHolder(Std.aap* self)
    {
        // The callback pointer is likewise at offset 12. Flags 1 deletes the callback after its GC
        // handle is freed.
        NativeProgressCallback* callback = (NativeProgressCallback*)*(int*)((nint)self + 12);
        void* disposed;
        if (callback != null)
        {
            disposed = DisposeCallbackOptionally(callback, 1u);
        }
        else
        {
            disposed = null;
        }
    }

    internal static unsafe void FreeWindowHolder(Std.aao* self)
    {
        // The holder itself goes to mfg, not to any of the dispose helpers.
        mfg((Std._Ref_count_base*)self);
    }

    internal static unsafe void FreeCallbackHolder(Std.aap* self)
    {
        mfg((Std._Ref_count_base*)self);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe Std.aad* AssignElementPointer(Std.aad* self, Std.aad* other)
    {
        // The slot is zeroed before ReplaceCallbackHolder runs, so any earlier contents are
        // overwritten without ljz. ljy is then called on other's control block, which makes this a
        // copy that leaves other unchanged.
        ResetSharedCallback((Std.aal*)self);
        ReplaceCallbackHolder((Std.aal*)self, (Std.aal*)other);
        return self;
    }

    internal static unsafe void AssignCallbackElement(Std.aad* self, Std.aad* other)
    {
        // Unlike AssignElementPointer, this swaps the two holders instead of copying.
        AssignCallbackHolder((Std.aal*)self, (Std.aal*)other);
    }

    internal static unsafe void AssignCallbackHolder(Std.aal* self, Std.aal* right)
    {
        // Exchanges the control-block words first, then the callback pointers, so both words of
        // each pair move together.
        mit((Std._Ref_count_base**)((nint)self + 4), (Std._Ref_count_base**)((nint)right + 4));
        mkr((NativeProgressCallback**)self, (NativeProgressCallback**)right);
    }

    internal static unsafe void ResetWindowWithCount(Std.aaa* self, AsyncProgressWindow* window, Std._Ref_count_base* rep)
    {
        // No ljy is called on rep, so the caller's reference passes into self. Self's old control
        // block goes to ljz.
        ReplaceWindowPointer((Std.aak*)self, window, rep);
        NoOpTwoPointers((void*)window, (void*)rep);
    }

    internal static unsafe void ResetCallbackWithCount(Std.aad* self, NativeProgressCallback* callback, Std._Ref_count_base* rep)
    {
        // Follows the same rule as ResetWindowWithCount. No ljy is called on rep, and the old
        // control block goes to ljz.
        ReplaceCallbackPointer(
            (Std.aal*)self, callback, rep);
        NoOpTwoPointers((void*)callback, (void*)rep);
    }

    internal static unsafe Std.aad* PassThroughDest(Std.aad* source)
    {
        Std.aad* result = source;
        return result;
    }

    internal static unsafe Std.aad* MoveRange(Std.aad* first, Std.aad* last, Std.aad* dest, Std.aah* allocator)
    {
        Std.aad* result;
        Std._Nonscalar_ptr_iterator_tag tag = SelectIteratorTagAlt(first, dest);
        // Uses SelectIteratorTagAlt, which returns the same default tag as SelectIteratorTag, then
        // forwards to mkw.
        result = mkw(first, last, dest, allocator, tag);
        return result;
    }

    internal static unsafe Std.aad** AssignPointerRef(Std.aad** dest, Std.aad* source)
    {
        *(int*)dest = (int)source;
        Std.aad** result = dest;
        return result;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AlwaysEqual(Std.aaf* first, Std.aaf* second)
    {
        // Always true. Neither allocator is read.
        bool result = true;
        return result;
    }

    internal static unsafe Std.aad* MoveRangeTagged(Std.aad* first, Std.aad* last, Std.aad* dest, Std.aah* allocator)
    {
        Std.aad* result;
        Std._Nonscalar_ptr_iterator_tag tag = SelectIteratorTag(first, dest);
        // Forwards to mkx with a default tag.
        result = mkx(first, last, dest, allocator, tag);
        return result;
    }

    internal static unsafe void DestroyElementAt(Std.aah* self, Std.aad* ptr)
    {
        DeallocateElement((Std.aaf*)self, ptr);
    }

    internal static unsafe Std.aad* MoveRangeBackward(Std.aad* first, Std.aad* last, Std.aad* dest, Std.aah* allocator)
    {
        Std.aad* result;
        Std._Nonscalar_ptr_iterator_tag tag = SelectIteratorTag(first, dest);
        // NullElementPointer always yields null, so mla gets null as its fifth argument.
        result = mla(first, last, dest, allocator, NullElementPointer(first), tag);
        return result;
    }

    internal static unsafe void ReplaceCallbackHolder(Std.aal* self, Std.aal* other)
    {
        // Splits other into its callback pointer and control block, then
        // ReplaceCallbackPointerChecked calls ljy before storing them.
        ReplaceCallbackPointerChecked(self, (NativeProgressCallback*)*(int*)other, (Std._Ref_count_base*)*(int*)((nint)other + 4));
    }

    internal static unsafe void ReplaceWindowPointer(Std.aak* self, AsyncProgressWindow* otherPtr, Std._Ref_count_base* otherRep)
    {
        // Same rule as ReplaceSharedRepParts: the old control block goes to ljz if present, and
        // the caller is responsible for any ljy.
        if (*(int*)((nint)self + 4) != 0)
        {
            ljz((Std._Ref_count_base*)*(int*)((nint)self + 4));
        }

        *(int*)((nint)self + 4) = (int)otherRep;
        *(int*)self = (int)otherPtr;
    }

    internal static unsafe void ReplaceCallbackPointerChecked(Std.aal* self, NativeProgressCallback* otherPtr, Std._Ref_count_base* otherRep)
    {
        if (otherRep != null)
        {
            // Calling ljy on the incoming block first keeps the ordering safe when both blocks are
            // the same one.
            ljy(otherRep);
        }

        ReplaceCallbackPointer(self, otherPtr, otherRep);
    }

    internal static unsafe void ReplaceCallbackPointer(Std.aal* self, NativeProgressCallback* otherPtr, Std._Ref_count_base* otherRep)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            ljz((Std._Ref_count_base*)*(int*)((nint)self + 4));
        }

        *(int*)((nint)self + 4) = (int)otherRep;
        *(int*)self = (int)otherPtr;
    }

    internal static unsafe Std.aad* GetIteratorTarget(Std.zt* self)
    {
        // Reads the element pointer that InitIterator stored at offset 0.
        Std.aad* result = (Std.aad*)*(int*)self;
        return result;
    }

    internal static unsafe Std._Nonscalar_ptr_iterator_tag SelectIteratorTagAlt(Std.aad* first, Std.aad* second)
    {
        Std._Nonscalar_ptr_iterator_tag tag = default;
        return tag;
    }

    internal static unsafe void DeallocateElement(Std.aaf* allocator, Std.aad* ptr)
    {
        FreeElement(allocator, ptr);
    }

    /// <summary>
    /// The argument is ignored and the result is always null.
    /// </summary>
    internal static unsafe Std.aad* NullElementPointer(Std.aad* ignored)
    {
        Std.aad* result = null;
        return result;
    }

    internal static unsafe NativeProgressCallback** PassThroughCallbackPtr(NativeProgressCallback** arg)
    {
        NativeProgressCallback** result = arg;
        return result;
    }

    internal static unsafe void FreeElement(Std.aaf* self, Std.aad* ptr)
    {
        // Flags 0 releases the element's control block but never deletes the slot, because it
        // lives inside the vector's buffer.
        DisposeElementOptionally(ptr, 0u);
    }

    internal static unsafe void ConstructElementPointer(Std.aah* self, Std.aad* ptr, Std.aad* value)
    {
        // Forwards to mlh through ConstructElementPointerAt, with the value unchanged.
        ConstructElementPointerAt((Std.aaf*)self, ptr, PassThroughElementPtr(value));
    }

    internal static unsafe void* DisposeElementOptionally(Std.aad* self, uint flags)
    {
        // Releases the element's control block but leaves its two words as they are.
        ReleaseCallbackBuffer(self);
        if ((flags & 1u) != 0u)
        {
            delete((void*)self);
        }

        void* result = (void*)self;
        return result;
    }

    internal static unsafe Std.aad* PassThroughElementPtr(Std.aad* arg)
    {
        Std.aad* result = arg;
        return result;
    }

    internal static unsafe void ConstructElementPointerAt(Std.aaf* allocator, Std.aad* ptr, Std.aad* value)
    {
        mlh(allocator, ptr, PassThroughElementPtr(value));
    }

    internal static unsafe Std.aad* AssignElementHolder(Std.aad* self, Std.aad* right)
    {
        // AssignCallbackIfDifferent zeroes self and then swaps, so this moves right into self and
        // leaves right empty.
        AssignCallbackIfDifferent((Std.aal*)self, (Std.aal*)PassThroughElementPtr(right));
        return self;
    }

    internal static unsafe Std.aal* AssignCallbackIfDifferent(Std.aal* self, Std.aal* right)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        // Self was just zeroed, so swapping gives right the zeroed values. No ljy or ljz runs.
        CopyCallbackIfDifferent(self, PassThroughCallbackHolder(right));
        return self;
    }

    internal static unsafe void CopyCallbackIfDifferent(Std.aal* self, Std.aal* right)
    {
        if ((nint)self != (nint)right)
        {
            AssignCallbackHolder(self, right);
        }
    }

    internal static unsafe Std.aal* PassThroughCallbackHolder(Std.aal* arg)
    {
        Std.aal* result = arg;
        return result;
    }

    // rguid1, rguid2 - guids to compare
    // return values: 1 - if guids are equal, else 0
    internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        int equal;
        // Compares all 16 bytes of the GUID at once, so every field must match for a result of 0.
        if (memcmp((void*)rguid1, (void*)rguid2, 16u) == 0)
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

    // guidOne - first guid to compare
    // guidOther - second guid to compare
    // returns true if the guids are equals 
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreGuidsEqual(_GUID* guidOne, _GUID* guidOther)
    {
        int equal;
        // Converts IsEqualGUID's 1 or 0 into a bool.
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

    internal static unsafe NativeStrings.CTime* InitializeTimeNow(NativeStrings.CTime* self)
    {
        // _time64(null) returns the current time as 64-bit seconds since the epoch, which is
        // stored whole.
        SetTime(self, _time64(null));
        NativeStrings.CTime* result = self;
        return result;
    }

    internal static unsafe NativeStrings.CTime* ResetTime(NativeStrings.CTime* self)
    {
        *(long*)self = 0L;
        return self;
    }

    internal static unsafe NativeStrings.CTime* SetTime(NativeStrings.CTime* self, long time)
    {
        *(long*)self = time;
        return self;
    }

    internal static unsafe long GetTimeValue(NativeStrings.CTime* self)
    {
        // Reads the 64-bit value that SetTime or ResetTime wrote.
        long result = *(long*)self;
        return result;
    }

    internal static void InitializeDjkHandleAlt()
    {
        // Has the same body as InitializeDjkHandle. Each call replaces djk.
        djk = InitializeManagedHost();
    }

    internal static unsafe CTime_U* ResetTimeValue(CTime_U* self)
    {
        // CTime_U is written through the CTime layout, a single 64-bit value.
        ResetTime((NativeStrings.CTime*)self);
        return self;
    }

    internal static unsafe CTime_U* SetTimeValue(CTime_U* self, long time)
    {
        SetTime((NativeStrings.CTime*)self, time);
        return self;
    }

    // operator =
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe VAR* AssignVariant(VAR* self, VAR* src)
    {
        // moe runs on self before VariantCopy writes src into it. The order matters because self's
        // current contents are handled before the copy.
        moe(self);
        CopyVariant(self, src);
        return self;
    }

    // CopyVariant - copies VAR contents to own VAR
    internal static unsafe VAR* CopyVariant(VAR* self, VAR* src)
    {
        VariantCopy((tagVARIANT*)self, (tagVARIANT*)src);
        VAR* result = self;
        return result;
    }

    internal static unsafe _GUID* GetGuidPointer(COM_ID* self)
    {
        // moh runs before the pointer is returned. The GUID is at offset 0 of COM_ID.
        moh(self);
        _GUID* result = (_GUID*)self;
        return result;
    }

    internal static unsafe void ReleaseComIdentity(COM_ID* self)
    {
        // The string sits at offset 16, directly after the 16-byte GUID.
        xit((NativeStrings.AnsiString*)((nint)self + 16));
    }

    internal static unsafe INTERF_BASE* CopyInterfaceBase(INTERF_BASE* self, INTERF_BASE* src)
    {
        // The COM_ID is at offset 4 of INTERF_BASE, and mom copies it.
        mom((COM_ID*)((nint)self + 4), (COM_ID*)((nint)src + 4));
        INTERF_BASE* result = self;
        return result;
    }

    internal static unsafe void ReleaseDispatch(I_DISPATCH* self)
    {
        // I_DISPATCH is passed to mow reinterpreted as acw.
        mow((acw*)self);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsDispatchValid(acw* self)
    {
        // Always true. Self is not examined.
        bool result = true;
        return result;
    }

    internal static unsafe void NoOpDispatch(acw* self)
    {
    }

    internal static unsafe void* GetDispatchHandle(acw* self)
    {
        // Returns mpb's result as an untyped pointer.
        void* result = (void*)mpb(self);
        return result;
    }

    internal static unsafe acv* AllocateGcHandle(acv* self, object target)
    {
        // Allocates a new handle and overwrites the slot. The handle stays allocated until
        // FreeGcHandleValue is called.
        System.IntPtr pointer = (nint)System.Runtime.InteropServices.GCHandle.Alloc(target);
        *(int*)self = (int)pointer.ToPointer();
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe acv* AssignGcHandleCopy(acv* self, acv* other)
    {
        nint source = new System.IntPtr(*(int*)other);
        System.IntPtr copy;
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)source;
        // As in AssignGcHandle, this allocates a separate handle on the same target, so each slot
        // can be freed on its own.
        copy = (nint)System.Runtime.InteropServices.GCHandle.Alloc(handle.Target);
        *(int*)self = (int)copy.ToPointer();
        return self;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeGcHandleValue(acv* self)
    {
        // A zero slot makes the conversion throw. After Free the slot is zeroed.
        nint pointer = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Free();
        *(int*)self = 0;
    }

    [System.Security.SecuritySafeCritical]
    internal static unsafe object GetGcHandleValue(acv* self)
    {
        object result;
        nint pointer = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        // The value is returned as object and may be null.
        result = handle.Target;
        return result;
    }

    internal static unsafe void ReleaseInterfaceBase(INTERF_BASE* self)
    {
        // The COM_ID at offset 4 puts its string at offset 20 of INTERF_BASE.
        ReleaseComIdentity((COM_ID*)((nint)self + 4));
    }

    internal static unsafe NativeStrings.IAtlStringMgr* GetAtlStringManager()
    {
        // Forwards the MFC string manager that AfxGetStringManager returns.
        NativeStrings.IAtlStringMgr* result = AfxGetStringManager();
        return result;
    }
}
