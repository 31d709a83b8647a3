/*
 * Keeps three parallel families of ordered element sets. Each family has a growable vector of
 * element pointers, a sorted record that holds a key type and a key functor, and a node record
 * with an int field at offset 20. It also has accessors that turn intrusive list links back into
 * the arrays that own them. Each vector stores a data pointer at offset 4, a count at 8, a
 * capacity at 12 and a growth step at 16. The matching Initialize routine must run before any
 * Reserve call, because the step is used as a divisor. The Copy routines share element pointers
 * rather than duplicating the elements, while the Move routines hand the buffer over and leave the
 * source empty.
 */
using System;

internal partial class EngineGlobals
{
    /// <summary>
    /// Compares a raw key against the element whose pointer is stored in the slot at el. The
    /// functor block at p_key_func and the key type are passed to FindInSortedTableIndex, and its
    /// result is returned unchanged.
    /// </summary>
    internal static unsafe int CompareKeyToElement(void* key, void* el, void* p_key_func, uint type)
    {
        int ret_val;
        OrderKeyFunctor* src = (OrderKeyFunctor*)p_key_func;

        ret_val = FindInSortedTableIndex(src, *(SCH_ORDER_ELEM**)el, key, type);
        return ret_val;
    } // CompareKeyToElement

    /// <summary>
    /// Orders two element slots. Bit 0x8000 of type requests reverse order and is removed before
    /// the key type is used. For example, type 0x8003 becomes key type 3, and a raw result of 1 is
    /// returned as -1.
    /// </summary>
    internal static unsafe int CompareElements(void* el1, void* el2, void* p_key_func, uint type)
    {
        int result = 0;
        
        int ret_val;
        bool reverse = (type & 0x8000u) != 0;

        type &= ~0x8000u;

        OrderKeyFunctor* src = (OrderKeyFunctor*)p_key_func;
        // The key is taken from the first element only. The second side goes through
        // CompareKeyToElement, so both comparison paths end in FindInSortedTableIndex.
        void* key = FindInSortedTable(src, *(SCH_ORDER_ELEM**)el1, type);

        ret_val = CompareKeyToElement(key, el2, (void*)src, type);
        result = reverse ? -ret_val : ret_val;
        
        return result;
    } // CompareElements

    /// <summary>
    /// The key functor is embedded 28 bytes into the record, just after the key type at offset 24.
    /// The result points into the record itself, so writes through it change the record.
    /// </summary>
    internal static unsafe OrderKeyFunctor* GetKeyFunctor(BesRecord* a)
    {
        OrderKeyFunctor* result_;
        
        result_ = (OrderKeyFunctor*)((nint)a + 28);
        return result_;
    } // GetKeyFunctor

    /// <summary>
    /// Extracts the key of el using the record's own functor and the key type at offset 24, then
    /// passes it to qpw. The third argument is always null here, and same is forwarded to qpw as
    /// given.
    /// </summary>
    internal static unsafe int FindInsertPosition(BesRecord* a, SCH_ORDER_ELEM* el, int* same)
    {
        int retval;
        
        void* key = null;

        retval = qpw(a, FindInSortedTable(GetKeyFunctor(a), el,
                         (uint)(*(int*)((nint)a + 24))), key, same);

        return retval;
    } // FindInsertPosition

    /// <summary>
    /// The body is empty, so calling this hook, OnElementErased or OnElementsSwapped leaves the
    /// record unchanged.
    /// </summary>
    internal static unsafe void OnElementInserted(BesRecord* a, SCH_ORDER_ELEM* element)
    {
    } // OnElementInserted

    internal static unsafe void OnElementErased(BesRecord* a, SCH_ORDER_ELEM* element)
    {
    } // OnElementErased

    internal static unsafe void OnElementsSwapped(BesRecord* a, SCH_ORDER_ELEM* first, SCH_ORDER_ELEM* second)
    {
    }

    /// <summary>
    /// Finds the index through qqc with the arguments 1 and 0. The index is stored only when the
    /// caller's pointer is non-null, so a caller that needs only the element may pass null. The
    /// element is then fetched through qqx at that index.
    /// </summary>
    internal static unsafe SCH_ORDER_ELEM* FindElementByKey(BesRecord* a, void* key, int* index)
    {
        int index_val;

        index_val = qqc(a, key, 1, 0);

        if (index != null)
        {
            *index = index_val;
        }

        SCH_ORDER_ELEM* result = qqx((BerRecord*)a, index_val);
        return result;
    } // FindElementByKey

    /// <summary>
    /// Makes a hold the same slot list as ka. The count is copied first, so that ReserveElemStorage
    /// sizes the buffer for it, and then all count slots are copied in one block. The elements
    /// themselves are shared, not duplicated.
    /// </summary>
    internal static unsafe void CopyTreeFrom(BesRecord* a, BesRecord* ka)
    {
        ClearVector((CursorSet*)a);
        *(int*)((nint)a + 8) = *(int*)((nint)ka + 8);
        ReserveElemStorage((CursorSet*)a);
        // The byte length is count times sizeof(int), which is the slot size this vector uses
        // everywhere, including in the Reserve and memset paths.
        memcpy((void*)*(int*)((nint)a + 4), (void*)*(int*)((nint)ka + 4),
         (uint)(*(int*)((nint)a + 8) * sizeof(int)));

        // a keeps its own key type at offset 24. When that type differs from the source's, qqb is
        // called with a's type, because the slot order was copied from a record keyed differently.
        if (*(int*)((nint)a + 24) != *(int*)((nint)ka + 24))
        {
            qqb(a, (uint)(*(int*)((nint)a + 24)));
        }

        return;
    } // CopyTreeFrom

    /// <summary>
    /// Forwards both records and the three output arrays to szo unchanged.
    /// </summary>
    internal static unsafe void CollectSetDifferences(BesRecord* a, BesRecord* other, T_ARRAY_STD_INT* absent_in_other,
             T_ARRAY_STD_INT* absent_in_this, T_ARRAY_STD_INT* same)
    {
        szo(a, other, absent_in_other, absent_in_this, same);
        return;
    } // CollectSetDifferences

    /// <summary>
    /// Writes on into the int field at offset 20 of the node record.
    /// </summary>
    internal static unsafe void SetRootIndex(BerRecord* a, int on)
    {
        *(int*)((nint)a + 20) = on;
    }

    /// <summary>
    /// qqu runs on a before anything is taken from other. Then the offset-20 field is copied and
    /// the vector is moved, so other ends with no buffer, a count of zero and a capacity of zero.
    /// </summary>
    internal static unsafe void CopyNodeFrom(BerRecord* a, BerRecord* other)
    {
        qqu(a);
        *(int*)((nint)a + 20) = *(int*)((nint)other + 20);
        MoveVectorFrom((CursorSet*)a, (CursorSet*)other);
        return;
    } // CopyNodeFrom
    /// <summary>
    /// Sizes the buffer to the count rounded up to a whole number of growth steps. It shrinks the
    /// buffer as well as growing it, so capacity follows the count in both directions.
    /// </summary>
    internal static unsafe void ReserveElemStorage(CursorSet* a)
    {
        int next_alloc;
        void* alloc;

        // next_alloc rounds the stored capacity in the same way, so a capacity that is already a
        // multiple of the step compares equal to itself.
        next_alloc = (*(int*)((nint)a + 12) != 0
                      ? ((Math.Max(*(int*)((nint)a + 12) - 1, 0))
                         / *(int*)((nint)a + 16) + 1) * *(int*)((nint)a + 16) : 0);

        // Example with a step of 1024: a count of 1500 gives (1499 / 1024 + 1) * 1024 = 2048, a
        // count of 1 gives 1024, and a count of 0 gives 0.
        int def_alloc = *(int*)((nint)a + 8) != 0
                        ? ((Math.Max(*(int*)((nint)a + 8) - 1, 0))
                           / *(int*)((nint)a + 16) + 1) * *(int*)((nint)a + 16) : 0;

        // Nothing changes when the rounded count equals the rounded capacity and the count fits.
        // With a capacity of 2048, counts from 1025 to 2048 take this branch. A count of 100 with
        // a capacity of 4096 rounds to 1024 and reallocates downward.
        if (def_alloc == next_alloc && *(int*)((nint)a + 8) <= *(int*)((nint)a + 12))
        {
        }
        else if (def_alloc != 0)
        {
            // A null buffer is allocated fresh; otherwise realloc resizes it. The returned address
            // and the rounded capacity are stored back into the header.
            alloc = *(int*)((nint)a + 4) != 0
                    ? realloc((void*)*(int*)((nint)a + 4), (uint)(def_alloc * sizeof(int)))
                    : malloc((uint)(def_alloc * sizeof(int)));
            *(int*)((nint)a + 4) = (int)alloc;
            *(int*)((nint)a + 12) = def_alloc;
        }
        else
        {
            // Reached only when the count is zero. The buffer is freed and both the pointer and
            // the capacity are reset, so an empty vector holds no memory.
            free((void*)*(int*)((nint)a + 4));
            *(int*)((nint)a + 4) = 0;
            *(int*)((nint)a + 12) = 0;
        }
    } // ReserveElemStorage

    /// <summary>
    /// Rebuilds a as a slot-by-slot copy of src. a is cleared, qsa is called with the source count,
    /// and each element pointer read through qrs on src is written to the matching qrs slot of a.
    /// Returns a so calls can be chained.
    /// </summary>
    internal static unsafe CursorSet* CopyVectorFrom(CursorSet* a, CursorSet* src)
    {
        ClearVector(a);
        int num_elems = GetVectorCount(src);
        qsa(a, num_elems, 0);

        for (int i = 0; i < num_elems; i++)
        {
            *(SCH_ORDER_ELEM**)(qrs(a, i)) = *(SCH_ORDER_ELEM**)(qrs(src, i));
        }

        CursorSet* result = a;

        return result;
    } // CopyVectorFrom

    /// <summary>
    /// Sets up an empty vector with no buffer and a growth step of 1024 slots. The step must stay
    /// nonzero because ReserveElemStorage divides by it.
    /// </summary>
    internal static unsafe void InitializeVector(CursorSet* a)
    {
        *(int*)((nint)a + 8) = 0;
        *(int*)((nint)a + 12) = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 16) = 1024;
    } // InitializeVector

    internal static unsafe int GetVectorCount(CursorSet* a)
    {
        int result;
        
        result = *(int*)((nint)a + 8);

        return result;
    }

    /// <summary>
    /// Calls qro with position -1 and what, then returns the count read afterwards minus one, which
    /// is the index of the last slot. If the vector is empty at that point, the result is -1.
    /// </summary>
    internal static unsafe int FindLastIndexOf(CursorSet* a, SCH_ORDER_ELEM* what)
    {
        qro(a, -1, what);
        int result = *(int*)((nint)a + 8) - 1;
        return result;
       
    }

    /// <summary>
    /// Calls qrp with position 0 and what. The value returned is the constant 0, whatever qrp does.
    /// </summary>
    internal static unsafe int FindFirstIndexOf(CursorSet* a, SCH_ORDER_ELEM* what)
    {
        qrp(a, 0, what);
        int result = 0;

        return result;
    }

    
    /// <summary>
    /// Setting the count to zero before reserving sends ReserveElemStorage to its free branch, so
    /// clearing also releases the buffer and sets the capacity to zero.
    /// </summary>
    internal static unsafe void ClearVector(CursorSet* a)
    {
        *(int*)((nint)a + 8) = 0;
        ReserveElemStorage(a);
    }

    /// <summary>
    /// Returns the slot address from qrs, so callers can read or overwrite the element pointer in
    /// place.
    /// </summary>
    internal static unsafe SCH_ORDER_ELEM** GetSlotAt(CursorSet* a, int ind)
    {
        SCH_ORDER_ELEM** result = qrs(a, ind);
        return result;
    } // GetSlotAt

    /// <summary>
    /// Reads the data pointer from offset 4. It is null for a vector that was initialized and never
    /// filled, or one that has been cleared.
    /// </summary>
    internal static unsafe SCH_ORDER_ELEM** GetVectorData(CursorSet* a)
    {
        SCH_ORDER_ELEM** result = (SCH_ORDER_ELEM**)*(int*)((nint)a + 4);
        return result;
    }

    /// <summary>
    /// Writes zeros over the first count slots and leaves the count and capacity unchanged. A null
    /// buffer is skipped, which also covers an empty, cleared vector.
    /// </summary>
    internal static unsafe void ZeroVectorData(CursorSet* a)
    {
        SCH_ORDER_ELEM** sa_array_onr = GetVectorData(a);

        if (sa_array_onr == null)
        {
        }
        else
        {
            memset((void*)sa_array_onr, 0,
                   (uint)(*(int*)((nint)a + 8) * sizeof(int)));
        }
    }


    /// <summary>
    /// Gives the same result as CopyVectorFrom but returns nothing. The source count is read twice,
    /// once for qsa and once for the loop bound.
    /// </summary>
    internal static unsafe void AssignVectorElements(CursorSet* a, CursorSet* src_arr)
    {
        ClearVector(a);
        qsa(a, GetVectorCount(src_arr), 0);
        int num_elems = GetVectorCount(src_arr);

        for (int i = 0; i < num_elems; i++)
        {
            *(SCH_ORDER_ELEM**)(qrs(a, i)) = *(SCH_ORDER_ELEM**)(qrs(src_arr, i));
        }
    }

    /// <summary>
    /// Copies num_elems slots from src_array into the address that qsa returns for that count.
    /// src_array must hold at least num_elems pointers.
    /// </summary>
    internal static unsafe void AppendVectorElements(CursorSet* a, SCH_ORDER_ELEM** src_array, int num_elems)
    {
        memcpy((void*)qsa(a, num_elems, 0), (void*)src_array,
               (uint)(num_elems * sizeof(int)));
    }


    /// <summary>
    /// Takes over other's buffer. Clearing a first frees a's own buffer, which would otherwise be
    /// lost when its pointer is overwritten. other ends with no buffer, a count of 0 and a capacity
    /// of 0, but keeps its growth step.
    /// </summary>
    internal static unsafe void MoveVectorFrom(CursorSet* a, CursorSet* other)
    {
        ClearVector(a);
        *(int*)((nint)a + 4) = *(int*)((nint)other + 4);
        *(int*)((nint)a + 8) = *(int*)((nint)other + 8);
        *(int*)((nint)a + 12) = *(int*)((nint)other + 12);
        *(int*)((nint)other + 4) = 0;
        *(int*)((nint)other + 8) = 0;
        *(int*)((nint)other + 12) = 0;
    }


    /// <summary>
    /// Fills the iterator storage supplied by the caller at position 0 and returns the same
    /// pointer. No iterator is allocated.
    /// </summary>
    internal static unsafe CursorSet.Iter* GetVectorBegin(CursorSet* a, CursorSet.Iter* b)
    {
        InitCursor(b, a, 0);
        CursorSet.Iter* result = b;
        return result;
    } // GetVectorBegin

    /// <summary>
    /// Places the iterator at the count, one past the last slot, so a loop starting from the begin
    /// iterator stops before reaching it.
    /// </summary>
    internal static unsafe CursorSet.Iter* GetVectorEnd(CursorSet* a, CursorSet.Iter* b)
    {
        InitCursor(b, a, GetVectorCount(a));
        CursorSet.Iter* result = b;

        return result;
    }

    /// <summary>
    /// The functor has two parts, at offsets 0 and 8, and each is reset by its own init call. a is
    /// returned so calls can be chained.
    /// </summary>
    internal static unsafe OrderKeyFunctor* ResetKeyFunctor(OrderKeyFunctor* a)
    {
        InitSortedTableCore((BcpSlot*)a);
        InitSortedTableIndex((BcqSlot*)((nint)a + 8));

        return a;
    }

    /// <summary>
    /// Reads the count by treating the record as its vector header, the same way GetPhVectorCount
    /// does.
    /// </summary>
    internal static unsafe int GetPhElemCount(BewRecord* a)
    {
        int result;
        
        result = GetPhVectorCount((ArrayHeader*)a);
        return result;
    }

    /// <summary>
    /// Forwards to SetPhRootIndex, which writes on at offset 20.
    /// </summary>
    internal static unsafe void SetPhElemSetFlag(BewRecord* a, int on)
    {
        SetPhRootIndex((BeuRecord*)a, on);
    }
    


    /// <summary>
    /// Delegates to xqw with the element viewed as a KEY_ELEM. GetAttribElemKey makes the same
    /// call.
    /// </summary>
    internal static unsafe void* GetPhElemKey(tDB_PhElem* el, uint key_type)
    {
        void* result = xqw((KEY_ELEM*)el, key_type);
        return result;
    } // GetPhElemKey

    /// <summary>
    /// Works like CompareKeyToElement, but for tDB_PhElem slots and the ordered-table functor.
    /// </summary>
    internal static unsafe int ComparePhKeyToElement(void* key, void* el, void* p_key_func, uint type)
    {
        int ret_val;
        OrderedTableHeader* src = (OrderedTableHeader*)p_key_func;
       
        ret_val = FindInOrderedTableIndex(src, *(tDB_PhElem**)el, key, type);
        return ret_val;
    } // ComparePhKeyToElement

    /// <summary>
    /// Handles the reverse bit the same way as CompareElements: 0x8000 is removed from type, and
    /// the sign of the result is flipped when the bit was set.
    /// </summary>
    internal static unsafe int ComparePhElements(void* el1, void* el2, void* p_key_func, uint type)
    {
        int result = 0;

        int ret_val;
        bool reverse = (type & 0x8000u) != 0;

        type &= ~0x8000u;

        OrderedTableHeader* src = (OrderedTableHeader*)p_key_func;
        void* key = FindInOrderedTable(src, *(tDB_PhElem**)el1, type);

        ret_val = ComparePhKeyToElement(key, el2, (void*)src, type);
        result = reverse ? -ret_val : ret_val;

        return result;
    } // ComparePhElements

    /// <summary>
    /// The functor sits at offset 28, as in GetKeyFunctor, and points into the record rather than
    /// into a copy.
    /// </summary>
    internal static unsafe OrderedTableHeader* GetPhKeyFunctor(BevRecord* a)
    {
        OrderedTableHeader* result_;

        result_ = (OrderedTableHeader*)((nint)a + 28);
        return result_;
    } // GetPhKeyFunctor

    /// <summary>
    /// The key is taken from el through the record's functor and the key type at offset 24, and qts
    /// then picks the position. The third argument is null, and same is forwarded as given.
    /// </summary>
    internal static unsafe int FindPhInsertPosition(BevRecord* a, tDB_PhElem* el, int* same)
    {
        int retval;
          void* key = null;
          
        retval = qts(a, FindInOrderedTable(GetPhKeyFunctor(a), el,
                            (uint)(*(int*)((nint)a + 24))), key, same);

        return retval;

    } // FindPhInsertPosition
    /// <summary>
    /// The body is empty, like the two hooks that follow.
    /// </summary>
    internal static unsafe void OnPhElementInserted(BevRecord* a, tDB_PhElem* element)
    {
    } // OnPhElementInserted
    internal static unsafe void OnPhElementErased(BevRecord* a, tDB_PhElem* element)
    {
    } // OnPhElementErased

    internal static unsafe void OnPhElementsSwapped(BevRecord* a, tDB_PhElem* first, tDB_PhElem* second)
    {
    }

    /// <summary>
    /// Gets the index from qty, stores it only when index is non-null, and fetches the element
    /// through qut.
    /// </summary>
    internal static unsafe tDB_PhElem* FindPhElementByKey(BevRecord* a, void* key, int* index)
    {
        int index_val;

        index_val = qty(a, key, 1, 0);

        if (index != null)
        {
            *index = index_val;
        }

        tDB_PhElem* result = qut((BeuRecord*)a, index_val);
        return result;
    } // FindPhElementByKey

    /// <summary>
    /// Follows the same steps as CopyTreeFrom: the count is copied, storage is reserved, the slots
    /// are block-copied, and qtx is called with a's key type when the two key types differ.
    /// </summary>
    internal static unsafe void CopyPhTreeFrom(BevRecord* a, BevRecord* ka)
    {
        ClearPhVector((ArrayHeader*)a);
        *(int*)((nint)a + 8) = *(int*)((nint)ka + 8);
        ReservePhElemStorage((ArrayHeader*)a);
        memcpy((void*)*(int*)((nint)a + 4), 
            (void*)*(int*)((nint)ka + 4), (uint)(*(int*)((nint)a + 8) * sizeof(int)));

        if (*(int*)((nint)a + 24) != *(int*)((nint)ka + 24))
        {
            qtx(a, (uint)(*(int*)((nint)a + 24)));
        }

        return;
    } // CopyPhTreeFrom

    /// <summary>
    /// Forwards to szr unchanged.
    /// </summary>
    internal static unsafe void CollectPhSetDifferences(BevRecord* a, BevRecord* other, T_ARRAY_STD_INT* absent_in_other,
             T_ARRAY_STD_INT* absent_in_this, T_ARRAY_STD_INT* same)
    {
        szr(a, other, absent_in_other, absent_in_this, same);
        return;
    } // CollectPhSetDifferences

    internal static unsafe void SetPhRootIndex(BeuRecord* a, int on)
    {
        *(int*)((nint)a + 20) = on;
    }

    /// <summary>
    /// quq runs on a first. Then the offset-20 field is copied and the vector is moved out of
    /// other, leaving other empty.
    /// </summary>
    internal static unsafe void CopyPhNodeFrom(BeuRecord* a, BeuRecord* other)
    {
        quq(a);
        *(int*)((nint)a + 20) = *(int*)((nint)other + 20);
        MovePhVectorFrom((ArrayHeader*)a, (ArrayHeader*)other);
        return;
    } // CopyPhNodeFrom
    /// <summary>
    /// Uses the same rounding as ReserveElemStorage, but these vectors use a step of 8192. For
    /// example, a count of 9000 gives (8999 / 8192 + 1) * 8192 = 16384.
    /// </summary>
    internal static unsafe void ReservePhElemStorage(ArrayHeader* a)
    {
        int next_alloc;
        void* alloc;

        next_alloc = (*(int*)((nint)a + 12) != 0
                      ? ((Math.Max(*(int*)((nint)a + 12) - 1, 0))
                         / *(int*)((nint)a + 16) + 1) * *(int*)((nint)a + 16) : 0);

        int def_alloc = *(int*)((nint)a + 8) != 0
                        ? ((Math.Max(*(int*)((nint)a + 8) - 1, 0))
                           / *(int*)((nint)a + 16) + 1) * *(int*)((nint)a + 16) : 0;

        if (def_alloc == next_alloc && *(int*)((nint)a + 8) <= *(int*)((nint)a + 12))
        {
        }
        else if (def_alloc != 0)
        {
            // A null buffer is allocated with malloc; otherwise realloc resizes it. The new
            // address and the rounded capacity are stored.
            alloc = *(int*)((nint)a + 4) != 0
                    ? realloc((void*)*(int*)((nint)a + 4), (uint)(def_alloc * sizeof(int)))
                    : malloc((uint)(def_alloc * sizeof(int)));
            *(int*)((nint)a + 4) = (int)alloc;
            *(int*)((nint)a + 12) = def_alloc;
        }
        else
        {
            // Only a zero count reaches here. The buffer is released, and the pointer and capacity
            // are both reset to zero.
            free((void*)*(int*)((nint)a + 4));
            *(int*)((nint)a + 4) = 0;
            *(int*)((nint)a + 12) = 0;
        }
    } // ReservePhElemStorage

    /// <summary>
    /// Copies slot by slot through qvw and qvo after clearing a, then returns a.
    /// </summary>
    internal static unsafe ArrayHeader* CopyPhVectorFrom(ArrayHeader* a, ArrayHeader* src)
    {
        ClearPhVector(a);
        int num_elems = GetPhVectorCount(src);
        qvw(a, num_elems, 0);

        for (int i = 0; i < num_elems; i++)
        {
            *(tDB_PhElem**)(qvo(a, i)) = *(tDB_PhElem**)(qvo(src, i));
        }

        ArrayHeader* result = a;

        return result;
    } // CopyPhVectorFrom

    /// <summary>
    /// The growth step here is 8192 slots, eight times the step of the order vector.
    /// </summary>
    internal static unsafe void InitializePhVector(ArrayHeader* a)
    {
        *(int*)((nint)a + 8) = 0;
        *(int*)((nint)a + 12) = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 16) = 8192;
    } // InitializePhVector

    internal static unsafe int GetPhVectorCount(ArrayHeader* a)
    {
        int result;
        
        result = *(int*)((nint)a + 8);

        return result;
    }

    /// <summary>
    /// Returns the count minus one, read after qvk runs with position -1.
    /// </summary>
    internal static unsafe int FindLastPhIndexOf(ArrayHeader* a, tDB_PhElem* what)
    {
        qvk(a, -1, what);
        int result = *(int*)((nint)a + 8) - 1;
        return result;
       
    }

    /// <summary>
    /// Returns 0 after qvl runs with position 0.
    /// </summary>
    internal static unsafe int FindFirstPhIndexOf(ArrayHeader* a, tDB_PhElem* what)
    {
        qvl(a, 0, what);
        int result = 0;

        return result;
    }
    
    
    /// <summary>
    /// A zero count makes the reserve call free the buffer.
    /// </summary>
    internal static unsafe void ClearPhVector(ArrayHeader* a)
    {
        *(int*)((nint)a + 8) = 0;
        ReservePhElemStorage(a);
    }

    internal static unsafe tDB_PhElem** GetPhSlotAt(ArrayHeader* a, int ind)
    {
        tDB_PhElem** result = qvo(a, ind);
        return result;
    } // GetPhSlotAt

    internal static unsafe tDB_PhElem** GetPhVectorData(ArrayHeader* a)
    {
        tDB_PhElem** result = (tDB_PhElem**)*(int*)((nint)a + 4);
        return result;
    }

    /// <summary>
    /// Zeros count slots when a buffer exists; the count itself is kept.
    /// </summary>
    internal static unsafe void ZeroPhVectorData(ArrayHeader* a)
    {
        tDB_PhElem** sa_array_onr = GetPhVectorData(a);

        if (sa_array_onr == null)
        {
        }
        else
        {
            memset((void*)sa_array_onr, 0,
                   (uint)(*(int*)((nint)a + 8) * sizeof(int)));
        }
    }


    /// <summary>
    /// The source count is read twice, once for qvw and once for the loop bound.
    /// </summary>
    internal static unsafe void AssignPhVectorElements(ArrayHeader* a, ArrayHeader* src_arr)
    {
        ClearPhVector(a);
        qvw(a, GetPhVectorCount(src_arr), 0);
        int num_elems = GetPhVectorCount(src_arr);

        for (int i = 0; i < num_elems; i++)
        {
            *(tDB_PhElem**)(qvo(a, i)) = *(tDB_PhElem**)(qvo(src_arr, i));
        }
    }

    /// <summary>
    /// The destination is the address that qvw returns for num_elems.
    /// </summary>
    internal static unsafe void AppendPhVectorElements(ArrayHeader* a, tDB_PhElem** src_array, int num_elems)
    {
        memcpy((void*)qvw(a, num_elems, 0), (void*)src_array,
               (uint)(num_elems * sizeof(int)));
    }


    /// <summary>
    /// a's buffer is freed before other's buffer is taken; other ends with no buffer and a count of
    /// zero.
    /// </summary>
    internal static unsafe void MovePhVectorFrom(ArrayHeader* a, ArrayHeader* other)
    {
        ClearPhVector(a);
        *(int*)((nint)a + 4) = *(int*)((nint)other + 4);
        *(int*)((nint)a + 8) = *(int*)((nint)other + 8);
        *(int*)((nint)a + 12) = *(int*)((nint)other + 12);
        *(int*)((nint)other + 4) = 0;
        *(int*)((nint)other + 8) = 0;
        *(int*)((nint)other + 12) = 0;
    }


    /// <summary>
    /// Fills the caller's iterator at position 0; GetPhVectorEnd places it at the count.
    /// </summary>
    internal static unsafe ArrayHeader.Iter* GetPhVectorBegin(ArrayHeader* a, ArrayHeader.Iter* b)
    {
        InitSetIterator(b, a, 0);
        ArrayHeader.Iter* result = b;
        return result;
    } // GetPhVectorBegin

    internal static unsafe ArrayHeader.Iter* GetPhVectorEnd(ArrayHeader* a, ArrayHeader.Iter* b)
    {
        InitSetIterator(b, a, GetPhVectorCount(a));
        ArrayHeader.Iter* result = b;

        return result;
    }

    /// <summary>
    /// Resets the two parts at offsets 0 and 8, then returns a.
    /// </summary>
    internal static unsafe OrderedTableHeader* ResetPhKeyFunctor(OrderedTableHeader* a)
    {
        InitOrderedTableCore((BcvSlot*)a);
        InitOrderedTableIndex((BcwSlot*)((nint)a + 8));

        return a;
    }

    /// <summary>
    /// The list link sits 112 bytes into each tDB_PhArray. Subtracting 112 from the link that xpz
    /// returns gives the start of the array, and a null link stays null instead of becoming a
    /// negative offset.
    /// </summary>
    internal static unsafe tDB_PhArray* GetPhArrayHead(BexList* a)
    {
        CList2ElBs* result_ = xpz((CList2ElBs*)a);
        tDB_PhArray* result = (tDB_PhArray*)(result_ != null ? (nint)result_ - 112 : 0);
        return result;
    } // GetPhArrayHead

    internal static unsafe tDB_PhArray* GetPhArrayTail(BexList* a)
    {
        CList2ElBs* result_ = xqa((CList2ElBs*)a);
        tDB_PhArray* result = (tDB_PhArray*)(result_ != null ? (nint)result_ - 112 : 0);
        return result;
    } // GetPhArrayTail

    internal static unsafe tDB_PhArray* GetPhArrayLast(BexList* a)
    {
        CList2ElBs* result_ = xom((CList2ElBs*)a);
        tDB_PhArray* result = (tDB_PhArray*)(result_ != null ? (nint)result_ - 112 : 0);

        return result;
    }

    internal static unsafe tDB_PhArray* GetPhArrayNext(BexList* a)
    {
        CList2ElBs* result_ = xon((CList2ElBs*)a);
        tDB_PhArray* result = (tDB_PhArray*)(result_ != null ? (nint)result_ - 112 : 0);
        return result;
    } // GetPhArrayNext

    /// <summary>
    /// This overload passes c through to xom and applies the same 112-byte mapping to the result.
    /// </summary>
    internal static unsafe tDB_PhArray* GetPhArrayLast(BexList* a, uint c)
    {
        CList2ElBs* result_ = xom((CList2ElBs*)a, c);
        tDB_PhArray* result = (tDB_PhArray*)(result_ != null ? (nint)result_ - 112 : 0);
        return result;
    }

    internal static unsafe tDB_PhArray* GetPhArrayNext(BexList* a, uint c)
    {
        CList2ElBs* result_ = xon((CList2ElBs*)a, c);
        tDB_PhArray* result = (tDB_PhArray*)(result_ != null ? (nint)result_ - 112 : 0);
        return result;
    }

    /// <summary>
    /// The argument goes through the reverse mapping. p plus 112 is its link, and a null p is
    /// passed to xqb as a null link.
    /// </summary>
    internal static unsafe tDB_PhArray* GetPhArrayPrevious(BexList* a, tDB_PhArray* p)
    {
        CList2ElBs* result_ = xqb((CList2ElBs*)a,
         (CList2ElBs*)(p != null ? (nint)p + 112 : 0));

        tDB_PhArray* result = (tDB_PhArray*)(result_ != null ? (nint)result_ - 112 : 0);
        return result;
    }

    /// <summary>
    /// Maps e to its link for xqc, and maps the returned link back to its array.
    /// </summary>
    internal static unsafe tDB_PhArray* GetPhArraySuccessor(BexList* a, tDB_PhArray* e)
    {
        CList2ElBs* result_ = xqc((CList2ElBs*)a,
             (CList2ElBs*)(e != null ? (nint)e + 112 : 0));

        tDB_PhArray* result = (tDB_PhArray*)(result_ != null ? (nint)result_ - 112 : 0);
        return result;
    } // GetPhArraySuccessor

    /// <summary>
    /// Maps e to its link for xqd, and maps the result back the same way.
    /// </summary>
    internal static unsafe tDB_PhArray* GetPhArrayPredecessor(BexList* a, tDB_PhArray* e)
    {
        CList2ElBs* result_ = xqd((CList2ElBs*)a,
         (CList2ElBs*)(e != null ? (nint)e + 112 : 0));

        tDB_PhArray* result = (tDB_PhArray*)(result_ != null ? (nint)result_ - 112 : 0);
        return result;
    }

    /// <summary>
    /// Wraps xqg; a null link comes back as a null array.
    /// </summary>
    internal static unsafe tDB_PhArray* GetPhArrayLeftChild(BexList* a)
    {
        CList2ElBs* result_ = xqg((CList2ElBs*)a);
        tDB_PhArray* result = (tDB_PhArray*)(result_ != null ? (nint)result_ - 112 : 0);

        return result;
    }

    internal static unsafe tDB_PhArray* GetPhArrayRightChild(BexList* a)
    {
        CList2ElBs* result_ = xqe((CList2ElBs*)a);
        tDB_PhArray* result = (tDB_PhArray*)(result_ != null ? (nint)result_ - 112 : 0);

        return result;
    }

    /// <summary>
    /// Wraps xqf with the same 112-byte mapping.
    /// </summary>
    internal static unsafe tDB_PhArray* GetPhArrayMinimum(BexList* a)
    {
        CList2ElBs* result_ = xqf((CList2ElBs*)a);
        tDB_PhArray* result = (tDB_PhArray*)(result_ != null ? (nint)result_ - 112 : 0);
        return result;
    } // GetPhArrayMinimum

    /// <summary>
    /// h is mapped to its link before xqh runs, and the result is mapped back.
    /// </summary>
    internal static unsafe tDB_PhArray* GetPhArrayMaximum(BexList* a, tDB_PhArray* h)
    {
        CList2ElBs* result_ = xqh((CList2ElBs*)a,
         (CList2ElBs*)(h != null ? (nint)h + 112 : 0));

        tDB_PhArray* result = (tDB_PhArray*)(result_ != null ? (nint)result_ - 112 : 0);
        return result;
    }

    /// <summary>
    /// Reads the count by treating the handle as its vector header.
    /// </summary>
    internal static unsafe int GetAttribElemCount(AttribElemSetHandle* a)
    {
        int result;
        
        result = GetAttribVectorCount((AttribElemVector*)a);
        return result;
    }

    /// <summary>
    /// Forwards to SetAttribRootIndex, which writes on at offset 20.
    /// </summary>
    internal static unsafe void SetAttribElemSetFlag(AttribElemSetHandle* a, int on)
    {
        SetAttribRootIndex((AttribElemSet*)a, on);
    }

    internal static unsafe void* GetAttribElemKey(tDB_AttribElem* el, uint key_type)
    {
        void* result = xqw((KEY_ELEM*)el, key_type);
        return result;
    } // GetAttribElemKey

    /// <summary>
    /// Works like CompareKeyToElement, but for tDB_AttribElem slots and the attribute functor.
    /// </summary>
    internal static unsafe int CompareAttribKeyToElement(void* key, void* el, void* p_key_func, uint type)
    {
        int ret_val;
        AttribKeyFunctor* src = (AttribKeyFunctor*)p_key_func;
      
        ret_val = FindAttributeIndex(src, *(tDB_AttribElem**)el, key, type);
        return ret_val;
    } // CompareAttribKeyToElement

    /// <summary>
    /// Bit 0x8000 reverses the order and is removed from type before the key is extracted from the
    /// first element.
    /// </summary>
    internal static unsafe int CompareAttribElements(void* el1, void* el2, void* p_key_func, uint type)
    {
        int result = 0;

        int ret_val;
        bool reverse = (type & 0x8000u) != 0;

        type &= ~0x8000u;

        AttribKeyFunctor* src = (AttribKeyFunctor*)p_key_func;
        void* key = FindAttribute(src, *(tDB_AttribElem**)el1, type);

        ret_val = CompareAttribKeyToElement(key, el2, (void*)src, type);
        result = reverse ? -ret_val : ret_val;

        return result;
    } // CompareAttribElements

    /// <summary>
    /// The attribute functor is embedded at offset 28 of the tree record.
    /// </summary>
    internal static unsafe AttribKeyFunctor* GetAttribKeyFunctor(AttribElemTree* a)
    {
        AttribKeyFunctor* result_;

        result_ = (AttribKeyFunctor*)((nint)a + 28);
        return result_;
    } // GetAttribKeyFunctor

    /// <summary>
    /// The key comes from el through the tree's functor and the key type at offset 24. qxz then
    /// picks the position, with null as its third argument.
    /// </summary>
    internal static unsafe int FindAttribInsertPosition(AttribElemTree* a, tDB_AttribElem* el, int* same)
    {
        int retval;

        void* key = null;

        retval = qxz(a, FindAttribute(GetAttribKeyFunctor(a), el,
                            (uint)(*(int*)((nint)a + 24))), key, same);

        return retval;
    }

    /// <summary>
    /// The body is empty, like the two hooks that follow.
    /// </summary>
    internal static unsafe void OnAttribElementInserted(AttribElemTree* a, tDB_AttribElem* element)
    {
    } // OnAttribElementInserted
    internal static unsafe void OnAttribElementErased(AttribElemTree* a, tDB_AttribElem* element)
    {
    } // OnAttribElementErased

    internal static unsafe void OnAttribElementsSwapped(AttribElemTree* a, tDB_AttribElem* first, tDB_AttribElem* second)
    {
    }

    /// <summary>
    /// Gets the index from qyf, stores it when index is non-null, and fetches the element through
    /// qza.
    /// </summary>
    internal static unsafe tDB_AttribElem* FindAttribElementByKey(AttribElemTree* a, void* key, int* index)
    {
        int index_val;

        index_val = qyf(a, key, 1, 0);

        if (index != null)
        {
            *index = index_val;
        }

        tDB_AttribElem* result = qza((AttribElemSet*)a, index_val);
        return result;
    } // FindAttribElementByKey

    /// <summary>
    /// Copies the count, reserves storage and block-copies the slots. It then calls qye with a's
    /// own key type when that type differs from ka's.
    /// </summary>
    internal static unsafe void CopyAttribTreeFrom(AttribElemTree* a, AttribElemTree* ka)
    {
        ClearAttribVector((AttribElemVector*)a);
        *(int*)((nint)a + 8) = *(int*)((nint)ka + 8);
        ReserveAttribElemStorage((AttribElemVector*)a);
        memcpy((void*)*(int*)((nint)a + 4), (void*)*(int*)((nint)ka + 4),
         (uint)(*(int*)((nint)a + 8) * sizeof(int)));

        if (*(int*)((nint)a + 24) != *(int*)((nint)ka + 24))
        {
            qye(a, (uint)(*(int*)((nint)a + 24)));
        }

        return;
    } // CopyAttribTreeFrom

    internal static unsafe void CollectAttribSetDifferences(AttribElemTree* a, AttribElemTree* other, T_ARRAY_STD_INT* absent_in_other,
                               T_ARRAY_STD_INT* absent_in_this, T_ARRAY_STD_INT* same)
    {
        // Forwards to szu unchanged.
        szu(a, other, absent_in_other, absent_in_this, same);
        return;
    } // CollectAttribSetDifferences

    internal static unsafe void SetAttribRootIndex(AttribElemSet* a, int on)
    {
        *(int*)((nint)a + 20) = on;
    }


    /// <summary>
    /// qyx runs on a first. Then the offset-20 field is copied and the vector is moved out of
    /// other.
    /// </summary>
    internal static unsafe void CopyAttribNodeFrom(AttribElemSet* a, AttribElemSet* other)
    {
        qyx(a);
        *(int*)((nint)a + 20) = *(int*)((nint)other + 20);
        MoveAttribVectorFrom((AttribElemVector*)a, (AttribElemVector*)other);
        return;
    } // CopyAttribNodeFrom
    /// <summary>
    /// Uses the same round-up-to-step sizing as ReserveElemStorage, with the 8192 step set by
    /// InitializeAttribVector.
    /// </summary>
    internal static unsafe void ReserveAttribElemStorage(AttribElemVector* a)
    {
        int next_alloc;
        void* alloc;

        next_alloc = (*(int*)((nint)a + 12) != 0
                      ? ((Math.Max(*(int*)((nint)a + 12) - 1, 0))
                         / *(int*)((nint)a + 16) + 1) * *(int*)((nint)a + 16) : 0);

        int def_alloc = *(int*)((nint)a + 8) != 0
                        ? ((Math.Max(*(int*)((nint)a + 8) - 1, 0))
                           / *(int*)((nint)a + 16) + 1) * *(int*)((nint)a + 16) : 0;

        if (def_alloc == next_alloc && *(int*)((nint)a + 8) <= *(int*)((nint)a + 12))
        {
        }
        else if (def_alloc != 0)
        {
            alloc = *(int*)((nint)a + 4) != 0
                    ? realloc((void*)*(int*)((nint)a + 4), (uint)(def_alloc * sizeof(int)))
                    : malloc((uint)(def_alloc * sizeof(int)));
            *(int*)((nint)a + 4) = (int)alloc;
            *(int*)((nint)a + 12) = def_alloc;
        }
        else
        {
            // Only a zero count reaches here. The buffer is freed, and the pointer and capacity
            // are reset.
            free((void*)*(int*)((nint)a + 4));
            *(int*)((nint)a + 4) = 0;
            *(int*)((nint)a + 12) = 0;
        }
    } // ReserveAttribElemStorage

    /// <summary>
    /// Copies slot by slot through rad and qzv after clearing a, then returns a.
    /// </summary>
    internal static unsafe AttribElemVector* CopyAttribVectorFrom(AttribElemVector* a, AttribElemVector* src)
    {
        ClearAttribVector(a);
        int num_elems = GetAttribVectorCount(src);
        rad(a, num_elems, 0);

        for (int i = 0; i < num_elems; i++)
        {
            *(tDB_AttribElem**)(qzv(a, i)) = *(tDB_AttribElem**)(qzv(src, i));
        }

        AttribElemVector* result = a;

        return result;
    } // CopyAttribVectorFrom

    /// <summary>
    /// Sets up an empty vector with no buffer and a step of 8192 slots; the step must stay nonzero
    /// for the reserve routine.
    /// </summary>
    internal static unsafe void InitializeAttribVector(AttribElemVector* a)
    {
        *(int*)((nint)a + 8) = 0;
        *(int*)((nint)a + 12) = 0;
        *(int*)((nint)a + 4) = 0;
        *(int*)((nint)a + 16) = 8192;
    } // InitializeAttribVector

    internal static unsafe int GetAttribVectorCount(AttribElemVector* a)
    {
        int result;
        
        result = *(int*)((nint)a + 8);

        return result;
    }

    /// <summary>
    /// Returns the count minus one, read after qzr runs with position -1.
    /// </summary>
    internal static unsafe int FindLastAttribIndexOf(AttribElemVector* a, tDB_AttribElem* what)
    {
        qzr(a, -1, what);
        int result = *(int*)((nint)a + 8) - 1;
        return result;
       
    }

    /// <summary>
    /// Returns 0 after qzs runs with position 0.
    /// </summary>
    internal static unsafe int FindFirstAttribIndexOf(AttribElemVector* a, tDB_AttribElem* what)
    {
        qzs(a, 0, what);
        int result = 0;

        return result;
    }

    
    /// <summary>
    /// A zero count makes the reserve call free the buffer.
    /// </summary>
    internal static unsafe void ClearAttribVector(AttribElemVector* a)
    {
        *(int*)((nint)a + 8) = 0;
        ReserveAttribElemStorage(a);
    }

    internal static unsafe tDB_AttribElem** GetAttribSlotAt(AttribElemVector* a, int ind)
    {
        tDB_AttribElem** result = qzv(a, ind);
        return result;
    } // GetAttribSlotAt

    internal static unsafe tDB_AttribElem** GetAttribVectorData(AttribElemVector* a)
    {
        tDB_AttribElem** result = (tDB_AttribElem**)*(int*)((nint)a + 4);
        return result;
    }

    /// <summary>
    /// Zeros count slots when a buffer exists; the count and capacity are kept.
    /// </summary>
    internal static unsafe void ZeroAttribVectorData(AttribElemVector* a)
    {
        tDB_AttribElem** sa_array_onr = GetAttribVectorData(a);

        if (sa_array_onr == null)
        {
        }
        else
        {
            memset((void*)sa_array_onr, 0,
                   (uint)(*(int*)((nint)a + 8) * sizeof(int)));
        }
    }


    /// <summary>
    /// The source count is read twice, once for rad and once for the loop.
    /// </summary>
    internal static unsafe void AssignAttribVectorElements(AttribElemVector* a, AttribElemVector* src_arr)
    {
        ClearAttribVector(a);
        rad(a, GetAttribVectorCount(src_arr), 0);
        int num_elems = GetAttribVectorCount(src_arr);

        for (int i = 0; i < num_elems; i++)
        {
            *(tDB_AttribElem**)(qzv(a, i)) = *(tDB_AttribElem**)(qzv(src_arr, i));
        }
    }

    /// <summary>
    /// The destination is the address that rad returns for num_elems.
    /// </summary>
    internal static unsafe void AppendAttribVectorElements(AttribElemVector* a, tDB_AttribElem** src_array, int num_elems)
    {
        memcpy((void*)rad(a, num_elems, 0), (void*)src_array,
               (uint)(num_elems * sizeof(int)));
    }


    /// <summary>
    /// a's buffer is freed before other's is taken. other ends with no buffer, a count of zero and
    /// a capacity of zero.
    /// </summary>
    internal static unsafe void MoveAttribVectorFrom(AttribElemVector* a, AttribElemVector* other)
    {
        ClearAttribVector(a);
        *(int*)((nint)a + 4) = *(int*)((nint)other + 4);
        *(int*)((nint)a + 8) = *(int*)((nint)other + 8);
        *(int*)((nint)a + 12) = *(int*)((nint)other + 12);
        *(int*)((nint)other + 4) = 0;
        *(int*)((nint)other + 8) = 0;
        *(int*)((nint)other + 12) = 0;
    }


    /// <summary>
    /// Fills the caller's iterator at position 0; GetAttribVectorEnd places it at the count.
    /// </summary>
    internal static unsafe AttribElemVector.Iter* GetAttribVectorBegin(AttribElemVector* a, AttribElemVector.Iter* b)
    {
        InitSequenceIterator(b, a, 0);
        AttribElemVector.Iter* result = b;
        return result;
    } // GetAttribVectorBegin

    internal static unsafe AttribElemVector.Iter* GetAttribVectorEnd(AttribElemVector* a, AttribElemVector.Iter* b)
    {
        InitSequenceIterator(b, a, GetAttribVectorCount(a));
        AttribElemVector.Iter* result = b;

        return result;
    }

    /// <summary>
    /// Resets the two functor parts at offsets 0 and 8, then returns a.
    /// </summary>
    internal static unsafe AttribKeyFunctor* ResetAttribKeyFunctor(AttribKeyFunctor* a)
    {
        InitAttributeTableCore((AttribKeyCompareState*)a);
        InitAttributeTableIndex((AttribKeyHashState*)((nint)a + 8));

        return a;
    }

    /// <summary>
    /// Attribute arrays also carry their list link 112 bytes in, so the same subtraction recovers
    /// the array from the link that xpz returns.
    /// </summary>
    internal static unsafe tDB_AttribArray* GetAttribArrayHead(AttribArrayList* a)
    {
        CList2ElBs* result_ = xpz((CList2ElBs*)a);
        tDB_AttribArray* result = (tDB_AttribArray*)(result_ != null
                                                      ? (nint)result_ - 112 : 0);
        return result;
    } // GetAttribArrayHead

    internal static unsafe tDB_AttribArray* GetAttribArrayTail(AttribArrayList* a)
    {
        CList2ElBs* result_ = xqa((CList2ElBs*)a);
        tDB_AttribArray* result = (tDB_AttribArray*)(result_ != null
                                                      ? (nint)result_ - 112 : 0);
        return result;
    } // GetAttribArrayTail

    internal static unsafe tDB_AttribArray* GetAttribArrayLast(AttribArrayList* a)
    {
        CList2ElBs* result_ = xom((CList2ElBs*)a);
        tDB_AttribArray* result = (tDB_AttribArray*)(result_ != null
                                                      ? (nint)result_ - 112 : 0);

        return result;
    }

    internal static unsafe tDB_AttribArray* GetAttribArrayNext(AttribArrayList* a)
    {
        CList2ElBs* result_ = xon((CList2ElBs*)a);
        tDB_AttribArray* result = (tDB_AttribArray*)(result_ != null
                                                      ? (nint)result_ - 112 : 0);
        return result;
    } // GetAttribArrayNext

    /// <summary>
    /// This overload passes c through to xom.
    /// </summary>
    internal static unsafe tDB_AttribArray* GetAttribArrayLast(AttribArrayList* a, uint c)
    {
        CList2ElBs* result_ = xom((CList2ElBs*)a, c);
        tDB_AttribArray* result = (tDB_AttribArray*)(result_ != null
                                                      ? (nint)result_ - 112 : 0);
        return result;
    }

    internal static unsafe tDB_AttribArray* GetAttribArrayNext(AttribArrayList* a, uint c)
    {
        CList2ElBs* result_ = xon((CList2ElBs*)a, c);
        tDB_AttribArray* result = (tDB_AttribArray*)(result_ != null
                                                      ? (nint)result_ - 112 : 0);
        return result;
    }

    /// <summary>
    /// A null p becomes a null link for xqb; otherwise p plus 112 is passed.
    /// </summary>
    internal static unsafe tDB_AttribArray* GetAttribArrayPrevious(AttribArrayList* a, tDB_AttribArray* p)
    {
        CList2ElBs* result_ = xqb((CList2ElBs*)a,
         (CList2ElBs*)(p != null ? (nint)p + 112 : 0));

        tDB_AttribArray* result = (tDB_AttribArray*)(result_ != null
                                                      ? (nint)result_ - 112 : 0);
        return result;
    }

    /// <summary>
    /// Maps e to its link for xqc, and maps the returned link back to its array.
    /// </summary>
    internal static unsafe tDB_AttribArray* GetAttribArraySuccessor(AttribArrayList* a, tDB_AttribArray* e)
    {
        CList2ElBs* result_ = xqc((CList2ElBs*)a,
             (CList2ElBs*)(e != null ? (nint)e + 112 : 0));

        tDB_AttribArray* result = (tDB_AttribArray*)(result_ != null
                                                      ? (nint)result_ - 112 : 0);
        return result;
    } // GetAttribArraySuccessor
}
