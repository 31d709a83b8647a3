/*
 * Connects native wrapper structures to managed state-tree objects, manages two native pointer
 * vectors, and compares, copies and destroys native stream and connection records. Managed objects
 * are exposed to native code as GCHandle values stored as 32-bit ints in caller-supplied slots.
 * The XToHandle methods fill a slot, and the matching XFromHandle methods read it back, so a slot
 * must be filled before it is read. The matrix and log operations reach their slot through the int
 * at byte offset 4 of the wrapper and convert native string keys to managed strings. The space and
 * value vector helpers treat each vector as three 4-byte pointers (first, last, end) and handle
 * sizing, growth, allocation and element moves. The remaining helpers read and write native
 * records at fixed byte offsets.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using M3UPlaylist;
using NativeStrings;
using StateTree.StateTreeSpace;
using StateTree.WMISpace;
using Std;

internal partial class EngineGlobals
{
    /// <summary>
    /// The wrapper keeps a pointer to a handle slot at byte offset 4. Zero there means no managed
    /// matrix is attached, so the result is false and the key is never read. Otherwise the native
    /// key is copied into a managed string and looked up on the resolved matrix.
    /// </summary>
    internal static unsafe bool MatrixHasKey(StateTreeWrapper.StateTreeMatrixWp* matrix, Bounds* key)
    {
        bool result;
        if (*(int*)((byte*)matrix + 4) == 0)
            result = false;
        else
        {
            // The stored int is reinterpreted as the address of the handle slot, and
            // MatrixFromHandle then reads the GCHandle value held in that slot.
            var ptr = (MatrixHandlePtr*)(*(int*)((byte*)matrix + 4));
            if (ptr == null)
                result = false;
            else
            {
                var stateTreeMatrix = MatrixFromHandle(ptr);
                // new string(char*) copies characters up to the first null character, so the
                // managed key ends there.
                result = stateTreeMatrix.KeyExists(new string(GetStringChars((ItemPointer*)key)));
            }
        }
        return result;
    }

    /// <summary>
    /// Resolves the matrix the same way as MatrixHasKey. When no handle is attached, the call
    /// returns quietly instead of failing.
    /// </summary>
    internal static unsafe void MatrixDeleteRow(StateTreeWrapper.StateTreeMatrixWp* matrix, Bounds* key)
    {
        if (*(int*)((byte*)matrix + 4) == 0)
            return;
        var ptr = (MatrixHandlePtr*)(*(int*)((byte*)matrix + 4));
        if (ptr == null)
            return;
        var stateTreeMatrix = MatrixFromHandle(ptr);
        stateTreeMatrix.DeleteRow(new string(GetStringChars((ItemPointer*)key)));
    }

    /// <summary>
    /// Forwards to ClearRows on the resolved matrix, and does nothing when the wrapper has no
    /// handle.
    /// </summary>
    internal static unsafe void MatrixClearRows(StateTreeWrapper.StateTreeMatrixWp* matrix)
    {
        if (*(int*)((byte*)matrix + 4) == 0)
            return;
        var ptr = (MatrixHandlePtr*)(*(int*)((byte*)matrix + 4));
        if (ptr == null)
            return;
        var stateTreeMatrix = MatrixFromHandle(ptr);
        stateTreeMatrix.ClearRows();
    }

    /// <summary>
    /// Same resolution as MatrixClearRows but forwards to ClearAll; what each call removes is
    /// decided by the matrix object.
    /// </summary>
    internal static unsafe void MatrixClearAll(StateTreeWrapper.StateTreeMatrixWp* matrix)
    {
        if (*(int*)((byte*)matrix + 4) == 0)
            return;
        var ptr = (MatrixHandlePtr*)(*(int*)((byte*)matrix + 4));
        if (ptr == null)
            return;
        var stateTreeMatrix = MatrixFromHandle(ptr);
        stateTreeMatrix.ClearAll();
    }

    /// <summary>
    /// Resolves the log through the same offset-4 slot and copies the column name into a managed
    /// string. It maps the native column type through ConvertColumnType before adding the column.
    /// With no attached handle it is a no-op.
    /// </summary>
    internal static unsafe void LogAddColumn(StateTreeWrapper.StateTreeLogWp* log, Bounds* name, StateTreeWrapper.StateTreeVariableTypeWp columnType)
    {
        if (*(int*)((byte*)log + 4) == 0)
            return;
        var ptr = (LogHandlePtr*)(*(int*)((byte*)log + 4));
        if (ptr == null)
            return;
        var stateTreeLog = LogFromHandle(ptr);
        stateTreeLog.AddColumn(new string(GetStringChars((ItemPointer*)name)), ConvertColumnType(columnType));
    }

    /// <summary>
    /// Log counterpart of MatrixHasKey: false when the wrapper has no handle, otherwise a lookup of
    /// the key copied into a managed string.
    /// </summary>
    internal static unsafe bool LogHasKey(StateTreeWrapper.StateTreeLogWp* log, Bounds* key)
    {
        bool result;
        if (*(int*)((byte*)log + 4) == 0)
            result = false;
        else
        {
            var ptr = (LogHandlePtr*)(*(int*)((byte*)log + 4));
            if (ptr == null)
                result = false;
            else
            {
                var stateTreeLog = LogFromHandle(ptr);
                result = stateTreeLog.KeyExists(new string(GetStringChars((ItemPointer*)key)));
            }
        }
        return result;
    }

    /// <summary>
    /// Deletes the row for the copied key on the resolved log, and does nothing when no handle is
    /// attached.
    /// </summary>
    internal static unsafe void LogDeleteRow(StateTreeWrapper.StateTreeLogWp* log, Bounds* key)
    {
        if (*(int*)((byte*)log + 4) == 0)
            return;
        var ptr = (LogHandlePtr*)(*(int*)((byte*)log + 4));
        if (ptr == null)
            return;
        var stateTreeLog = LogFromHandle(ptr);
        stateTreeLog.DeleteRow(new string(GetStringChars((ItemPointer*)key)));
    }

    /// <summary>
    /// Forwards to ClearRows on the resolved log, and is a no-op without a handle.
    /// </summary>
    internal static unsafe void LogClearRows(StateTreeWrapper.StateTreeLogWp* log)
    {
        if (*(int*)((byte*)log + 4) == 0)
            return;
        var ptr = (LogHandlePtr*)(*(int*)((byte*)log + 4));
        if (ptr == null)
            return;
        var stateTreeLog = LogFromHandle(ptr);
        stateTreeLog.ClearRows();
    }

    /// <summary>
    /// Forwards to ClearAll on the resolved log, and is a no-op without a handle.
    /// </summary>
    internal static unsafe void LogClearAll(StateTreeWrapper.StateTreeLogWp* log)
    {
        if (*(int*)((byte*)log + 4) == 0)
            return;
        var ptr = (LogHandlePtr*)(*(int*)((byte*)log + 4));
        if (ptr == null)
            return;
        var stateTreeLog = LogFromHandle(ptr);
        stateTreeLog.ClearAll();
    }

    /// <summary>
    /// Reads the static flag on each call, so a change to WmiStateTreeExtender.IsWmiEnable shows up
    /// at the next call.
    /// </summary>
    internal static bool GetWmiEnabled() => WmiStateTreeExtender.IsWmiEnable;

    /// <summary>
    /// Allocates a normal GCHandle, which keeps target reachable for the collector until it is
    /// freed. The handle value is written as a 32-bit int into the caller's slot. The same slot
    /// pointer is returned so the call can be chained. Each call allocates a fresh handle and
    /// overwrites whatever the slot held.
    /// </summary>
    internal static unsafe SpaceHandlePtr* SpaceToHandle(SpaceHandlePtr* handle, IStateTreeSpace target)
    {
        var ptr = ((IntPtr)GCHandle.Alloc(target)).ToPointer();
        *(int*)handle = (int)ptr;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe IStateTreeSpace SpaceFromHandle(SpaceHandlePtr* handle)
    {
        // Rebuilds the GCHandle from the int in the slot. The slot must hold a value written by
        // SpaceToHandle that has not been freed. The cast throws InvalidCastException if the
        // target is of another type.
        void* handleValue = (void*)new IntPtr(*(int*)handle);
        var gcHandle = GCHandle.FromIntPtr((IntPtr)handleValue);
        return (IStateTreeSpace)gcHandle.Target;
    }

    /// <summary>
    /// Same pattern as SpaceToHandle for nodes; FreeNodeHandle releases what this allocates.
    /// </summary>
    internal static unsafe NodeHandlePtr* NodeToHandle(NodeHandlePtr* handle, IStateTreeNode target)
    {
        var ptr = ((IntPtr)GCHandle.Alloc(target)).ToPointer();
        *(int*)handle = (int)ptr;
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeNodeHandle(NodeHandlePtr* handle)
    {
        // Frees the handle so the collector no longer has to keep the node alive. Zeroing the slot
        // afterwards leaves an empty value, so the freed handle value is not read again through
        // this slot.
        void* handleValue = (void*)new IntPtr(*(int*)handle);
        var gcHandle = GCHandle.FromIntPtr((IntPtr)handleValue);
        gcHandle.Free();
        *(int*)handle = 0;
    }

    [SecuritySafeCritical]
    internal static unsafe IStateTreeNode NodeFromHandle(NodeHandlePtr* handle)
    {
        void* handleValue = (void*)new IntPtr(*(int*)handle);
        var gcHandle = GCHandle.FromIntPtr((IntPtr)handleValue);
        return (IStateTreeNode)gcHandle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe IStateTreeChange ChangeFromHandle(ChangeHandlePtr* handle)
    {
        void* handleValue = (void*)new IntPtr(*(int*)handle);
        var gcHandle = GCHandle.FromIntPtr((IntPtr)handleValue);
        return (IStateTreeChange)gcHandle.Target;
    }

    /// <summary>
    /// Object counterpart of SpaceToHandle: allocates a handle, stores it in the slot and returns
    /// the slot.
    /// </summary>
    internal static unsafe ObjectHandlePtr* ObjectToHandle(ObjectHandlePtr* handle, IStateTreeObject target)
    {
        var ptr = ((IntPtr)GCHandle.Alloc(target)).ToPointer();
        *(int*)handle = (int)ptr;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe IStateTreeObject ObjectFromHandle(ObjectHandlePtr* handle)
    {
        void* handleValue = (void*)new IntPtr(*(int*)handle);
        var gcHandle = GCHandle.FromIntPtr((IntPtr)handleValue);
        return (IStateTreeObject)gcHandle.Target;
    }

    /// <summary>
    /// Fills the kind of slot that MatrixFromHandle reads, the same form the Matrix methods reach
    /// through offset 4 of a wrapper.
    /// </summary>
    internal static unsafe MatrixHandlePtr* MatrixToHandle(MatrixHandlePtr* handle, IStateTreeMatrix target)
    {
        var ptr = ((IntPtr)GCHandle.Alloc(target)).ToPointer();
        *(int*)handle = (int)ptr;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe IStateTreeMatrix MatrixFromHandle(MatrixHandlePtr* handle)
    {
        void* handleValue = (void*)new IntPtr(*(int*)handle);
        var gcHandle = GCHandle.FromIntPtr((IntPtr)handleValue);
        return (IStateTreeMatrix)gcHandle.Target;
    }

    /// <summary>
    /// Fills the kind of slot that LogFromHandle reads for the Log methods above.
    /// </summary>
    internal static unsafe LogHandlePtr* LogToHandle(LogHandlePtr* handle, IStateTreeLog target)
    {
        var ptr = ((IntPtr)GCHandle.Alloc(target)).ToPointer();
        *(int*)handle = (int)ptr;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe IStateTreeLog LogFromHandle(LogHandlePtr* handle)
    {
        void* handleValue = (void*)new IntPtr(*(int*)handle);
        var gcHandle = GCHandle.FromIntPtr((IntPtr)handleValue);
        return (IStateTreeLog)gcHandle.Target;
    }

    /// <summary>
    /// Value counterpart of SpaceToHandle: allocates a handle, stores it in the slot and returns
    /// the slot.
    /// </summary>
    internal static unsafe ValueHandlePtr* ValueToHandle(ValueHandlePtr* handle, IStateTreeValue target)
    {
        var ptr = ((IntPtr)GCHandle.Alloc(target)).ToPointer();
        *(int*)handle = (int)ptr;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe IStateTreeValue ValueFromHandle(ValueHandlePtr* handle)
    {
        void* handleValue = (void*)new IntPtr(*(int*)handle);
        var gcHandle = GCHandle.FromIntPtr((IntPtr)handleValue);
        return (IStateTreeValue)gcHandle.Target;
    }

    /// <summary>
    /// Treats the vector as three 4-byte pointers: first at offset 0, last at 4 and end at 8.
    /// Returns true only when first &lt;= _Ptr &lt; last, that is, when _Ptr addresses an existing
    /// element. Example: with first 0x1000 and last 0x1010, 0x100C gives true, while 0x1010 (one
    /// past the end) gives false.
    /// </summary>
    internal static unsafe bool SpaceRangeContains(NativeSpaceVector* vector, StateTreeWrapper.StateTreeSpaceWp** _Ptr)
    {
        bool result;
        if ((nuint)_Ptr < (uint)(*(int*)((byte*)vector + 4)) && (uint)(*(int*)vector) <= (nuint)_Ptr)
            result = true;
        else
            result = false;
        return result;
    }

    /// <summary>
    /// GetSpaceCapacity counts unused slots after last, so the early return fires when _Count more
    /// elements fit without reallocating. The length check is written as max minus size so that
    /// size + _Count is not computed where it could wrap. Example: size 10 with no spare slots and
    /// _Count 3 reallocates to GrowSpaceCount(…, 13).
    /// </summary>
    internal static unsafe void ReserveSpaces(NativeSpaceVector* vector, uint _Count)
    {
        if (GetSpaceCapacity(vector) >= _Count)
            return;
        if (GetSpaceMaxCount(vector) - GetSpaceSize(vector) < _Count)
            ThrowSpaceLengthError(vector);
        ReallocateSpaceBuffer(vector, GrowSpaceCount(vector, GetSpaceSize(vector) + _Count));
    }

    internal static unsafe void SwapSpaceBuffers(NativeSpaceVector* vector,
                                    StateTreeWrapper.StateTreeSpaceWp** first,
                                    StateTreeWrapper.StateTreeSpaceWp** second)
    {
    }

    /// <summary>
    /// Passes the allocator through ResetSpaceAllocator and returns it; nothing in that chain
    /// writes to memory.
    /// </summary>
    internal static unsafe NativeSpaceAllocator* InitSpaceVector(NativeSpaceVectorBase* vectorBase, NativeSpaceAllocator* allocator)
    {
        ResetSpaceAllocator(allocator);
        return allocator;
    }

    /// <summary>
    /// Value counterpart of SpaceRangeContains, using the same first, last and end layout and the
    /// same half-open [first, last) test.
    /// </summary>
    internal static unsafe bool ValueRangeContains(NativeValueVector* vector, StateTreeWrapper.StateTreeValueWp** _Ptr)
    {
        bool result;
        if ((nuint)_Ptr < (uint)(*(int*)((byte*)vector + 4)) && (uint)(*(int*)vector) <= (nuint)_Ptr)
            result = true;
        else
            result = false;
        return result;
    }

    /// <summary>
    /// Same steps as ReserveSpaces for the value vector: return early if enough spare slots exist,
    /// raise a length error past the maximum, otherwise reallocate to the grown count.
    /// </summary>
    internal static unsafe void ReserveValues(NativeValueVector* vector, uint _Count)
    {
        if (GetValueCapacity(vector) >= _Count)
            return;
        if (GetValueMaxCount(vector) - GetValueSize(vector) < _Count)
            ThrowValueLengthError(vector);
        ReallocateValueBuffer(vector, GrowValueCount(vector, GetValueSize(vector) + _Count));
    }

    internal static unsafe void SwapValueBuffers(NativeValueVector* vector,
                                    StateTreeWrapper.StateTreeValueWp** first,
                                    StateTreeWrapper.StateTreeValueWp** second)
    {
    }

    internal static unsafe NativeValueAllocator* InitValueVector(NativeValueVectorBase* vectorBase, NativeValueAllocator* allocator)
    {
        ResetValueAllocator(allocator);
        return allocator;
    }

    /// <summary>
    /// Returns its argument unchanged through PointerIdentity.
    /// </summary>
    internal static unsafe NativeAllocatorRef* CopyAllocatorRef(NativeAllocatorRef* _Val)
    {
        NativeAllocatorRef* ptr1 = PointerIdentity(_Val);
        return ptr1;
    }

    /// <summary>
    /// (end - last) / 4, the number of unused 4-byte slots after the last element, not the total
    /// allocation. Example: first 0x1000, last 0x1010, end 0x1020 gives 4.
    /// </summary>
    internal static unsafe uint GetSpaceCapacity(NativeSpaceVector* vector) => (uint)((*(int*)((byte*)vector + 8) - *(int*)((byte*)vector + 4)) >> 2);

    /// <summary>
    /// (last - first) / 4, the number of stored elements; the example above gives 4.
    /// </summary>
    internal static unsafe uint GetSpaceSize(NativeSpaceVector* vector) => (uint)((*(int*)((byte*)vector + 4) - *(int*)vector) >> 2);

    /// <summary>
    /// Starts from the total slot count, (end - first) / 4, and proposes 1.5 times it. If that
    /// would pass GetSpaceMaxCount, the proposal becomes 0 so the requested count is used. The
    /// result is never below _Count. Example: 8 slots and a request for 9 give 12; 0 slots and a
    /// request for 5 give 5.
    /// </summary>
    internal static unsafe uint GrowSpaceCount(NativeSpaceVector* vector, uint _Count)
    {
        var _Capacity = GetSpaceFreeCount(vector);
        uint num;
        // Comparing max - cap/2 with cap means cap + cap/2 is only computed when it stays within
        // the maximum.
        if (GetSpaceMaxCount(vector) - _Capacity / 2U < _Capacity)
            num = 0U;
        else
            num = _Capacity + _Capacity / 2U;
        _Capacity = num;
        if (_Capacity < _Count)
            _Capacity = _Count;
        return _Capacity;
    }

    /// <summary>
    /// Only reinterprets the pointer through SpaceAllocatorIdentity and returns it unchanged.
    /// </summary>
    internal static unsafe NativeSpaceAllocator* ResetSpaceAllocator(NativeSpaceAllocator* allocator)
    {
        SpaceAllocatorIdentity((NativeSpaceAllocatorTraits*)allocator);
        return allocator;
    }

    /// <summary>
    /// Same arithmetic as GetSpaceCapacity: spare slots between last and end.
    /// </summary>
    internal static unsafe uint GetValueCapacity(NativeValueVector* vector) => (uint)((*(int*)((byte*)vector + 8) - *(int*)((byte*)vector + 4)) >> 2);

    internal static unsafe uint GetValueSize(NativeValueVector* vector) => (uint)((*(int*)((byte*)vector + 4) - *(int*)vector) >> 2);

    /// <summary>
    /// Same 1.5-times growth rule as GrowSpaceCount, applied to the value vector.
    /// </summary>
    internal static unsafe uint GrowValueCount(NativeValueVector* vector, uint _Count)
    {
        var _Capacity = GetValueFreeCount(vector);
        uint num;
        if (GetValueMaxCount(vector) - _Capacity / 2U < _Capacity)
            num = 0U;
        else
            num = _Capacity + _Capacity / 2U;
        _Capacity = num;
        if (_Capacity < _Count)
            _Capacity = _Count;
        return _Capacity;
    }

    internal static unsafe NativeValueAllocator* ResetValueAllocator(NativeValueAllocator* allocator)
    {
        ValueAllocatorIdentity((NativeValueAllocatorTraits*)allocator);
        return allocator;
    }

    /// <summary>
    /// (end - first) / 4, all allocated slots, used or not. Example: first 0x1000, end 0x1020 gives
    /// 8. GrowSpaceCount grows from this figure.
    /// </summary>
    internal static unsafe uint GetSpaceFreeCount(NativeSpaceVector* vector) => (uint)((*(int*)((byte*)vector + 8) - *(int*)vector) >> 2);

    internal static unsafe NativeSpaceAllocatorTraits* SpaceAllocatorIdentity(NativeSpaceAllocatorTraits* traits) => traits;

    /// <summary>
    /// Chain AllocateSpaces, AllocateSpaceBlock, AllocateSpaceArray, which obtains _Count * 4
    /// bytes.
    /// </summary>
    internal static unsafe StateTreeWrapper.StateTreeSpaceWp**
        AllocateSpaces(NativeSpaceAllocator* allocator, uint _Count) => AllocateSpaceBlock((NativeSpaceAllocatorTraits*)allocator, _Count);

    /// <summary>
    /// Releases a block from AllocateSpaces through FreeSpaces.
    /// </summary>
    internal static unsafe void DeallocateSpaces(NativeSpaceAllocator* allocator,
                                    StateTreeWrapper.StateTreeSpaceWp** _Ptr,
                                    uint _Count)
    {
        FreeSpaces((NativeSpaceAllocatorTraits*)allocator, _Ptr, _Count);
    }

    /// <summary>
    /// Resolves to the constant from GetSpaceAllocatorLimit, the same bound AllocateSpaceArray
    /// enforces.
    /// </summary>
    internal static unsafe uint GetSpaceMaxSize(NativeSpaceAllocator* allocator) => GetSpaceAllocatorMax((NativeSpaceAllocatorTraits*)allocator);

    internal static unsafe uint GetValueFreeCount(NativeValueVector* vector) => (uint)((*(int*)((byte*)vector + 8) - *(int*)vector) >> 2);

    internal static unsafe NativeValueAllocatorTraits* ValueAllocatorIdentity(NativeValueAllocatorTraits* traits) => traits;

    internal static unsafe StateTreeWrapper.StateTreeValueWp**
        AllocateValues(NativeValueAllocator* allocator, uint _Count) => AllocateValueBlock((NativeValueAllocatorTraits*)allocator, _Count);

    internal static unsafe void DeallocateValues(NativeValueAllocator* allocator,
                                    StateTreeWrapper.StateTreeValueWp** _Ptr,
                                    uint _Count)
    {
        FreeValues((NativeValueAllocatorTraits*)allocator, _Ptr, _Count);
    }

    internal static unsafe uint GetValueMaxSize(NativeValueAllocator* allocator) => GetValueAllocatorMax((NativeValueAllocatorTraits*)allocator);

    /// <summary>
    /// The whole block is released with delete; the element count travels along the chain but
    /// delete takes only the pointer.
    /// </summary>
    internal static unsafe void FreeSpaces(NativeSpaceAllocatorTraits* traits,
                                    StateTreeWrapper.StateTreeSpaceWp** _Ptr,
                                    uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe StateTreeWrapper.StateTreeSpaceWp** AllocateSpaceBlock(NativeSpaceAllocatorTraits* traits, uint _Count)
    {
        var result = AllocateSpaceArray(_Count, null);
        return result;
    }

    internal static unsafe uint GetSpaceAllocatorMax(NativeSpaceAllocatorTraits* _Al) => GetSpaceAllocatorLimit(_Al);

    internal static unsafe void FreeValues(NativeValueAllocatorTraits* traits,
                                    StateTreeWrapper.StateTreeValueWp** _Ptr,
                                    uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe StateTreeWrapper.StateTreeValueWp** AllocateValueBlock(NativeValueAllocatorTraits* traits, uint _Count)
    {
        var result = AllocateValueArray(_Count, null);
        return result;
    }

    internal static unsafe uint GetValueAllocatorMax(NativeValueAllocatorTraits* _Al) => GetValueAllocatorLimit(_Al);

    /// <summary>
    /// Same constant that AllocateSpaceArray checks, so any count reported as allowed here also
    /// passes that check.
    /// </summary>
    internal static unsafe uint GetSpaceAllocatorLimit(NativeSpaceAllocatorTraits* traits) => 1073741823U;

    internal static unsafe uint GetValueAllocatorLimit(NativeValueAllocatorTraits* traits) => 1073741823U;

    /// <summary>
    /// Raw pointers serve as iterators directly, so the pointer is returned unchanged.
    /// </summary>
    internal static unsafe StateTreeWrapper.StateTreeSpaceWp**
        SpaceIteratorIdentity(StateTreeWrapper.StateTreeSpaceWp** _Val) => _Val;

    internal static unsafe StateTreeWrapper.StateTreeSpaceWp**
        SpaceIteratorForward(StateTreeWrapper.StateTreeSpaceWp** _Arg) => _Arg;

    /// <summary>
    /// Passes value through SpaceIteratorForward, which returns it unchanged, and constructs the
    /// element at _Ptr by way of MoveSpaceRangeWithAllocator.
    /// </summary>
    internal static unsafe void MoveSpaceRange(NativeSpaceAllocator* allocator,
                                    StateTreeWrapper.StateTreeSpaceWp** _Ptr,
                                    StateTreeWrapper.StateTreeSpaceWp** value)
    {
        MoveSpaceRangeWithAllocator((NativeSpaceAllocatorTraits*)allocator, _Ptr, SpaceIteratorForward(value));
    }

    internal static unsafe StateTreeWrapper.StateTreeValueWp**
        ValueIteratorIdentity(StateTreeWrapper.StateTreeValueWp** _Val) => _Val;

    internal static unsafe StateTreeWrapper.StateTreeValueWp**
        ValueIteratorForward(StateTreeWrapper.StateTreeValueWp** _Arg) => _Arg;

    internal static unsafe void MoveValueRange(NativeValueAllocator* allocator,
                                    StateTreeWrapper.StateTreeValueWp** _Ptr,
                                    StateTreeWrapper.StateTreeValueWp** value)
    {
        MoveValueRangeWithAllocator((NativeValueAllocatorTraits*)allocator, _Ptr, ValueIteratorForward(value));
    }

    internal static unsafe NativeAllocatorRef* PointerIdentity(NativeAllocatorRef* _Val)
    {
        NativeAllocatorRef* value = _Val;
        return value;
    }

    /// <summary>
    /// Computes the iterator tag for [_First, _Last) and dispatches to the tagged overload below.
    /// </summary>
    internal static unsafe void DestroySpaceRange(StateTreeWrapper.StateTreeSpaceWp** _First,
                                    StateTreeWrapper.StateTreeSpaceWp** _Last,
                                    NativeSpaceAllocator* _Al)
    {
        var tag = SpaceIteratorTag(_First, _Last);
        DestroySpaceRange(_First, _Last, _Al, tag);
    }

    internal static unsafe void DestroyValueRange(StateTreeWrapper.StateTreeValueWp** _First,
                                    StateTreeWrapper.StateTreeValueWp** _Last,
                                    NativeValueAllocator* _Al)
    {
        var tag = ValueIteratorTag(_First, _Last);
        DestroyValueRange(_First, _Last, _Al, tag);
    }

    internal static unsafe StateTreeWrapper.StateTreeSpaceWp**
        AllocateSpaceArray(uint _Count, StateTreeWrapper.StateTreeSpaceWp** unused)
    {
        void* memory = null;
        if (_Count != 0U)
        {
            if (1073741823U >= _Count)
                memory = @new(_Count * 4U);
            if (memory == null)
                ThrowBadAlloc();
        }
        return (StateTreeWrapper.StateTreeSpaceWp**)memory;
    }

    internal static unsafe StateTreeWrapper.StateTreeValueWp**
        AllocateValueArray(uint _Count, StateTreeWrapper.StateTreeValueWp** unused)
    {
        void* memory = null;
        if (_Count != 0U)
        {
            if (1073741823U >= _Count)
                memory = @new(_Count * 4U);
            if (memory == null)
                ThrowBadAlloc();
        }
        return (StateTreeWrapper.StateTreeValueWp**)memory;
    }

    /// <summary>
    /// Hands the destination slot and the forwarded source to ConstructSpaceElement.
    /// </summary>
    internal static unsafe void MoveSpaceRangeWithAllocator(NativeSpaceAllocatorTraits* _Al,
                                    StateTreeWrapper.StateTreeSpaceWp** _Ptr,
                                    StateTreeWrapper.StateTreeSpaceWp** value)
    {
        ConstructSpaceElement(_Al, _Ptr, SpaceIteratorForward(value));
    }

    internal static unsafe void MoveValueRangeWithAllocator(NativeValueAllocatorTraits* _Al,
                                    StateTreeWrapper.StateTreeValueWp** _Ptr,
                                    StateTreeWrapper.StateTreeValueWp** value)
    {
        ConstructValueElement(_Al, _Ptr, ValueIteratorForward(value));
    }

    /// <summary>
    /// Returns a default tag whose only use is selecting overloads; it carries no data.
    /// </summary>
    internal static unsafe _Scalar_ptr_iterator_tag
        SpaceIteratorTag(StateTreeWrapper.StateTreeSpaceWp** first,
            StateTreeWrapper.StateTreeSpaceWp** last) => default;

    internal static unsafe void DestroySpaceRange(StateTreeWrapper.StateTreeSpaceWp** _First,
                                    StateTreeWrapper.StateTreeSpaceWp** _Last,
                                    NativeSpaceAllocator* _Al,
                                    _Scalar_ptr_iterator_tag tag)
    {
    }

    internal static unsafe _Scalar_ptr_iterator_tag
        ValueIteratorTag(StateTreeWrapper.StateTreeValueWp** first,
            StateTreeWrapper.StateTreeValueWp** last) => default;

    internal static unsafe void DestroyValueRange(StateTreeWrapper.StateTreeValueWp** _First,
                                    StateTreeWrapper.StateTreeValueWp** _Last,
                                    NativeValueAllocator* _Al,
                                    _Scalar_ptr_iterator_tag tag)
    {
    }

    internal static unsafe StateTreeWrapper.StateTreeSpaceWp**
        SpaceSourceIdentity(StateTreeWrapper.StateTreeSpaceWp** _Src) => _Src;

    /// <summary>
    /// Moves [_First, _Last) to _Dest through CopySpaceElements, with a null marker and the pointer
    /// tag. It returns the position one past the last element written.
    /// </summary>
    internal static unsafe StateTreeWrapper.StateTreeSpaceWp**
        MoveSpaceBuffer(StateTreeWrapper.StateTreeSpaceWp** _First,
            StateTreeWrapper.StateTreeSpaceWp** _Last,
            StateTreeWrapper.StateTreeSpaceWp** _Dest,
            NativeSpaceAllocator* _Al)
    {
        var tag = SpaceIteratorTag(_First, _Dest);
        var result =
            CopySpaceElements(_First,
                _Last,
                _Dest,
                _Al,
                NullSpaceIterator(_First),
                tag);
        return result;
    }

    /// <summary>
    /// Writes _Src as a 32-bit int into the pointer variable at _Dest and returns _Dest.
    /// </summary>
    internal static unsafe StateTreeWrapper.StateTreeSpaceWp***
        SpaceBufferPointerRef(StateTreeWrapper.StateTreeSpaceWp*** _Dest,
            StateTreeWrapper.StateTreeSpaceWp** _Src)
    {
        *(int*)_Dest = (int)_Src;
        return _Dest;
    }

    internal static unsafe StateTreeWrapper.StateTreeValueWp**
        ValueSourceIdentity(StateTreeWrapper.StateTreeValueWp** _Src) => _Src;

    internal static unsafe StateTreeWrapper.StateTreeValueWp**
        MoveValueBuffer(StateTreeWrapper.StateTreeValueWp** _First,
            StateTreeWrapper.StateTreeValueWp** _Last,
            StateTreeWrapper.StateTreeValueWp** _Dest,
            NativeValueAllocator* _Al)
    {
        var tag = ValueIteratorTag(_First, _Dest);
        var result =
            CopyValueElements(_First,
                _Last,
                _Dest,
                _Al,
                NullValueIterator(_First),
                tag);
        return result;
    }

    internal static unsafe StateTreeWrapper.StateTreeValueWp***
        ValueBufferPointerRef(StateTreeWrapper.StateTreeValueWp*** _Dest,
            StateTreeWrapper.StateTreeValueWp** _Src)
    {
        *(int*)_Dest = (int)_Src;
        return _Dest;
    }

    /// <summary>
    /// Returns null whatever the argument; it supplies the marker argument of CopySpaceElements.
    /// </summary>
    internal static unsafe StateTreeWrapper.StateTreeSpaceWp**
        NullSpaceIterator(StateTreeWrapper.StateTreeSpaceWp** iterator) => null;

    internal static unsafe StateTreeWrapper.StateTreeSpaceWp**
        CopySpaceElements(StateTreeWrapper.StateTreeSpaceWp** _First,
            StateTreeWrapper.StateTreeSpaceWp** _Last,
            StateTreeWrapper.StateTreeSpaceWp** _Dest,
            NativeSpaceAllocator* allocator,
            StateTreeWrapper.StateTreeSpaceWp** marker,
            _Scalar_ptr_iterator_tag tag)
    {
        // Element count from the byte distance divided by 4. memmove accepts overlapping ranges,
        // so elements can shift within one buffer. The result is _Dest advanced by the copied
        // bytes. Example: _First 0x2000 and _Last 0x200C give 3 elements and 12 bytes, and the
        // result is _Dest + 12. An empty range copies nothing and returns _Dest.
        var _Count = (uint)((int)_Last - (int)_First >> 2);
        var result =
            (StateTreeWrapper.StateTreeSpaceWp**)((byte*)memmove(_Dest, _First, _Count * 4U) +
            (int)(_Count * 4U));
        return result;
    }

    internal static unsafe StateTreeWrapper.StateTreeValueWp**
        NullValueIterator(StateTreeWrapper.StateTreeValueWp** iterator) => null;

    internal static unsafe StateTreeWrapper.StateTreeValueWp**
        CopyValueElements(StateTreeWrapper.StateTreeValueWp** _First,
            StateTreeWrapper.StateTreeValueWp** _Last,
            StateTreeWrapper.StateTreeValueWp** _Dest,
            NativeValueAllocator* allocator,
            StateTreeWrapper.StateTreeValueWp** marker,
            _Scalar_ptr_iterator_tag tag)
    {
        // Same byte-count copy as CopySpaceElements: (last - first) / 4 elements moved with
        // memmove, returning _Dest plus the copied bytes.
        var _Count = (uint)((int)_Last - (int)_First >> 2);
        var result =
            (StateTreeWrapper.StateTreeValueWp**)((byte*)memmove(_Dest, _First, _Count * 4U) +
            (int)(_Count * 4U));
        return result;
    }

    internal static void InitializeDjkFirst()
    {
        // Stores the result of InitializeManagedHost in managedHost; each call replaces the stored
        // value.
        managedHost = InitializeManagedHost();
    }

    internal static unsafe bool StrEqualsChar(Bounds* str1, char ch2)
    {
        bool result;
        // The length is checked first, so GetCharAt(…, 0) is never called on an empty string.
        // Example: "a" with 'a' gives true; "ab" or "" gives false.
        if (GetStringLength((ItemPointer*)str1) == 1 && GetCharAt((ItemPointer*)str1, 0) == ch2)
            result = true;
        else
            result = false;
        return result;
    }

    /// <summary>
    /// Ordinal comparison of _N UTF-16 code units. It returns -1 or 1 at the first difference and 0
    /// when all _N units match, and it does not stop at a null character. Example: "abc" against
    /// "abd" with _N 3 returns -1 at the third unit.
    /// </summary>
    internal static unsafe int CompareWideChars(char* _S1, char* _S2, uint _N)
    {
        int result = 0;
        while (0U < _N)
        {
            // Values are compared as unsigned 16-bit numbers, so for example 0xE000 sorts after
            // 'a'.
            if (*(ushort*)_S1 != *(ushort*)_S2)
            {
                int num;
                if (*(ushort*)_S1 < *(ushort*)_S2)
                    num = -1;
                else
                    num = 1;
                result = num;
                break;
            }
            _S1 += 1;
            _S2 += 1;
            --_N;
        }
        return result;
    }

    internal static void InitializeDjk2()
    {
        // Same as InitializeDjkFirst: managedHost is replaced with a new InitializeManagedHost
        // result.
        managedHost = InitializeManagedHost();
    }

    internal static unsafe int CompareWideRange(char* _First1, char* _First2, uint _Count)
    {
        int result;
        // A zero count returns 0 directly, without calling CompareWideChars or reading either
        // pointer.
        if (_Count == 0U)
            result = 0;
        else
            result = CompareWideChars(_First1, _First2, _Count);
        return result;
    }

    internal static unsafe bool StreamDescriptionEquals(StreamDescription* description, StreamDescription* stream_description)
    {
        bool result;
        // Compares four fields in order: the 64-bit values at 0 and 32 and the strings at 8 and
        // 40. && stops at the first mismatch, and bytes outside these fields do not affect the
        // result.
        if (*(long*)description == *(long*)stream_description &&
            AreStringsEqual((NativeStreamStringRef*)((byte*)description + 8), (NativeStreamStringRef*)((byte*)stream_description + 8)) &&
            *(long*)((byte*)description + 32) == *(long*)((byte*)stream_description + 32) &&
            AreStringsEqual((NativeStreamStringRef*)((byte*)description + 40), (NativeStreamStringRef*)((byte*)stream_description + 40)))
        {
            result = true;
        }
        else
            result = false;
        return result;
    }

    internal static unsafe StreamDescription* StreamDescriptionAssign(StreamDescription* target, StreamDescription* source)
    {
        *(long*)target = *(long*)source;
        // Strings are assigned through AssignStreamString rather than copied as raw bytes; the
        // 64-bit fields at 0 and 32 are copied directly. Returns target so the assignment can be
        // chained.
        AssignStreamString((NativeStreamStringRef*)((byte*)target + 8), (NativeStreamStringRef*)((byte*)source + 8));
        *(long*)((byte*)target + 32) = *(long*)((byte*)source + 32);
        AssignStreamString((NativeStreamStringRef*)((byte*)target + 40), (NativeStreamStringRef*)((byte*)source + 40));
        return target;
    }

    internal static unsafe IHlsMasterLoader* HlsLoaderIdentity(IHlsMasterLoader* loader, IHlsMasterLoader* other)
    {
        // Returns the first argument; the second is not read.
        return loader;
    }

    internal static unsafe IReceiverCast* ReceiverCastIdentity(IReceiverCast* receiver, IReceiverCast* other) => receiver;

    /// <summary>
    /// Always runs DestructReceiverCast; bit 0 of flags also releases the memory with delete.
    /// Example: flags 0 destroys in place, flags 1 destroys and frees. The returned address must
    /// not be dereferenced after freeing.
    /// </summary>
    internal static unsafe void* ReceiverCastDestroy(IReceiverCast* receiver, uint flags)
    {
        DestructReceiverCast(receiver);
        if ((flags & 1U) != 0U)
            delete(receiver);
        return receiver;
    }

    /// <summary>
    /// Zeroes three 64-bit fields at offsets 0, 8 and 16, 24 bytes in all.
    /// </summary>
    internal static unsafe ConnectStat* ResetConnectionStat(ConnectStat* stat)
    {
        *(long*)stat = 0L;
        *(long*)((byte*)stat + 8) = 0L;
        *(long*)((byte*)stat + 16) = 0L;
        return stat;
    }

    /// <summary>
    /// Compares against the string at offset 16, the same field StreamConnectInfoEquals checks
    /// last.
    /// </summary>
    internal static unsafe bool MountNameEquals(StreamConnectInfo* info, AnsiString* mount_name) =>
        AreStringsEqual(mount_name, (AnsiString*)((byte*)info + 16));

    internal static unsafe bool StreamConnectInfoEquals(StreamConnectInfo* current, StreamConnectInfo* info)
    {
        bool result;
        // Compares the int at 0, then the strings at 4 and 16, stopping at the first mismatch.
        if (*(int*)info == *(int*)current &&
            AreStringsEqual((AnsiString*)((byte*)info + 4), (AnsiString*)((byte*)current + 4)) &&
            AreStringsEqual((AnsiString*)((byte*)info + 16), (AnsiString*)((byte*)current + 16)))
        {
            result = true;
        }
        else
            result = false;
        return result;
    }

    internal static unsafe void SetSourceConnectInfo(SourceMeta* meta, ConnectInfo* connectInfo, StreamConnectInfo* streamInfo)
    {
        // Fills the fields at offsets 140 and 232 of meta through the assign helpers rather than
        // raw byte copies.
        AssignConnectInfo((ConnectInfo*)((byte*)meta + 140), connectInfo);
        AssignStreamConnectInfo((StreamConnectInfo*)((byte*)meta + 232), streamInfo);
    }

    internal static unsafe void* SourceMetaDestroy(SourceMeta* meta, uint flags)
    {
        // Same pattern as ReceiverCastDestroy: destruct always, and delete as well when bit 0 of
        // flags is set.
        DestructSourceMeta(meta);
        if ((flags & 1U) != 0U)
            delete(meta);
        return meta;
    }

    internal static unsafe StreamCastHelper* StreamCastHelperIdentity(StreamCastHelper* helper, StreamCastHelper* other) => helper;

    /// <summary>
    /// Returns a pointer into the cast at offset 128, not a copy. Writes through it, such as
    /// ResetConnectionStat, change the cast, and the pointer is valid only while the cast is.
    /// </summary>
    internal static unsafe ConnectStat* GetSourceConnectStat(SourceCast* cast) => (ConnectStat*)((byte*)cast + 128);

    /// <summary>
    /// Reads the int at offset 464 and returns it as a TcpState.
    /// </summary>
    internal static unsafe TcpState GetSourceTcpState(SourceCast* cast) =>
        (TcpState)(*(int*)((byte*)cast + 464));

    internal static unsafe void* SourceCastDestroy(SourceCast* cast, uint flags)
    {
        // Destructs the cast; bit 0 of flags also frees it with delete, after which the returned
        // address must not be used.
        DestructSourceCast(cast);
        if ((flags & 1U) != 0U)
            delete(cast);
        return cast;
    }

    internal static unsafe ErrorCounter* ErrorCounterAssign(ErrorCounter* counter, ErrorCounter* other)
    {
        // Delegates to AssignErrorCounterBase on the reinterpreted pointers and returns counter
        // for chaining.
        AssignErrorCounterBase((NativeErrorCounterTraits*)counter, (NativeErrorCounterTraits*)other);
        return counter;
    }
}
