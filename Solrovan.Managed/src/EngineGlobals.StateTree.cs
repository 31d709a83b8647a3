/*
 * Bridges native engine memory to managed code. Most of it is pointer-level helpers that walk
 * native storage laid out at fixed byte offsets: vectors of 8-byte shared-pointer elements, arrays
 * of 36-byte self-test records, and tree nodes whose links sit at offsets 0, 4 and 8 and whose
 * flag byte sits at 13. AddTest reads a native self-test record and registers it with the managed
 * TestExecutor. The Release/Delete families tear down state-tree wrapper objects and free their
 * memory only when bit 1 of the flags is set. The Delete*InSpace and related methods resolve the
 * native handle stored at offset 4 of a wrapper and forward a name to the managed state-tree
 * interface.
 */
using MdbAutoService;
using NativeStrings;
using srutil;
using StateTreeWrapper;
using Std;

internal partial class EngineGlobals
{
    [global::System.Runtime.CompilerServices.MethodImplAttribute( global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    [global::System.Runtime.InteropServices.DllImport("", EntryPoint="", CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    internal static extern unsafe void delete(void* p0);

    [global::System.Runtime.CompilerServices.MethodImplAttribute( global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    [global::System.Runtime.InteropServices.DllImport("", EntryPoint="", CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    internal static extern void ThrowBadAlloc();

    [global::System.Runtime.CompilerServices.MethodImplAttribute( global::System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [global::System.Security.SuppressUnmanagedCodeSecurity]
    [global::System.Runtime.InteropServices.DllImport("", EntryPoint="", CallingConvention=global::System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    internal static extern unsafe char* GetNativeString(ItemPointer* p0);

    internal static unsafe VectorBase* InitVectorFromRange(VectorBase* vector, ElementPointer* _Parg, _Container_base0* _Pvector)
    {
        // Writes the element pointer into the first word of the iterator and records its owning
        // container. The vector argument is treated as an iterator, so the same layout applies.
        SetIteratorContainer((VectorIterator*)vector, _Parg, _Pvector);
        return vector;
    }

    internal static unsafe ElementPointer* GetIteratorTarget(VectorIterator* iterator)
    {
        // The first word of a vector iterator is the raw pointer to the current element.
        ElementPointer* target = *(ElementPointer**)iterator;
        return target;
    }

    /// <summary>
    /// Moves the iterator forward by one element. Elements are 8 bytes: the settings pointer at
    /// offset 0 and the reference-count pointer at offset 4.
    /// </summary>
    internal static unsafe VectorIterator* AdvanceIterator(VectorIterator* iterator)
    {
        *(int*)iterator = *(int*)iterator + 8;
        return iterator;
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute( global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IteratorEquals(VectorIterator* iterator, VectorIterator* _Right)
    {
        NoOpIteratorAssign(iterator, _Right);
        bool equal;
        // Two iterators are equal exactly when their current element addresses, held in the first
        // word, are the same. The container link is not compared.
        if (*(int*)iterator == *(int*)_Right)
        {
            equal = true;
        }
        else
        {
            equal = false;
        }

        return equal;
    }

    internal static unsafe uint GetVectorSize(VectorSizeInfo* sizeInfo)
    {
        // Gives the element count as (last minus first) shifted right by 3, since each element is
        // 8 bytes. The first-element pointer is at offset 4 and the end pointer at offset 8. For
        // example, first 0x1000 and end 0x1018 give 24 >> 3 = 3 elements.
        uint size = (uint)(*(int*)((byte*)sizeInfo + 8) - *(int*)((byte*)sizeInfo + 4) >> 3);
        return size;
    }

    /// <summary>
    /// Returns the new capacity for a growing vector: the current capacity plus half of it, but
    /// never less than the requested _Count.
    /// </summary>
    internal static unsafe uint CalculateGrowthCapacity(VectorSizeInfo* sizeInfo, uint _Count)
    {
        uint capacity = GetVectorCapacity(sizeInfo);
        int grown;
        // The check is written as max - capacity/2 < capacity so the sum capacity + capacity/2 is
        // never computed when it would pass the maximum. When it would, grown becomes 0 and the
        // _Count check below takes over. For example, capacity 10 gives 15, and a request for 20
        // raises that to 20.
        if (GetVectorMaxSize(sizeInfo) - capacity / 2u < capacity)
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

    internal static unsafe void DeallocateBuffer(VectorAllocator* allocator, ElementPointer* _Ptr, uint count)
    {
        // Only the pointer is released. The count argument is not used, and the elements must
        // already have been destroyed by DestroyRange or DestroyElements.
        delete((void*)_Ptr);
    }

    internal static unsafe VectorProxy* ConstructVectorProxy(VectorProxy* proxy)
    {
        // Sets up the allocator part at the start of the proxy. AssignAllocator returns its target
        // without writing to it, so no bytes of the proxy change here.
        AssignAllocator((VectorAllocator*)proxy);
        return proxy;
    }

    internal static unsafe VectorProxy* ConstructVectorProxy(VectorProxy* proxy, VectorAllocator* _Right)
    {
        AssignAllocator((VectorAllocator*)proxy, _Right);
        return proxy;
    }

    internal static unsafe ElementPointer* AllocateNodes(VectorProxy* proxy, uint _Count)
    {
        // Gets raw storage for _Count elements via AllocateBuffer and AllocateArray. The returned
        // slots are not constructed, so callers must construct each element before use.
        ElementPointer* nodes = AllocateBuffer((VectorAllocator*)proxy, _Count);
        return nodes;
    }

    internal static unsafe VectorAllocator* CopyAllocatorFrom(VectorAllocator* allocator, VectorAllocator* _Al)
    {
        // The argument order is reversed on purpose: CopyAllocator takes (source, target), so
        // allocator stays the target and is returned.
        CopyAllocator(_Al, allocator);
        return allocator;
    }

    /// <summary>
    /// Zeroes the three pointer-sized fields at offsets 0, 4 and 8, leaving the vector empty with
    /// no buffer. Nothing is freed, so any existing buffer must have been released beforehand.
    /// </summary>
    internal static unsafe VectorState* ResetVectorFields(VectorState* state)
    {
        *(int*)state = 0;
        *(int*)((byte*)state + 4) = 0;
        *(int*)((byte*)state + 8) = 0;
        return state;
    }

    internal static unsafe VectorIterator* SetIteratorContainer(VectorIterator* iterator, ElementPointer* _Parg, _Container_base0* _Pvector)
    {
        *(ElementPointer**)iterator = _Parg;
        // Links the iterator to its container after the element pointer is stored. IteratorEquals
        // compares only the element pointer, not this link.
        InitIteratorBase((_Iterator_base0*)iterator, (void*)_Pvector);
        return iterator;
    }

    internal static unsafe void NoOpIteratorAssign(VectorIterator* iterator, VectorIterator* other)
    {
    }

    internal static unsafe VectorAllocator* CopyAllocator(VectorAllocator* source, VectorAllocator* target)
    {
        AssignAllocator(target, source);
        return target;
    }

    [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
    internal static unsafe VectorAllocator* AssignAllocator(VectorAllocator* allocator, VectorAllocator* other)
    {
        // Returns the target unchanged and copies nothing, so allocator assignment has no effect
        // on memory.
        return allocator;
    }

    internal static unsafe ElementPointer* AllocateBuffer(VectorAllocator* allocator, uint _Count)
    {
        // The allocator argument is not consulted. Every allocation goes through AllocateArray
        // with a null hint.
        ElementPointer* buffer = AllocateArray(_Count, null);
        return buffer;
    }

    internal static unsafe uint GetCapacity(VectorProxy* proxy)
    {
        uint capacity = GetMaxCapacity((VectorAllocator*)proxy);
        return capacity;
    }

    internal static unsafe uint GetMaxCapacity(VectorAllocator* _Al)
    {
        uint capacity = GetMaxElementCount(_Al);
        return capacity;
    }

    internal static unsafe uint GetMaxElementCount(VectorAllocator* allocator)
    {
        // 536870911 × 8 = 4294967288, which still fits in a uint. Because of this, the byte count
        // _Count * 8 in AllocateArray cannot overflow for any count this method allows.
        uint count = 536870911u;
        return count;
    }

    internal static unsafe ServicedCategories_t* IdentityServicedCategories(ServicedCategories_t* _Arg)
    {
        return _Arg;
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute( global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool NotEqualContainers(VectorProxy* _Left, VectorProxy* _Right)
    {
        bool notEqual;
        // Returns the logical negation of ContainersEqual.
        if (!ContainersEqual(_Left, _Right))
        {
            notEqual = true;
        }
        else
        {
            notEqual = false;
        }

        return notEqual;
    }

    internal static unsafe ElementPointer* CopyRange(ElementPointer* _First, ElementPointer* _Last, ElementPointer* _Dest)
    {
        // The tag carries no data. It only selects the four-argument CopyRange overload below.
        _Nonscalar_ptr_iterator_tag tag = GetIteratorTag(_First, _Dest);
        ElementPointer* end = CopyRange(_First, _Last, _Dest, tag);
        return end;
    }

    internal static unsafe void DestroyRange(ElementPointer* _First, uint _Count, VectorProxy* _Al)
    {
        _Nonscalar_ptr_iterator_tag tag = GetIteratorTag(_First, _First);
        // Passes a null pointer as an extra argument and forwards the start pointer and count to
        // DestroyCountedRange, which does the destruction.
        DestroyCountedRange(_First, _Count, _Al, GetNullPointer(_First), tag);
    }

    internal static unsafe void AssignSharedPointer(SharedPointerHolder* holder, SharedPointerHolder* _Other)
    {
        // Copies in the other holder's settings pointer (offset 0) and reference-count pointer
        // (offset 4). ReleaseAndAssignSettings adds a reference for the new count before the old
        // one is dropped.
        ReleaseAndAssignSettings(holder, *(CategorySettings**)_Other, *(_Ref_count_base**)((byte*)_Other + 4));
    }

    internal static unsafe void DestroyElements(ElementPointer* _First, ElementPointer* _Last, VectorProxy* _Al)
    {
        _Nonscalar_ptr_iterator_tag tag = GetIteratorTag(_First, _Last);
        DestroyElements(_First, _Last, _Al, tag);
    }

    /// <summary>
    /// Allocates raw storage for _Count 8-byte elements. A count of 0 returns null without
    /// allocating or throwing. Counts up to 536870911 are allocated as _Count * 8 bytes. A larger
    /// count skips the allocation, leaves memory null, and so calls ThrowBadAlloc.
    /// </summary>
    internal static unsafe ElementPointer* AllocateArray(uint _Count, ElementPointer* hint)
    {
        void* memory = null;
        if (_Count != 0u)
        {
            if (536870911u >= _Count)
            {
                memory = @new(_Count * 8u);
            }

            if (memory == null)
            {
                ThrowBadAlloc();
            }
        }

        ElementPointer* array = (ElementPointer*)memory;
        return array;
    }

    internal static unsafe void AssignSharedPointerPair(ElementPointer* target, ElementPointer* _Other)
    {
        // Despite the name, this exchanges the two holders through CopySharedPointer, which swaps
        // both fields rather than copying them.
        CopySharedPointer((SharedPointerHolder*)target, (SharedPointerHolder*)_Other);
    }

    internal static unsafe void ReleaseAndAssignSettings(SharedPointerHolder* holder, CategorySettings* _Other_ptr, _Ref_count_base* _Other_rep)
    {
        // The new reference is incremented before SetSharedSettings drops the old one. If both
        // refer to the same count, the count therefore never falls to zero between the two steps.
        if (_Other_rep != null)
        {
            IncrementReference(_Other_rep);
        }

        SetSharedSettings(holder, _Other_ptr, _Other_rep);
    }

    internal static unsafe void CopySharedPointer(SharedPointerHolder* holder, SharedPointerHolder* _Right)
    {
        // Swaps the reference-count pointers at offset 4 and then the settings pointers at offset
        // 0. No counts change, because ownership just moves between the two holders.
        SwapReferenceCounts((_Ref_count_base**)((byte*)holder + 4), (_Ref_count_base**)((byte*)_Right + 4));
        SwapSettingsPointers((CategorySettings**)holder, (CategorySettings**)_Right);
    }

    internal static unsafe void SetSharedSettings(SharedPointerHolder* holder, CategorySettings* _Other_ptr, _Ref_count_base* _Other_rep)
    {
        // Drops the reference the holder currently owns, if any, before overwriting it. A holder
        // whose count pointer is null owns nothing and is left alone.
        if (*(_Ref_count_base**)((byte*)holder + 4) != null)
        {
            DecrementReference(*(_Ref_count_base**)((byte*)holder + 4));
        }

        *(_Ref_count_base**)((byte*)holder + 4) = _Other_rep;
        *(CategorySettings**)holder = _Other_ptr;
    }

    internal static unsafe ElementPointer* ConstructDeleteSettings(ElementPointer* element, CategoryDeleteSettings* _Px)
    {
        // Clears the holder to an empty state first, so AssignDeleteSettings starts with no
        // reference to drop.
        ResetSharedPointer((SharedPointerHolder*)element);
        AssignDeleteSettings(element, _Px);
        return element;
    }

    internal static unsafe _Nonscalar_ptr_iterator_tag GetIteratorTag(ElementPointer* first, ElementPointer* second)
    {
        return default(_Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe ElementPointer* CopyRange(ElementPointer* _First, ElementPointer* _Last, ElementPointer* _Dest, _Nonscalar_ptr_iterator_tag tag)
    {
        // Copy-constructs each 8-byte element from _First into the matching _Dest slot, stepping
        // both by 8 bytes until _First reaches _Last. It returns the slot just past the last one
        // written, or _Dest unchanged if the range is empty.
        while (_First != _Last)
        {
            CopyConstructElement(_Dest, _First);
            _Dest = (ElementPointer*)((byte*)_Dest + 8);
            _First = (ElementPointer*)((byte*)_First + 8);
        }

        return _Dest;
    }

    internal static unsafe ElementPointer* GetNullPointer(ElementPointer* pointer)
    {
        ElementPointer* nullPointer = null;
        return nullPointer;
    }

    internal static unsafe void DestroyElements(ElementPointer* _First, ElementPointer* _Last, VectorProxy* _Al, _Nonscalar_ptr_iterator_tag tag)
    {
        // Destroys each 8-byte element in [_First, _Last) in order. An empty range does nothing,
        // and no storage is freed.
        while (_First != _Last)
        {
            DestroyElement(_Al, _First);
            _First = (ElementPointer*)((byte*)_First + 8);
        }
    }

    internal static unsafe void DeallocateElement(VectorProxy* proxy, ElementPointer* _Ptr)
    {
        // Forwards to FreeNode with the proxy treated as its allocator.
        FreeNode((VectorAllocator*)proxy, _Ptr);
    }

    internal static unsafe ElementPointer* IdentityPointer(ElementPointer* _Src)
    {
        return _Src;
    }

    internal static unsafe ElementPointer* UninitializedCopyRange(ElementPointer* _First, ElementPointer* _Last, ElementPointer* _Dest, VectorProxy* _Al)
    {
        // Picks its tag with GetCopyIteratorTag, while the move and copy paths use GetIteratorTag.
        // Both return an empty tag value.
        _Nonscalar_ptr_iterator_tag tag = GetCopyIteratorTag(_First, _Dest);
        ElementPointer* end = UninitializedCopyRangeTagged(_First, _Last, _Dest, _Al, tag);
        return end;
    }

    internal static unsafe ElementPointer** AssignPointer(ElementPointer** _Dest, ElementPointer* _Src)
    {
        *_Dest = _Src;
        return _Dest;
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute( global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AlwaysEqual(VectorAllocator* left, VectorAllocator* right)
    {
        // Allocators of this kind always compare equal, so storage from one can be released
        // through another.
        return true;
    }

    internal static unsafe ElementPointer* UninitializedMoveRange(ElementPointer* _First, ElementPointer* _Last, ElementPointer* _Dest, VectorProxy* _Al)
    {
        // Forwards to UninitializedMoveRangeTagged with an empty tag and returns the end of the
        // moved range from that call.
        _Nonscalar_ptr_iterator_tag tag = GetIteratorTag(_First, _Dest);
        ElementPointer* end = UninitializedMoveRangeTagged(_First, _Last, _Dest, _Al, tag);
        return end;
    }

    internal static unsafe void DestroyElement(VectorProxy* proxy, ElementPointer* _Ptr)
    {
        DestroyNodeElement((VectorAllocator*)proxy, _Ptr);
    }

    internal static unsafe ElementPointer* MoveRangeBackward(ElementPointer* _First, ElementPointer* _Last, ElementPointer* _Dest, VectorProxy* _Al)
    {
        _Nonscalar_ptr_iterator_tag tag = GetIteratorTag(_First, _Dest);
        // Forwards to MoveRangeBackwardTagged with an extra null pointer argument and returns its
        // result.
        ElementPointer* end = MoveRangeBackwardTagged(_First, _Last, _Dest, _Al, GetNullPointer(_First), tag);
        return end;
    }

    internal static unsafe CategorySettings** IdentitySettingsPointer(CategorySettings** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void FreeNode(VectorAllocator* _Al, ElementPointer* _Ptr)
    {
        ConstructElementAt(_Al, _Ptr);
    }

    internal static unsafe void ConstructElementAt(VectorAllocator* allocator, ElementPointer* _Ptr)
    {
        // Places an 8-byte element at _Ptr and, if the placement yields a non-null address, resets
        // it to an empty shared pointer.
        ElementPointer* memory = (ElementPointer*)PlacementNew(8u, (void*)_Ptr);
        ElementPointer* constructed;
        if (memory != null)
        {
            constructed = ConstructSharedPointer(memory);
        }
        else
        {
            constructed = null;
        }
    }

    internal static unsafe ElementPointer* GetPointerValue(VectorIterator* iterator)
    {
        // Reads the raw element pointer held in the first word of the iterator, the same word that
        // AdvanceIterator steps.
        ElementPointer* value = *(ElementPointer**)iterator;
        return value;
    }

    internal static unsafe void ReleaseRefCount(RefCountObject* refCount)
    {
        ReleaseRefCountBase((_Ref_count_base*)refCount);
    }

    internal static unsafe ElementPointer* ConstructSharedPointer(ElementPointer* element)
    {
        // Initializes the 8-byte slot as an empty holder through the one-argument
        // ResetSharedPointer.
        ResetSharedPointer((SharedPointerHolder*)element);
        return element;
    }

    internal static unsafe void ReplaceSharedSettings(ElementPointer* element, CategoryDeleteSettings* _Px, _Ref_count_base* _Rx)
    {
        // Stores the new settings and count pointers, releasing the holder's previous reference
        // first. No extra reference is added for _Rx here, so the caller's reference passes to the
        // holder.
        SetSharedSettings((SharedPointerHolder*)element, (CategorySettings*)_Px, _Rx);
        NoOpTwoPointers((void*)_Px, (void*)_Rx);
    }

    internal static unsafe _Nonscalar_ptr_iterator_tag GetCopyIteratorTag(ElementPointer* first, ElementPointer* second)
    {
        return default(_Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe void DestroyNodeElement(VectorAllocator* _Al, ElementPointer* _Ptr)
    {
        // Destroys the element in place by calling FreeNodeWithFlag with flags 0, so the slot's
        // memory is not freed.
        FreeNodeStorage(_Al, _Ptr);
    }

    internal static unsafe void ConstructNodeWithValue(VectorProxy* proxy, ElementPointer* _Ptr, ElementPointer* value)
    {
        AllocateNodeWithValue((VectorAllocator*)proxy, _Ptr, IdentityValuePointer(value));
    }

    internal static unsafe void ConstructNodeWithValueRef(VectorProxy* proxy, ElementPointer* _Ptr, ElementPointer* value)
    {
        AllocateNodeWithRef((VectorAllocator*)proxy, _Ptr, IdentityValueRef(value));
    }

    internal static unsafe void FreeNodeStorage(VectorAllocator* allocator, ElementPointer* _Ptr)
    {
        // Flag 0 means destroy only. The element's storage belongs to the enclosing vector buffer.
        FreeNodeWithFlag(_Ptr, 0u);
    }

    internal static unsafe void ConstructNodeByRef(VectorProxy* proxy, ElementPointer* _Ptr, ElementPointer* value)
    {
        AllocateNodeByRef((VectorAllocator*)proxy, _Ptr, IdentityConstPointer(value));
    }

    internal static unsafe void* FreeNodeWithFlag(ElementPointer* element, uint flags)
    {
        // Destroys the shared pointer first, then frees the block only when bit 1 is set. The same
        // pointer is returned either way, and it is invalid after a freeing call.
        DestroySharedPointer(element);
        if ((flags & 1u) != 0u)
        {
            delete((void*)element);
        }

        return (void*)element;
    }

    internal static unsafe ElementPointer* IdentityValuePointer(ElementPointer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void AllocateNodeWithValue(VectorAllocator* _Al, ElementPointer* _Ptr, ElementPointer* value)
    {
        // Constructs the slot at _Ptr from value through the three-argument ConstructElementAt.
        ConstructElementAt(_Al, _Ptr, IdentityValuePointer(value));
    }

    internal static unsafe ElementPointer* IdentityValueRef(ElementPointer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void AllocateNodeWithRef(VectorAllocator* _Al, ElementPointer* _Ptr, ElementPointer* value)
    {
        // Forwards the construction to ConstructElementWithRef with value passed through
        // unchanged.
        ConstructElementWithRef(_Al, _Ptr, IdentityValueRef(value));
    }

    internal static unsafe ElementPointer* IdentityConstPointer(ElementPointer* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void AllocateNodeByRef(VectorAllocator* _Al, ElementPointer* _Ptr, ElementPointer* value)
    {
        // Forwards the construction to ConstructElementByRef with value passed through unchanged.
        ConstructElementByRef(_Al, _Ptr, IdentityConstPointer(value));
    }

    internal static unsafe void ConstructElementAt(VectorAllocator* allocator, ElementPointer* _Ptr, ElementPointer* _Val)
    {
        // Places an 8-byte element at _Ptr and, if the placement yields a non-null address, builds
        // it from _Val through ConstructSharedPointer.
        ElementPointer* memory = (ElementPointer*)PlacementNew(8u, (void*)_Ptr);
        ElementPointer* constructed;
        if (memory != null)
        {
            constructed = ConstructSharedPointer(memory, _Val);
        }
        else
        {
            constructed = null;
        }
    }

    internal static unsafe ElementPointer* AssignSharedPointerFrom(ElementPointer* element, ElementPointer* _Right)
    {
        // Acts as a move: the element is cleared and then swapped with _Right, so _Right ends up
        // empty.
        ResetSharedPointer((SharedPointerHolder*)element, (SharedPointerHolder*)IdentityConstPointer(_Right));
        return element;
    }

    /// <summary>
    /// Zeroes both fields of the holder and then swaps it with _Right unless the two are the same
    /// object. The holder takes over _Right's reference and _Right is left empty. When holder and
    /// _Right are the same, the holder just stays zeroed.
    /// </summary>
    internal static unsafe SharedPointerHolder* ResetSharedPointer(SharedPointerHolder* holder, SharedPointerHolder* _Right)
    {
        *(int*)holder = 0;
        *(int*)((byte*)holder + 4) = 0;
        CopySharedIfDifferent(holder, IdentitySharedPointer(_Right));
        return holder;
    }

    internal static unsafe void CopySharedIfDifferent(SharedPointerHolder* holder, SharedPointerHolder* _Right)
    {
        // The self check keeps the swap from running when both arguments point to the same holder.
        if (holder != _Right)
        {
            CopySharedPointer(holder, _Right);
        }
    }

    internal static unsafe SharedPointerHolder* IdentitySharedPointer(SharedPointerHolder* _Arg)
    {
        return _Arg;
    }

    internal static void InitializeStaticState()
    {
        // Stores the cookie returned by InitializeManagedHost. Each InitializeStaticState variant
        // writes the same field, so the last one called decides its value.
        ManagedHostCookie = InitializeManagedHost();
    }

    internal static unsafe LogRecordExtensionHelper* IdentityExtensionHelper(LogRecordExtensionHelper* helper)
    {
        return helper;
    }

    internal static unsafe void NoOpExtensionHelper(LogRecordExtensionHelper* helper)
    {
    }

    internal static void InitializeStaticStateAlt()
    {
        ManagedHostCookie = InitializeManagedHost();
    }

    internal static unsafe void AddTest(SelfTestInfo* i)
    {
        // Reads one native self-test record and registers it with the shared TestExecutor
        // instance.
        SelfTestInfoWrapper wrapper;
        string name;
        Solrovan.TestExecutor instance = null;
        name = null;
        wrapper = null;
        instance = Solrovan.TestExecutor.Instance.Value;
        // The string at offset 0 becomes the first argument and the string at offset 4 the second
        // argument of AddNativeTestClass.
        name = new string(GetNativeString((ItemPointer*)i));
        // Builds the wrapper from the handle at offset 24 and the two handles at offsets 8 and 16,
        // then reads its three method pointers.
        wrapper = new SelfTestInfoWrapper(*(SelfTestInfoHandle*)((byte*)i + 24), *(SelfTestNameHandle*)((byte*)i + 8), *(SelfTestNameHandle*)((byte*)i + 16));
        // Any nonzero byte at offset 33 of the record is passed as true.
        instance.AddNativeTestClass(name, new string(GetNativeString((ItemPointer*)((byte*)i + 4))), *((byte*)i + 33) != 0, wrapper.TestMethodPtr, wrapper.BeginTestMethodPtr, wrapper.EndTestMethodPtr);
    }

    internal static unsafe SelfTestNameHandle* ResetSelfTestHandle(SelfTestNameHandle* handle)
    {
        *(int*)handle = 0;
        *(int*)((byte*)handle + 4) = 0;
        return handle;
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute( global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasSelfTestName(SelfTestNameHandle* handle)
    {
        bool hasName;
        // A handle counts as set when its second 4-byte field is nonzero. The first field is not
        // checked.
        if (*(int*)((byte*)handle + 4) != 0)
        {
            hasName = true;
        }
        else
        {
            hasName = false;
        }

        return hasName;
    }

    internal static unsafe SelfTestInfoHandle* ResetSelfTestInfoHandle(SelfTestInfoHandle* handle)
    {
        *(int*)handle = 0;
        *(int*)((byte*)handle + 4) = 0;
        return handle;
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute( global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasSelfTestInfo(SelfTestInfoHandle* handle)
    {
        bool hasInfo;
        // Tests only the second 4-byte field, in the same way as HasSelfTestName.
        if (*(int*)((byte*)handle + 4) != 0)
        {
            hasInfo = true;
        }
        else
        {
            hasInfo = false;
        }

        return hasInfo;
    }

    internal static unsafe MapIterator* CreateMapNodeFromParent(MapBase2* map, MapIterator* result)
    {
        // Starts at the record pointer at offset 0 of the map. CreateMapNodeFromRight uses offset
        // 4, and together they bound the run of 36-byte records.
        InitTreeNodeWithInfo(result, *(SelfTestInfo**)map, (_Container_base0*)map);
        return result;
    }

    internal static unsafe MapIterator* CreateMapNodeFromRight(MapBase2* map, MapIterator* result)
    {
        // Positions the iterator at the record pointer at offset 4 of the map. This is the
        // stopping point compared against while walking records from offset 0.
        InitTreeNodeWithInfo(result, *(SelfTestInfo**)((byte*)map + 4), (_Container_base0*)map);
        return result;
    }

    internal static unsafe MapTreeIterator* CreateTreeIteratorFromProxy(MapProxy* proxy, MapTreeIterator* result)
    {
        // Starts at the node found through the pointer at offset 0 of the head node.
        // CreateTreeIterator, below, uses the head itself, so the two form a begin/end pair for a
        // walk.
        InitTreeIteratorWithNode(result, *GetTreeRootPointer(proxy), (TreeList*)proxy);
        return result;
    }

    internal static unsafe MapTreeIterator* CreateTreeIterator(MapProxy* proxy, MapTreeIterator* result)
    {
        // The head node itself is used as the position, giving the end marker that the walk from
        // CreateTreeIteratorFromProxy stops at.
        InitTreeIteratorWithNode(result, *(TreeNode2**)proxy, (TreeList*)proxy);
        return result;
    }

    internal static unsafe SelfTestInfo* GetSelfTestInfoFromNode(MapIterator* iterator)
    {
        // Returns the record address held in the iterator's first word.
        SelfTestInfo* info = GetSelfTestInfoPointer((TreeIteratorNode*)iterator);
        return info;
    }

    internal static unsafe MapIterator* AdvanceTreeNode(MapIterator* iterator)
    {
        // Steps to the next 36-byte record through AdvanceSelfTestNode.
        AdvanceSelfTestNode((TreeIteratorNode*)iterator);
        return iterator;
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute( global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool NotEqualTreeNodes(TreeIteratorNode* node, TreeIteratorNode* _Right)
    {
        bool notEqual;
        // NotEqualSelfTestNodes returns true when the positions match, so this method returns true
        // exactly when the two iterators point to different records.
        if (!NotEqualSelfTestNodes(node, _Right))
        {
            notEqual = true;
        }
        else
        {
            notEqual = false;
        }

        return notEqual;
    }

    internal static unsafe TreeValueRef* GetTreeValueRef(MapTreeIterator* iterator)
    {
        // Returns the address of the value stored in the iterator's current node.
        TreeValueRef* value = GetTreeNodeValueRef((TreeNodeBase*)iterator);
        return value;
    }

    internal static unsafe MapTreeIterator* AdvanceTreeBase(MapTreeIterator* iterator)
    {
        // Moves to the in-order successor through FindTreeSuccessor.
        AdvanceTreeNodeBase((TreeNodeBase*)iterator);
        return iterator;
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute( global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool NotEqualTreeBases(TreeNodeBase* node, TreeNodeBase* _Right)
    {
        bool notEqual;
        // Returns true when the two tree iterators hold different node pointers.
        if (!EqualTreeNodeBases(node, _Right))
        {
            notEqual = true;
        }
        else
        {
            notEqual = false;
        }

        return notEqual;
    }

    internal static unsafe TreeNode2** GetTreeRootPointer(MapProxy* proxy)
    {
        // Treats the head node's first field as the link to the first node. The head pointer
        // itself is reinterpreted, so no memory is read here.
        TreeNode2** root = GetTreeNodeRootPointer(*(TreeNode2**)proxy);
        return root;
    }

    internal static unsafe MapIterator* InitTreeNodeWithInfo(MapIterator* iterator, SelfTestInfo* _Parg, _Container_base0* _Pvector)
    {
        // Stores the record pointer and container link through InitSelfTestNodeWithInfo.
        InitSelfTestNodeWithInfo((TreeIteratorNode*)iterator, _Parg, _Pvector);
        return iterator;
    }

    internal static unsafe SelfTestInfo* GetSelfTestInfoPointer(TreeIteratorNode* node)
    {
        SelfTestInfo* info = *(SelfTestInfo**)node;
        return info;
    }

    internal static unsafe TreeIteratorNode* AdvanceSelfTestNode(TreeIteratorNode* node)
    {
        *(int*)node = *(int*)node + 36;
        return node;
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute( global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool NotEqualSelfTestNodes(TreeIteratorNode* node, TreeIteratorNode* _Right)
    {
        NoOpSelfTestAssign(node, _Right);
        bool equal;
        // Despite the method's name, the result is true when both positions are equal.
        // NotEqualTreeNodes inverts it.
        if (*(int*)node == *(int*)_Right)
        {
            equal = true;
        }
        else
        {
            equal = false;
        }

        return equal;
    }

    internal static unsafe MapTreeIterator* InitTreeIteratorWithNode(MapTreeIterator* iterator, TreeNode2* _Pnode, TreeList* _Plist)
    {
        // Stores the node and its list through InitTreeNodeLinkWithNode.
        InitTreeBaseWithNode((TreeNodeBase*)iterator, _Pnode, _Plist);
        return iterator;
    }

    internal static unsafe TreeValueRef* GetTreeNodeValueRef(TreeNodeBase* node)
    {
        // The node pointer in the first word of the iterator is converted to its value address.
        TreeValueRef* value = GetTreeNodeValuePointer(*(TreeNode2**)node);
        return value;
    }

    internal static unsafe TreeNodeBase* AdvanceTreeNodeBase(TreeNodeBase* node)
    {
        // Moves the iterator to the next node in place and returns it.
        FindTreeSuccessor((TreeNodeLink2*)node);
        return node;
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute( global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool EqualTreeNodeBases(TreeNodeBase* node, TreeNodeBase* _Right)
    {
        bool equal;
        // Compares only the node pointers in the first word.
        if (*(int*)node == *(int*)_Right)
        {
            equal = true;
        }
        else
        {
            equal = false;
        }

        return equal;
    }

    internal static unsafe TreeNode2** GetTreeNodeRootPointer(TreeNode2* _Pnode)
    {
        // A node's first field is the pointer followed by FindTreeMinimum and
        // CreateTreeIteratorFromProxy. Here the node address is simply reinterpreted as the
        // address of that field.
        return (TreeNode2**)_Pnode;
    }

    internal static unsafe TreeValueRef* GetTreeNodeValuePointer(TreeNode2* _Pnode)
    {
        // The node's value starts 16 bytes into the node.
        return (TreeValueRef*)((byte*)_Pnode + 16);
    }

    internal static unsafe TreeIteratorNode* InitSelfTestNodeWithInfo(TreeIteratorNode* node, SelfTestInfo* _Parg, _Container_base0* _Pvector)
    {
        *(SelfTestInfo**)node = _Parg;
        InitIteratorBase((_Iterator_base0*)node, (void*)_Pvector);
        return node;
    }

    internal static unsafe void NoOpSelfTestAssign(TreeIteratorNode* node, TreeIteratorNode* other)
    {
    }

    internal static unsafe TreeNodeBase* InitTreeBaseWithNode(TreeNodeBase* node, TreeNode2* _Pnode, TreeList* _Plist)
    {
        InitTreeNodeLinkWithNode((TreeNodeLink2*)node, _Pnode, _Plist);
        return node;
    }

    /// <summary>
    /// Computes the in-order successor in place. It uses the byte at offset 13, the pointer at
    /// offset 0, the pointer at offset 4 and the right pointer at offset 8. A zero byte at offset
    /// 13 marks a real node, and any nonzero value marks the end sentinel.
    /// </summary>
    internal static unsafe TreeNodeLink2* FindTreeSuccessor(TreeNodeLink2* link)
    {
        TreeNode2* parent;
        // When the current node is itself the sentinel, the link is left unchanged, so advancing
        // past the end stays at the end.
        if (*GetTreeNodeColorPointer(*(TreeNode2**)link) == 0)
        {
            // If the right child is a real node, the successor is the deepest node reached from it
            // by following the pointer at offset 0.
            if (*GetTreeNodeColorPointer(*GetTreeNodeRightPointer(*(TreeNode2**)link)) == 0)
            {
                *(TreeNode2**)link = FindTreeMinimum(*GetTreeNodeRightPointer(*(TreeNode2**)link));
            }
            else
            {
                while (true)
                {
                    parent = *GetTreeNodeLeftPointer(*(TreeNode2**)link);
                    // Otherwise it climbs through the pointer at offset 4 while the current node
                    // is the right child of that node and that node is real. It stops at the first
                    // node reached from a non-right child, or at the sentinel.
                    if (*GetTreeNodeColorPointer(parent) != 0 || *(TreeNode2**)link != *GetTreeNodeRightPointer(parent))
                    {
                        break;
                    }

                    *(TreeNode2**)link = parent;
                }

                *(TreeNode2**)link = parent;
            }
        }

        return link;
    }

    internal static unsafe sbyte* GetTreeNodeColorPointer(TreeNode2* _Pnode)
    {
        // The flag byte at offset 13 separates real nodes (zero) from the sentinel (nonzero) in
        // FindTreeSuccessor and FindTreeMinimum.
        return (sbyte*)((byte*)_Pnode + 13);
    }

    internal static unsafe TreeNode2** GetTreeNodeLeftPointer(TreeNode2* _Pnode)
    {
        // This is the pointer at offset 4, the one FindTreeSuccessor follows when climbing.
        return (TreeNode2**)((byte*)_Pnode + 4);
    }

    internal static unsafe TreeNode2** GetTreeNodeRightPointer(TreeNode2* _Pnode)
    {
        // The right-child pointer at offset 8.
        return (TreeNode2**)((byte*)_Pnode + 8);
    }

    internal static unsafe TreeNode2* FindTreeMinimum(TreeNode2* _Pnode)
    {
        // Follows the pointer at offset 0 until the next node would be the sentinel, and returns
        // the last real node. The starting node must itself be a real node.
        while (*GetTreeNodeColorPointer(*GetTreeNodeRootPointer(_Pnode)) == 0)
        {
            _Pnode = *GetTreeNodeRootPointer(_Pnode);
        }

        return _Pnode;
    }

    internal static unsafe TreeNodeLink2* InitTreeNodeLinkWithNode(TreeNodeLink2* link, TreeNode2* _Pnode, TreeList* _Plist)
    {
        *(TreeNode2**)link = _Pnode;
        InitIteratorBase((_Iterator_base0*)link, (void*)_Plist);
        return link;
    }

    internal static void InitializeStaticStateVae()
    {
        // Another entry point that overwrites ManagedHostCookie with a fresh InitializeManagedHost
        // result.
        ManagedHostCookie = InitializeManagedHost();
    }

    internal static void InitializeStaticStateVda()
    {
        // Same effect as the other InitializeStaticState variants.
        ManagedHostCookie = InitializeManagedHost();
    }

    internal static unsafe StateTreeSubscriberWp* IdentitySubscriberWrapper(StateTreeSubscriberWp* wrapper, StateTreeSubscriberWp* other)
    {
        // Returns the first argument without copying anything from other.
        return wrapper;
    }

    internal static unsafe StateTreeChangeWp* IdentityChangeWrapper(StateTreeChangeWp* wrapper, StateTreeChangeWp* other)
    {
        return wrapper;
    }

    [return: global::System.Runtime.InteropServices.MarshalAsAttribute( global::System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool HasStateTreeNodeParent(StateTreeNodeWp* node)
    {
        bool hasParent;
        // The wrapper counts as bound when its 4-byte handle field at offset 4 is nonzero.
        if (*(int*)((byte*)node + 4) != 0)
        {
            hasParent = true;
        }
        else
        {
            hasParent = false;
        }

        return hasParent;
    }

    internal static unsafe StateTreeNodeWp* CopyStateTreeNode(StateTreeNodeWp* node, StateTreeNodeWp* source)
    {
        // Copies only the 4-byte handle at offset 4. The call before it returns without writing,
        // and no ownership count changes.
        IdentityChangeWrapper((StateTreeChangeWp*)node, (StateTreeChangeWp*)source);
        *(int*)((byte*)node + 4) = *(int*)((byte*)source + 4);
        return node;
    }

    internal static unsafe void* DeleteStateTreeNode(StateTreeNodeWp* node, uint flags)
    {
        // Every Delete* method follows this pattern: destroy the object, free it only when bit 1
        // of flags is set, and return the same address, which is invalid after freeing.
        DestroyStateTreeNode(node);
        if ((flags & 1u) != 0u)
        {
            delete((void*)node);
        }

        return (void*)node;
    }

    internal static unsafe void ReleaseStateTreeValue(StateTreeValueWp* value)
    {
        // Value, matrix, log, object and space wrappers are all released through
        // DestroyStateTreeNode, so they share the base node's layout at the start.
        DestroyStateTreeNode((StateTreeNodeWp*)value);
    }

    internal static unsafe StateTreeValueWp* CopyStateTreeValue(StateTreeValueWp* value, StateTreeValueWp* source)
    {
        // Copies the base node part, which is the handle at offset 4.
        CopyStateTreeNode((StateTreeNodeWp*)value, (StateTreeNodeWp*)source);
        return value;
    }

    internal static unsafe void* DeleteStateTreeValue(StateTreeValueWp* value, uint flags)
    {
        ReleaseStateTreeValue(value);
        if ((flags & 1u) != 0u)
        {
            delete((void*)value);
        }

        return (void*)value;
    }

    internal static unsafe void ReleaseStateTreeMatrix(StateTreeMatrixWp* matrix)
    {
        // Releases the matrix through its base node part.
        DestroyStateTreeNode((StateTreeNodeWp*)matrix);
    }

    internal static unsafe void* DeleteStateTreeMatrix(StateTreeMatrixWp* matrix, uint flags)
    {
        ReleaseStateTreeMatrix(matrix);
        if ((flags & 1u) != 0u)
        {
            delete((void*)matrix);
        }

        return (void*)matrix;
    }

    internal static unsafe void ReleaseStateTreeLog(StateTreeLogWp* log)
    {
        // Releases the log through its base node part.
        DestroyStateTreeNode((StateTreeNodeWp*)log);
    }

    internal static unsafe void* DeleteStateTreeLog(StateTreeLogWp* log, uint flags)
    {
        ReleaseStateTreeLog(log);
        if ((flags & 1u) != 0u)
        {
            delete((void*)log);
        }

        return (void*)log;
    }

    internal static unsafe StateTreeFinderWp* IdentityFinderWrapper(StateTreeFinderWp* finder, StateTreeFinderWp* other)
    {
        return finder;
    }

    internal static unsafe void ReleaseStateTreeObject(StateTreeObjectWp* treeObject)
    {
        // Releases the object through its base node part.
        DestroyStateTreeNode((StateTreeNodeWp*)treeObject);
    }

    internal static unsafe StateTreeObjectWp* CopyStateTreeObject(StateTreeObjectWp* treeObject, StateTreeObjectWp* source)
    {
        // Copies the base handle first, then addresses the finder part at offset 8 of both
        // objects.
        CopyStateTreeNode((StateTreeNodeWp*)treeObject, (StateTreeNodeWp*)source);
        StateTreeObjectWp* sourceFinder;
        // A null source gives a null finder address instead of offset 8 from null.
        if (source != null)
        {
            sourceFinder = (StateTreeObjectWp*)((byte*)source + 8);
        }
        else
        {
            sourceFinder = null;
        }

        // IdentityFinderWrapper returns without writing, so nothing at offset 8 of treeObject
        // changes.
        IdentityFinderWrapper((StateTreeFinderWp*)((byte*)treeObject + 8), (StateTreeFinderWp*)sourceFinder);
        return treeObject;
    }

    internal static unsafe void* DeleteStateTreeObject(StateTreeObjectWp* treeObject, uint flags)
    {
        ReleaseStateTreeObject(treeObject);
        if ((flags & 1u) != 0u)
        {
            delete((void*)treeObject);
        }

        return (void*)treeObject;
    }

    internal static unsafe void ReleaseStateTreeSpace(StateTreeSpaceWp* space)
    {
        // Releases the space through its base node part.
        DestroyStateTreeNode((StateTreeNodeWp*)space);
    }

    internal static unsafe void* DeleteStateTreeSpace(StateTreeSpaceWp* space, uint flags)
    {
        ReleaseStateTreeSpace(space);
        if ((flags & 1u) != 0u)
        {
            delete((void*)space);
        }

        return (void*)space;
    }

    internal static unsafe StateTreeManagerWp* IdentityManagerWrapper(StateTreeManagerWp* manager)
    {
        // Returns the wrapper unchanged.
        return manager;
    }

    internal static unsafe StateTreeManagerWp* CopyManagerWrapper(StateTreeManagerWp* manager, StateTreeManagerWp* other)
    {
        // Returns the target without copying from other.
        return manager;
    }

    internal static unsafe StateTreeHelper* CopyStateTreeHelper(StateTreeHelper* helper, StateTreeHelper* other)
    {
        // Returns the target without copying from other.
        return helper;
    }

    internal static unsafe void* DeleteCfdObject(NodeHandlePtr* handle, uint flags)
    {
        // Frees the handle's contents first, then the handle itself when bit 1 is set.
        FreeNodeHandle(handle);
        if ((flags & 1u) != 0u)
        {
            delete((void*)handle);
        }

        return (void*)handle;
    }

    /// <summary>
    /// Does nothing when the space is not bound. Otherwise it resolves the managed space from the
    /// native handle and deletes the node with the given name.
    /// </summary>
    internal static unsafe void DeleteNodeInSpace(StateTreeSpaceWp* space, Bounds* name)
    {
        if (*(int*)((byte*)space + 4) != 0)
        {
            SpaceHandlePtr* handle = *(SpaceHandlePtr**)((byte*)space + 4);
            if (handle != null)
            {
                StateTree.StateTreeSpace.IStateTreeSpace iStateTreeSpace = SpaceFromHandle(handle);
                // The name is copied into a managed string before the call, so the native buffer
                // is not held afterwards.
                iStateTreeSpace.DeleteNode(new string(GetNativeString((ItemPointer*)name)));
            }
        }
    }

    /// <summary>
    /// Same checks as DeleteNodeInSpace, but removes an object with the given name.
    /// </summary>
    internal static unsafe void DeleteObjectInSpace(StateTreeSpaceWp* space, Bounds* name)
    {
        if (*(int*)((byte*)space + 4) != 0)
        {
            SpaceHandlePtr* handle = *(SpaceHandlePtr**)((byte*)space + 4);
            if (handle != null)
            {
                StateTree.StateTreeSpace.IStateTreeSpace iStateTreeSpace = SpaceFromHandle(handle);
                iStateTreeSpace.DeleteObject(new string(GetNativeString((ItemPointer*)name)));
            }
        }
    }

    /// <summary>
    /// Same checks as DeleteNodeInSpace, but removes a matrix with the given name.
    /// </summary>
    internal static unsafe void DeleteMatrixInSpace(StateTreeSpaceWp* space, Bounds* name)
    {
        if (*(int*)((byte*)space + 4) != 0)
        {
            SpaceHandlePtr* handle = *(SpaceHandlePtr**)((byte*)space + 4);
            if (handle != null)
            {
                StateTree.StateTreeSpace.IStateTreeSpace iStateTreeSpace = SpaceFromHandle(handle);
                iStateTreeSpace.DeleteMatrix(new string(GetNativeString((ItemPointer*)name)));
            }
        }
    }

    /// <summary>
    /// Same checks as DeleteNodeInSpace, but removes a log with the given name.
    /// </summary>
    internal static unsafe void DeleteLogInSpace(StateTreeSpaceWp* space, Bounds* name)
    {
        if (*(int*)((byte*)space + 4) != 0)
        {
            SpaceHandlePtr* handle = *(SpaceHandlePtr**)((byte*)space + 4);
            if (handle != null)
            {
                StateTree.StateTreeSpace.IStateTreeSpace iStateTreeSpace = SpaceFromHandle(handle);
                iStateTreeSpace.DeleteLog(new string(GetNativeString((ItemPointer*)name)));
            }
        }
    }

    /// <summary>
    /// Uses the object's handle at offset 4 and does nothing when the object is unbound.
    /// </summary>
    internal static unsafe void DeletePropertyInObject(StateTreeObjectWp* treeObject, Bounds* name)
    {
        if (*(int*)((byte*)treeObject + 4) != 0)
        {
            ObjectHandlePtr* handle = *(ObjectHandlePtr**)((byte*)treeObject + 4);
            if (handle != null)
            {
                StateTree.StateTreeSpace.IStateTreeObject iStateTreeObject = ObjectFromHandle(handle);
                iStateTreeObject.DeleteProperty(new string(GetNativeString((ItemPointer*)name)));
            }
        }
    }

    /// <summary>
    /// Adds a column with the given name to a bound matrix. The native column type is converted to
    /// the managed type through ConvertVariableType.
    /// </summary>
    internal static unsafe void AddColumnToMatrix(StateTreeMatrixWp* matrix, Bounds* name, StateTreeVariableTypeWp columnType)
    {
        if (*(int*)((byte*)matrix + 4) != 0)
        {
            MatrixHandlePtr* handle = *(MatrixHandlePtr**)((byte*)matrix + 4);
            if (handle != null)
            {
                StateTree.StateTreeSpace.IStateTreeMatrix iStateTreeMatrix = MatrixFromHandle(handle);
                iStateTreeMatrix.AddColumn(new string(GetNativeString((ItemPointer*)name)), ConvertVariableType(columnType));
            }
        }
    }
}
