/*
 * Helpers that read and write container records in unmanaged memory through fixed 32-bit offsets;
 * the class itself keeps no state. The Is...Empty methods treat a record as empty when its word at
 * offset 16 holds the record's own address, and the Set...Root methods write that same slot. The
 * Count and Size methods divide the byte distance between two stored pointers by 4. The
 * GrowCapacity methods combine Size and MaxSize into a new capacity. Allocation runs Allocate<X> →
 * Allocate<X>Buffer → a bulk allocator called with a null second argument, and release runs
 * Release<X>Buffer → Free<X>Buffer → native delete.
 */
using System;

internal partial class EngineGlobals
{
    /// <summary>
    /// Native release routine behind every Free...Buffer method in this class. Those wrappers pass
    /// it only the buffer pointer, so the element count they receive is dropped before it reaches
    /// native code.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0);
    /// <summary>
    /// Stores _Ptr into the word at byte offset 16 of the link record, the slot that IsTreeEmpty
    /// reads. Passing the record's own address, for example SetTreeRoot(a, (Std.TreeNode*)a), makes
    /// IsTreeEmpty(a) return true afterwards. The pointer is narrowed to int, so this layout has
    /// 4-byte pointer slots.
    /// </summary>
    internal static unsafe void SetTreeRoot(Std.AttrValLink* a, Std.TreeNode* _Ptr)
    {
        *(int*)((nint)a + 16) = (int)_Ptr;
    }
    /// <summary>
    /// Tests emptiness by checking whether the word at offset 16 points back at the record itself.
    /// With a at 4096 and 4096 stored at a+16 the result is true; any other stored value gives
    /// false, including zero for a record not at address zero.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsTreeEmpty(Std.AttrValLink* a)
    {
        // Address arithmetic is done in int, matching the 4-byte slot layout that every helper in
        // this class reads and writes.
        int adr_lhs = (int)a + 16;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        // The comparison is folded to 0 or 1 and then to bool; the U1 marshalling on the return
        // means native callers receive a single byte.
        int var_rv = (adr_lhs1 == adr_rhs ? 1 : 0);
        bool b = (var_rv != 0);
        return b;
    }
    /// <summary>
    /// Applies the same self-pointer test to an AttrValNode. The node is empty exactly when its
    /// word at offset 16 equals the node's own address.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsSetEmpty(Std.AttrValNode* a)
    {
        int adr_lhs = (int)a + 16;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int var_rv = (adr_lhs1 == adr_rhs ? 1 : 0);
        bool b = (var_rv != 0);
        return b;
    }
    /// <summary>
    /// Counts 4-byte slots between the pointer at offset 4 and the pointer at offset 8. With 2000
    /// at a+4 and 2020 at a+8, the difference 20 shifted right by 2 gives 5. AttrValSize measures
    /// from offset 0 instead, so the two results differ whenever the words at 0 and 4 differ.
    /// </summary>
    internal static unsafe uint AttrValCount(Std.AttrValElemVector* a)
    {
        int adr_lhs = (int)a + 8;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a + 4;
        int adr_lhs2 = (*(int*)adr_rhs);
        // Relies on the word at offset 8 not being below the word at offset 4. A negative
        // difference stays negative through the arithmetic shift and becomes a very large uint at
        // the cast.
        int var_rv = adr_lhs1 - adr_lhs2;
        int var_rv1 = unchecked(var_rv >> 2);
        uint b = (uint)var_rv1;
        return b;
    }
    /// <summary>
    /// Picks a grown capacity of one and a half times the current AttrValSize, unless that would
    /// exceed AttrValMaxSize, and never less than _Count. With size 10, max 1073741823 and _Count
    /// 12 the result is 10 + 5 = 15; with _Count 20 it is 20.
    /// </summary>
    internal static unsafe uint AttrValGrowCapacity(Std.AttrValElemVector* a, uint _Count)
    {
        uint minres = AttrValSize(a);
        uint adr_lhs = AttrValMaxSize(a);
        // Comparing max - size/2 against size decides whether size + size/2 exceeds max without
        // forming a sum that could wrap. While size does not exceed max, size/2 cannot either, so
        // this subtraction stays in range.
        uint adr_lhs1 = unchecked(adr_lhs - minres / 2u);
        uint adr_rhs = minres;
        int var_rv = (adr_lhs1 < adr_rhs ? 1 : 0);
        int conditionres;
        if ((var_rv != 0))
        {
            // Growth would pass the maximum, so the candidate becomes 0 and only the _Count check
            // below can set the result. With size 10 and max 12, 12 - 5 = 7 is below 10, so the
            // method returns _Count.
            conditionres = 0;
        }
        else
        {
            uint adr_lhs2 = minres / 2u;
            // The detour through int keeps the same 32 bits, so the cast back to uint restores
            // size + size/2 unchanged. Integer halving means size 1 proposes 1 and size 0 proposes
            // 0.
            int var_rv1 = unchecked((int)(minres + adr_lhs2));
            conditionres = var_rv1;
        }
        minres = (uint)conditionres;
        uint adr_lhs3 = minres;
        uint adr_rhs1 = _Count;
        int var_rv2 = (adr_lhs3 < adr_rhs1 ? 1 : 0);
        // Raises the candidate to _Count when the request is larger, so the result is at least
        // _Count. When the over-maximum branch ran, a _Count of 0 makes the result 0.
        if ((var_rv2 != 0))
        {
            minres = _Count;
        }
        uint b = minres;
        return b;
    }
    /// <summary>
    /// Views the allocator reference as its base allocator, runs PassThroughAttrValAllocatorBase on
    /// it, and returns the same pointer so the caller can keep using the original argument.
    /// </summary>
    internal static unsafe Std.AttrValElemAllocatorRef* ClearAttrValVector(Std.AttrValElemAllocatorRef* a)
    {
        Std.AttrValElemAllocatorBase* var_call = (Std.AttrValElemAllocatorBase*)a;
        PassThroughAttrValAllocatorBase(var_call);
        Std.AttrValElemAllocatorRef* b = a;
        return b;
    }
    /// <summary>
    /// Forwards through the base view to FreeAttrValBuffer. That method deletes _Ptr without
    /// reading _Count, so the count given here does not change what is released.
    /// </summary>
    internal static unsafe void ReleaseAttrValBuffer(Std.AttrValElemAllocatorRef* a, tDB_AttrValElem** _Ptr, uint _Count)
    {
        Std.AttrValElemAllocatorBase* var_call = (Std.AttrValElemAllocatorBase*)a;
        FreeAttrValBuffer(var_call, _Ptr, _Count);
    }
    /// <summary>
    /// Zeroes the three 32-bit words at offsets 0, 4 and 8, twelve bytes in all, and returns the
    /// same pointer. Afterwards all three words are equal, so any difference taken between them is
    /// 0.
    /// </summary>
    internal static unsafe Std.AttrValElemStorage* ResetBqxHeader(Std.AttrValElemStorage* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
        Std.AttrValElemStorage* b = a;
        return b;
    }
    /// <summary>
    /// Writes _Ptr, narrowed to 32 bits, into offset 16 of the holder. This is the slot IsBmbEmpty
    /// compares with the holder's own address.
    /// </summary>
    internal static unsafe void SetBmbRoot(Std.BmbHolder* a, Std.BmbNode* _Ptr)
    {
        *(int*)((nint)a + 16) = (int)_Ptr;
    }
    /// <summary>
    /// True only when the word at offset 16 equals the BmbHolder's own address. A holder set by
    /// SetBmbRoot(a, (Std.BmbNode*)a) therefore reads as empty.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBmbEmpty(Std.BmbHolder* a)
    {
        int adr_lhs = (int)a + 16;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int var_rv = (adr_lhs1 == adr_rhs ? 1 : 0);
        bool b = (var_rv != 0);
        return b;
    }
    /// <summary>
    /// The same offset-16 self-pointer test, for a BmdHolder. It only reads the holder and never
    /// writes it.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBmdEmpty(Std.BmdHolder* a)
    {
        int adr_lhs = (int)a + 16;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int var_rv = (adr_lhs1 == adr_rhs ? 1 : 0);
        bool b = (var_rv != 0);
        return b;
    }
    /// <summary>
    /// Counts 4-byte slots between offset 4 and offset 8 of the JBtn vector. JBtnGrowCapacity uses
    /// JBtnSize, which measures from offset 0, not this method.
    /// </summary>
    internal static unsafe uint JBtnCount(Std.JBtnElemVector* a)
    {
        int adr_lhs = (int)a + 8;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a + 4;
        int adr_lhs2 = (*(int*)adr_rhs);
        int var_rv = adr_lhs1 - adr_lhs2;
        int var_rv1 = unchecked(var_rv >> 2);
        uint b = (uint)var_rv1;
        return b;
    }
    /// <summary>
    /// Applies the same growth rule as AttrValGrowCapacity, driven by JBtnSize and JBtnMaxSize.
    /// Size 8 proposes 12, size 0 proposes 0, and _Count wins whenever it is larger than the
    /// proposal.
    /// </summary>
    internal static unsafe uint JBtnGrowCapacity(Std.JBtnElemVector* a, uint _Count)
    {
        uint minres = JBtnSize(a);
        uint adr_lhs = JBtnMaxSize(a);
        // This is the wrap-free form of the test size + size/2 > max, done before any addition.
        uint adr_lhs1 = unchecked(adr_lhs - minres / 2u);
        uint adr_rhs = minres;
        int var_rv = (adr_lhs1 < adr_rhs ? 1 : 0);
        int conditionres;
        if ((var_rv != 0))
        {
            // Over-maximum case: from here, only a nonzero _Count can make the result nonzero.
            conditionres = 0;
        }
        else
        {
            uint adr_lhs2 = minres / 2u;
            int var_rv1 = unchecked((int)(minres + adr_lhs2));
            conditionres = var_rv1;
        }
        minres = (uint)conditionres;
        uint adr_lhs3 = minres;
        uint adr_rhs1 = _Count;
        int var_rv2 = (adr_lhs3 < adr_rhs1 ? 1 : 0);
        if ((var_rv2 != 0))
        {
            minres = _Count;
        }
        uint b = minres;
        return b;
    }
    /// <summary>
    /// Runs PassThroughJBtnAllocatorBase on the base view of the reference and returns the
    /// reference itself unchanged.
    /// </summary>
    internal static unsafe Std.JBtnElemAllocatorRef* ClearJBtnVector(Std.JBtnElemAllocatorRef* a)
    {
        Std.JBtnElemAllocatorBase* var_call = (Std.JBtnElemAllocatorBase*)a;
        PassThroughJBtnAllocatorBase(var_call);
        Std.JBtnElemAllocatorRef* b = a;
        return b;
    }
    /// <summary>
    /// Releases through FreeJBtnBuffer, which calls delete on _Ptr; _Count is carried along but not
    /// used by that method.
    /// </summary>
    internal static unsafe void ReleaseJBtnBuffer(Std.JBtnElemAllocatorRef* a, tDB_JBtnElem** _Ptr, uint _Count)
    {
        Std.JBtnElemAllocatorBase* var_call = (Std.JBtnElemAllocatorBase*)a;
        FreeJBtnBuffer(var_call, _Ptr, _Count);
    }
    /// <summary>
    /// Clears the first twelve bytes of the header as three 32-bit zeros and returns the header for
    /// further use.
    /// </summary>
    internal static unsafe Std.BqyHeader* ResetBqyHeader(Std.BqyHeader* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
        Std.BqyHeader* b = a;
        return b;
    }
    /// <summary>
    /// Sets the offset-16 slot that IsBmfEmpty reads. Storing the holder's own address there marks
    /// it empty.
    /// </summary>
    internal static unsafe void SetBmfRoot(Std.BmfHolder* a, Std.BmfNode* _Ptr)
    {
        *(int*)((nint)a + 16) = (int)_Ptr;
    }
    /// <summary>
    /// Reports empty when offset 16 of the BmfHolder holds the holder's address. A null slot on a
    /// holder at a nonzero address reads as not empty.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBmfEmpty(Std.BmfHolder* a)
    {
        int adr_lhs = (int)a + 16;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int var_rv = (adr_lhs1 == adr_rhs ? 1 : 0);
        bool b = (var_rv != 0);
        return b;
    }
    /// <summary>
    /// Uses the same self-reference check on a BmhHolder: it compares the stored word with the
    /// holder's own 32-bit address.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBmhEmpty(Std.BmhHolder* a)
    {
        int adr_lhs = (int)a + 16;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int var_rv = (adr_lhs1 == adr_rhs ? 1 : 0);
        bool b = (var_rv != 0);
        return b;
    }
    /// <summary>
    /// Gives the distance in 4-byte units between the words at offsets 4 and 8 of the schedule
    /// vector. For 500 and 540 the result is 10.
    /// </summary>
    internal static unsafe uint ScheduleCount(Std.ScheduleVector* a)
    {
        int adr_lhs = (int)a + 8;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a + 4;
        int adr_lhs2 = (*(int*)adr_rhs);
        int var_rv = adr_lhs1 - adr_lhs2;
        int var_rv1 = unchecked(var_rv >> 2);
        uint b = (uint)var_rv1;
        return b;
    }
    /// <summary>
    /// Chooses a new schedule capacity from ScheduleSize and ScheduleMaxSize. Size 1000 proposes
    /// 1500; a _Count of 1600 overrides that to 1600, while 1200 leaves 1500.
    /// </summary>
    internal static unsafe uint ScheduleGrowCapacity(Std.ScheduleVector* a, uint _Count)
    {
        uint minres = ScheduleSize(a);
        uint adr_lhs = ScheduleMaxSize(a);
        // Subtracting half the size from the maximum avoids overflow in the size-plus-half sum
        // tested here.
        uint adr_lhs1 = unchecked(adr_lhs - minres / 2u);
        uint adr_rhs = minres;
        int var_rv = (adr_lhs1 < adr_rhs ? 1 : 0);
        int conditionres;
        if ((var_rv != 0))
        {
            // Zero means "growth not possible"; the _Count comparison that follows supplies the
            // result instead.
            conditionres = 0;
        }
        else
        {
            uint adr_lhs2 = minres / 2u;
            int var_rv1 = unchecked((int)(minres + adr_lhs2));
            conditionres = var_rv1;
        }
        minres = (uint)conditionres;
        uint adr_lhs3 = minres;
        uint adr_rhs1 = _Count;
        int var_rv2 = (adr_lhs3 < adr_rhs1 ? 1 : 0);
        if ((var_rv2 != 0))
        {
            minres = _Count;
        }
        uint b = minres;
        return b;
    }
    /// <summary>
    /// Calls PassThroughScheduleAllocatorBase on the base-typed view and returns the caller's
    /// pointer.
    /// </summary>
    internal static unsafe Std.ScheduleAllocatorRef* ClearScheduleVector(Std.ScheduleAllocatorRef* a)
    {
        Std.ScheduleAllocatorBase* var_call = (Std.ScheduleAllocatorBase*)a;
        PassThroughScheduleAllocatorBase(var_call);
        Std.ScheduleAllocatorRef* b = a;
        return b;
    }
    /// <summary>
    /// Hands the schedule buffer to FreeScheduleBuffer, which deletes _Ptr and does not read
    /// _Count.
    /// </summary>
    internal static unsafe void ReleaseScheduleBuffer(Std.ScheduleAllocatorRef* a, SCHEDULE** _Ptr, uint _Count)
    {
        Std.ScheduleAllocatorBase* var_call = (Std.ScheduleAllocatorBase*)a;
        FreeScheduleBuffer(var_call, _Ptr, _Count);
    }
    /// <summary>
    /// Writes zero to the words at offsets 0, 4 and 8, leaving the rest of the header untouched.
    /// </summary>
    internal static unsafe Std.BqzHeader* ResetBqzHeader(Std.BqzHeader* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
        Std.BqzHeader* b = a;
        return b;
    }
    /// <summary>
    /// Places _Ptr in the offset-16 slot that IsBmjEmpty reads, truncating it to 32 bits.
    /// </summary>
    internal static unsafe void SetBmjRoot(Std.BmjHolder* a, Std.BmjNode* _Ptr)
    {
        *(int*)((nint)a + 16) = (int)_Ptr;
    }
    /// <summary>
    /// True when the slot at offset 16 of the BmjHolder refers back to the holder itself.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBmjEmpty(Std.BmjHolder* a)
    {
        int adr_lhs = (int)a + 16;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int var_rv = (adr_lhs1 == adr_rhs ? 1 : 0);
        bool b = (var_rv != 0);
        return b;
    }
    /// <summary>
    /// Applies the same self-pointer emptiness check to a BmlHolder; the holder is only read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBmlEmpty(Std.BmlHolder* a)
    {
        int adr_lhs = (int)a + 16;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int var_rv = (adr_lhs1 == adr_rhs ? 1 : 0);
        bool b = (var_rv != 0);
        return b;
    }
    /// <summary>
    /// Counts network slots between offsets 4 and 8, each slot being 4 bytes. NetworkSize uses
    /// offsets 0 and 8 instead.
    /// </summary>
    internal static unsafe uint NetworkCount(Std.NetworkVector* a)
    {
        int adr_lhs = (int)a + 8;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a + 4;
        int adr_lhs2 = (*(int*)adr_rhs);
        int var_rv = adr_lhs1 - adr_lhs2;
        int var_rv1 = unchecked(var_rv >> 2);
        uint b = (uint)var_rv1;
        return b;
    }
    /// <summary>
    /// Grows by half of NetworkSize with integer halving, capped by NetworkMaxSize and floored at
    /// _Count. Size 3 proposes 3 + 1 = 4, and _Count 5 raises that to 5.
    /// </summary>
    internal static unsafe uint NetworkGrowCapacity(Std.NetworkVector* a, uint _Count)
    {
        uint minres = NetworkSize(a);
        uint adr_lhs = NetworkMaxSize(a);
        // This tests whether adding half the size would pass the maximum, without actually adding.
        uint adr_lhs1 = unchecked(adr_lhs - minres / 2u);
        uint adr_rhs = minres;
        int var_rv = (adr_lhs1 < adr_rhs ? 1 : 0);
        int conditionres;
        if ((var_rv != 0))
        {
            // Past the maximum the proposal is discarded; _Count alone can lift the result above
            // zero.
            conditionres = 0;
        }
        else
        {
            uint adr_lhs2 = minres / 2u;
            int var_rv1 = unchecked((int)(minres + adr_lhs2));
            conditionres = var_rv1;
        }
        minres = (uint)conditionres;
        uint adr_lhs3 = minres;
        uint adr_rhs1 = _Count;
        int var_rv2 = (adr_lhs3 < adr_rhs1 ? 1 : 0);
        if ((var_rv2 != 0))
        {
            minres = _Count;
        }
        uint b = minres;
        return b;
    }
    /// <summary>
    /// Routes the reference through PassThroughNetworkAllocatorBase as its base type and returns it
    /// unchanged.
    /// </summary>
    internal static unsafe Std.NetworkAllocatorRef* ClearNetworkVector(Std.NetworkAllocatorRef* a)
    {
        Std.NetworkAllocatorBase* var_call = (Std.NetworkAllocatorBase*)a;
        PassThroughNetworkAllocatorBase(var_call);
        Std.NetworkAllocatorRef* b = a;
        return b;
    }
    /// <summary>
    /// Releases via FreeNetworkBuffer, which deletes _Ptr; _Count is not used there.
    /// </summary>
    internal static unsafe void ReleaseNetworkBuffer(Std.NetworkAllocatorRef* a, NETWORK** _Ptr, uint _Count)
    {
        Std.NetworkAllocatorBase* var_call = (Std.NetworkAllocatorBase*)a;
        FreeNetworkBuffer(var_call, _Ptr, _Count);
    }
    /// <summary>
    /// Resets three consecutive 32-bit fields to zero and returns the same header pointer.
    /// </summary>
    internal static unsafe Std.BraHeader* ResetBraHeader(Std.BraHeader* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
        Std.BraHeader* b = a;
        return b;
    }
    /// <summary>
    /// Writes the node pointer into offset 16, where IsBmnEmpty looks for a self-reference.
    /// </summary>
    internal static unsafe void SetBmnRoot(Std.BmnHolder* a, Std.BmnNode* _Ptr)
    {
        *(int*)((nint)a + 16) = (int)_Ptr;
    }
    /// <summary>
    /// Empty exactly when offset 16 of the BmnHolder holds the holder's own address.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBmnEmpty(Std.BmnHolder* a)
    {
        int adr_lhs = (int)a + 16;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int var_rv = (adr_lhs1 == adr_rhs ? 1 : 0);
        bool b = (var_rv != 0);
        return b;
    }
    /// <summary>
    /// Applies the same offset-16 comparison to a BmpHolder; it has no side effects.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBmpEmpty(Std.BmpHolder* a)
    {
        int adr_lhs = (int)a + 16;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int var_rv = (adr_lhs1 == adr_rhs ? 1 : 0);
        bool b = (var_rv != 0);
        return b;
    }
    /// <summary>
    /// Counts clock slots from the word at offset 4 to the word at offset 8. For 100 and 100 the
    /// count is 0.
    /// </summary>
    internal static unsafe uint ClockCount(Std.ClockElemVector* a)
    {
        int adr_lhs = (int)a + 8;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a + 4;
        int adr_lhs2 = (*(int*)adr_rhs);
        int var_rv = adr_lhs1 - adr_lhs2;
        int var_rv1 = unchecked(var_rv >> 2);
        uint b = (uint)var_rv1;
        return b;
    }
    /// <summary>
    /// Uses the same growth rule on ClockSize and ClockMaxSize. Size 1 proposes 1 + 0 = 1, so it
    /// does not grow unless _Count is larger: _Count 2 returns 2.
    /// </summary>
    internal static unsafe uint ClockGrowCapacity(Std.ClockElemVector* a, uint _Count)
    {
        uint minres = ClockSize(a);
        uint adr_lhs = ClockMaxSize(a);
        // This is the overflow-free check that size + size/2 stays within the maximum.
        uint adr_lhs1 = unchecked(adr_lhs - minres / 2u);
        uint adr_rhs = minres;
        int var_rv = (adr_lhs1 < adr_rhs ? 1 : 0);
        int conditionres;
        if ((var_rv != 0))
        {
            // Growth past the maximum yields 0 here, and the following comparison substitutes
            // _Count.
            conditionres = 0;
        }
        else
        {
            uint adr_lhs2 = minres / 2u;
            int var_rv1 = unchecked((int)(minres + adr_lhs2));
            conditionres = var_rv1;
        }
        minres = (uint)conditionres;
        uint adr_lhs3 = minres;
        uint adr_rhs1 = _Count;
        int var_rv2 = (adr_lhs3 < adr_rhs1 ? 1 : 0);
        if ((var_rv2 != 0))
        {
            minres = _Count;
        }
        uint b = minres;
        return b;
    }
    /// <summary>
    /// Runs PassThroughClockAllocatorBase on the base view and gives back the original reference.
    /// </summary>
    internal static unsafe Std.ClockAllocatorRef* ClearClockVector(Std.ClockAllocatorRef* a)
    {
        Std.ClockAllocatorBase* var_call = (Std.ClockAllocatorBase*)a;
        PassThroughClockAllocatorBase(var_call);
        Std.ClockAllocatorRef* b = a;
        return b;
    }
    /// <summary>
    /// Forwards to FreeClockBuffer; only _Ptr reaches delete.
    /// </summary>
    internal static unsafe void ReleaseClockBuffer(Std.ClockAllocatorRef* a, CLOCK_ELEM** _Ptr, uint _Count)
    {
        Std.ClockAllocatorBase* var_call = (Std.ClockAllocatorBase*)a;
        FreeClockBuffer(var_call, _Ptr, _Count);
    }
    /// <summary>
    /// Zeroes the words at offsets 0, 4 and 8 of the header and returns it.
    /// </summary>
    internal static unsafe Std.BrbHeader* ResetBrbHeader(Std.BrbHeader* a)
    {
        *(int*)a = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 8) = 0;
        Std.BrbHeader* b = a;
        return b;
    }
    /// <summary>
    /// True when the BmrHolder's offset-16 word equals the holder's own address.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBmrEmpty(Std.BmrHolder* a)
    {
        int adr_lhs = (int)a + 16;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int var_rv = (adr_lhs1 == adr_rhs ? 1 : 0);
        bool b = (var_rv != 0);
        return b;
    }
    /// <summary>
    /// Frees the Ang buffer by passing _Ptr to native delete. The vector and the count are not
    /// read.
    /// </summary>
    internal static unsafe void FreeAngBuffer(Std.AngVectorBase* a, Std.AngElem* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// Frees the Bnj buffer by passing _Ptr to native delete. The vector and the count are not
    /// read.
    /// </summary>
    internal static unsafe void FreeBnjBuffer(Std.BnjVectorBase* a, Std.BnjElem* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// Obtains storage for _Count UserAttribProp items from AllocateUserAttribs, passing a null
    /// pointer as its second argument. The allocator a does not affect the result.
    /// </summary>
    internal static unsafe UserAttribProp* AllocateUserAttribProp(Std.UserAttribAllocator* a, uint _Count)
    {
        UserAttribProp* var_call1 = null;
        UserAttribProp* var_call2 = AllocateUserAttribs(_Count, var_call1);
        UserAttribProp* b = var_call2;
        return b;
    }
    /// <summary>
    /// Goes through UserAttribPropMaxCount, so the answer is the fixed 134217727 for any allocator.
    /// </summary>
    internal static unsafe uint UserAttribPropMaxLength(Std.UserAttribAllocator* _Al)
    {
        uint var_call = UserAttribPropMaxCount(_Al);
        uint a = var_call;
        return a;
    }
    /// <summary>
    /// Counts MAP_BASE slots from offset 0 to offset 8. For 3000 and 3040 the count is 40 / 4 = 10.
    /// </summary>
    internal static unsafe uint MapBaseCount(Std.MapBaseVector* a)
    {
        int adr_lhs = (int)a + 8;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int adr_lhs2 = (*(int*)adr_rhs);
        int var_rv = adr_lhs1 - adr_lhs2;
        int var_rv1 = unchecked(var_rv >> 2);
        uint b = (uint)var_rv1;
        return b;
    }
    /// <summary>
    /// Deletes the MAP_BASE pointer buffer; the allocator and the count play no part.
    /// </summary>
    internal static unsafe void FreeMapBaseBuffer(Std.MapBaseAllocator* a, MAP_BASE** _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// Allocation entry for MAP_BASE pointer buffers. It views the reference as a MapBaseAllocator
    /// and defers to AllocateMapBaseBuffer, which calls AllocateMapBases.
    /// </summary>
    internal static unsafe MAP_BASE** AllocateMapBase(Std.MapBaseAllocatorRef* a, uint _Count)
    {
        Std.MapBaseAllocator* var_call = (Std.MapBaseAllocator*)a;
        MAP_BASE** var_call1 = AllocateMapBaseBuffer(var_call, _Count);
        MAP_BASE** b = var_call1;
        return b;
    }
    /// <summary>
    /// Resolves through MapBaseMaxCountFor to MapBaseMaxCount, so the result is always 1073741823.
    /// </summary>
    internal static unsafe uint MapBaseMaxLength(Std.MapBaseAllocatorRef* a)
    {
        Std.MapBaseAllocator* var_call = (Std.MapBaseAllocator*)a;
        uint var_call1 = MapBaseMaxCountFor(var_call);
        uint b = var_call1;
        return b;
    }
    /// <summary>
    /// Returns the number of 4-byte entries between the words at offsets 0 and 8 of the struct-item
    /// vector.
    /// </summary>
    internal static unsafe uint DbStructCount(Std.DbStructItemVector* a)
    {
        int adr_lhs = (int)a + 8;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int adr_lhs2 = (*(int*)adr_rhs);
        int var_rv = adr_lhs1 - adr_lhs2;
        int var_rv1 = unchecked(var_rv >> 2);
        uint b = (uint)var_rv1;
        return b;
    }
    /// <summary>
    /// Releases the DB_STRUCT_ITEM pointer buffer with delete and ignores the count.
    /// </summary>
    internal static unsafe void FreeDbStructBuffer(Std.DbStructItemAllocatorBase* a, DB_STRUCT_ITEM** _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// Casts to the base allocator and asks AllocateDbStructBuffer for _Count slots.
    /// </summary>
    internal static unsafe DB_STRUCT_ITEM** AllocateDbStruct(Std.DbStructItemAllocatorRef* a, uint _Count)
    {
        Std.DbStructItemAllocatorBase* var_call = (Std.DbStructItemAllocatorBase*)a;
        DB_STRUCT_ITEM** var_call1 = AllocateDbStructBuffer(var_call, _Count);
        DB_STRUCT_ITEM** b = var_call1;
        return b;
    }
    /// <summary>
    /// Goes through DbStructMaxCountFor and DbStructMaxCount, ending in the constant 1073741823.
    /// </summary>
    internal static unsafe uint DbStructMaxLength(Std.DbStructItemAllocatorRef* a)
    {
        Std.DbStructItemAllocatorBase* var_call = (Std.DbStructItemAllocatorBase*)a;
        uint var_call1 = DbStructMaxCountFor(var_call);
        uint b = var_call1;
        return b;
    }
    /// <summary>
    /// Counts SCH_ORDER_ELEM slots between the words at offsets 0 and 8.
    /// </summary>
    internal static unsafe uint SchOrderCount(Std.SchOrderElemVector* a)
    {
        int adr_lhs = (int)a + 8;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int adr_lhs2 = (*(int*)adr_rhs);
        int var_rv = adr_lhs1 - adr_lhs2;
        int var_rv1 = unchecked(var_rv >> 2);
        uint b = (uint)var_rv1;
        return b;
    }
    /// <summary>
    /// Deletes the schedule-order buffer; only _Ptr is used.
    /// </summary>
    internal static unsafe void FreeSchOrderBuffer(Std.SchOrderVectorBase* a, SCH_ORDER_ELEM** _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// Views the vector as its base and allocates _Count slots through AllocateSchOrderBuffer.
    /// </summary>
    internal static unsafe SCH_ORDER_ELEM** AllocateSchOrder(Std.SchOrderVector* a, uint _Count)
    {
        Std.SchOrderVectorBase* var_call = (Std.SchOrderVectorBase*)a;
        SCH_ORDER_ELEM** var_call1 = AllocateSchOrderBuffer(var_call, _Count);
        SCH_ORDER_ELEM** b = var_call1;
        return b;
    }
    /// <summary>
    /// Answers with SchOrderMaxCount's fixed 1073741823, by way of SchOrderMaxCountFor.
    /// </summary>
    internal static unsafe uint SchOrderMaxLength(Std.SchOrderVector* a)
    {
        Std.SchOrderVectorBase* var_call = (Std.SchOrderVectorBase*)a;
        uint var_call1 = SchOrderMaxCountFor(var_call);
        uint b = var_call1;
        return b;
    }
    /// <summary>
    /// Counts tDB_PhElem slots in 4-byte steps from offset 0 to offset 8.
    /// </summary>
    internal static unsafe uint PhElemCount(Std.PhElemVector* a)
    {
        int adr_lhs = (int)a + 8;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int adr_lhs2 = (*(int*)adr_rhs);
        int var_rv = adr_lhs1 - adr_lhs2;
        int var_rv1 = unchecked(var_rv >> 2);
        uint b = (uint)var_rv1;
        return b;
    }
    /// <summary>
    /// Deletes the PhElem buffer without reading the allocator or the count.
    /// </summary>
    internal static unsafe void FreePhElemBuffer(Std.PhElemAllocatorBase* a, tDB_PhElem** _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// Allocates _Count PhElem slots via the base view and AllocatePhElemBuffer.
    /// </summary>
    internal static unsafe tDB_PhElem** AllocatePhElem(Std.PhElemAllocatorRef* a, uint _Count)
    {
        Std.PhElemAllocatorBase* var_call = (Std.PhElemAllocatorBase*)a;
        tDB_PhElem** var_call1 = AllocatePhElemBuffer(var_call, _Count);
        tDB_PhElem** b = var_call1;
        return b;
    }
    /// <summary>
    /// Returns PhElemMaxCount's constant through PhElemMaxCountFor.
    /// </summary>
    internal static unsafe uint PhElemMaxLength(Std.PhElemAllocatorRef* a)
    {
        Std.PhElemAllocatorBase* var_call = (Std.PhElemAllocatorBase*)a;
        uint var_call1 = PhElemMaxCountFor(var_call);
        uint b = var_call1;
        return b;
    }
    /// <summary>
    /// Counts attribute slots between offsets 0 and 8, dividing the byte gap by 4.
    /// </summary>
    internal static unsafe uint AttribCount(Std.AttribElemVector* a)
    {
        int adr_lhs = (int)a + 8;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int adr_lhs2 = (*(int*)adr_rhs);
        int var_rv = adr_lhs1 - adr_lhs2;
        int var_rv1 = unchecked(var_rv >> 2);
        uint b = (uint)var_rv1;
        return b;
    }
    /// <summary>
    /// Passes the attribute buffer to delete; the count is ignored.
    /// </summary>
    internal static unsafe void FreeAttribBuffer(Std.AttribElemAllocatorBase* a, tDB_AttribElem** _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// Allocates _Count attribute slots through AllocateAttribBuffer on the base view.
    /// </summary>
    internal static unsafe tDB_AttribElem** AllocateAttrib(Std.AttribElemAllocatorRef* a, uint _Count)
    {
        Std.AttribElemAllocatorBase* var_call = (Std.AttribElemAllocatorBase*)a;
        tDB_AttribElem** var_call1 = AllocateAttribBuffer(var_call, _Count);
        tDB_AttribElem** b = var_call1;
        return b;
    }
    /// <summary>
    /// Reports AttribMaxCount's fixed limit, reached via AttribMaxCountFor.
    /// </summary>
    internal static unsafe uint AttribMaxLength(Std.AttribElemAllocatorRef* a)
    {
        Std.AttribElemAllocatorBase* var_call = (Std.AttribElemAllocatorBase*)a;
        uint var_call1 = AttribMaxCountFor(var_call);
        uint b = var_call1;
        return b;
    }
    /// <summary>
    /// Size measured from offset 0 to offset 8, which is the figure AttrValGrowCapacity grows from.
    /// It differs from AttrValCount, which starts at offset 4.
    /// </summary>
    internal static unsafe uint AttrValSize(Std.AttrValElemVector* a)
    {
        int adr_lhs = (int)a + 8;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int adr_lhs2 = (*(int*)adr_rhs);
        int var_rv = adr_lhs1 - adr_lhs2;
        int var_rv1 = unchecked(var_rv >> 2);
        uint b = (uint)var_rv1;
        return b;
    }
    /// <summary>
    /// Final step of the AttrVal release chain: it deletes _Ptr and drops the count.
    /// </summary>
    internal static unsafe void FreeAttrValBuffer(Std.AttrValElemAllocatorBase* a, tDB_AttrValElem** _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// Allocates _Count AttrVal slots via AllocateAttrValBuffer on the base view.
    /// </summary>
    internal static unsafe tDB_AttrValElem** AllocateAttrVal(Std.AttrValElemAllocatorRef* a, uint _Count)
    {
        Std.AttrValElemAllocatorBase* var_call = (Std.AttrValElemAllocatorBase*)a;
        tDB_AttrValElem** var_call1 = AllocateAttrValBuffer(var_call, _Count);
        tDB_AttrValElem** b = var_call1;
        return b;
    }
    /// <summary>
    /// Returns AttrValMaxCount's constant through AttrValMaxCountFor.
    /// </summary>
    internal static unsafe uint AttrValMaxLength(Std.AttrValElemAllocatorRef* a)
    {
        Std.AttrValElemAllocatorBase* var_call = (Std.AttrValElemAllocatorBase*)a;
        uint var_call1 = AttrValMaxCountFor(var_call);
        uint b = var_call1;
        return b;
    }
    /// <summary>
    /// JBtn size from offset 0 to offset 8, the input JBtnGrowCapacity uses.
    /// </summary>
    internal static unsafe uint JBtnSize(Std.JBtnElemVector* a)
    {
        int adr_lhs = (int)a + 8;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int adr_lhs2 = (*(int*)adr_rhs);
        int var_rv = adr_lhs1 - adr_lhs2;
        int var_rv1 = unchecked(var_rv >> 2);
        uint b = (uint)var_rv1;
        return b;
    }
    /// <summary>
    /// Final step of the JBtn release chain: it calls delete on _Ptr only.
    /// </summary>
    internal static unsafe void FreeJBtnBuffer(Std.JBtnElemAllocatorBase* a, tDB_JBtnElem** _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// Allocates _Count JBtn slots through AllocateJBtnBuffer.
    /// </summary>
    internal static unsafe tDB_JBtnElem** AllocateJBtn(Std.JBtnElemAllocatorRef* a, uint _Count)
    {
        Std.JBtnElemAllocatorBase* var_call = (Std.JBtnElemAllocatorBase*)a;
        tDB_JBtnElem** var_call1 = AllocateJBtnBuffer(var_call, _Count);
        tDB_JBtnElem** b = var_call1;
        return b;
    }
    /// <summary>
    /// Resolves to JBtnMaxCount's 1073741823 via JBtnMaxCountFor.
    /// </summary>
    internal static unsafe uint JBtnMaxLength(Std.JBtnElemAllocatorRef* a)
    {
        Std.JBtnElemAllocatorBase* var_call = (Std.JBtnElemAllocatorBase*)a;
        uint var_call1 = JBtnMaxCountFor(var_call);
        uint b = var_call1;
        return b;
    }
    /// <summary>
    /// Schedule size measured from offset 0 to offset 8, the starting point for
    /// ScheduleGrowCapacity.
    /// </summary>
    internal static unsafe uint ScheduleSize(Std.ScheduleVector* a)
    {
        int adr_lhs = (int)a + 8;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int adr_lhs2 = (*(int*)adr_rhs);
        int var_rv = adr_lhs1 - adr_lhs2;
        int var_rv1 = unchecked(var_rv >> 2);
        uint b = (uint)var_rv1;
        return b;
    }
    /// <summary>
    /// Ends the schedule release chain by deleting _Ptr.
    /// </summary>
    internal static unsafe void FreeScheduleBuffer(Std.ScheduleAllocatorBase* a, SCHEDULE** _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// Allocates _Count schedule slots via the base view and AllocateScheduleBuffer.
    /// </summary>
    internal static unsafe SCHEDULE** AllocateSchedule(Std.ScheduleAllocatorRef* a, uint _Count)
    {
        Std.ScheduleAllocatorBase* var_call = (Std.ScheduleAllocatorBase*)a;
        SCHEDULE** var_call1 = AllocateScheduleBuffer(var_call, _Count);
        SCHEDULE** b = var_call1;
        return b;
    }
    /// <summary>
    /// Goes through ScheduleMaxCountFor to the fixed ScheduleMaxCount value.
    /// </summary>
    internal static unsafe uint ScheduleMaxLength(Std.ScheduleAllocatorRef* a)
    {
        Std.ScheduleAllocatorBase* var_call = (Std.ScheduleAllocatorBase*)a;
        uint var_call1 = ScheduleMaxCountFor(var_call);
        uint b = var_call1;
        return b;
    }
    /// <summary>
    /// Network size from offset 0 to offset 8, which NetworkGrowCapacity grows from.
    /// </summary>
    internal static unsafe uint NetworkSize(Std.NetworkVector* a)
    {
        int adr_lhs = (int)a + 8;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int adr_lhs2 = (*(int*)adr_rhs);
        int var_rv = adr_lhs1 - adr_lhs2;
        int var_rv1 = unchecked(var_rv >> 2);
        uint b = (uint)var_rv1;
        return b;
    }
    /// <summary>
    /// Ends the network release chain by deleting _Ptr; the count is unused.
    /// </summary>
    internal static unsafe void FreeNetworkBuffer(Std.NetworkAllocatorBase* a, NETWORK** _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// Allocates _Count NETWORK slots through AllocateNetworkBuffer.
    /// </summary>
    internal static unsafe NETWORK** AllocateNetwork(Std.NetworkAllocatorRef* a, uint _Count)
    {
        Std.NetworkAllocatorBase* var_call = (Std.NetworkAllocatorBase*)a;
        NETWORK** var_call1 = AllocateNetworkBuffer(var_call, _Count);
        NETWORK** b = var_call1;
        return b;
    }
    /// <summary>
    /// Returns NetworkMaxCount's constant by way of NetworkMaxCountFor.
    /// </summary>
    internal static unsafe uint NetworkMaxLength(Std.NetworkAllocatorRef* a)
    {
        Std.NetworkAllocatorBase* var_call = (Std.NetworkAllocatorBase*)a;
        uint var_call1 = NetworkMaxCountFor(var_call);
        uint b = var_call1;
        return b;
    }
    /// <summary>
    /// Clock size from offset 0 to offset 8, which ClockGrowCapacity grows from.
    /// </summary>
    internal static unsafe uint ClockSize(Std.ClockElemVector* a)
    {
        int adr_lhs = (int)a + 8;
        int adr_lhs1 = (*(int*)adr_lhs);
        int adr_rhs = (int)a;
        int adr_lhs2 = (*(int*)adr_rhs);
        int var_rv = adr_lhs1 - adr_lhs2;
        int var_rv1 = unchecked(var_rv >> 2);
        uint b = (uint)var_rv1;
        return b;
    }
    /// <summary>
    /// Ends the clock release chain with delete on _Ptr.
    /// </summary>
    internal static unsafe void FreeClockBuffer(Std.ClockAllocatorBase* a, CLOCK_ELEM** _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }
    /// <summary>
    /// Allocates _Count CLOCK_ELEM slots via AllocateClockBuffer.
    /// </summary>
    internal static unsafe CLOCK_ELEM** AllocateClock(Std.ClockAllocatorRef* a, uint _Count)
    {
        Std.ClockAllocatorBase* var_call = (Std.ClockAllocatorBase*)a;
        CLOCK_ELEM** var_call1 = AllocateClockBuffer(var_call, _Count);
        CLOCK_ELEM** b = var_call1;
        return b;
    }
    /// <summary>
    /// Returns ClockMaxCount's fixed value through ClockMaxCountFor.
    /// </summary>
    internal static unsafe uint ClockMaxLength(Std.ClockAllocatorRef* a)
    {
        Std.ClockAllocatorBase* var_call = (Std.ClockAllocatorBase*)a;
        uint var_call1 = ClockMaxCountFor(var_call);
        uint b = var_call1;
        return b;
    }
    /// <summary>
    /// A fixed cap of 134217727, lower than the 1073741823 returned by the other ...MaxCount
    /// methods in this class. The allocator argument is not read.
    /// </summary>
    internal static unsafe uint UserAttribPropMaxCount(Std.UserAttribAllocator* a)
    {
        uint b = 134217727u;
        return b;
    }
    /// <summary>
    /// Calls AllocateMapBases with _Count and a typed null second argument; the allocator a is not
    /// consulted.
    /// </summary>
    internal static unsafe MAP_BASE** AllocateMapBaseBuffer(Std.MapBaseAllocator* a, uint _Count)
    {
        MAP_BASE** var_call1 = null;
        MAP_BASE** var_call2 = AllocateMapBases(_Count, var_call1);
        MAP_BASE** b = var_call2;
        return b;
    }
    /// <summary>
    /// A single-step pass-through to MapBaseMaxCount.
    /// </summary>
    internal static unsafe uint MapBaseMaxCountFor(Std.MapBaseAllocator* _Al)
    {
        uint var_call = MapBaseMaxCount(_Al);
        uint a = var_call;
        return a;
    }
    /// <summary>
    /// Calls AllocateStructItems with _Count and a null second argument.
    /// </summary>
    internal static unsafe DB_STRUCT_ITEM** AllocateDbStructBuffer(Std.DbStructItemAllocatorBase* a, uint _Count)
    {
        DB_STRUCT_ITEM** var_call1 = null;
        DB_STRUCT_ITEM** var_call2 = AllocateStructItems(_Count, var_call1);
        DB_STRUCT_ITEM** b = var_call2;
        return b;
    }
    /// <summary>
    /// Passes straight through to DbStructMaxCount.
    /// </summary>
    internal static unsafe uint DbStructMaxCountFor(Std.DbStructItemAllocatorBase* _Al)
    {
        uint var_call = DbStructMaxCount(_Al);
        uint a = var_call;
        return a;
    }
    /// <summary>
    /// Calls AllocateSchOrders with _Count and a null second argument.
    /// </summary>
    internal static unsafe SCH_ORDER_ELEM** AllocateSchOrderBuffer(Std.SchOrderVectorBase* a, uint _Count)
    {
        SCH_ORDER_ELEM** var_call1 = null;
        SCH_ORDER_ELEM** var_call2 = AllocateSchOrders(_Count, var_call1);
        SCH_ORDER_ELEM** b = var_call2;
        return b;
    }
    /// <summary>
    /// Passes straight through to SchOrderMaxCount.
    /// </summary>
    internal static unsafe uint SchOrderMaxCountFor(Std.SchOrderVectorBase* _Al)
    {
        uint var_call = SchOrderMaxCount(_Al);
        uint a = var_call;
        return a;
    }
    /// <summary>
    /// Calls AllocatePhElems with _Count and a null second argument.
    /// </summary>
    internal static unsafe tDB_PhElem** AllocatePhElemBuffer(Std.PhElemAllocatorBase* a, uint _Count)
    {
        tDB_PhElem** var_call1 = null;
        tDB_PhElem** var_call2 = AllocatePhElems(_Count, var_call1);
        tDB_PhElem** b = var_call2;
        return b;
    }
    /// <summary>
    /// Passes straight through to PhElemMaxCount.
    /// </summary>
    internal static unsafe uint PhElemMaxCountFor(Std.PhElemAllocatorBase* _Al)
    {
        uint var_call = PhElemMaxCount(_Al);
        uint a = var_call;
        return a;
    }
    /// <summary>
    /// Calls AllocateAttribs with _Count and a null second argument.
    /// </summary>
    internal static unsafe tDB_AttribElem** AllocateAttribBuffer(Std.AttribElemAllocatorBase* a, uint _Count)
    {
        tDB_AttribElem** var_call1 = null;
        tDB_AttribElem** var_call2 = AllocateAttribs(_Count, var_call1);
        tDB_AttribElem** b = var_call2;
        return b;
    }
    /// <summary>
    /// Passes straight through to AttribMaxCount.
    /// </summary>
    internal static unsafe uint AttribMaxCountFor(Std.AttribElemAllocatorBase* _Al)
    {
        uint var_call = AttribMaxCount(_Al);
        uint a = var_call;
        return a;
    }
    /// <summary>
    /// Calls AllocateAttrVals with _Count and a null second argument.
    /// </summary>
    internal static unsafe tDB_AttrValElem** AllocateAttrValBuffer(Std.AttrValElemAllocatorBase* a, uint _Count)
    {
        tDB_AttrValElem** var_call1 = null;
        tDB_AttrValElem** var_call2 = AllocateAttrVals(_Count, var_call1);
        tDB_AttrValElem** b = var_call2;
        return b;
    }
    /// <summary>
    /// Passes straight through to AttrValMaxCount.
    /// </summary>
    internal static unsafe uint AttrValMaxCountFor(Std.AttrValElemAllocatorBase* _Al)
    {
        uint var_call = AttrValMaxCount(_Al);
        uint a = var_call;
        return a;
    }
    /// <summary>
    /// Calls AllocateJBtns with _Count and a null second argument.
    /// </summary>
    internal static unsafe tDB_JBtnElem** AllocateJBtnBuffer(Std.JBtnElemAllocatorBase* a, uint _Count)
    {
        tDB_JBtnElem** var_call1 = null;
        tDB_JBtnElem** var_call2 = AllocateJBtns(_Count, var_call1);
        tDB_JBtnElem** b = var_call2;
        return b;
    }
    /// <summary>
    /// Passes straight through to JBtnMaxCount.
    /// </summary>
    internal static unsafe uint JBtnMaxCountFor(Std.JBtnElemAllocatorBase* _Al)
    {
        uint var_call = JBtnMaxCount(_Al);
        uint a = var_call;
        return a;
    }
    /// <summary>
    /// Calls AllocateSchedules with _Count and a null second argument.
    /// </summary>
    internal static unsafe SCHEDULE** AllocateScheduleBuffer(Std.ScheduleAllocatorBase* a, uint _Count)
    {
        SCHEDULE** var_call1 = null;
        SCHEDULE** var_call2 = AllocateSchedules(_Count, var_call1);
        SCHEDULE** b = var_call2;
        return b;
    }
    /// <summary>
    /// Passes straight through to ScheduleMaxCount.
    /// </summary>
    internal static unsafe uint ScheduleMaxCountFor(Std.ScheduleAllocatorBase* _Al)
    {
        uint var_call = ScheduleMaxCount(_Al);
        uint a = var_call;
        return a;
    }
    /// <summary>
    /// Calls AllocateNetworks with _Count and a null second argument.
    /// </summary>
    internal static unsafe NETWORK** AllocateNetworkBuffer(Std.NetworkAllocatorBase* a, uint _Count)
    {
        NETWORK** var_call1 = null;
        NETWORK** var_call2 = AllocateNetworks(_Count, var_call1);
        NETWORK** b = var_call2;
        return b;
    }
    /// <summary>
    /// Passes straight through to NetworkMaxCount.
    /// </summary>
    internal static unsafe uint NetworkMaxCountFor(Std.NetworkAllocatorBase* _Al)
    {
        uint var_call = NetworkMaxCount(_Al);
        uint a = var_call;
        return a;
    }
    /// <summary>
    /// Calls AllocateClocks with _Count and a null second argument.
    /// </summary>
    internal static unsafe CLOCK_ELEM** AllocateClockBuffer(Std.ClockAllocatorBase* a, uint _Count)
    {
        CLOCK_ELEM** var_call1 = null;
        CLOCK_ELEM** var_call2 = AllocateClocks(_Count, var_call1);
        CLOCK_ELEM** b = var_call2;
        return b;
    }
    /// <summary>
    /// Passes straight through to ClockMaxCount.
    /// </summary>
    internal static unsafe uint ClockMaxCountFor(Std.ClockAllocatorBase* _Al)
    {
        uint var_call = ClockMaxCount(_Al);
        uint a = var_call;
        return a;
    }
    /// <summary>
    /// Views the Ang vector as its base and allocates _Count elements through AllocateAngBuffer.
    /// The matching release is FreeAngBuffer.
    /// </summary>
    internal static unsafe Std.AngElem* AllocateAng(Std.AngVector* a, uint _Count)
    {
        Std.AngVectorBase* var_call = (Std.AngVectorBase*)a;
        Std.AngElem* var_call2 = AllocateAngBuffer(var_call, _Count);
        Std.AngElem* b = var_call2;
        return b;
    }
    /// <summary>
    /// Treats the Bnj allocator as a BnjVectorBase and allocates _Count entries through
    /// AllocateBnjBuffer. The matching release is FreeBnjBuffer.
    /// </summary>
    internal static unsafe Std.BnjElem* AllocateBnj(Std.BnjAllocator* a, uint _Count)
    {
        Std.BnjVectorBase* var_call = (Std.BnjVectorBase*)a;
        Std.BnjElem* var_call2 = AllocateBnjBuffer(var_call, _Count);
        Std.BnjElem* b = var_call2;
        return b;
    }
    /// <summary>
    /// Constant limit of 1073741823, whatever allocator is passed; MapBaseMaxLength ends here.
    /// </summary>
    internal static unsafe uint MapBaseMaxCount(Std.MapBaseAllocator* a)
    {
        uint b = 1073741823u;
        return b;
    }
    /// <summary>
    /// The same fixed limit of 1073741823 for DB_STRUCT_ITEM buffers.
    /// </summary>
    internal static unsafe uint DbStructMaxCount(Std.DbStructItemAllocatorBase* a)
    {
        uint b = 1073741823u;
        return b;
    }
    /// <summary>
    /// The same fixed limit of 1073741823 for schedule-order buffers.
    /// </summary>
    internal static unsafe uint SchOrderMaxCount(Std.SchOrderVectorBase* a)
    {
        uint b = 1073741823u;
        return b;
    }
    /// <summary>
    /// The same fixed limit of 1073741823 for PhElem buffers.
    /// </summary>
    internal static unsafe uint PhElemMaxCount(Std.PhElemAllocatorBase* a)
    {
        uint b = 1073741823u;
        return b;
    }
    /// <summary>
    /// The same fixed limit of 1073741823 for attribute buffers.
    /// </summary>
    internal static unsafe uint AttribMaxCount(Std.AttribElemAllocatorBase* a)
    {
        uint b = 1073741823u;
        return b;
    }
    /// <summary>
    /// The same fixed limit of 1073741823 for AttrVal buffers.
    /// </summary>
    internal static unsafe uint AttrValMaxCount(Std.AttrValElemAllocatorBase* a)
    {
        uint b = 1073741823u;
        return b;
    }
    /// <summary>
    /// The same fixed limit of 1073741823 for JBtn buffers.
    /// </summary>
    internal static unsafe uint JBtnMaxCount(Std.JBtnElemAllocatorBase* a)
    {
        uint b = 1073741823u;
        return b;
    }
    /// <summary>
    /// The same fixed limit of 1073741823 for schedule buffers.
    /// </summary>
    internal static unsafe uint ScheduleMaxCount(Std.ScheduleAllocatorBase* a)
    {
        uint b = 1073741823u;
        return b;
    }
    /// <summary>
    /// The same fixed limit of 1073741823 for network buffers.
    /// </summary>
    internal static unsafe uint NetworkMaxCount(Std.NetworkAllocatorBase* a)
    {
        uint b = 1073741823u;
        return b;
    }
    /// <summary>
    /// The same fixed limit of 1073741823 for clock buffers.
    /// </summary>
    internal static unsafe uint ClockMaxCount(Std.ClockAllocatorBase* a)
    {
        uint b = 1073741823u;
        return b;
    }
    /// <summary>
    /// Gets _Count Ang elements from AllocateNodes with a null second argument.
    /// </summary>
    internal static unsafe Std.AngElem* AllocateAngBuffer(Std.AngVectorBase* a, uint _Count)
    {
        Std.AngElem* var_call = AllocateNodes(_Count, null);
        Std.AngElem* b = var_call;
        return b;
    }
    /// <summary>
    /// Gets _Count Bnj elements from AllocateEntries with a null second argument.
    /// </summary>
    internal static unsafe Std.BnjElem* AllocateBnjBuffer(Std.BnjVectorBase* a, uint _Count)
    {
        Std.BnjElem* var_call = AllocateEntries(_Count, null);
        Std.BnjElem* b = var_call;
        return b;
    }
    /// <summary>
    /// Copies a two-word handle. It reads the File pointer at offset 0 and the Std._Ref_count_base
    /// pointer at offset 4 of _Other, then hands both to AssignFileRef for a. Any reference
    /// bookkeeping is left to AssignFileRef.
    /// </summary>
    internal static unsafe void CopyConstructAli(Std.AliBuffer* a, Std.AliBuffer* _Other)
    {
        AssignFileRef(a, (File*)*(int*)_Other, (Std._Ref_count_base*)*(int*)((nint)_Other + 4));
    }
    /// <summary>
    /// Returns a unchanged. The source vector other is not read, so no state passes between the
    /// two.
    /// </summary>
    internal static unsafe Std.AlsAllocator* AlsFromAllocator(Std.AlsAllocator* a, Std.AngVectorBase* other)
    {
        Std.AlsAllocator* b = a;
        return b;
    }
    /// <summary>
    /// Returns a unchanged and does not read other.
    /// </summary>
    internal static unsafe Std.BkmAllocator* BkmFromAllocator(Std.BkmAllocator* a, Std.BnjVectorBase* other)
    {
        Std.BkmAllocator* b = a;
        return b;
    }
    /// <summary>
    /// Builds a from _Other's two words: the ISqlContextData pointer at offset 0 and the
    /// count-block pointer at offset 4, both passed on to AssignContextDataRef.
    /// </summary>
    internal static unsafe void CopyConstructBkp(Std.BkpBuffer* a, Std.BkpBuffer* _Other)
    {
        AssignContextDataRef(a, (ISqlContextData*)*(int*)_Other, (Std._Ref_count_base*)*(int*)((nint)_Other + 4));
    }
    /// <summary>
    /// Reads the SqlContext pointer at offset 0 and the count-block pointer at offset 4 of _Other,
    /// then assigns them to a through AssignSqlContextRef.
    /// </summary>
    internal static unsafe void CopyConstructBkq(Std.BkqBuffer* a, Std.BkqBuffer* _Other)
    {
        SqlContext* var_call = (SqlContext*)*(int*)_Other;
        Std._Ref_count_base* var_call1 = (Std._Ref_count_base*)*(int*)((nint)_Other + 4);
        AssignSqlContextRef(a, var_call, var_call1);
    }
    /// <summary>
    /// Identity on the pointer: _Val comes back unchanged, and null passes through as null.
    /// </summary>
    internal static unsafe UserAttribProp* UnwrapUserAttribProp(UserAttribProp* _Val)
    {
        UserAttribProp* a = _Val;
        return a;
    }
    /// <summary>
    /// Writes a copy of *b into _Ptr. It views the proxy as the UserAttrib allocator, gets the
    /// source through CopyUserAttribPointer, and lets RelocateUserAttrib place it.
    /// </summary>
    internal static unsafe void CopyInsertUserAttribProp(Std.UserAttribAllocatorProxy* a, UserAttribProp* _Ptr, UserAttribProp* b)
    {
        Std.UserAttribAllocator* var_call = (Std.UserAttribAllocator*)a;
        UserAttribProp* var_call1 = CopyUserAttribPointer(b);
        RelocateUserAttrib(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// Has the same shape as CopyInsertUserAttribProp but uses the Alt helper pair,
    /// CopyUserAttribPointerAlt and RelocateUserAttribAlt.
    /// </summary>
    internal static unsafe void MoveInsertUserAttribProp(Std.UserAttribAllocatorProxy* a, UserAttribProp* _Ptr, UserAttribProp* b)
    {
        Std.UserAttribAllocator* var_call = (Std.UserAttribAllocator*)a;
        UserAttribProp* var_call1 = CopyUserAttribPointerAlt(b);
        RelocateUserAttribAlt(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// Copies the items from _First up to _Last into _Dest. It builds a
    /// Std._Nonscalar_ptr_iterator_tag from _First and _Dest, dispatches to CopyRangeNonscalar, and
    /// returns that call's pointer unchanged.
    /// </summary>
    internal static unsafe UserAttribProp* CopyUserAttribPropRange(UserAttribProp* _First, UserAttribProp* _Last, UserAttribProp* _Dest)
    {
        UserAttribProp* a;
        Std._Nonscalar_ptr_iterator_tag var_call = CreateNonscalarTag(_First, _Dest);
        Std._Nonscalar_ptr_iterator_tag _Cat = var_call;
        UserAttribProp* var_call1 = CopyRangeNonscalar(_First, _Last, _Dest, _Cat);
        a = var_call1;
        UserAttribProp* b = a;
        return b;
    }
    /// <summary>
    /// The logical negation of AllocatorsEqual on the same pair, so the two methods always give
    /// opposite answers.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AllocatorsDiffer(Std.BnjAllocator* _Left, Std.BnjAllocator* _Right)
    {
        bool var_call = AllocatorsEqual(_Left, _Right);
        int var_rv = (!var_call ? 1 : 0);
        bool b = (var_rv != 0);
        return b;
    }
    /// <summary>
    /// Destroys the items from _First to _Last using the proxy allocator. Here the tag is built
    /// from _First and _Last, whereas the copy builds it from _First and _Dest.
    /// </summary>
    internal static unsafe void DestroyUserAttribPropRange(UserAttribProp* _First, UserAttribProp* _Last, Std.UserAttribAllocatorProxy* _Al)
    {
        Std._Nonscalar_ptr_iterator_tag var_call = CreateNonscalarTag(_First, _Last);
        Std._Nonscalar_ptr_iterator_tag _Cat = var_call;
        DestroyRangeNonscalar(_First, _Last, _Al, _Cat);
    }
    /// <summary>
    /// Returns _Arg unchanged and never dereferences it.
    /// </summary>
    internal static unsafe MAP_BASE** UnwrapMapBase(MAP_BASE** _Arg)
    {
        MAP_BASE** a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns the view pointer as given.
    /// </summary>
    internal static unsafe Std.MapBaseVector* UnwrapMapBaseView(Std.MapBaseVector* _Arg)
    {
        Std.MapBaseVector* a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns _Val itself; no copy of the pointed-to data is made here.
    /// </summary>
    internal static unsafe MAP_BASE** UnwrapMapBaseValue(MAP_BASE** _Val)
    {
        MAP_BASE** a = _Val;
        return a;
    }
    /// <summary>
    /// Views the reference as a MapBaseAllocator, takes the source through CopyMapBasePointer, and
    /// places it at _Ptr with RelocateMapBase.
    /// </summary>
    internal static unsafe void CopyInsertMapBase(Std.MapBaseAllocatorRef* a, MAP_BASE** _Ptr, MAP_BASE** b)
    {
        Std.MapBaseAllocator* var_call = (Std.MapBaseAllocator*)a;
        MAP_BASE** var_call1 = CopyMapBasePointer(b);
        RelocateMapBase(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// Uses the Alt counterparts of CopyInsertMapBase for the MAP_BASE slot at _Ptr.
    /// </summary>
    internal static unsafe void MoveInsertMapBase(Std.MapBaseAllocatorRef* a, MAP_BASE** _Ptr, MAP_BASE** b)
    {
        Std.MapBaseAllocator* var_call = (Std.MapBaseAllocator*)a;
        MAP_BASE** var_call1 = CopyMapBasePointerAlt(b);
        RelocateMapBaseAlt(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// Returns _Arg unchanged.
    /// </summary>
    internal static unsafe P_LIST** UnwrapPList(P_LIST** _Arg)
    {
        P_LIST** a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns _Arg unchanged.
    /// </summary>
    internal static unsafe DB_STRUCT_ITEM** UnwrapDbStruct(DB_STRUCT_ITEM** _Arg)
    {
        DB_STRUCT_ITEM** a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns the DbStruct vector pointer unchanged.
    /// </summary>
    internal static unsafe Std.DbStructItemVector* UnwrapDbStructView(Std.DbStructItemVector* _Arg)
    {
        Std.DbStructItemVector* a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns _Val unchanged.
    /// </summary>
    internal static unsafe DB_STRUCT_ITEM** UnwrapDbStructValue(DB_STRUCT_ITEM** _Val)
    {
        DB_STRUCT_ITEM** a = _Val;
        return a;
    }
    /// <summary>
    /// Stores the value taken from b at _Ptr via CopyStructItemPointer and RelocateStructItem, on
    /// the base allocator view.
    /// </summary>
    internal static unsafe void CopyInsertDbStruct(Std.DbStructItemAllocatorRef* a, DB_STRUCT_ITEM** _Ptr, DB_STRUCT_ITEM** b)
    {
        Std.DbStructItemAllocatorBase* var_call = (Std.DbStructItemAllocatorBase*)a;
        DB_STRUCT_ITEM** var_call1 = CopyStructItemPointer(b);
        RelocateStructItem(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// The Alt variant of CopyInsertDbStruct, using CopyStructItemPointerAlt and
    /// RelocateStructItemAlt.
    /// </summary>
    internal static unsafe void MoveInsertDbStruct(Std.DbStructItemAllocatorRef* a, DB_STRUCT_ITEM** _Ptr, DB_STRUCT_ITEM** b)
    {
        Std.DbStructItemAllocatorBase* var_call = (Std.DbStructItemAllocatorBase*)a;
        DB_STRUCT_ITEM** var_call1 = CopyStructItemPointerAlt(b);
        RelocateStructItemAlt(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// Returns _Arg unchanged.
    /// </summary>
    internal static unsafe SCH_ORDER_ELEM** UnwrapSchOrder(SCH_ORDER_ELEM** _Arg)
    {
        SCH_ORDER_ELEM** a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns the vector pointer unchanged.
    /// </summary>
    internal static unsafe Std.SchOrderElemVector* UnwrapSchOrderView(Std.SchOrderElemVector* _Arg)
    {
        Std.SchOrderElemVector* a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns _Val unchanged.
    /// </summary>
    internal static unsafe SCH_ORDER_ELEM** UnwrapSchOrderValue(SCH_ORDER_ELEM** _Val)
    {
        SCH_ORDER_ELEM** a = _Val;
        return a;
    }
    /// <summary>
    /// Places the value taken from b at _Ptr through CopySchOrderPointer and RelocateSchOrder.
    /// </summary>
    internal static unsafe void CopyInsertSchOrder(Std.SchOrderVector* a, SCH_ORDER_ELEM** _Ptr, SCH_ORDER_ELEM** b)
    {
        Std.SchOrderVectorBase* var_call = (Std.SchOrderVectorBase*)a;
        SCH_ORDER_ELEM** var_call1 = CopySchOrderPointer(b);
        RelocateSchOrder(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// The Alt variant for schedule-order slots.
    /// </summary>
    internal static unsafe void MoveInsertSchOrder(Std.SchOrderVector* a, SCH_ORDER_ELEM** _Ptr, SCH_ORDER_ELEM** b)
    {
        Std.SchOrderVectorBase* var_call = (Std.SchOrderVectorBase*)a;
        SCH_ORDER_ELEM** var_call1 = CopySchOrderPointerAlt(b);
        RelocateSchOrderAlt(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// Returns _Arg unchanged.
    /// </summary>
    internal static unsafe tDB_PhElem** UnwrapPhElem(tDB_PhElem** _Arg)
    {
        tDB_PhElem** a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns the vector pointer unchanged.
    /// </summary>
    internal static unsafe Std.PhElemVector* UnwrapPhElemView(Std.PhElemVector* _Arg)
    {
        Std.PhElemVector* a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns _Val unchanged.
    /// </summary>
    internal static unsafe tDB_PhElem** UnwrapPhElemValue(tDB_PhElem** _Val)
    {
        tDB_PhElem** a = _Val;
        return a;
    }
    /// <summary>
    /// Places the PhElem value taken from b at _Ptr via CopyPhElemPointer and RelocatePhElem.
    /// </summary>
    internal static unsafe void CopyInsertPhElem(Std.PhElemAllocatorRef* a, tDB_PhElem** _Ptr, tDB_PhElem** b)
    {
        Std.PhElemAllocatorBase* var_call = (Std.PhElemAllocatorBase*)a;
        tDB_PhElem** var_call1 = CopyPhElemPointer(b);
        RelocatePhElem(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// The Alt variant for PhElem slots.
    /// </summary>
    internal static unsafe void MoveInsertPhElem(Std.PhElemAllocatorRef* a, tDB_PhElem** _Ptr, tDB_PhElem** b)
    {
        Std.PhElemAllocatorBase* var_call = (Std.PhElemAllocatorBase*)a;
        tDB_PhElem** var_call1 = CopyPhElemPointerAlt(b);
        RelocatePhElemAlt(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// Returns _Arg unchanged.
    /// </summary>
    internal static unsafe tDB_AttribElem** UnwrapAttrib(tDB_AttribElem** _Arg)
    {
        tDB_AttribElem** a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns the vector pointer unchanged.
    /// </summary>
    internal static unsafe Std.AttribElemVector* UnwrapAttribView(Std.AttribElemVector* _Arg)
    {
        Std.AttribElemVector* a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns _Val unchanged.
    /// </summary>
    internal static unsafe tDB_AttribElem** UnwrapAttribValue(tDB_AttribElem** _Val)
    {
        tDB_AttribElem** a = _Val;
        return a;
    }
    /// <summary>
    /// Places the attribute value taken from b at _Ptr via CopyAttribPointer and RelocateAttrib.
    /// </summary>
    internal static unsafe void CopyInsertAttrib(Std.AttribElemAllocatorRef* a, tDB_AttribElem** _Ptr, tDB_AttribElem** b)
    {
        Std.AttribElemAllocatorBase* var_call = (Std.AttribElemAllocatorBase*)a;
        tDB_AttribElem** var_call1 = CopyAttribPointer(b);
        RelocateAttrib(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// The Alt variant for attribute slots.
    /// </summary>
    internal static unsafe void MoveInsertAttrib(Std.AttribElemAllocatorRef* a, tDB_AttribElem** _Ptr, tDB_AttribElem** b)
    {
        Std.AttribElemAllocatorBase* var_call = (Std.AttribElemAllocatorBase*)a;
        tDB_AttribElem** var_call1 = CopyAttribPointerAlt(b);
        RelocateAttribAlt(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// Returns _Arg unchanged.
    /// </summary>
    internal static unsafe tDB_AttrValElem** UnwrapAttrVal(tDB_AttrValElem** _Arg)
    {
        tDB_AttrValElem** a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns the vector pointer unchanged.
    /// </summary>
    internal static unsafe Std.AttrValElemVector* UnwrapAttrValView(Std.AttrValElemVector* _Arg)
    {
        Std.AttrValElemVector* a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns _Val unchanged.
    /// </summary>
    internal static unsafe tDB_AttrValElem** UnwrapAttrValValue(tDB_AttrValElem** _Val)
    {
        tDB_AttrValElem** a = _Val;
        return a;
    }
    /// <summary>
    /// Places the AttrVal value taken from b at _Ptr via CopyAttrValPointer and RelocateAttrVal.
    /// </summary>
    internal static unsafe void CopyInsertAttrVal(Std.AttrValElemAllocatorRef* a, tDB_AttrValElem** _Ptr, tDB_AttrValElem** b)
    {
        Std.AttrValElemAllocatorBase* var_call = (Std.AttrValElemAllocatorBase*)a;
        tDB_AttrValElem** var_call1 = CopyAttrValPointer(b);
        RelocateAttrVal(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// The Alt variant for AttrVal slots.
    /// </summary>
    internal static unsafe void MoveInsertAttrVal(Std.AttrValElemAllocatorRef* a, tDB_AttrValElem** _Ptr, tDB_AttrValElem** b)
    {
        Std.AttrValElemAllocatorBase* var_call = (Std.AttrValElemAllocatorBase*)a;
        tDB_AttrValElem** var_call1 = CopyAttrValPointerAlt(b);
        RelocateAttrValAlt(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// Returns _Arg unchanged.
    /// </summary>
    internal static unsafe tDB_JBtnElem** UnwrapJBtn(tDB_JBtnElem** _Arg)
    {
        tDB_JBtnElem** a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns the vector pointer unchanged.
    /// </summary>
    internal static unsafe Std.JBtnElemVector* UnwrapJBtnView(Std.JBtnElemVector* _Arg)
    {
        Std.JBtnElemVector* a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns _Val unchanged.
    /// </summary>
    internal static unsafe tDB_JBtnElem** UnwrapJBtnValue(tDB_JBtnElem** _Val)
    {
        tDB_JBtnElem** a = _Val;
        return a;
    }
    /// <summary>
    /// Places the JBtn value taken from b at _Ptr via CopyJBtnPointer and RelocateJBtn.
    /// </summary>
    internal static unsafe void CopyInsertJBtn(Std.JBtnElemAllocatorRef* a, tDB_JBtnElem** _Ptr, tDB_JBtnElem** b)
    {
        Std.JBtnElemAllocatorBase* var_call = (Std.JBtnElemAllocatorBase*)a;
        tDB_JBtnElem** var_call1 = CopyJBtnPointer(b);
        RelocateJBtn(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// The Alt variant for JBtn slots.
    /// </summary>
    internal static unsafe void MoveInsertJBtn(Std.JBtnElemAllocatorRef* a, tDB_JBtnElem** _Ptr, tDB_JBtnElem** b)
    {
        Std.JBtnElemAllocatorBase* var_call = (Std.JBtnElemAllocatorBase*)a;
        tDB_JBtnElem** var_call1 = CopyJBtnPointerAlt(b);
        RelocateJBtnAlt(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// Returns _Arg unchanged.
    /// </summary>
    internal static unsafe SCHEDULE** UnwrapSchedule(SCHEDULE** _Arg)
    {
        SCHEDULE** a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns the vector pointer unchanged.
    /// </summary>
    internal static unsafe Std.ScheduleVector* UnwrapScheduleView(Std.ScheduleVector* _Arg)
    {
        Std.ScheduleVector* a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns _Val unchanged.
    /// </summary>
    internal static unsafe SCHEDULE** UnwrapScheduleValue(SCHEDULE** _Val)
    {
        SCHEDULE** a = _Val;
        return a;
    }
    /// <summary>
    /// Places the schedule value taken from b at _Ptr via CopySchedulePointer and RelocateSchedule.
    /// </summary>
    internal static unsafe void CopyInsertSchedule(Std.ScheduleAllocatorRef* a, SCHEDULE** _Ptr, SCHEDULE** b)
    {
        Std.ScheduleAllocatorBase* var_call = (Std.ScheduleAllocatorBase*)a;
        SCHEDULE** var_call1 = CopySchedulePointer(b);
        RelocateSchedule(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// The Alt variant for schedule slots.
    /// </summary>
    internal static unsafe void MoveInsertSchedule(Std.ScheduleAllocatorRef* a, SCHEDULE** _Ptr, SCHEDULE** b)
    {
        Std.ScheduleAllocatorBase* var_call = (Std.ScheduleAllocatorBase*)a;
        SCHEDULE** var_call1 = CopySchedulePointerAlt(b);
        RelocateScheduleAlt(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// Returns _Arg unchanged.
    /// </summary>
    internal static unsafe NETWORK** UnwrapNetwork(NETWORK** _Arg)
    {
        NETWORK** a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns the vector pointer unchanged.
    /// </summary>
    internal static unsafe Std.NetworkVector* UnwrapNetworkView(Std.NetworkVector* _Arg)
    {
        Std.NetworkVector* a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns _Val unchanged.
    /// </summary>
    internal static unsafe NETWORK** UnwrapNetworkValue(NETWORK** _Val)
    {
        NETWORK** a = _Val;
        return a;
    }
    /// <summary>
    /// Places the network value taken from b at _Ptr via CopyNetworkPointer and RelocateNetwork.
    /// </summary>
    internal static unsafe void CopyInsertNetwork(Std.NetworkAllocatorRef* a, NETWORK** _Ptr, NETWORK** b)
    {
        Std.NetworkAllocatorBase* var_call = (Std.NetworkAllocatorBase*)a;
        NETWORK** var_call1 = CopyNetworkPointer(b);
        RelocateNetwork(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// The Alt variant for network slots.
    /// </summary>
    internal static unsafe void MoveInsertNetwork(Std.NetworkAllocatorRef* a, NETWORK** _Ptr, NETWORK** b)
    {
        Std.NetworkAllocatorBase* var_call = (Std.NetworkAllocatorBase*)a;
        NETWORK** var_call1 = CopyNetworkPointerAlt(b);
        RelocateNetworkAlt(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// Returns _Arg unchanged.
    /// </summary>
    internal static unsafe CLOCK_ELEM** UnwrapClock(CLOCK_ELEM** _Arg)
    {
        CLOCK_ELEM** a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns the vector pointer unchanged.
    /// </summary>
    internal static unsafe Std.ClockElemVector* UnwrapClockView(Std.ClockElemVector* _Arg)
    {
        Std.ClockElemVector* a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns _Val unchanged.
    /// </summary>
    internal static unsafe CLOCK_ELEM** UnwrapClockValue(CLOCK_ELEM** _Val)
    {
        CLOCK_ELEM** a = _Val;
        return a;
    }
    /// <summary>
    /// Places the clock value taken from b at _Ptr via CopyClockPointer and RelocateClock.
    /// </summary>
    internal static unsafe void CopyInsertClock(Std.ClockAllocatorRef* a, CLOCK_ELEM** _Ptr, CLOCK_ELEM** b)
    {
        Std.ClockAllocatorBase* var_call = (Std.ClockAllocatorBase*)a;
        CLOCK_ELEM** var_call1 = CopyClockPointer(b);
        RelocateClock(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// The Alt variant for clock slots.
    /// </summary>
    internal static unsafe void MoveInsertClock(Std.ClockAllocatorRef* a, CLOCK_ELEM** _Ptr, CLOCK_ELEM** b)
    {
        Std.ClockAllocatorBase* var_call = (Std.ClockAllocatorBase*)a;
        CLOCK_ELEM** var_call1 = CopyClockPointerAlt(b);
        RelocateClockAlt(var_call, _Ptr, var_call1);
    }
    /// <summary>
    /// Returns _Arg unchanged.
    /// </summary>
    internal static unsafe PLAY_X_SET_ELEM** UnwrapPlayXSet(PLAY_X_SET_ELEM** _Arg)
    {
        PLAY_X_SET_ELEM** a = _Arg;
        return a;
    }
    /// <summary>
    /// Returns _Val unchanged, null included.
    /// </summary>
    internal static unsafe Std.AngElem** UnwrapAngValue(Std.AngElem** _Val)
    {
        Std.AngElem** a = _Val;
        return a;
    }
}
