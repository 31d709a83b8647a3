/*
 * Copies ranges of element pointers, builds and moves iterators over vectors and packed bit
 * arrays, holds a single block pointer, and provides a few managed helpers for file length,
 * garbage collection, field UID tests and ordering of item-select records. Each Copy*Range method
 * builds an iterator tag and passes it with a null hint to its Move*Range partner, which copies
 * the range with a single memmove. The vector helpers read three 32-bit pointers at offsets 0, 4
 * and 8 of the vector and divide byte spans by the element size: 44 for Value, 12 for
 * ItemSelectInfo. Bit iterators hold a word pointer at offset 0 and a bit index at offset 4, and
 * every offset step renormalizes that index into 0..31. The Reserve methods check the requested
 * count against the maximum size before reallocating.
 */
using System.Runtime.InteropServices;

internal partial class EngineGlobals
{
    /// <summary>
    /// Builds a nonscalar iterator tag from the two ranges and returns what MoveAttribPropRange
    /// returns. The hint argument is always null, because NullAttribPropPtr ignores its input.
    /// </summary>
    internal static unsafe UserAttribProp* CopyAttribPropRange(UserAttribProp* _First, UserAttribProp* _Last, UserAttribProp* _Dest, Std.UserAttribAllocatorProxy* _Al)
    {
        UserAttribProp* result;
        Std._Nonscalar_ptr_iterator_tag iteratorTag = CreateNonscalarTag(_First, _Dest);
        result = MoveAttribPropRange(_First, _Last, _Dest, _Al, NullAttribPropPtr(_First), iteratorTag);
        return result;
    }

    /// <summary>
    /// Writes _Src into the slot _Dest points at and returns _Dest, so calls can be chained.
    /// </summary>
    internal static unsafe UserAttribProp** AssignAttribPropPointer(UserAttribProp** _Dest, UserAttribProp* _Src)
    {
        *_Dest = _Src;
        UserAttribProp** result = _Dest;
        return result;
    }

    /// <summary>
    /// Empty body: destroying an element of this type frees and changes nothing.
    /// </summary>
    internal static unsafe void DestroyAomElement(Std.AngVectorBase* _Al, Std.AngElement* _Ptr)
    {
    }

    /// <summary>
    /// Empty body, like DestroyAomElement: elements of this type need no destruction step.
    /// </summary>
    internal static unsafe void DestroyBrjElement(Std.BnjVectorBase* _Al, Std.BnjElement* _Ptr)
    {
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe MAP_BASE** IdentityMapBasePtr(MAP_BASE** _Src)
    {
        MAP_BASE** result = _Src;
        return result;
    }

    /// <summary>
    /// Same tag-and-forward pattern as CopyAttribPropRange, but with a scalar tag, so
    /// MoveMapBaseRange copies the range as raw bytes.
    /// </summary>
    internal static unsafe MAP_BASE** CopyMapBaseRange(MAP_BASE** _First, MAP_BASE** _Last, MAP_BASE** _Dest, Std.MapBaseAllocatorRef* _Al)
    {
        MAP_BASE** result;
        Std._Scalar_ptr_iterator_tag iteratorTag = CreateMapBaseTag(_First, _Dest);
        result = MoveMapBaseRange(_First, _Last, _Dest, _Al, NullMapBasePtr(_First), iteratorTag);
        return result;
    }

    /// <summary>
    /// Stores _Src through _Dest and returns _Dest for chaining.
    /// </summary>
    internal static unsafe MAP_BASE*** AssignMapBasePointer(MAP_BASE*** _Dest, MAP_BASE** _Src)
    {
        *_Dest = _Src;
        MAP_BASE*** result = _Dest;
        return result;
    }

    internal static unsafe DB_STRUCT_ITEM** IdentityDbStructItemPtr(DB_STRUCT_ITEM** _Src)
    {
        DB_STRUCT_ITEM** result = _Src;
        return result;
    }

    /// <summary>
    /// Tag-and-forward to MoveDbStructItemRange. The result is the destination slot just past the
    /// last copied pointer.
    /// </summary>
    internal static unsafe DB_STRUCT_ITEM** CopyDbStructItemRange(DB_STRUCT_ITEM** _First, DB_STRUCT_ITEM** _Last, DB_STRUCT_ITEM** _Dest, Std.DbStructItemAllocatorRef* _Al)
    {
        DB_STRUCT_ITEM** result;
        Std._Scalar_ptr_iterator_tag iteratorTag = CreateStructItemTag(_First, _Dest);
        result = MoveDbStructItemRange(_First, _Last, _Dest, _Al, NullDbStructItemPtr(_First), iteratorTag);
        return result;
    }

    internal static unsafe DB_STRUCT_ITEM*** AssignDbStructItemPointer(DB_STRUCT_ITEM*** _Dest, DB_STRUCT_ITEM** _Src)
    {
        *_Dest = _Src;
        DB_STRUCT_ITEM*** result = _Dest;
        return result;
    }

    internal static unsafe SCH_ORDER_ELEM** IdentitySchOrderElemPtr(SCH_ORDER_ELEM** _Src)
    {
        SCH_ORDER_ELEM** result = _Src;
        return result;
    }

    /// <summary>
    /// Tag-and-forward to MoveSchOrderElemRange. The vector argument is passed on but not read by
    /// the move.
    /// </summary>
    internal static unsafe SCH_ORDER_ELEM** CopySchOrderElemRange(SCH_ORDER_ELEM** _First, SCH_ORDER_ELEM** _Last, SCH_ORDER_ELEM** _Dest, Std.SchOrderVector* _Al)
    {
        SCH_ORDER_ELEM** result;
        Std._Scalar_ptr_iterator_tag iteratorTag = CreateSchOrderTag(_First, _Dest);
        result = MoveSchOrderElemRange(_First, _Last, _Dest, _Al, NullSchOrderElemPtr(_First), iteratorTag);
        return result;
    }

    internal static unsafe SCH_ORDER_ELEM*** AssignSchOrderElemPointer(SCH_ORDER_ELEM*** _Dest, SCH_ORDER_ELEM** _Src)
    {
        *_Dest = _Src;
        SCH_ORDER_ELEM*** result = _Dest;
        return result;
    }

    internal static unsafe tDB_PhElem** IdentityPhElemPtr(tDB_PhElem** _Src)
    {
        tDB_PhElem** result = _Src;
        return result;
    }

    /// <summary>
    /// Tag-and-forward to MovePhElemRange, which moves the pointers with memmove.
    /// </summary>
    internal static unsafe tDB_PhElem** CopyPhElemRange(tDB_PhElem** _First, tDB_PhElem** _Last, tDB_PhElem** _Dest, Std.PhElemAllocatorRef* _Al)
    {
        tDB_PhElem** result;
        Std._Scalar_ptr_iterator_tag iteratorTag = CreatePhElemTag(_First, _Dest);
        result = MovePhElemRange(_First, _Last, _Dest, _Al, NullPhElemPtr(_First), iteratorTag);
        return result;
    }

    internal static unsafe tDB_PhElem*** AssignPhElemPointer(tDB_PhElem*** _Dest, tDB_PhElem** _Src)
    {
        *_Dest = _Src;
        tDB_PhElem*** result = _Dest;
        return result;
    }

    internal static unsafe tDB_AttribElem** IdentityAttribElemPtr(tDB_AttribElem** _Src)
    {
        tDB_AttribElem** result = _Src;
        return result;
    }

    /// <summary>
    /// Tag-and-forward to MoveAttribElemRange. An empty range (_First == _Last) returns _Dest
    /// unchanged.
    /// </summary>
    internal static unsafe tDB_AttribElem** CopyAttribElemRange(tDB_AttribElem** _First, tDB_AttribElem** _Last, tDB_AttribElem** _Dest, Std.AttribElemAllocatorRef* _Al)
    {
        tDB_AttribElem** result;
        Std._Scalar_ptr_iterator_tag iteratorTag = CreateAttribTag(_First, _Dest);
        result = MoveAttribElemRange(_First, _Last, _Dest, _Al, NullAttribElemPtr(_First), iteratorTag);
        return result;
    }

    internal static unsafe tDB_AttribElem*** AssignAttribElemPointer(tDB_AttribElem*** _Dest, tDB_AttribElem** _Src)
    {
        *_Dest = _Src;
        tDB_AttribElem*** result = _Dest;
        return result;
    }

    internal static unsafe tDB_AttrValElem** IdentityAttrValElemPtr(tDB_AttrValElem** _Src)
    {
        tDB_AttrValElem** result = _Src;
        return result;
    }

    /// <summary>
    /// Tag-and-forward to MoveAttrValElemRange.
    /// </summary>
    internal static unsafe tDB_AttrValElem** CopyAttrValElemRange(tDB_AttrValElem** _First, tDB_AttrValElem** _Last, tDB_AttrValElem** _Dest, Std.AttrValElemAllocatorRef* _Al)
    {
        tDB_AttrValElem** result;
        Std._Scalar_ptr_iterator_tag iteratorTag = CreateAttrValTag(_First, _Dest);
        result = MoveAttrValElemRange(_First, _Last, _Dest, _Al, NullAttrValElemPtr(_First), iteratorTag);
        return result;
    }

    internal static unsafe tDB_AttrValElem*** AssignAttrValElemPointer(tDB_AttrValElem*** _Dest, tDB_AttrValElem** _Src)
    {
        *_Dest = _Src;
        tDB_AttrValElem*** result = _Dest;
        return result;
    }

    internal static unsafe tDB_JBtnElem** IdentityJBtnElemPtr(tDB_JBtnElem** _Src)
    {
        tDB_JBtnElem** result = _Src;
        return result;
    }

    /// <summary>
    /// Tag-and-forward to MoveJBtnElemRange.
    /// </summary>
    internal static unsafe tDB_JBtnElem** CopyJBtnElemRange(tDB_JBtnElem** _First, tDB_JBtnElem** _Last, tDB_JBtnElem** _Dest, Std.JBtnElemAllocatorRef* _Al)
    {
        tDB_JBtnElem** result;
        Std._Scalar_ptr_iterator_tag iteratorTag = CreateJBtnTag(_First, _Dest);
        result = MoveJBtnElemRange(_First, _Last, _Dest, _Al, NullJBtnElemPtr(_First), iteratorTag);
        return result;
    }

    internal static unsafe tDB_JBtnElem*** AssignJBtnElemPointer(tDB_JBtnElem*** _Dest, tDB_JBtnElem** _Src)
    {
        *_Dest = _Src;
        tDB_JBtnElem*** result = _Dest;
        return result;
    }

    internal static unsafe SCHEDULE** IdentitySchedulePtr(SCHEDULE** _Src)
    {
        SCHEDULE** result = _Src;
        return result;
    }

    /// <summary>
    /// Tag-and-forward to MoveScheduleRange.
    /// </summary>
    internal static unsafe SCHEDULE** CopyScheduleRange(SCHEDULE** _First, SCHEDULE** _Last, SCHEDULE** _Dest, Std.ScheduleAllocatorRef* _Al)
    {
        SCHEDULE** result;
        Std._Scalar_ptr_iterator_tag iteratorTag = CreateScheduleTag(_First, _Dest);
        result = MoveScheduleRange(_First, _Last, _Dest, _Al, NullSchedulePtr(_First), iteratorTag);
        return result;
    }

    internal static unsafe SCHEDULE*** AssignSchedulePointer(SCHEDULE*** _Dest, SCHEDULE** _Src)
    {
        *_Dest = _Src;
        SCHEDULE*** result = _Dest;
        return result;
    }

    internal static unsafe NETWORK** IdentityNetworkPtr(NETWORK** _Src)
    {
        NETWORK** result = _Src;
        return result;
    }

    /// <summary>
    /// Tag-and-forward to MoveNetworkRange.
    /// </summary>
    internal static unsafe NETWORK** CopyNetworkRange(NETWORK** _First, NETWORK** _Last, NETWORK** _Dest, Std.NetworkAllocatorRef* _Al)
    {
        NETWORK** result;
        Std._Scalar_ptr_iterator_tag iteratorTag = CreateNetworkTag(_First, _Dest);
        result = MoveNetworkRange(_First, _Last, _Dest, _Al, NullNetworkPtr(_First), iteratorTag);
        return result;
    }

    internal static unsafe NETWORK*** AssignNetworkPointer(NETWORK*** _Dest, NETWORK** _Src)
    {
        *_Dest = _Src;
        NETWORK*** result = _Dest;
        return result;
    }

    internal static unsafe CLOCK_ELEM** IdentityClockElemPtr(CLOCK_ELEM** _Src)
    {
        CLOCK_ELEM** result = _Src;
        return result;
    }

    /// <summary>
    /// Tag-and-forward to MoveClockElemRange.
    /// </summary>
    internal static unsafe CLOCK_ELEM** CopyClockElemRange(CLOCK_ELEM** _First, CLOCK_ELEM** _Last, CLOCK_ELEM** _Dest, Std.ClockAllocatorRef* _Al)
    {
        CLOCK_ELEM** result;
        Std._Scalar_ptr_iterator_tag iteratorTag = CreateClockTag(_First, _Dest);
        result = MoveClockElemRange(_First, _Last, _Dest, _Al, NullClockElemPtr(_First), iteratorTag);
        return result;
    }

    internal static unsafe CLOCK_ELEM*** AssignClockElemPointer(CLOCK_ELEM*** _Dest, CLOCK_ELEM** _Src)
    {
        *_Dest = _Src;
        CLOCK_ELEM*** result = _Dest;
        return result;
    }

    /// <summary>
    /// Frees the block through ReleaseAttribPropBlock, which calls delete without running
    /// DestroyAttribProp. FreeRawBlock is the path that runs the destructor.
    /// </summary>
    internal static unsafe void DeallocateAttribProp(Std.UserAttribAllocator* _Al, UserAttribProp* _Ptr)
    {
        ReleaseAttribPropBlock(_Al, _Ptr);
    }

    /// <summary>
    /// Ignores _Ptr and returns null. The Copy methods use this value as the hint argument.
    /// </summary>
    internal static unsafe UserAttribProp* NullAttribPropPtr(UserAttribProp* _Ptr)
    {
        UserAttribProp* result = null;
        return result;
    }

    internal static unsafe MAP_BASE** NullMapBasePtr(MAP_BASE** _Ptr)
    {
        MAP_BASE** result = null;
        return result;
    }

    /// <summary>
    /// Counts elements as the byte span shifted right by 2, so each element is 4 bytes wide.
    /// Example: _First 0x1000 and _Last 0x100C give 12 bytes, so count 3 and 12 bytes are moved.
    /// memmove returns its destination, so the result is _Dest + 12, one slot past the last copied
    /// element.
    /// </summary>
    internal static unsafe MAP_BASE** MoveMapBaseRange(MAP_BASE** _First, MAP_BASE** _Last, MAP_BASE** _Dest, Std.MapBaseAllocatorRef* _Al, MAP_BASE** _Hint, Std._Scalar_ptr_iterator_tag _Tag)
    {
        // The shift binds after the subtraction, so this is (last − first) / 4, the number of
        // pointer slots.
        uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        // memmove is used so that overlapping source and destination ranges are handled. _Hint,
        // _Tag and _Al are not read.
        MAP_BASE** result = (MAP_BASE**)((nint)memmove((void*)_Dest, (void*)_First, count * 4u) + (int)(count * 4u));
        return result;
    }

    /// <summary>
    /// Ignores _Ptr and returns null for use as the hint.
    /// </summary>
    internal static unsafe DB_STRUCT_ITEM** NullDbStructItemPtr(DB_STRUCT_ITEM** _Ptr)
    {
        DB_STRUCT_ITEM** result = null;
        return result;
    }

    /// <summary>
    /// Same 4-byte-per-element memmove as MoveMapBaseRange. With count 0 nothing is copied and
    /// _Dest is returned.
    /// </summary>
    internal static unsafe DB_STRUCT_ITEM** MoveDbStructItemRange(DB_STRUCT_ITEM** _First, DB_STRUCT_ITEM** _Last, DB_STRUCT_ITEM** _Dest, Std.DbStructItemAllocatorRef* _Al, DB_STRUCT_ITEM** _Hint, Std._Scalar_ptr_iterator_tag _Tag)
    {
        uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        DB_STRUCT_ITEM** result = (DB_STRUCT_ITEM**)((nint)memmove((void*)_Dest, (void*)_First, count * 4u) + (int)(count * 4u));
        return result;
    }

    internal static unsafe SCH_ORDER_ELEM** NullSchOrderElemPtr(SCH_ORDER_ELEM** _Ptr)
    {
        SCH_ORDER_ELEM** result = null;
        return result;
    }

    /// <summary>
    /// Same memmove copy. The vector argument _Al is not touched.
    /// </summary>
    internal static unsafe SCH_ORDER_ELEM** MoveSchOrderElemRange(SCH_ORDER_ELEM** _First, SCH_ORDER_ELEM** _Last, SCH_ORDER_ELEM** _Dest, Std.SchOrderVector* _Al, SCH_ORDER_ELEM** _Hint, Std._Scalar_ptr_iterator_tag _Tag)
    {
        uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        SCH_ORDER_ELEM** result = (SCH_ORDER_ELEM**)((nint)memmove((void*)_Dest, (void*)_First, count * 4u) + (int)(count * 4u));
        return result;
    }

    internal static unsafe tDB_PhElem** NullPhElemPtr(tDB_PhElem** _Ptr)
    {
        tDB_PhElem** result = null;
        return result;
    }

    /// <summary>
    /// Same memmove copy, returning the destination end.
    /// </summary>
    internal static unsafe tDB_PhElem** MovePhElemRange(tDB_PhElem** _First, tDB_PhElem** _Last, tDB_PhElem** _Dest, Std.PhElemAllocatorRef* _Al, tDB_PhElem** _Hint, Std._Scalar_ptr_iterator_tag _Tag)
    {
        uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        tDB_PhElem** result = (tDB_PhElem**)((nint)memmove((void*)_Dest, (void*)_First, count * 4u) + (int)(count * 4u));
        return result;
    }

    internal static unsafe tDB_AttribElem** NullAttribElemPtr(tDB_AttribElem** _Ptr)
    {
        tDB_AttribElem** result = null;
        return result;
    }

    /// <summary>
    /// Same memmove copy, returning the destination end.
    /// </summary>
    internal static unsafe tDB_AttribElem** MoveAttribElemRange(tDB_AttribElem** _First, tDB_AttribElem** _Last, tDB_AttribElem** _Dest, Std.AttribElemAllocatorRef* _Al, tDB_AttribElem** _Hint, Std._Scalar_ptr_iterator_tag _Tag)
    {
        uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        tDB_AttribElem** result = (tDB_AttribElem**)((nint)memmove((void*)_Dest, (void*)_First, count * 4u) + (int)(count * 4u));
        return result;
    }

    internal static unsafe tDB_AttrValElem** NullAttrValElemPtr(tDB_AttrValElem** _Ptr)
    {
        tDB_AttrValElem** result = null;
        return result;
    }

    /// <summary>
    /// Same memmove copy, returning the destination end.
    /// </summary>
    internal static unsafe tDB_AttrValElem** MoveAttrValElemRange(tDB_AttrValElem** _First, tDB_AttrValElem** _Last, tDB_AttrValElem** _Dest, Std.AttrValElemAllocatorRef* _Al, tDB_AttrValElem** _Hint, Std._Scalar_ptr_iterator_tag _Tag)
    {
        uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        tDB_AttrValElem** result = (tDB_AttrValElem**)((nint)memmove((void*)_Dest, (void*)_First, count * 4u) + (int)(count * 4u));
        return result;
    }

    internal static unsafe tDB_JBtnElem** NullJBtnElemPtr(tDB_JBtnElem** _Ptr)
    {
        tDB_JBtnElem** result = null;
        return result;
    }

    /// <summary>
    /// Same memmove copy, returning the destination end.
    /// </summary>
    internal static unsafe tDB_JBtnElem** MoveJBtnElemRange(tDB_JBtnElem** _First, tDB_JBtnElem** _Last, tDB_JBtnElem** _Dest, Std.JBtnElemAllocatorRef* _Al, tDB_JBtnElem** _Hint, Std._Scalar_ptr_iterator_tag _Tag)
    {
        uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        tDB_JBtnElem** result = (tDB_JBtnElem**)((nint)memmove((void*)_Dest, (void*)_First, count * 4u) + (int)(count * 4u));
        return result;
    }

    internal static unsafe SCHEDULE** NullSchedulePtr(SCHEDULE** _Ptr)
    {
        SCHEDULE** result = null;
        return result;
    }

    /// <summary>
    /// Same memmove copy, returning the destination end.
    /// </summary>
    internal static unsafe SCHEDULE** MoveScheduleRange(SCHEDULE** _First, SCHEDULE** _Last, SCHEDULE** _Dest, Std.ScheduleAllocatorRef* _Al, SCHEDULE** _Hint, Std._Scalar_ptr_iterator_tag _Tag)
    {
        uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        SCHEDULE** result = (SCHEDULE**)((nint)memmove((void*)_Dest, (void*)_First, count * 4u) + (int)(count * 4u));
        return result;
    }

    internal static unsafe NETWORK** NullNetworkPtr(NETWORK** _Ptr)
    {
        NETWORK** result = null;
        return result;
    }

    /// <summary>
    /// Same memmove copy, returning the destination end.
    /// </summary>
    internal static unsafe NETWORK** MoveNetworkRange(NETWORK** _First, NETWORK** _Last, NETWORK** _Dest, Std.NetworkAllocatorRef* _Al, NETWORK** _Hint, Std._Scalar_ptr_iterator_tag _Tag)
    {
        uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        NETWORK** result = (NETWORK**)((nint)memmove((void*)_Dest, (void*)_First, count * 4u) + (int)(count * 4u));
        return result;
    }

    internal static unsafe CLOCK_ELEM** NullClockElemPtr(CLOCK_ELEM** _Ptr)
    {
        CLOCK_ELEM** result = null;
        return result;
    }

    /// <summary>
    /// Same memmove copy, returning the destination end.
    /// </summary>
    internal static unsafe CLOCK_ELEM** MoveClockElemRange(CLOCK_ELEM** _First, CLOCK_ELEM** _Last, CLOCK_ELEM** _Dest, Std.ClockAllocatorRef* _Al, CLOCK_ELEM** _Hint, Std._Scalar_ptr_iterator_tag _Tag)
    {
        uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        CLOCK_ELEM** result = (CLOCK_ELEM**)((nint)memmove((void*)_Dest, (void*)_First, count * 4u) + (int)(count * 4u));
        return result;
    }

    /// <summary>
    /// Returns its argument unchanged. It passes the source through on the way to
    /// ConstructAomValue.
    /// </summary>
    internal static unsafe Std.AngElement* IdentityAomPtr(Std.AngElement* _Arg)
    {
        Std.AngElement* result = _Arg;
        return result;
    }

    /// <summary>
    /// Reinterprets the vector as its base type and goes through ConstructAomFromAlloc to
    /// ConstructAomValue, which builds *_Ptr from *_Src.
    /// </summary>
    internal static unsafe void ConstructAomElement(Std.AngVector* _Left, Std.AngElement* _Ptr, Std.AngElement* _Src)
    {
        ConstructAomFromAlloc((Std.AngVectorBase*)_Left, _Ptr, IdentityAomPtr(_Src));
    }

    internal static unsafe Std.BnjElement* IdentityBrjPtr(Std.BnjElement* _Arg)
    {
        Std.BnjElement* result = _Arg;
        return result;
    }

    /// <summary>
    /// Same construction chain as ConstructAomElement, ending in ConstructBrjValue.
    /// </summary>
    internal static unsafe void ConstructBrjElement(Std.BnjAllocator* _Left, Std.BnjElement* _Ptr, Std.BnjElement* _Src)
    {
        ConstructBrjFromAlloc((Std.BnjVectorBase*)_Left, _Ptr, IdentityBrjPtr(_Src));
    }

    /// <summary>
    /// Frees the block with delete. _Al is not used and no destructor runs here.
    /// </summary>
    internal static unsafe void ReleaseAttribPropBlock(Std.UserAttribAllocator* _Al, UserAttribProp* _Ptr)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Casts the proxy to the allocator type and goes through ConstructAttribPropFromAlloc to
    /// ConstructAttribPropValue.
    /// </summary>
    internal static unsafe void ConstructAttribPropElement(Std.UserAttribAllocatorProxy* _Left, UserAttribProp* _Ptr, UserAttribProp* _Src)
    {
        ConstructAttribPropFromAlloc((Std.UserAttribAllocator*)_Left, _Ptr, IdentityAttribPropPtr(_Src));
    }

    /// <summary>
    /// Always runs the element destructor. The memory itself is freed only when bit 0 of _Flags is
    /// set.
    /// </summary>
    internal static unsafe void* FreeRawBlock(UserAttribProp* _Ptr, uint _Flags)
    {
        // The destructor runs before the optional delete, so the object is never used after its
        // memory is freed. Example: _Flags 1 or 3 destroys and frees; 0 or 2 only destroys.
        DestroyAttribProp(_Ptr);
        if ((_Flags & 1u) != 0u)
        {
            delete((void*)_Ptr);
        }

        // The original address is returned even when it was just freed, so callers passing bit 0
        // must treat it as a plain value.
        void* result = (void*)_Ptr;
        return result;
    }

    /// <summary>
    /// Forwards to ConstructAomValue with the source passed through unchanged.
    /// </summary>
    internal static unsafe void ConstructAomFromAlloc(Std.AngVectorBase* _Al, Std.AngElement* _Ptr, Std.AngElement* _Src)
    {
        ConstructAomValue(_Al, _Ptr, IdentityAomPtr(_Src));
    }

    internal static unsafe void ConstructBrjFromAlloc(Std.BnjVectorBase* _Al, Std.BnjElement* _Ptr, Std.BnjElement* _Src)
    {
        ConstructBrjValue(_Al, _Ptr, IdentityBrjPtr(_Src));
    }

    internal static unsafe UserAttribProp* IdentityAttribPropPtr(UserAttribProp* _Arg)
    {
        UserAttribProp* result = _Arg;
        return result;
    }

    /// <summary>
    /// Forwards to ConstructAttribPropValue, which does the actual construction.
    /// </summary>
    internal static unsafe void ConstructAttribPropFromAlloc(Std.UserAttribAllocator* _Al, UserAttribProp* _Ptr, UserAttribProp* _Src)
    {
        ConstructAttribPropValue(_Al, _Ptr, IdentityAttribPropPtr(_Src));
    }

    /// <summary>
    /// Replaces ManagedHost with a new InitializeManagedHost result. ResetDjkTable has the same
    /// body, so either call leaves the same kind of value.
    /// </summary>
    internal static void InitializeDjkTable()
    {
        ManagedHost = InitializeManagedHost();
    }

    internal static unsafe ImportFormatExtension.EnsureCleanupClrHeap* IdentityCleanupHeapPtr(ImportFormatExtension.EnsureCleanupClrHeap* heap)
    {
        return heap;
    }

    /// <summary>
    /// The heap argument is ignored. GC.Collect forces a collection, and WaitForPendingFinalizers
    /// then blocks until the finalizers queued by it have run.
    /// </summary>
    internal static unsafe void CollectGarbageFully(ImportFormatExtension.EnsureCleanupClrHeap* heap)
    {
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
    }

    /// <summary>
    /// Copies the native characters into a managed string and returns the file size in bytes.
    /// FileInfo.Length throws FileNotFoundException when no file exists at that path.
    /// </summary>
    internal static unsafe long GetFileLength(NativeStrings.Bounds* file_path)
    {
        System.IO.FileInfo fileInfo;
        string fileName = null;
        fileInfo = null;
        fileName = new string(GetNativeChars((NativeStrings.ItemPointer*)file_path));
        fileInfo = new System.IO.FileInfo(fileName);
        long result = fileInfo.Length;
        return result;
    }

    /// <summary>
    /// Same as InitializeDjkTable: overwrites ManagedHost with a new InitializeManagedHost result.
    /// </summary>
    internal static void ResetDjkTable()
    {
        ManagedHost = InitializeManagedHost();
    }

    /// <summary>
    /// Ignores the iterator and always returns null. ConstructBviFromBwdRight relies on this, so a
    /// bool reference records no owning container.
    /// </summary>
    internal static unsafe Std._Container_base0* NullContainerBase(Std._Iterator_base0* iterator)
    {
        Std._Container_base0* result = null;
        return result;
    }

    /// <summary>
    /// The bool return is marshalled as a single byte. __formal is not read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFieldUidThree(FieldUidPredicate* __formal, Value* field)
    {
        D23API.Fields.FieldDescription fldDesc = null;
        // The cast throws InvalidCastException if the value does not hold a FieldDescription. A
        // null result makes the UID read throw NullReferenceException.
        fldDesc = (D23API.Fields.FieldDescription)ValueToObject(field);
        // String == is an ordinal comparison, so only the exact text "3" matches; " 3" or "03" do
        // not.
        bool result = fldDesc.UID == "3";
        return result;
    }

    /// <summary>
    /// Example: -7 gives 7 and 7 stays 7. For int.MinValue the negation wraps in the default
    /// unchecked context and the result stays int.MinValue.
    /// </summary>
    internal static int AbsoluteValue(int runt_diff)
    {
        int absolute;
        if (runt_diff < 0)
        {
            absolute = -runt_diff;
        }
        else
        {
            absolute = runt_diff;
        }

        int result;
        int value = absolute;
        result = value;
        return result;
    }

    /// <summary>
    /// Acts as a less-than for sorting: records order by the absolute value of the int at offset 8,
    /// and ties are broken by the int at offset 4. Both are signed compares.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CompareItemSelectInfo(ItemSelectInfo* _Left, ItemSelectInfo* other)
    {
        bool result;
        int rhs;
        // Example: left +8 = -3 and other +8 = 2 give 3 against 2, so the result is false. With -2
        // against 2 the magnitudes tie and the offset-4 fields decide.
        int lhs = AbsoluteValue(*(int*)((byte*)_Left + 8));
        rhs = AbsoluteValue(*(int*)((byte*)other + 8));
        if (lhs != rhs)
        {
            int less;
            if (lhs < rhs)
            {
                less = 1;
            }
            else
            {
                less = 0;
            }

            result = (less != 0);
        }
        else
        {
            int less;
            if (*(int*)((byte*)_Left + 4) < *(int*)((byte*)other + 4))
            {
                less = 1;
            }
            else
            {
                less = 0;
            }

            result = (less != 0);
        }

        return result;
    }

    /// <summary>
    /// Points the iterator at the first storage word, read from offset 0 of the vector.
    /// ConstructBvmFromPtr sets the bit index to 0.
    /// </summary>
    internal static unsafe Std.BoolIterator* ConstructVectorFromBase(Std.BoolVector* _Vector, Std.BoolIterator* _Result)
    {
        ConstructBuqFromPtr(_Result, *(uint**)_Vector, (Std._Container_base0*)_Vector);
        Std.BoolIterator* result = _Result;
        return result;
    }

    /// <summary>
    /// GetVectorSize counts slots between offsets 0 and 8. Only when that is below _Count does it
    /// check the maximum, calling ThrowValueVectorTooLong when exceeded, and then reallocate to
    /// exactly _Count.
    /// </summary>
    internal static unsafe void ReserveStorage(Std.ValueVector* __this, uint _Count)
    {
        if (GetVectorSize(__this) < _Count)
        {
            if (GetValueVectorMaxSize(__this) < _Count)
            {
                ThrowValueVectorTooLong(__this);
            }

            ReallocateValueVector(__this, _Count);
        }
    }

    /// <summary>
    /// The begin iterator takes the pointer at offset 0 of the vector.
    /// </summary>
    internal static unsafe Std.ValueIterator* ConstructFromVectorStart(Std.ValueVector* __this, Std.ValueIterator* _Result)
    {
        ConstructBupFromPtr(_Result, *(Value**)__this, (Std._Container_base0*)__this);
        Std.ValueIterator* result = _Result;
        return result;
    }

    /// <summary>
    /// The end iterator takes the pointer at offset 4, one past the last element.
    /// </summary>
    internal static unsafe Std.ValueIterator* ConstructFromVectorEnd(Std.ValueVector* __this, Std.ValueIterator* _Result)
    {
        ConstructBupFromPtr(_Result, *(Value**)((byte*)__this + 4), (Std._Container_base0*)__this);
        Std.ValueIterator* result = _Result;
        return result;
    }

    /// <summary>
    /// Returns the raw Value pointer the iterator currently holds, via its const view.
    /// </summary>
    internal static unsafe Value* GetFirstValue(Std.ValueIterator* __this)
    {
        Value* result = GetAtbValue((Std.ValueConstIterator*)__this);
        return result;
    }

    /// <summary>
    /// Compares only the stored element pointers at offset 0; the container pointers are not
    /// compared. NoOpAtbAssign does nothing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualsAtb(Std.ValueConstIterator* _Left, Std.ValueConstIterator* _Right)
    {
        NoOpAtbAssign(_Left, _Right);
        int equal;
        if (*(int*)_Left == *(int*)_Right)
        {
            equal = 1;
        }
        else
        {
            equal = 0;
        }

        bool result = (equal != 0);
        return result;
    }

    /// <summary>
    /// Returns the signed distance in bits from _Right to _Left, computed by ComputeBvmDistance.
    /// </summary>
    internal static unsafe int CompareBuqBvm(Std.BoolIterator* _Left, Std.BoolConstIterator* _Right)
    {
        int result = ComputeBvmDistance((Std.BoolConstIterator*)_Left, _Right);
        return result;
    }

    /// <summary>
    /// Stores _Ptr at offset 0 of the holder. Any pointer already held is overwritten as is, so a
    /// block must be given up first with ReleaseBvoNode or TakeBvoPointer.
    /// </summary>
    internal static unsafe Std.BlockHolder* AssignBvoFromBlock(Std.BlockHolder* __this, P_BLOCK* _Ptr)
    {
        AssignBwfPointer((Std.BlockHolderPair*)__this, _Ptr);
        return __this;
    }

    /// <summary>
    /// Skips deletion for a null slot. The deleter view shares the holder's address, and the stored
    /// pointer stays in place after InvokeBlockDeleter runs.
    /// </summary>
    internal static unsafe void ReleaseBvoNode(Std.BlockHolder* __this)
    {
        if (*(int*)__this != 0)
        {
            InvokeBlockDeleter(CastBwfToBwe((Std.BlockHolderPair*)__this), *(P_BLOCK**)__this);
        }
    }

    /// <summary>
    /// Reads the held pointer and passes it through WrapBlockPtr. The holder keeps ownership, just
    /// as with PeekBvoPointer.
    /// </summary>
    internal static unsafe P_BLOCK* GetBvoBlock(Std.BlockHolder* __this)
    {
        P_BLOCK* result = WrapBlockPtr(GetBvoBlockPtr(__this));
        return result;
    }

    internal static unsafe P_BLOCK* PeekBvoPointer(Std.BlockHolder* __this)
    {
        P_BLOCK* result = *(P_BLOCK**)__this;
        return result;
    }

    /// <summary>
    /// Hands the pointer to the caller and nulls the slot, so a later ReleaseBvoNode sees zero and
    /// deletes nothing.
    /// </summary>
    internal static unsafe P_BLOCK* TakeBvoPointer(Std.BlockHolder* __this)
    {
        P_BLOCK* result;
        P_BLOCK* _Ptr = *(P_BLOCK**)__this;
        *(P_BLOCK**)__this = null;
        result = _Ptr;
        return result;
    }

    /// <summary>
    /// Masks the word at offset 0 with 1 shifted by the bit index at offset 4. Example: index 5
    /// gives mask 0x20, and the result is true if that bit is set.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TestBviBit(Std.BoolReference* __this)
    {
        int nonZero;
        if ((*(int*)GetBviWordPtr(__this) & (int)GetBviBitMask(__this)) != 0)
        {
            nonZero = 1;
        }
        else
        {
            nonZero = 0;
        }

        bool result = (nonZero != 0);
        return result;
    }

    /// <summary>
    /// Clearing goes entirely through TidyItemVector.
    /// </summary>
    internal static unsafe void ClearBvrContents(Std.ItemSelectVector* __this)
    {
        TidyItemVector(__this);
    }

    /// <summary>
    /// The begin iterator uses the element pointer at offset 0 of the vector.
    /// </summary>
    internal static unsafe Std.ItemSelectIterator* ConstructBuvFromStart(Std.ItemSelectVector* __this, Std.ItemSelectIterator* _Result)
    {
        ConstructBuvFromPtr(_Result, *(ItemSelectInfo**)__this, (Std._Container_base0*)__this);
        Std.ItemSelectIterator* result = _Result;
        return result;
    }

    /// <summary>
    /// The end iterator uses the pointer at offset 4.
    /// </summary>
    internal static unsafe Std.ItemSelectIterator* ConstructBuvFromEnd(Std.ItemSelectVector* __this, Std.ItemSelectIterator* _Result)
    {
        ConstructBuvFromPtr(_Result, *(ItemSelectInfo**)((byte*)__this + 4), (Std._Container_base0*)__this);
        Std.ItemSelectIterator* result = _Result;
        return result;
    }

    /// <summary>
    /// Elements are 12 bytes wide, so _Pos 3 is at byte 36 from the start. There is no bounds
    /// check, so _Pos must be below the element count.
    /// </summary>
    internal static unsafe ItemSelectInfo* GetItemAt(Std.ItemSelectVector* __this, uint _Pos)
    {
        ItemSelectInfo* result = (ItemSelectInfo*)(*(byte**)__this + (int)(_Pos * 12u));
        return result;
    }

    /// <summary>
    /// Counts 44-byte slots between offsets 0 and 8. Example: 0x1000 to 0x1084 is 132 bytes, giving
    /// 3.
    /// </summary>
    internal static unsafe uint GetVectorSize(Std.ValueVector* __this)
    {
        uint result = (uint)((*(int*)((byte*)__this + 8) - *(int*)__this) / 44);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPointerInRange(Std.ValueVector* __this, Value* _Ptr)
    {
        int inRange;
        if (!((nuint)(nint)_Ptr >= (uint)(*(int*)((byte*)__this + 4))) && !((uint)(*(int*)__this) > (nuint)(nint)_Ptr))
        {
            inRange = 1;
        }
        else
        {
            inRange = 0;
        }

        bool result = (inRange != 0);
        return result;
    }

    /// <summary>
    /// GetVectorCapacity counts unused slots between offsets 4 and 8, and GetVectorFreeSpace counts
    /// used slots. Growth happens only when fewer than _Count slots are unused, and it targets used
    /// + _Count. Example: 10 used and 2 spare with _Count 5 targets 15.
    /// </summary>
    internal static unsafe void ReserveVectorCapacityChecked(Std.ValueVector* __this, uint _Count)
    {
        if (GetVectorCapacity(__this) < _Count)
        {
            if ((GetValueVectorMaxSize(__this) - GetVectorFreeSpace(__this)) < _Count)
            {
                ThrowValueVectorTooLong(__this);
            }

            ReallocateValueVector(__this, ComputeGrowCapacity(__this, (GetVectorFreeSpace(__this) + _Count)));
        }
    }

    /// <summary>
    /// Empty body: nothing is done for the given range.
    /// </summary>
    internal static unsafe void NoOpValueRange(Std.ValueVector* __this, Value* _First, Value* _Last)
    {
    }

    /// <summary>
    /// _Source is ignored; _Result is initialized fresh through InitializeAteCopy.
    /// </summary>
    internal static unsafe Std.ValueAllocator* InitializeAte(Std.ValueAllocatorSource* _Source, Std.ValueAllocator* _Result)
    {
        InitializeAteCopy(_Result);
        Std.ValueAllocator* result = _Result;
        return result;
    }

    /// <summary>
    /// Uses the const-iterator constructor, since both iterator types share one layout.
    /// </summary>
    internal static unsafe Std.ValueIterator* ConstructBupFromPtr(Std.ValueIterator* __this, Value* _Parg, Std._Container_base0* _Pvector)
    {
        ConstructAtbFromParts((Std.ValueConstIterator*)__this, _Parg, _Pvector);
        return __this;
    }

    internal static unsafe Value* GetAtbValue(Std.ValueConstIterator* __this)
    {
        Value* result = *(Value**)__this;
        return result;
    }

    internal static unsafe void NoOpAtbAssign(Std.ValueConstIterator* __this, Std.ValueConstIterator* _Right)
    {
    }

    /// <summary>
    /// Builds the bool iterator at bit 0 of _Ptr through the const-iterator constructor.
    /// </summary>
    internal static unsafe Std.BoolIterator* ConstructBuqFromPtr(Std.BoolIterator* __this, uint* _Ptr, Std._Container_base0* _Mypvbool)
    {
        ConstructBvmFromPtr((Std.BoolConstIterator*)__this, _Ptr, _Mypvbool);
        return __this;
    }

    /// <summary>
    /// Creates a reference to the bit the iterator points at, copying its word pointer and bit
    /// index.
    /// </summary>
    internal static unsafe Std.BoolReference* ConstructBviFromBwd(Std.BoolIterator* __this, Std.BoolReference* _Result)
    {
        ConstructBviFromBwdRight(_Result, (Std.BoolIteratorBase*)__this);
        Std.BoolReference* result = _Result;
        return result;
    }

    /// <summary>
    /// Moves this iterator in place by _Off bits; negative values move it backward.
    /// </summary>
    internal static unsafe Std.BoolIterator* OffsetBuq(Std.BoolIterator* __this, int _Off)
    {
        OffsetBvm((Std.BoolConstIterator*)__this, _Off);
        Std.BoolIterator* result = __this;
        return result;
    }

    /// <summary>
    /// Word distance times 32 plus the bit-index difference. Example: left at word 0x108 bit 3 and
    /// right at 0x100 bit 30 give (8 &gt;&gt; 2) × 32 + 3 − 30 = 37.
    /// </summary>
    internal static unsafe int ComputeBvmDistance(Std.BoolConstIterator* __this, Std.BoolConstIterator* _Right)
    {
        NoOpBvmAssign(__this, _Right);
        int result = (*(int*)__this - *(int*)_Right >> 2) * 32 + *(int*)((byte*)__this + 4) - *(int*)((byte*)_Right + 4);
        return result;
    }

    /// <summary>
    /// Forward only, since _Off is unsigned. Example: index 30 plus 5 makes 35, so the pointer
    /// moves 4 bytes and the index becomes 3.
    /// </summary>
    internal static unsafe void AdvanceBwdOffset(Std.BoolIteratorBase* __this, uint _Off)
    {
        *(int*)((byte*)__this + 4) = *(int*)((byte*)__this + 4) + (int)_Off;
        *(int*)__this = *(int*)__this + (int)((uint)(*(int*)((byte*)__this + 4)) / 32u) * 4;
        *(int*)((byte*)__this + 4) = (int)((uint)(*(int*)((byte*)__this + 4)) % 32u);
    }

    /// <summary>
    /// Forwards to AssignReverseIteratorBase, which receives _Right by value.
    /// </summary>
    internal static unsafe Std.BoolReverseIterator* AssignBurFromBuq(Std.BoolReverseIterator* __this, Std.BoolIterator _Right)
    {
        AssignReverseIteratorBase((Std.ReverseIteratorBase*)__this, _Right);
        return __this;
    }

    internal static unsafe P_BLOCK* GetBvoBlockPtr(Std.BlockHolder* __this)
    {
        P_BLOCK* result = *(P_BLOCK**)__this;
        return result;
    }

    /// <summary>
    /// IdentityBweRef only returns its argument. The pointer is then stored at offset 0, the same
    /// address the deleter view uses.
    /// </summary>
    internal static unsafe Std.BlockHolderPair* AssignBwfPointer(Std.BlockHolderPair* __this, P_BLOCK* _Ptr)
    {
        IdentityBweRef((Std.BlockDeleter*)__this);
        *(P_BLOCK**)__this = _Ptr;
        return __this;
    }

    /// <summary>
    /// The deleter view is the holder itself reinterpreted, at the same address.
    /// </summary>
    internal static unsafe Std.BlockDeleter* CastBwfToBwe(Std.BlockHolderPair* __this)
    {
        Std.BlockDeleter* result = (Std.BlockDeleter*)__this;
        return result;
    }

    internal static unsafe uint* GetBviWordPtr(Std.BoolReference* __this)
    {
        uint* result = *(uint**)__this;
        return result;
    }

    /// <summary>
    /// The bit index at offset 4 is expected to be in 0..31, which the offset methods keep; a
    /// larger shift count would be masked by C#.
    /// </summary>
    internal static unsafe uint GetBviBitMask(Std.BoolReference* __this)
    {
        uint result = 1u << *(int*)((byte*)__this + 4);
        return result;
    }

    /// <summary>
    /// Same half-open start ≤ _Ptr &lt; last test as IsPointerInRange, applied to ItemSelectInfo
    /// storage.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsItemSelectInRange(Std.ItemSelectVector* __this, ItemSelectInfo* _Ptr)
    {
        int inRange;
        if (!((nuint)(nint)_Ptr >= (uint)(*(int*)((byte*)__this + 4))) && !((uint)(*(int*)__this) > (nuint)(nint)_Ptr))
        {
            inRange = 1;
        }
        else
        {
            inRange = 0;
        }

        bool result = (inRange != 0);
        return result;
    }

    /// <summary>
    /// GetBvrSize measures unused slots between offsets 4 and 8, and GetBvrFreeStart measures used
    /// ones. Growth happens only when fewer than _Count slots are unused, and it targets used +
    /// _Count.
    /// </summary>
    internal static unsafe void ReserveItemVector(Std.ItemSelectVector* __this, uint _Count)
    {
        if (GetBvrSize(__this) < _Count)
        {
            if ((GetItemVectorMaxSize(__this) - GetBvrFreeStart(__this)) < _Count)
            {
                ThrowItemVectorTooLong(__this);
            }

            ReallocateItemVector(__this, ComputeItemGrowCapacity(__this, (GetBvrFreeStart(__this) + _Count)));
        }
    }

    /// <summary>
    /// Empty body: nothing is done for the given range.
    /// </summary>
    internal static unsafe void NoOpItemRange(Std.ItemSelectVector* __this, ItemSelectInfo* _First, ItemSelectInfo* _Last)
    {
    }

    internal static unsafe Std.SourceAllocator* IdentityBwhPtr(Std.SourceAllocator* __this)
    {
        return __this;
    }

    /// <summary>
    /// _Source is ignored; the target's base is initialized from scratch.
    /// </summary>
    internal static unsafe Std.TargetAllocator* AssignBwiFromBwh(Std.TargetAllocator* __this, Std.SourceAllocator* _Source)
    {
        InitTargetAllocatorBase((Std.TargetAllocatorBase*)__this);
        return __this;
    }

    /// <summary>
    /// Ignores __this and initializes _Result fresh through InitAllocatorCopy.
    /// </summary>
    internal static unsafe Std.AllocatorCopy* ConstructBwjFromBwi(Std.TargetAllocator* __this, Std.AllocatorCopy* _Result)
    {
        InitAllocatorCopy(_Result);
        Std.AllocatorCopy* result = _Result;
        return result;
    }

    /// <summary>
    /// Uses the const-iterator constructor, since both iterator types share one layout.
    /// </summary>
    internal static unsafe Std.ItemSelectIterator* ConstructBuvFromPtr(Std.ItemSelectIterator* __this, ItemSelectInfo* _Parg, Std._Container_base0* _Pvector)
    {
        ConstructItemSelectConstIterator((Std.ItemSelectConstIterator*)__this, _Parg, _Pvector);
        return __this;
    }

    /// <summary>
    /// Passes the pointer through ForwardBlockPtr and returns what it gives back.
    /// </summary>
    internal static unsafe P_BLOCK* WrapBlockPtr(P_BLOCK* _Val)
    {
        P_BLOCK* result = ForwardBlockPtr(_Val);
        return result;
    }

    /// <summary>
    /// Empty body: there is nothing to do for this state.
    /// </summary>
    internal static unsafe void NoOpBvu(Std.EmptyState* __this)
    {
    }

    /// <summary>
    /// Destruction goes entirely through DestroyOwnedNode.
    /// </summary>
    internal static unsafe void DestroyBwn(Std.OwnedNode* __this)
    {
        DestroyOwnedNode(__this);
    }

    /// <summary>
    /// Counts the unused 44-byte slots between offset 4 (last) and offset 8 (end).
    /// </summary>
    internal static unsafe uint GetVectorCapacity(Std.ValueVector* __this)
    {
        uint result = (uint)((*(int*)((byte*)__this + 8) - *(int*)((byte*)__this + 4)) / 44);
        return result;
    }

    /// <summary>
    /// Counts the used 44-byte slots between offset 0 (first) and offset 4 (last).
    /// </summary>
    internal static unsafe uint GetVectorFreeSpace(Std.ValueVector* __this)
    {
        uint result = (uint)((*(int*)((byte*)__this + 4) - *(int*)__this) / 44);
        return result;
    }

    /// <summary>
    /// Starts from the slot count between offsets 0 and 8 and tries 1.5×. If that would pass the
    /// maximum, it falls back to 0, so _Count wins. Example: 10 slots with _Count 12 gives 15, with
    /// _Count 20 gives 20, and 0 slots gives _Count.
    /// </summary>
    internal static unsafe uint ComputeGrowCapacity(Std.ValueVector* __this, uint _Count)
    {
        uint capacity = GetVectorSize(__this);
        int grown;
        // This is written as max − cap/2 < cap rather than cap + cap/2 > max, so the check itself
        // cannot overflow.
        if (GetValueVectorMaxSize(__this) - capacity / 2u < capacity)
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

        uint result = capacity;
        return result;
    }

    internal static unsafe Std.ValueAllocator* InitializeAteCopy(Std.ValueAllocator* __this)
    {
        InitValueAllocatorBase((Std.ValueAllocatorBase*)__this);
        return __this;
    }

    internal static unsafe Value* AllocateAtcValues(Std.ValueAllocator* __this, uint _Count)
    {
        // Allocation is done by the base allocator through a pointer cast.
        Value* result = AllocateValues((Std.ValueAllocatorBase*)__this, _Count);
        return result;
    }

    internal static unsafe void FillAtcValues(Std.ValueAllocator* __this, Value* _Ptr, uint _Count)
    {
        FillValues((Std.ValueAllocatorBase*)__this, _Ptr, _Count);
    }

    internal static unsafe uint GetAteCount(Std.ValueAllocator* __this)
    {
        uint result = GetValueCount((Std.ValueAllocatorBase*)__this);
        return result;
    }

    /// <summary>
    /// Stores the element pointer first, then records the owning container in the iterator base.
    /// </summary>
    internal static unsafe Std.ValueConstIterator* ConstructAtbFromParts(Std.ValueConstIterator* __this, Value* _Parg, Std._Container_base0* _Pvector)
    {
        *(Value**)__this = _Parg;
        InitIteratorBase((Std._Iterator_base0*)__this, (void*)_Pvector);
        return __this;
    }

    internal static unsafe Std.BoolConstIterator* ConstructBvmFromPtr(Std.BoolConstIterator* __this, uint* _Ptr, Std._Container_base0* _Mypvbool)
    {
        InitBoolIteratorBase((Std.BoolIteratorBase*)__this, _Ptr, 0u, _Mypvbool);
        return __this;
    }

    /// <summary>
    /// First branch: a backward step larger than the bit index. Example: index 2 with _Off −5 gives
    /// −3, so the pointer goes back ((uint)2 / 32 + 1) = 1 word and the index becomes (uint)(−3) %
    /// 32 = 29.
    /// </summary>
    internal static unsafe Std.BoolConstIterator* OffsetBvm(Std.BoolConstIterator* __this, int _Off)
    {
        if (_Off < 0 && (uint)(*(int*)((byte*)__this + 4)) < (uint)(0 - _Off))
        {
            *(int*)((byte*)__this + 4) = *(int*)((byte*)__this + 4) + _Off;
            *(int*)__this = *(int*)__this - ((int)((uint)(-1 - *(int*)((byte*)__this + 4)) / 32u) + 1) * 4;
            *(int*)((byte*)__this + 4) = (int)((uint)(*(int*)((byte*)__this + 4)) % 32u);
        }
        else
        {
            *(int*)((byte*)__this + 4) = *(int*)((byte*)__this + 4) + _Off;
            *(int*)__this = *(int*)__this + (int)((uint)(*(int*)((byte*)__this + 4)) / 32u) * 4;
            *(int*)((byte*)__this + 4) = (int)((uint)(*(int*)((byte*)__this + 4)) % 32u);
        }

        Std.BoolConstIterator* result = __this;
        return result;
    }

    /// <summary>
    /// Empty body: no assignment is done.
    /// </summary>
    internal static unsafe void NoOpBvmAssign(Std.BoolConstIterator* __this, Std.BoolConstIterator* _Right)
    {
    }

    internal static unsafe Std.BlockDeleter* IdentityBweRef(Std.BlockDeleter* __this)
    {
        return __this;
    }

    /// <summary>
    /// Copies the word pointer and bit index from _Right. The container comes from
    /// NullContainerBase, so it is always null.
    /// </summary>
    internal static unsafe Std.BoolReference* ConstructBviFromBwdRight(Std.BoolReference* __this, Std.BoolIteratorBase* _Right)
    {
        InitBoolIteratorBase((Std.BoolIteratorBase*)__this, *(uint**)_Right, (uint)(*(int*)((byte*)_Right + 4)), NullContainerBase((Std._Iterator_base0*)_Right));
        return __this;
    }

    /// <summary>
    /// Filling is done by the base allocator through FillAllocatorRange.
    /// </summary>
    internal static unsafe void FillBwrRange(Std.FillAllocator* __this, Std.FillElement* _Ptr, uint _Count)
    {
        FillAllocatorRange((Std.FillAllocatorBase*)__this, _Ptr, _Count);
    }

    /// <summary>
    /// Counts the unused 12-byte slots between offset 4 and offset 8.
    /// </summary>
    internal static unsafe uint GetBvrSize(Std.ItemSelectVector* __this)
    {
        uint result = (uint)((*(int*)((byte*)__this + 8) - *(int*)((byte*)__this + 4)) / 12);
        return result;
    }

    /// <summary>
    /// Counts the used 12-byte elements. Example: first 0x2000 and last 0x2024 give 36 / 12 = 3.
    /// </summary>
    internal static unsafe uint GetBvrFreeStart(Std.ItemSelectVector* __this)
    {
        uint result = (uint)((*(int*)((byte*)__this + 4) - *(int*)__this) / 12);
        return result;
    }
}
