/*
 * Helpers over native containers whose fields are read and written as 32-bit ints at fixed byte
 * offsets. Vectors keep a first-element pointer at offset 0, a last pointer at 4 and a storage-end
 * pointer at 8, while head and link records keep a single link word at offset 16. Move-assignment
 * swaps the native container base and then hands the three pointer words from the source to the
 * target, leaving the source zeroed. Reserve routines compare the free slots with a request, check
 * the headroom, and reallocate to a size picked by a rule that adds half the current value.
 * Allocator proxies zero their three storage words before use, and the self checks test whether a
 * head's link word holds the head's own address.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Std;

internal partial class EngineGlobals
{
    /// <summary>
    /// Native release routine with the C calling convention. FreeUserAttribBlock is the caller
    /// shown here. SetLastError makes the runtime capture the native error code right after the
    /// call.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void delete(void* p0);

    /// <summary>
    /// Native routine called with the this-call convention, so p0 arrives as the this pointer and
    /// p1 as the ordinary argument. Every MoveAssign helper here calls it before touching the
    /// pointer words, so the container base bookkeeping is exchanged first.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    internal static extern unsafe void SwapContainerBase(_Container_base0* p0, _Container_base0* p1);

    internal static unsafe void ClearMapBaseRange(MapBaseVector* self, MAP_BASE** first, MAP_BASE** last)
    {
    }

    /// <summary>
    /// Returns the allocator pointer unchanged. ResetMapBaseAllocatorRef calls it through a
    /// reinterpreting cast, and nothing is written.
    /// </summary>
    internal static unsafe MapBaseAllocator* PassThroughMapBaseAllocator(MapBaseAllocator* self)
    {
        return self;
    }

    /// <summary>
    /// Zeroes the first, last and storage-end words by treating the proxy as map-base storage, so
    /// it starts out describing an empty vector. Self is returned so construction can chain.
    /// </summary>
    internal static unsafe MapBaseAllocatorProxy* ResetMapBaseAllocatorProxy(MapBaseAllocatorProxy* self, MapBaseAllocator* allocator)
    {
        InitializeMapBaseStorage((MapBaseStorage*)self);
        return self;
    }

    /// <summary>
    /// Runs target through ResetMapBaseAllocatorRef, which only passes it through, and hands back
    /// the same target pointer.
    /// </summary>
    internal static unsafe MapBaseAllocatorRef* InitializeMapBaseAllocatorRef(MapBaseAllocatorProxy* self, MapBaseAllocatorRef* target)
    {
        ResetMapBaseAllocatorRef(target);
        var result = target;
        return result;
    }

    /// <summary>
    /// Reads the 32-bit word at offset 16 and reports true only when it is zero, for example right
    /// after that word has been cleared. Any nonzero link, including one that points back at the
    /// header itself, yields false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNodeHeaderEmpty(NodeHeader* self)
    {
        int flag;
        if (*(int*)((nint)self + 16) == 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    internal static unsafe void ResetNodeHeader(NodeHeader* self)
    {
        sls(self);
    }

    /// <summary>
    /// The iterator's first word ends up holding elem's address cut to 32 bits; the earlier zero
    /// store is replaced at once. No other field is touched, and self is returned so the call can
    /// chain.
    /// </summary>
    internal static unsafe ListSet.BaseIter* BindIteratorToList(ListSet.BaseIter* self, P_LIST* elem)
    {
        *(int*)self = 0;
        *(int*)self = (int)elem;
        return self;
    }

    /// <summary>
    /// Zeroes the link word at offset 16, the same word that SetNodeLinkHead writes and
    /// IsNodeLinkHeadSelf reads. After this call the self check is false, unless the head itself
    /// sits at address zero.
    /// </summary>
    internal static unsafe NodeLinkHead* ClearNodeLinkHead(NodeLinkHead* self)
    {
        *(int*)((nint)self + 16) = 0;
        return self;
    }

    internal static unsafe void DestroyNodeLinkHead(NodeLinkHead* self)
    {
        slx(self);
    }

    internal static unsafe void DestroyNodeCursor(NodeCursor* self)
    {
        slz(self);
    }

    /// <summary>
    /// Transfers ownership of the buffer from _Right to self. The base is swapped first, then the
    /// first, last and storage-end words are copied across. The source words are zeroed so that
    /// exactly one vector refers to the buffer; without the zeroing, both vectors would describe
    /// the same storage and could both release it. For example, source words 0x400, 0x418, 0x420
    /// end up in self, and _Right reads 0, 0, 0, an empty vector.
    /// </summary>
    internal static unsafe void MoveAssignDbStructItemVector(DbStructItemVector* self, DbStructItemVector* _Right, AllocatorTag2 tag)
    {
        SwapContainerBase((_Container_base0*)self, (_Container_base0*)_Right);
        *(int*)self           = *(int*)_Right;
        *(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)_Right + 8);
        *(int*)_Right    = 0;
        *(int*)((nint)_Right + 4) = 0;
        *(int*)((nint)_Right + 8) = 0;
    }

    /// <summary>
    /// True when first &lt;= _Ptr &lt; last, with first read from offset 0 and last from offset 4.
    /// Both words are zero-extended and compared as unsigned values. For first 0x100 and last
    /// 0x110, the pointer 0x10C gives true and 0x110 gives false. For an empty vector, where both
    /// words are zero, no pointer passes, so the result is false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDbStructItemPointerInRange(DbStructItemVector* self, DB_STRUCT_ITEM** _Ptr)
    {
        int flag;
        if (!((nuint)_Ptr >= (uint) *(int*)((nint)self + 4)) && !((uint) *(int*)self > (nuint)_Ptr))
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// GetDbStructItemCapacity yields the unused slots between the last and storage-end words. When
    /// they already cover _Count, nothing happens. Otherwise the size from GetCount is subtracted
    /// from srw(self), and if that headroom is below the request, ssa is called before any resize.
    /// The target is then size plus _Count, passed through the growth rule and handed to srz. For
    /// example, with 10 used slots, 2 free slots and a request of 5, the target is 15.
    /// </summary>
    internal static unsafe void EnsureDbStructItemCapacity(DbStructItemVector* self, uint _Count)
    {
        if (GetDbStructItemCapacity(self) < _Count)
        {
            var size  = GetCount(self);
            var room = srw(self) - size;
            if (room < _Count)
            {
                ssa(self);
            }
            var newSize = size + _Count;
            srz(self, GetDbStructItemGrowthCapacity(self, newSize));
        }
    }

    internal static unsafe void ClearDbStructItemRange(DbStructItemVector* self, DB_STRUCT_ITEM** first, DB_STRUCT_ITEM** last)
    {
    }

    internal static unsafe DbStructItemAllocatorBase* PassThroughDbStructItemAllocatorBase(DbStructItemAllocatorBase* self)
    {
        return self;
    }

    /// <summary>
    /// Zeroes the three storage words of the proxy, viewed as DbStructItem storage, so the vector
    /// reads as empty. Self is returned for chaining.
    /// </summary>
    internal static unsafe DbStructItemAllocatorProxy* ResetDbStructItemAllocatorProxy(DbStructItemAllocatorProxy* self, DbStructItemAllocatorBase* allocator)
    {
        InitializeDbStructItemStorage((DbStructItemStorage*)self);
        return self;
    }

    /// <summary>
    /// Runs target through PassThroughDbStructItemAllocatorRef, which changes nothing, and returns
    /// the same target.
    /// </summary>
    internal static unsafe DbStructItemAllocatorRef* InitializeDbStructItemAllocatorRef(DbStructItemAllocatorProxy* self, DbStructItemAllocatorRef* target)
    {
        PassThroughDbStructItemAllocatorRef(target);
        var result = target;
        return result;
    }

    /// <summary>
    /// Clears the link word at offset 16. SetTreeHeadLink writes that word and IsTreeHeadSelf
    /// compares it with the head's address.
    /// </summary>
    internal static unsafe TreeHeadLink* ClearTreeHeadLink(TreeHeadLink* self)
    {
        *(int*)((nint)self + 16) = 0;
        return self;
    }

    internal static unsafe void DestroyTreeHeadLink(TreeHeadLink* self)
    {
        sml(self);
    }

    internal static unsafe void DestroyTreeNodeLink(TreeNodeLink* self)
    {
        smn(self);
    }

    /// <summary>
    /// Same ownership transfer as the other move helpers: the base swap comes first, then the three
    /// pointer words move to self. The source is left all zero, so its later cleanup finds an empty
    /// vector.
    /// </summary>
    internal static unsafe void MoveAssignSchOrderElemVector(SchOrderElemVector* self, SchOrderElemVector* _Right, AllocatorTag2 tag)
    {
        SwapContainerBase((_Container_base0*)self, (_Container_base0*)_Right);
        *(int*)self           = *(int*)_Right;
        *(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)_Right + 8);
        *(int*)_Right    = 0;
        *(int*)((nint)_Right + 4) = 0;
        *(int*)((nint)_Right + 8) = 0;
    }

    /// <summary>
    /// Half-open range test on the first and last words, with the same unsigned comparison as the
    /// other range checks. A pointer equal to last, one past the final element, is rejected.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSchOrderElemPointerInRange(SchOrderElemVector* self, SCH_ORDER_ELEM** _Ptr)
    {
        int flag;
        if (!((nuint)_Ptr >= (uint) *(int*)((nint)self + 4)) && !((uint) *(int*)self > (nuint)_Ptr))
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Same reserve sequence for SchOrderElem vectors. Free slots come from
    /// GetSchOrderElemCapacity, the current size from GetTableCount and the headroom from ssi. If
    /// the headroom is short, ssm is called first; ssl then receives the grown size. With 4 used
    /// slots, 0 free slots and a request of 3, the target is 7.
    /// </summary>
    internal static unsafe void EnsureSchOrderElemCapacity(SchOrderElemVector* self, uint _Count)
    {
        if (GetSchOrderElemCapacity(self) < _Count)
        {
            var size  = GetTableCount(self);
            var room = ssi(self) - size;
            if (room < _Count)
            {
                ssm(self);
            }
            var newSize = size + _Count;
            ssl(self, GetSchOrderElemGrowthCapacity(self, newSize));
        }
    }

    internal static unsafe void ClearSchOrderElemRange(SchOrderElemVector* self, SCH_ORDER_ELEM** first, SCH_ORDER_ELEM** last)
    {
    }

    internal static unsafe SchOrderVectorBase* PassThroughSchOrderAllocatorBase(SchOrderVectorBase* self)
    {
        return self;
    }

    /// <summary>
    /// Prepares the proxy by zeroing its first, last and storage-end words through
    /// InitializeSchOrderElemStorage.
    /// </summary>
    internal static unsafe SchOrderAllocatorProxy* ResetSchOrderAllocatorProxy(SchOrderAllocatorProxy* self, SchOrderVectorBase* allocator)
    {
        InitializeSchOrderElemStorage((SchOrderElemStorage*)self);
        return self;
    }

    /// <summary>
    /// Returns target after passing it through PassThroughSchOrderAllocatorRef, which only forwards
    /// it to a function that returns its argument.
    /// </summary>
    internal static unsafe SchOrderVector* InitializeSchOrderAllocatorRef(SchOrderAllocatorProxy* self, SchOrderVector* target)
    {
        PassThroughSchOrderAllocatorRef(target);
        var result = target;
        return result;
    }

    /// <summary>
    /// Zeroes the PhHead link word at offset 16; SetPhHead and IsPhHeadSelf use the same word.
    /// </summary>
    internal static unsafe PhHead* ClearPhHead(PhHead* self)
    {
        *(int*)((nint)self + 16) = 0;
        return self;
    }

    internal static unsafe void DestroyPhHead(PhHead* self)
    {
        smz(self);
    }

    internal static unsafe void DestroyAttribHead(AttribHead* self)
    {
        snb(self);
    }

    /// <summary>
    /// Moves a PhElem vector. The container bases are exchanged first, then the three pointer words
    /// are copied to self and cleared in _Right, so _Right is left empty.
    /// </summary>
    internal static unsafe void MoveAssignPhElemVector(PhElemVector* self, PhElemVector* _Right, AllocatorTag2 tag)
    {
        SwapContainerBase((_Container_base0*)self, (_Container_base0*)_Right);
        *(int*)self           = *(int*)_Right;
        *(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)_Right + 8);
        *(int*)_Right    = 0;
        *(int*)((nint)_Right + 4) = 0;
        *(int*)((nint)_Right + 8) = 0;
    }

    /// <summary>
    /// Accepts a pointer in the half-open span from first, at offset 0, to last, at offset 4.
    /// Because both bounds are zero-extended 32-bit words, a pointer above four gigabytes never
    /// falls inside.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPhElemPointerInRange(PhElemVector* self, tDB_PhElem** _Ptr)
    {
        int flag;
        if (!((nuint)_Ptr >= (uint) *(int*)((nint)self + 4)) && !((uint) *(int*)self > (nuint)_Ptr))
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Reserve for PhElem vectors. Nothing happens while GetPhElemCapacity, the free slots, covers
    /// the request. Otherwise GetSetCount supplies the size, ssu minus that size is checked against
    /// the request, and ssy is called if it falls short. ssx finally gets the size chosen by
    /// GetPhElemGrowthCapacity for size plus _Count.
    /// </summary>
    internal static unsafe void EnsurePhElemCapacity(PhElemVector* self, uint _Count)
    {
        if (GetPhElemCapacity(self) < _Count)
        {
            var size  = GetSetCount(self);
            var room = ssu(self) - size;
            if (room < _Count)
            {
                ssy(self);
            }
            var newSize = size + _Count;
            ssx(self, GetPhElemGrowthCapacity(self, newSize));
        }
    }

    internal static unsafe void ClearPhElemRange(PhElemVector* self, tDB_PhElem** first, tDB_PhElem** last)
    {
    }

    internal static unsafe PhElemAllocatorBase* PassThroughPhElemAllocatorBase(PhElemAllocatorBase* self)
    {
        return self;
    }

    /// <summary>
    /// Zeroes the three storage words of the proxy so the PhElem vector starts empty.
    /// </summary>
    internal static unsafe PhElemAllocatorProxy* ResetPhElemAllocatorProxy(PhElemAllocatorProxy* self, PhElemAllocatorBase* allocator)
    {
        InitializePhElemStorage((PhElemStorage*)self);
        return self;
    }

    internal static unsafe PhElemAllocatorRef* InitializePhElemAllocatorRef(PhElemAllocatorProxy* self, PhElemAllocatorRef* target)
    {
        PassThroughPhElemAllocatorRef(target);
        var result = target;
        return result;
    }

    /// <summary>
    /// Clears the AttribLink link word at offset 16. SetAttribLink is the routine that writes it.
    /// </summary>
    internal static unsafe AttribLink* ClearAttribLink(AttribLink* self)
    {
        *(int*)((nint)self + 16) = 0;
        return self;
    }

    internal static unsafe void DestroyAttribLink(AttribLink* self)
    {
        snn(self);
    }

    internal static unsafe void DestroyAttribNode(AttribNode* self)
    {
        snp(self);
    }

    /// <summary>
    /// AttribElem vector move: swap the bases, copy the first, last and storage-end words, then
    /// zero the source so only self owns the buffer.
    /// </summary>
    internal static unsafe void MoveAssignAttribElemVector(AttribElemVector* self, AttribElemVector* _Right, AllocatorTag2 tag)
    {
        SwapContainerBase((_Container_base0*)self, (_Container_base0*)_Right);
        *(int*)self           = *(int*)_Right;
        *(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)_Right + 8);
        *(int*)_Right    = 0;
        *(int*)((nint)_Right + 4) = 0;
        *(int*)((nint)_Right + 8) = 0;
    }

    /// <summary>
    /// Range test for AttribElem pointers: true only when the pointer is at least the first word
    /// and strictly below the last word.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAttribElemPointerInRange(AttribElemVector* self, tDB_AttribElem** _Ptr)
    {
        int flag;
        if (!((nuint)_Ptr >= (uint) *(int*)((nint)self + 4)) && !((uint) *(int*)self > (nuint)_Ptr))
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Reserve for AttribElem vectors, with the same order as the others. A free-slot check comes
    /// first; then the GetSequenceCount size is checked against the sth headroom, calling stl when
    /// the headroom is short. Finally stk is called with the grown size, which is never below size
    /// plus _Count.
    /// </summary>
    internal static unsafe void EnsureAttribElemCapacity(AttribElemVector* self, uint _Count)
    {
        if (GetAttribElemCapacity(self) < _Count)
        {
            var size  = GetSequenceCount(self);
            var room = sth(self) - size;
            if (room < _Count)
            {
                stl(self);
            }
            var newSize = size + _Count;
            stk(self, GetAttribElemGrowthCapacity(self, newSize));
        }
    }

    internal static unsafe void ClearAttribElemRange(AttribElemVector* self, tDB_AttribElem** first, tDB_AttribElem** last)
    {
    }

    internal static unsafe AttribElemAllocatorBase* PassThroughAttribElemAllocatorBase(AttribElemAllocatorBase* self)
    {
        return self;
    }

    /// <summary>
    /// Zeroes the AttribElem storage words through InitializeAttribElemStorage and returns the
    /// proxy.
    /// </summary>
    internal static unsafe AttribElemAllocatorProxy* ResetAttribElemAllocatorProxy(AttribElemAllocatorProxy* self, AttribElemAllocatorBase* allocator)
    {
        InitializeAttribElemStorage((AttribElemStorage*)self);
        return self;
    }

    internal static unsafe AttribElemAllocatorRef* InitializeAttribElemAllocatorRef(AttribElemAllocatorProxy* self, AttribElemAllocatorRef* target)
    {
        PassThroughAttribElemAllocatorRef(target);
        var result = target;
        return result;
    }

    /// <summary>
    /// Zeroes the AttrValLink link word at offset 16.
    /// </summary>
    internal static unsafe AttrValLink* ClearAttrValLink(AttrValLink* self)
    {
        *(int*)((nint)self + 16) = 0;
        return self;
    }

    internal static unsafe void DestroyAttrValLink(AttrValLink* self)
    {
        sob(self);
    }

    internal static unsafe void DestroyAttrValNode(AttrValNode* self)
    {
        sod(self);
    }

    /// <summary>
    /// AttrVal vector move. After the base swap, the three pointer words move to self, and _Right
    /// is zeroed so a later release on it has nothing to free.
    /// </summary>
    internal static unsafe void MoveAssignAttrValElemVector(AttrValElemVector* self, AttrValElemVector* _Right, AllocatorTag2 tag)
    {
        SwapContainerBase((_Container_base0*)self, (_Container_base0*)_Right);
        *(int*)self           = *(int*)_Right;
        *(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)_Right + 8);
        *(int*)_Right    = 0;
        *(int*)((nint)_Right + 4) = 0;
        *(int*)((nint)_Right + 8) = 0;
    }

    /// <summary>
    /// Same half-open unsigned range test, here on AttrVal element pointers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAttrValElemPointerInRange(AttrValElemVector* self, tDB_AttrValElem** _Ptr)
    {
        int flag;
        if (!((nuint)_Ptr >= (uint) *(int*)((nint)self + 4)) && !((uint) *(int*)self > (nuint)_Ptr))
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Reserve for AttrVal vectors. AttrValCount is the free-slot test; GetBlockCount supplies the
    /// used size and stu the limit it is subtracted from. sty runs when the headroom is short, and
    /// stx receives the value from AttrValGrowCapacity.
    /// </summary>
    internal static unsafe void EnsureAttrValElemCapacity(AttrValElemVector* self, uint _Count)
    {
        if (AttrValCount(self) < _Count)
        {
            var size  = GetBlockCount(self);
            var room = stu(self) - size;
            if (room < _Count)
            {
                sty(self);
            }
            var newSize = size + _Count;
            stx(self, AttrValGrowCapacity(self, newSize));
        }
    }

    internal static unsafe void ClearAttrValElemRange(AttrValElemVector* self, tDB_AttrValElem** first, tDB_AttrValElem** last)
    {
    }

    internal static unsafe AttrValElemAllocatorBase* PassThroughAttrValAllocatorBase(AttrValElemAllocatorBase* self)
    {
        return self;
    }

    /// <summary>
    /// Prepares the proxy with ResetBqxHeader, viewing it as AttrVal element storage, and returns
    /// the same pointer.
    /// </summary>
    internal static unsafe AttrValElemAllocatorProxy* ResetAttrValAllocatorProxy(AttrValElemAllocatorProxy* self, AttrValElemAllocatorBase* allocator)
    {
        ResetBqxHeader((AttrValElemStorage*)self);
        return self;
    }

    /// <summary>
    /// Clears target with ClearAttrValVector and returns target unchanged as the result.
    /// </summary>
    internal static unsafe AttrValElemAllocatorRef* InitializeAttrValAllocatorRef(AttrValElemAllocatorProxy* self, AttrValElemAllocatorRef* target)
    {
        ClearAttrValVector(target);
        var result = target;
        return result;
    }

    /// <summary>
    /// Zeroes the word at offset 16 of the holder and returns it for chaining.
    /// </summary>
    internal static unsafe BmbHolder* ClearJBtnLink(BmbHolder* self)
    {
        *(int*)((nint)self + 16) = 0;
        return self;
    }

    internal static unsafe void DestroyJBtnLink(BmbHolder* self)
    {
        sop(self);
    }

    internal static unsafe void DestroyJBtnNode(BmdHolder* self)
    {
        sor(self);
    }

    /// <summary>
    /// JBtn vector move: swap the bases, then the three pointer words go to self and are zeroed in
    /// _Right.
    /// </summary>
    internal static unsafe void MoveAssignJBtnElemVector(JBtnElemVector* self, JBtnElemVector* _Right, AllocatorTag2 tag)
    {
        SwapContainerBase((_Container_base0*)self, (_Container_base0*)_Right);
        *(int*)self           = *(int*)_Right;
        *(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)_Right + 8);
        *(int*)_Right    = 0;
        *(int*)((nint)_Right + 4) = 0;
        *(int*)((nint)_Right + 8) = 0;
    }

    /// <summary>
    /// True only for pointers from the first word up to, but not including, the last word.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsJBtnElemPointerInRange(JBtnElemVector* self, tDB_JBtnElem** _Ptr)
    {
        int flag;
        if (!((nuint)_Ptr >= (uint) *(int*)((nint)self + 4)) && !((uint) *(int*)self > (nuint)_Ptr))
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Reserve for JBtn vectors: JBtnCount gates the work, GetNodeListCount and sug give the size
    /// and the headroom, suk handles a short headroom, and suj receives JBtnGrowCapacity's result
    /// for size plus _Count.
    /// </summary>
    internal static unsafe void EnsureJBtnElemCapacity(JBtnElemVector* self, uint _Count)
    {
        if (JBtnCount(self) < _Count)
        {
            var size  = GetNodeListCount(self);
            var room = sug(self) - size;
            if (room < _Count)
            {
                suk(self);
            }
            var newSize = size + _Count;
            suj(self, JBtnGrowCapacity(self, newSize));
        }
    }

    internal static unsafe void ClearJBtnElemRange(JBtnElemVector* self, tDB_JBtnElem** first, tDB_JBtnElem** last)
    {
    }

    internal static unsafe JBtnElemAllocatorBase* PassThroughJBtnAllocatorBase(JBtnElemAllocatorBase* self)
    {
        return self;
    }

    /// <summary>
    /// Resets the proxy through ResetBqyHeader and returns it.
    /// </summary>
    internal static unsafe JBtnElemAllocatorProxy* ResetJBtnAllocatorProxy(JBtnElemAllocatorProxy* self, JBtnElemAllocatorBase* allocator)
    {
        ResetBqyHeader((BqyHeader*)self);
        return self;
    }

    internal static unsafe JBtnElemAllocatorRef* InitializeJBtnAllocatorRef(JBtnElemAllocatorProxy* self, JBtnElemAllocatorRef* target)
    {
        ClearJBtnVector(target);
        var result = target;
        return result;
    }

    /// <summary>
    /// Zeroes the word at offset 16 of the schedule link holder.
    /// </summary>
    internal static unsafe BmfHolder* ClearScheduleLink(BmfHolder* self)
    {
        *(int*)((nint)self + 16) = 0;
        return self;
    }

    internal static unsafe void DestroyScheduleLink(BmfHolder* self)
    {
        spd(self);
    }

    internal static unsafe void DestroyScheduleNode(BmhHolder* self)
    {
        spf(self);
    }

    /// <summary>
    /// Schedule vector move, with the same swap, copy and zero order, so the source vector ends up
    /// empty.
    /// </summary>
    internal static unsafe void MoveAssignScheduleVector(ScheduleVector* self, ScheduleVector* _Right, AllocatorTag2 tag)
    {
        SwapContainerBase((_Container_base0*)self, (_Container_base0*)_Right);
        *(int*)self           = *(int*)_Right;
        *(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)_Right + 8);
        *(int*)_Right    = 0;
        *(int*)((nint)_Right + 4) = 0;
        *(int*)((nint)_Right + 8) = 0;
    }

    /// <summary>
    /// Half-open range test for schedule pointers; an empty vector, with both words zero, rejects
    /// every pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSchedulePointerInRange(ScheduleVector* self, SCHEDULE** _Ptr)
    {
        int flag;
        if (!((nuint)_Ptr >= (uint) *(int*)((nint)self + 4)) && !((uint) *(int*)self > (nuint)_Ptr))
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Reserve for schedule vectors: ScheduleCount gates the work, GetPathListCount gives the size,
    /// sus minus that size is the headroom checked before suw, and suv receives the grown size.
    /// </summary>
    internal static unsafe void EnsureScheduleCapacity(ScheduleVector* self, uint _Count)
    {
        if (ScheduleCount(self) < _Count)
        {
            var size  = GetPathListCount(self);
            var room = sus(self) - size;
            if (room < _Count)
            {
                suw(self);
            }
            var newSize = size + _Count;
            suv(self, ScheduleGrowCapacity(self, newSize));
        }
    }

    internal static unsafe void ClearScheduleRange(ScheduleVector* self, SCHEDULE** first, SCHEDULE** last)
    {
    }

    internal static unsafe ScheduleAllocatorBase* PassThroughScheduleAllocatorBase(ScheduleAllocatorBase* self)
    {
        return self;
    }

    /// <summary>
    /// Resets the proxy through ResetBqzHeader and returns it.
    /// </summary>
    internal static unsafe ScheduleAllocatorProxy* ResetScheduleAllocatorProxy(ScheduleAllocatorProxy* self, ScheduleAllocatorBase* allocator)
    {
        ResetBqzHeader((BqzHeader*)self);
        return self;
    }

    internal static unsafe ScheduleAllocatorRef* InitializeScheduleAllocatorRef(ScheduleAllocatorProxy* self, ScheduleAllocatorRef* target)
    {
        ClearScheduleVector(target);
        var result = target;
        return result;
    }

    /// <summary>
    /// Clears the network link word at offset 16.
    /// </summary>
    internal static unsafe BmjHolder* ClearNetworkLink(BmjHolder* self)
    {
        *(int*)((nint)self + 16) = 0;
        return self;
    }

    internal static unsafe void DestroyNetworkLink(BmjHolder* self)
    {
        spr(self);
    }

    internal static unsafe void DestroyNetworkNode(BmlHolder* self)
    {
        spt(self);
    }

    /// <summary>
    /// Network vector move. The base swap precedes the copy of the three pointer words, and the
    /// source is zeroed afterwards.
    /// </summary>
    internal static unsafe void MoveAssignNetworkVector(NetworkVector* self, NetworkVector* _Right, AllocatorTag2 tag)
    {
        SwapContainerBase((_Container_base0*)self, (_Container_base0*)_Right);
        *(int*)self           = *(int*)_Right;
        *(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)_Right + 8);
        *(int*)_Right    = 0;
        *(int*)((nint)_Right + 4) = 0;
        *(int*)((nint)_Right + 8) = 0;
    }

    /// <summary>
    /// Range test for network pointers on the first and last words, both zero-extended.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNetworkPointerInRange(NetworkVector* self, NETWORK** _Ptr)
    {
        int flag;
        if (!((nuint)_Ptr >= (uint) *(int*)((nint)self + 4)) && !((uint) *(int*)self > (nuint)_Ptr))
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Reserve for network vectors: NetworkCount gates the work, GetRingCount and sve give the size
    /// and the headroom, svi handles a short headroom, and svh receives NetworkGrowCapacity's
    /// result.
    /// </summary>
    internal static unsafe void EnsureNetworkCapacity(NetworkVector* self, uint _Count)
    {
        if (NetworkCount(self) < _Count)
        {
            var size  = GetRingCount(self);
            var room = sve(self) - size;
            if (room < _Count)
            {
                svi(self);
            }
            var newSize = size + _Count;
            svh(self, NetworkGrowCapacity(self, newSize));
        }
    }

    internal static unsafe void ClearNetworkRange(NetworkVector* self, NETWORK** first, NETWORK** last)
    {
    }

    internal static unsafe NetworkAllocatorBase* PassThroughNetworkAllocatorBase(NetworkAllocatorBase* self)
    {
        return self;
    }

    /// <summary>
    /// Resets the proxy through ResetBraHeader and returns it.
    /// </summary>
    internal static unsafe NetworkAllocatorProxy* ResetNetworkAllocatorProxy(NetworkAllocatorProxy* self, NetworkAllocatorBase* allocator)
    {
        ResetBraHeader((BraHeader*)self);
        return self;
    }

    internal static unsafe NetworkAllocatorRef* InitializeNetworkAllocatorRef(NetworkAllocatorProxy* self, NetworkAllocatorRef* target)
    {
        ClearNetworkVector(target);
        var result = target;
        return result;
    }

    /// <summary>
    /// Clears the clock link word at offset 16.
    /// </summary>
    internal static unsafe BmnHolder* ClearClockLink(BmnHolder* self)
    {
        *(int*)((nint)self + 16) = 0;
        return self;
    }

    internal static unsafe void DestroyClockLink(BmnHolder* self)
    {
        sqf(self);
    }

    internal static unsafe void DestroyClockNode(BmpHolder* self)
    {
        sqh(self);
    }

    /// <summary>
    /// Clock element vector move: swap the bases, then transfer the three pointer words and zero
    /// the source.
    /// </summary>
    internal static unsafe void MoveAssignClockElemVector(ClockElemVector* self, ClockElemVector* _Right, AllocatorTag2 tag)
    {
        SwapContainerBase((_Container_base0*)self, (_Container_base0*)_Right);
        *(int*)self           = *(int*)_Right;
        *(int*)((nint)self + 4) = *(int*)((nint)_Right + 4);
        *(int*)((nint)self + 8) = *(int*)((nint)_Right + 8);
        *(int*)_Right    = 0;
        *(int*)((nint)_Right + 4) = 0;
        *(int*)((nint)_Right + 8) = 0;
    }

    /// <summary>
    /// Half-open unsigned range test on clock element pointers.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsClockElemPointerInRange(ClockElemVector* self, CLOCK_ELEM** _Ptr)
    {
        int flag;
        if (!((nuint)_Ptr >= (uint) *(int*)((nint)self + 4)) && !((uint) *(int*)self > (nuint)_Ptr))
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Reserve for clock vectors: ClockCount gates the work, GetStackCount and svq give the size
    /// and the headroom, svu handles a short headroom, and svt receives ClockGrowCapacity's result.
    /// </summary>
    internal static unsafe void EnsureClockElemCapacity(ClockElemVector* self, uint _Count)
    {
        if (ClockCount(self) < _Count)
        {
            var size  = GetStackCount(self);
            var room = svq(self) - size;
            if (room < _Count)
            {
                svu(self);
            }
            var newSize = size + _Count;
            svt(self, ClockGrowCapacity(self, newSize));
        }
    }

    internal static unsafe void ClearClockElemRange(ClockElemVector* self, CLOCK_ELEM** first, CLOCK_ELEM** last)
    {
    }

    internal static unsafe ClockAllocatorBase* PassThroughClockAllocatorBase(ClockAllocatorBase* self)
    {
        return self;
    }

    /// <summary>
    /// Resets the proxy through ResetBrbHeader and returns it.
    /// </summary>
    internal static unsafe ClockAllocatorProxy* ResetClockAllocatorProxy(ClockAllocatorProxy* self, ClockAllocatorBase* allocator)
    {
        ResetBrbHeader((BrbHeader*)self);
        return self;
    }

    internal static unsafe ClockAllocatorRef* InitializeClockAllocatorRef(ClockAllocatorProxy* self, ClockAllocatorRef* target)
    {
        ClearClockVector(target);
        var result = target;
        return result;
    }

    /// <summary>
    /// True only when the word at offset 16 of the holder is zero; a nonzero value gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsClockHeadEmpty(BmrHolder* self)
    {
        int flag;
        if (*(int*)((nint)self + 16) == 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    internal static unsafe void ResetClockHead(BmrHolder* self)
    {
        sqs(self);
    }

    /// <summary>
    /// Puts elem's address, truncated to 32 bits, into the iterator's first word and returns the
    /// iterator; the zero written just before is overwritten.
    /// </summary>
    internal static unsafe ListProxy.BaseIter* BindPlayXSetIteratorToElem(ListProxy.BaseIter* self, PLAY_X_SET_ELEM* elem)
    {
        *(int*)self = 0;
        *(int*)self = (int)elem;
        return self;
    }

    /// <summary>
    /// Passes the pointer and the count to FreeAngBuffer, reinterpreting self as the vector base.
    /// </summary>
    internal static unsafe void InitializeAomVectorRange(AngVector* self, AngElem* _Ptr, uint _Count)
    {
        FreeAngBuffer((AngVectorBase*)self, _Ptr, _Count);
    }

    /// <summary>
    /// AssignAomBase writes nothing and returns its first argument, so the result here is other,
    /// left unchanged.
    /// </summary>
    internal static unsafe AngVectorBase* CopyAomAllocator(AngVectorBase* self, AngVectorBase* other)
    {
        AssignAomBase(other, self);
        var result = other;
        return result;
    }

    internal static unsafe AngVectorBase* PassThroughAomBase(AngVectorBase* self)
    {
        return self;
    }

    /// <summary>
    /// Returns self as it is; neither object is modified.
    /// </summary>
    [SpecialName]
    internal static unsafe AngVectorBase* AssignAomBase(AngVectorBase* self, AngVectorBase* other)
    {
        return self;
    }

    /// <summary>
    /// Forwards the pointer and the count to FreeBnjBuffer, with the allocator reinterpreted as the
    /// vector base.
    /// </summary>
    internal static unsafe void AllocateBnkElemRange(BnjAllocator* self, BnjElem* _Ptr, uint _Count)
    {
        FreeBnjBuffer((BnjVectorBase*)self, _Ptr, _Count);
    }

    /// <summary>
    /// The call to AssignBnkBase has no effect on either object, so this returns other as it was
    /// passed in.
    /// </summary>
    internal static unsafe BnjVectorBase* CopyBnkAllocator(BnjVectorBase* self, BnjVectorBase* other)
    {
        AssignBnkBase(other, self);
        var result = other;
        return result;
    }

    internal static unsafe BnjVectorBase* PassThroughBnkBase(BnjVectorBase* self)
    {
        return self;
    }

    [SpecialName]
    internal static unsafe BnjVectorBase* AssignBnkBase(BnjVectorBase* self, BnjVectorBase* other)
    {
        return self;
    }

    /// <summary>
    /// Byte distance from the word at offset 0 to the word at offset 8, shifted right by 5, which
    /// counts 32-byte units. For example, 0x2000 and 0x2060 give 3. The shift is applied to the
    /// signed difference before the cast to uint.
    /// </summary>
    internal static unsafe uint GetWideVectorCount(StdContainer* self)
    {
        var result = (uint)(*(int*)((nint)self + 8) - *(int*)self >> 5);
        return result;
    }

    /// <summary>
    /// Only the block pointer reaches the native delete routine; the allocator and the count are
    /// not passed on.
    /// </summary>
    internal static unsafe void FreeUserAttribBlock(UserAttribAllocator* self, UserAttribProp* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Obtains _Count elements from AllocateUserAttribProp by treating the proxy as the allocator
    /// itself.
    /// </summary>
    internal static unsafe UserAttribProp* AllocateUserAttribBlock(UserAttribAllocatorProxy* self, uint _Count)
    {
        var result = AllocateUserAttribProp((UserAttribAllocator*)self, _Count);
        return result;
    }

    /// <summary>
    /// Reports UserAttribPropMaxLength for the proxy viewed as its allocator.
    /// </summary>
    internal static unsafe uint GetUserAttribCapacity(UserAttribAllocatorProxy* self)
    {
        var result = UserAttribPropMaxLength((UserAttribAllocator*)self);
        return result;
    }

    /// <summary>
    /// Stores _Ptr cut to 32 bits in the link word at offset 16. Passing the head's own address
    /// makes IsUserAttribHeadSelf return true.
    /// </summary>
    internal static unsafe void SetUserAttribHead(UserAttribHead* self, UserAttribNode* _Ptr)
    {
        *(int*)((nint)self + 16) = (int)_Ptr;
    }

    /// <summary>
    /// The link word is zero-extended and compared with the head's own address, so the result is
    /// true only when the head links to itself. For a head at 0x3000 whose link is 0x3000, the
    /// result is true; a zero link gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsUserAttribHeadSelf(UserAttribHead* self)
    {
        int flag;
        if ((nint)(nuint)(uint) *(int*)((nint)self + 16) == (nint)self)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Same self-link test: true when the word at offset 16 equals this record's address.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSelfLinkHeadSelf(SelfLinkHead* self)
    {
        int flag;
        if ((nint)(nuint)(uint) *(int*)((nint)self + 16) == (nint)self)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Counts the 4-byte slots between the word at offset 4 and the word at offset 8. For example,
    /// 0x1008 and 0x1020 give 6, and freshly zeroed storage gives 0.
    /// </summary>
    internal static unsafe uint GetMapBaseCount(MapBaseVector* self)
    {
        var result = (uint)(*(int*)((nint)self + 8) - *(int*)((nint)self + 4) >> 2);
        return result;
    }

    /// <summary>
    /// Starts from MapBaseCount and adds half of it unless that would pass srj. For example, a
    /// value of 10 gives 15, so a request of 12 returns 15 and a request of 20 returns 20. A value
    /// of 700 against srj 1000 fails the test (1000 - 350 &lt; 700), so grown is 0 and the request
    /// itself is returned.
    /// </summary>
    internal static unsafe uint GetMapBaseGrowthCapacity(MapBaseVector* self, uint _Count)
    {
        var val = MapBaseCount(self);
        int grown;
        if (srj(self) - val / 2u < val)
        {
            grown = 0;
        }
        else
        {
            grown = (int)(val + val / 2u);
        }
        val = (uint)grown;
        if (val < _Count)
        {
            val = _Count;
        }
        var result = val;
        return result;
    }

    /// <summary>
    /// Calls PassThroughMapBaseAllocator, which returns its argument, and returns self unchanged.
    /// </summary>
    internal static unsafe MapBaseAllocatorRef* ResetMapBaseAllocatorRef(MapBaseAllocatorRef* self)
    {
        PassThroughMapBaseAllocator((MapBaseAllocator*)self);
        return self;
    }

    /// <summary>
    /// Hands the pointer and the count to FreeMapBaseBuffer, with the reference reinterpreted as
    /// its allocator.
    /// </summary>
    internal static unsafe void DeallocateMapBaseRange(MapBaseAllocatorRef* self, MAP_BASE** _Ptr, uint _Count)
    {
        FreeMapBaseBuffer((MapBaseAllocator*)self, _Ptr, _Count);
    }

    /// <summary>
    /// Zeroes the first, last and storage-end words. Afterwards the slot counts read 0 and every
    /// range check fails.
    /// </summary>
    internal static unsafe MapBaseStorage* InitializeMapBaseStorage(MapBaseStorage* self)
    {
        *(int*)self           = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// True only when the word at offset 16 holds this header's own address, compared after
    /// zero-extension.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNodeHeaderSelf(NodeHeader* self)
    {
        int flag;
        if ((nint)(nuint)(uint) *(int*)((nint)self + 16) == (nint)self)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Writes _Ptr as a 32-bit value into the link word at offset 16. ClearNodeLinkHead resets that
    /// word to zero.
    /// </summary>
    internal static unsafe void SetNodeLinkHead(NodeLinkHead* self, NodeLinkTarget* _Ptr)
    {
        *(int*)((nint)self + 16) = (int)_Ptr;
    }

    /// <summary>
    /// Self-link test on the node link head; after ClearNodeLinkHead it gives false unless the head
    /// sits at address zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNodeLinkHeadSelf(NodeLinkHead* self)
    {
        int flag;
        if ((nint)(nuint)(uint) *(int*)((nint)self + 16) == (nint)self)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// True when the cursor's word at offset 16 equals the cursor's own address.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNodeCursorSelf(NodeCursor* self)
    {
        int flag;
        if ((nint)(nuint)(uint) *(int*)((nint)self + 16) == (nint)self)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Free slots, computed as the storage-end word minus the last word, divided by 4.
    /// EnsureDbStructItemCapacity tests the request against this value. Words 0x500 and 0x510 give
    /// 4.
    /// </summary>
    internal static unsafe uint GetDbStructItemCapacity(DbStructItemVector* self)
    {
        var result = (uint)(*(int*)((nint)self + 8) - *(int*)((nint)self + 4) >> 2);
        return result;
    }

    /// <summary>
    /// Growth rule for DbStructItem vectors: add half of DbStructCount when that stays within srw,
    /// otherwise use 0, and never return less than _Count. A value of 8 with a request of 9 gives
    /// 12.
    /// </summary>
    internal static unsafe uint GetDbStructItemGrowthCapacity(DbStructItemVector* self, uint _Count)
    {
        var val = DbStructCount(self);
        int grown;
        if (srw(self) - val / 2u < val)
        {
            grown = 0;
        }
        else
        {
            grown = (int)(val + val / 2u);
        }
        val = (uint)grown;
        if (val < _Count)
        {
            val = _Count;
        }
        var result = val;
        return result;
    }

    /// <summary>
    /// Forwards to PassThroughDbStructItemAllocatorBase, which returns its argument, and hands back
    /// self.
    /// </summary>
    internal static unsafe DbStructItemAllocatorRef* PassThroughDbStructItemAllocatorRef(DbStructItemAllocatorRef* self)
    {
        PassThroughDbStructItemAllocatorBase((DbStructItemAllocatorBase*)self);
        return self;
    }

    /// <summary>
    /// Forwards the pointer and the count to FreeDbStructBuffer, with the reference reinterpreted
    /// as the allocator base.
    /// </summary>
    internal static unsafe void DeallocateDbStructItemRange(DbStructItemAllocatorRef* self, DB_STRUCT_ITEM** _Ptr, uint _Count)
    {
        FreeDbStructBuffer((DbStructItemAllocatorBase*)self, _Ptr, _Count);
    }

    /// <summary>
    /// Zeroes the three pointer words so the DbStructItem vector reads as empty.
    /// </summary>
    internal static unsafe DbStructItemStorage* InitializeDbStructItemStorage(DbStructItemStorage* self)
    {
        *(int*)self           = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Stores _Ptr, truncated to 32 bits, in the tree head's link word at offset 16.
    /// </summary>
    internal static unsafe void SetTreeHeadLink(TreeHeadLink* self, TreeHeadTarget* _Ptr)
    {
        *(int*)((nint)self + 16) = (int)_Ptr;
    }

    /// <summary>
    /// True when the tree head's link word equals the head's address; ClearTreeHeadLink makes it
    /// false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTreeHeadSelf(TreeHeadLink* self)
    {
        int flag;
        if ((nint)(nuint)(uint) *(int*)((nint)self + 16) == (nint)self)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Self-link test on a tree node: compares the word at offset 16 with the node's address.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTreeNodeSelf(TreeNodeLink* self)
    {
        int flag;
        if ((nint)(nuint)(uint) *(int*)((nint)self + 16) == (nint)self)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Unused SchOrderElem slots: the storage-end word minus the last word, divided by 4.
    /// </summary>
    internal static unsafe uint GetSchOrderElemCapacity(SchOrderElemVector* self)
    {
        var result = (uint)(*(int*)((nint)self + 8) - *(int*)((nint)self + 4) >> 2);
        return result;
    }

    /// <summary>
    /// Same growth rule, using SchOrderCount and the ssi limit. A value of 6 gives 9, unless the
    /// request is larger, in which case the request wins.
    /// </summary>
    internal static unsafe uint GetSchOrderElemGrowthCapacity(SchOrderElemVector* self, uint _Count)
    {
        var val = SchOrderCount(self);
        int grown;
        if (ssi(self) - val / 2u < val)
        {
            grown = 0;
        }
        else
        {
            grown = (int)(val + val / 2u);
        }
        val = (uint)grown;
        if (val < _Count)
        {
            val = _Count;
        }
        var result = val;
        return result;
    }

    /// <summary>
    /// Passes self through PassThroughSchOrderAllocatorBase, which changes nothing, and returns it.
    /// </summary>
    internal static unsafe SchOrderVector* PassThroughSchOrderAllocatorRef(SchOrderVector* self)
    {
        PassThroughSchOrderAllocatorBase((SchOrderVectorBase*)self);
        return self;
    }

    /// <summary>
    /// Releases through FreeSchOrderBuffer with the given pointer and count.
    /// </summary>
    internal static unsafe void DeallocateSchOrderElemRange(SchOrderVector* self, SCH_ORDER_ELEM** _Ptr, uint _Count)
    {
        FreeSchOrderBuffer((SchOrderVectorBase*)self, _Ptr, _Count);
    }

    /// <summary>
    /// Zeroes the first, last and storage-end words of SchOrderElem storage.
    /// </summary>
    internal static unsafe SchOrderElemStorage* InitializeSchOrderElemStorage(SchOrderElemStorage* self)
    {
        *(int*)self           = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Writes _Ptr as a 32-bit value into the PhHead link word at offset 16.
    /// </summary>
    internal static unsafe void SetPhHead(PhHead* self, PhHeadTarget* _Ptr)
    {
        *(int*)((nint)self + 16) = (int)_Ptr;
    }

    /// <summary>
    /// True when the PhHead link word equals the head's own address.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPhHeadSelf(PhHead* self)
    {
        int flag;
        if ((nint)(nuint)(uint) *(int*)((nint)self + 16) == (nint)self)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Self-link test on an attribute head, comparing the word at offset 16 with the head's
    /// address.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAttribHeadSelf(AttribHead* self)
    {
        int flag;
        if ((nint)(nuint)(uint) *(int*)((nint)self + 16) == (nint)self)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Unused PhElem slots, computed as the storage-end word minus the last word, shifted right by
    /// 2.
    /// </summary>
    internal static unsafe uint GetPhElemCapacity(PhElemVector* self)
    {
        var result = (uint)(*(int*)((nint)self + 8) - *(int*)((nint)self + 4) >> 2);
        return result;
    }

    /// <summary>
    /// Growth rule for PhElem vectors: PhElemCount plus half of it within the ssu limit, otherwise
    /// 0, and raised to _Count when smaller. A value of 2 gives 3.
    /// </summary>
    internal static unsafe uint GetPhElemGrowthCapacity(PhElemVector* self, uint _Count)
    {
        var val = PhElemCount(self);
        int grown;
        if (ssu(self) - val / 2u < val)
        {
            grown = 0;
        }
        else
        {
            grown = (int)(val + val / 2u);
        }
        val = (uint)grown;
        if (val < _Count)
        {
            val = _Count;
        }
        var result = val;
        return result;
    }

    /// <summary>
    /// Forwards to PassThroughPhElemAllocatorBase, which returns its argument, and returns self.
    /// </summary>
    internal static unsafe PhElemAllocatorRef* PassThroughPhElemAllocatorRef(PhElemAllocatorRef* self)
    {
        PassThroughPhElemAllocatorBase((PhElemAllocatorBase*)self);
        return self;
    }

    /// <summary>
    /// Releases through FreePhElemBuffer with the pointer and the count.
    /// </summary>
    internal static unsafe void DeallocatePhElemRange(PhElemAllocatorRef* self, tDB_PhElem** _Ptr, uint _Count)
    {
        FreePhElemBuffer((PhElemAllocatorBase*)self, _Ptr, _Count);
    }

    /// <summary>
    /// Zeroes the three PhElem storage words so the vector starts empty.
    /// </summary>
    internal static unsafe PhElemStorage* InitializePhElemStorage(PhElemStorage* self)
    {
        *(int*)self           = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Stores _Ptr, truncated to 32 bits, in the AttribLink word at offset 16.
    /// </summary>
    internal static unsafe void SetAttribLink(AttribLink* self, AttribLinkTarget* _Ptr)
    {
        *(int*)((nint)self + 16) = (int)_Ptr;
    }

    /// <summary>
    /// True when the AttribLink word at offset 16 equals the link's own address.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAttribLinkSelf(AttribLink* self)
    {
        int flag;
        if ((nint)(nuint)(uint) *(int*)((nint)self + 16) == (nint)self)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Self-link test on an attribute node.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAttribNodeSelf(AttribNode* self)
    {
        int flag;
        if ((nint)(nuint)(uint) *(int*)((nint)self + 16) == (nint)self)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        var result = flag != 0;
        return result;
    }

    /// <summary>
    /// Unused AttribElem slots, computed as the storage-end word minus the last word, divided by 4.
    /// </summary>
    internal static unsafe uint GetAttribElemCapacity(AttribElemVector* self)
    {
        var result = (uint)(*(int*)((nint)self + 8) - *(int*)((nint)self + 4) >> 2);
        return result;
    }

    /// <summary>
    /// Growth rule for AttribElem vectors: AttribCount plus half of it if that stays within sth,
    /// otherwise 0, and never below _Count. A value of 20 gives 30.
    /// </summary>
    internal static unsafe uint GetAttribElemGrowthCapacity(AttribElemVector* self, uint _Count)
    {
        var val = AttribCount(self);
        int grown;
        if (sth(self) - val / 2u < val)
        {
            grown = 0;
        }
        else
        {
            grown = (int)(val + val / 2u);
        }
        val = (uint)grown;
        if (val < _Count)
        {
            val = _Count;
        }
        var result = val;
        return result;
    }

    /// <summary>
    /// Forwards to PassThroughAttribElemAllocatorBase and returns self unchanged.
    /// </summary>
    internal static unsafe AttribElemAllocatorRef* PassThroughAttribElemAllocatorRef(AttribElemAllocatorRef* self)
    {
        PassThroughAttribElemAllocatorBase((AttribElemAllocatorBase*)self);
        return self;
    }

    /// <summary>
    /// Releases through FreeAttribBuffer with the pointer and the count.
    /// </summary>
    internal static unsafe void DeallocateAttribElemRange(AttribElemAllocatorRef* self, tDB_AttribElem** _Ptr, uint _Count)
    {
        FreeAttribBuffer((AttribElemAllocatorBase*)self, _Ptr, _Count);
    }

    /// <summary>
    /// Zeroes the first, last and storage-end words of AttribElem storage.
    /// </summary>
    internal static unsafe AttribElemStorage* InitializeAttribElemStorage(AttribElemStorage* self)
    {
        *(int*)self           = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        return self;
    }
}
