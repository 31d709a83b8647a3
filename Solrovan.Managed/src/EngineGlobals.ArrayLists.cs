internal partial class EngineGlobals
{
    /// <summary>
    /// Converts between an attribute array and the list link node stored 112 bytes inside it. The
    /// item's address plus 112 is the node handed to xqd, and the node that comes back minus 112 is
    /// its containing tDB_AttribArray. A null item is passed on as a null node, and a null node
    /// comes back as null rather than an address 112 below zero. For example, an item at 5000 is
    /// passed as node 5112, and a returned node at 7112 comes back as item 7000.
    /// </summary>
    internal static unsafe tDB_AttribArray* NextAttribOf(AttribArrayList* list, tDB_AttribArray* item)
    {
        CList2ElBs* found;
        tDB_AttribArray* link;
        if (item != null)
        {
            link = (tDB_AttribArray*)((nint)item + 112);
        }
        else
        {
            link = null;
        }
        found = xqd((CList2ElBs*)list, (CList2ElBs*)link);
        nint address;
        if (found != null)
        {
            address = (nint)found - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttribArray* result = (tDB_AttribArray*)address;
        return result;
    }
    /// <summary>
    /// Applies the same 112-byte offset to the node xqg returns for the list; a null node gives a
    /// null result.
    /// </summary>
    internal static unsafe tDB_AttribArray* FirstAttrib(AttribArrayList* list)
    {
        CList2ElBs* node = xqg((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttribArray* result = (tDB_AttribArray*)address;
        return result;
    }
    /// <summary>
    /// Applies the same 112-byte node-to-item conversion to the node xqe returns; null stays null.
    /// </summary>
    internal static unsafe tDB_AttribArray* LastAttrib(AttribArrayList* list)
    {
        CList2ElBs* node = xqe((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttribArray* result = (tDB_AttribArray*)address;
        return result;
    }
    /// <summary>
    /// Applies the same 112-byte node-to-item conversion to the node xqf returns; null stays null.
    /// </summary>
    internal static unsafe tDB_AttribArray* RootAttrib(AttribArrayList* list)
    {
        CList2ElBs* node = xqf((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttribArray* result = (tDB_AttribArray*)address;
        return result;
    }
    /// <summary>
    /// Maps the item to its node (plus 112) and the node xqh returns back to an item (minus 112).
    /// Null is kept as null in both directions.
    /// </summary>
    internal static unsafe tDB_AttribArray* PrevAttribOf(AttribArrayList* list, tDB_AttribArray* item)
    {
        CList2ElBs* found;
        tDB_AttribArray* link;
        if (item != null)
        {
            link = (tDB_AttribArray*)((nint)item + 112);
        }
        else
        {
            link = null;
        }
        found = xqh((CList2ElBs*)list, (CList2ElBs*)link);
        nint address;
        if (found != null)
        {
            address = (nint)found - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttribArray* result = (tDB_AttribArray*)address;
        return result;
    }
    /// <summary>
    /// Reads the record through the BlockSet layout, so the count returned is the int at offset 8
    /// of the record.
    /// </summary>
    internal static unsafe int GetVectorCount(BfgRecord* record)
    {
        int count = VectorCount((BlockSet*)record);
        return count;
    }
    /// <summary>
    /// Writes the flag through SetFlagOn, so the value lands in the int at offset 20 of the record.
    /// </summary>
    internal static unsafe void SetFlagValue(BfgRecord* record, int on)
    {
        SetFlagOn((BfeRecord*)record, on);
    }
    internal static unsafe void* GetKeyedValue(tDB_AttrValElem* el, uint key_type)
    {
        void* value = xqw((KEY_ELEM*)el, key_type);
        return value;
    }
    /// <summary>
    /// p_key_func is not used as a function here: it is read as the value table header. el points
    /// to a 4-byte slot whose contents are read as the element pointer, so callers pass a slot
    /// address, not the element itself. The int from FindAttrValueIndex is returned unchanged.
    /// </summary>
    internal static unsafe int CompareKeyToElem(void* key, void* el, void* p_key_func, uint type)
    {
        int result;
        AttrValueTableHeader* table = (AttrValueTableHeader*)p_key_func;
        result = FindAttrValueIndex(table, (tDB_AttrValElem*)*(int*)el, key, type);
        return result;
    }
    /// <summary>
    /// Orders two slots by key. The key of el1's element is extracted with FindAttrValue and
    /// compared against el2's element with CompareKeyToElem. Both sides use the same table and the
    /// same cleaned type.
    /// </summary>
    internal static unsafe int CompareElems(void* el1, void* el2, void* p_key_func, uint type)
    {
        int descendingFlag;
        // Bit 32768 of type selects descending order. It is tested here and removed before the
        // type reaches any lookup.
        if ((type & 32768u) != 0u)
        {
            descendingFlag = 1;
        }
        else
        {
            descendingFlag = 0;
        }
        int comparison;
        AttrValueTableHeader* table;
        int result;
        void* key;
        bool descending = descendingFlag != 0;
        // The mask clears only bit 32768, so the lookups see the plain type. For example, type
        // 32771 sets descending and leaves type 3.
        type &= 4294934527u;
        table = (AttrValueTableHeader*)p_key_func;
        key = FindAttrValue(table, (tDB_AttrValElem*)*(int*)el1, type);
        comparison = CompareKeyToElem(key, el2, (void*)table, type);
        int signedComparison;
        // Negating reverses the order. A comparison of 1 becomes -1 when descending, and 0 stays
        // 0, so equal keys stay equal in both directions.
        if (descending)
        {
            signedComparison = -comparison;
        }
        else
        {
            signedComparison = comparison;
        }
        result = signedComparison;
        return result;
    }
    /// <summary>
    /// The value table header lives at offset 28 of the record. FindSameElem reads the same offset.
    /// </summary>
    internal static unsafe AttrValueTableHeader* GetKeyedSet(BffRecord* record)
    {
        AttrValueTableHeader* table = (AttrValueTableHeader*)((nint)record + 28);
        return table;
    }
    internal static unsafe int FindSameElem(BffRecord* record, tDB_AttrValElem* el, int* same)
    {
        void* hint = null;
        // Builds the key from el using the header at offset 28 and the type stored at offset 24 of
        // the record, then hands the key to rcg. The null hint and the caller's same pointer are
        // passed through to rcg, and the index returned is rcg's result unchanged.
        int index = rcg(record, FindAttrValue((AttrValueTableHeader*)((nint)record + 28), el, (uint)(*(int*)((nint)record + 24))), hint, same);
        return index;
    }
    internal static unsafe void OnElemAdded(BffRecord* record, tDB_AttrValElem* elem)
    {
    }
    internal static unsafe void OnElemRemoved(BffRecord* record, tDB_AttrValElem* elem)
    {
    }
    internal static unsafe void OnElemReplaced(BffRecord* record, tDB_AttrValElem* oldElem, tDB_AttrValElem* newElem)
    {
    }
    internal static unsafe tDB_AttrValElem* FindElem(BffRecord* record, void* key, int* index)
    {
        // Passes the key and the argument 1 to rcm to get a position. That position is written
        // through index when index is non-null, and is also used with rdh to fetch the element, so
        // the caller can get both the slot number and its element.
        int position = rcm(record, key, 1, null);
        if (index != null)
        {
            *index = position;
        }
        tDB_AttrValElem* elem = rdh((BfeRecord*)record, position);
        return elem;
    }
    internal static unsafe void CopyTable(BffRecord* target, BffRecord* ka)
    {
        // Emptying the target first releases its buffer through ResizeBuffer, so the resize below
        // starts from no buffer.
        ClearVector((BlockSet*)target);
        *(int*)((nint)target + 8) = *(int*)((nint)ka + 8);
        // With ka's count copied into offset 8, ResizeBuffer makes capacity at least that count,
        // rounded up to target's block size. The memcpy of count times 4 bytes therefore fits.
        ResizeBuffer((BlockSet*)target);
        memcpy((void*)*(int*)((nint)target + 4), (void*)*(int*)((nint)ka + 4), (uint)(*(int*)((nint)target + 8) * 4));
        // Offset 24 is the int that FindSameElem passes as the key type. When target's and ka's
        // values differ, rcl is called with target's own value.
        if (*(int*)((nint)target + 24) != *(int*)((nint)ka + 24))
        {
            rcl(target, (uint)(*(int*)((nint)target + 24)));
        }
    }
    internal static unsafe void DiffTables(BffRecord* table, BffRecord* other, T_ARRAY_STD_INT* absent_in_other, T_ARRAY_STD_INT* absent_in_this, T_ARRAY_STD_INT* same)
    {
        szx(table, other, absent_in_other, absent_in_this, same);
    }
    /// <summary>
    /// Stores the flag at offset 20, the same field CopyFlagged copies between records.
    /// </summary>
    internal static unsafe void SetFlagOn(BfeRecord* record, int on)
    {
        *(int*)((nint)record + 20) = on;
    }
    internal static unsafe void CopyFlagged(BfeRecord* target, BfeRecord* other)
    {
        // rde runs on target before its flag and contents are replaced. MoveFrom then takes
        // other's buffer, leaving other with address, count and capacity all zero.
        rde(target);
        *(int*)((nint)target + 20) = *(int*)((nint)other + 20);
        MoveFrom((BlockSet*)target, (BlockSet*)other);
    }
    /// <summary>
    /// Uses this vector layout: offset 4 holds the buffer address, 8 the element count, 12 the
    /// allocated capacity in slots, and 16 the block size. Each slot is 4 bytes. The buffer is
    /// resized only when the count, rounded up to whole blocks, needs a different number of blocks
    /// than the current capacity.
    /// </summary>
    internal static unsafe void ResizeBuffer(BlockSet* vector)
    {
        int wantedCapacity;
        void* buffer;
        int currentRounded, wantedRounded;
        // Rounds count up to whole blocks as ((count - 1) / block + 1) * block. With block 8192,
        // count 10000 gives 9999 / 8192 = 1, so 2 blocks = 16384 slots; count 1 gives 8192. A
        // count of 0 skips the formula and gives 0.
        if (*(int*)((nint)vector + 8) != 0)
        {
            int lastIndex;
            if (*(int*)((nint)vector + 8) - 1 > 0)
            {
                lastIndex = *(int*)((nint)vector + 8) - 1;
            }
            else
            {
                lastIndex = 0;
            }
            wantedRounded = (lastIndex / *(int*)((nint)vector + 16) + 1) * *(int*)((nint)vector + 16);
        }
        else
        {
            wantedRounded = 0;
        }
        wantedCapacity = wantedRounded;
        // Rounds the current capacity the same way, so a capacity that is not a block multiple is
        // compared by its block count.
        if (*(int*)((nint)vector + 12) != 0)
        {
            int lastSlot;
            if (*(int*)((nint)vector + 12) - 1 > 0)
            {
                lastSlot = *(int*)((nint)vector + 12) - 1;
            }
            else
            {
                lastSlot = 0;
            }
            currentRounded = (lastSlot / *(int*)((nint)vector + 16) + 1) * *(int*)((nint)vector + 16);
        }
        else
        {
            currentRounded = 0;
        }
        int currentCapacity = currentRounded;
        // Does nothing when both values round to the same block count and the capacity already
        // covers the count, for example capacity 16384 with count 12000. The second test catches a
        // capacity that is not a block multiple: with capacity 100, count 200 and block 8192, both
        // round to 8192, but 200 > 100, so the buffer is resized. Shrinking also happens: a count
        // falling to 5000 with capacity 16384 reallocates to 8192 slots.
        if (wantedCapacity == currentCapacity && *(int*)((nint)vector + 8) <= *(int*)((nint)vector + 12))
        {
        }
        else
        {
            if (wantedCapacity != 0)
            {
                // Resizes an existing buffer with realloc and gets a fresh one from malloc
                // otherwise. The size in bytes is slots times 4, and capacity is set to the
                // rounded slot count.
                if (*(int*)((nint)vector + 4) != 0)
                {
                    buffer = realloc((void*)*(int*)((nint)vector + 4), (uint)(wantedCapacity * 4));
                }
                else
                {
                    buffer = malloc((uint)(wantedCapacity * 4));
                }
                *(int*)((nint)vector + 4) = (int)buffer;
                *(int*)((nint)vector + 12) = wantedCapacity;
            }
            else
            {
                // A zero count frees the buffer and zeroes the address and capacity, so an emptied
                // vector owns no memory.
                free((void*)*(int*)((nint)vector + 4));
                *(int*)((nint)vector + 4) = 0;
                *(int*)((nint)vector + 12) = 0;
            }
        }
    }
    /// <summary>
    /// Copies the 4-byte element pointers, not the elements, so both vectors then refer to the same
    /// elements. Target is cleared first, so its old buffer is released before new room is
    /// requested.
    /// </summary>
    internal static unsafe BlockSet* CopyVector(BlockSet* target, BlockSet* src)
    {
        ClearVector(target);
        int index;
        int count = VectorCount(src);
        // Calls rel on target with count before the loop, then writes count slots of target
        // through rec, one per index of src.
        rel(target, count, 0);
        index = 0;
        while (index < count)
        {
            *(int*)rec(target, index) = *(int*)rec(src, index);
            index = index + 1;
        }
        BlockSet* result = target;
        return result;
    }
    /// <summary>
    /// Writes the fields without reading the current buffer address, so it is meant for a vector
    /// that owns no buffer yet. The block size 8192 makes the first allocation 8192 slots (32768
    /// bytes), even for a single element.
    /// </summary>
    internal static unsafe void ResetVector(BlockSet* vector)
    {
        *(int*)((nint)vector + 8) = 0;
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 4) = 0;
        *(int*)((nint)vector + 16) = 8192;
    }
    internal static unsafe int VectorCount(BlockSet* vector)
    {
        int count = *(int*)((nint)vector + 8);
        return count;
    }
    /// <summary>
    /// The returned index is the count at offset 8 minus one, read after rdy returns. It is not the
    /// result of a search in this method, and an empty vector gives -1.
    /// </summary>
    internal static unsafe int LastIndexOf(BlockSet* vector, tDB_AttrValElem* what)
    {
        rdy(vector, -1, what);
        int index = *(int*)((nint)vector + 8) - 1;
        return index;
    }
    /// <summary>
    /// Returns 0 after calling rdz, whatever rdz did.
    /// </summary>
    internal static unsafe int FirstIndexOf(BlockSet* vector, tDB_AttrValElem* what)
    {
        rdz(vector, 0, what);
        int index = 0;
        return index;
    }
    /// <summary>
    /// Setting the count to zero before resizing makes ResizeBuffer take its free path, so clearing
    /// releases the buffer instead of keeping spare capacity.
    /// </summary>
    internal static unsafe void ClearVector(BlockSet* vector)
    {
        *(int*)((nint)vector + 8) = 0;
        ResizeBuffer(vector);
    }
    internal static unsafe tDB_AttrValElem** ElemAt(BlockSet* vector, int ind)
    {
        tDB_AttrValElem** slot = rec(vector, ind);
        return slot;
    }
    /// <summary>
    /// Returns the raw buffer address from offset 4. It is null when the vector owns no buffer, as
    /// after ClearVector, ResetVector or MoveFrom on the source.
    /// </summary>
    internal static unsafe tDB_AttrValElem** DataPointer(BlockSet* vector)
    {
        tDB_AttrValElem** data = (tDB_AttrValElem**)*(int*)((nint)vector + 4);
        return data;
    }
    /// <summary>
    /// Zeroes only the used slots (count times 4 bytes), not spare capacity. With no buffer,
    /// nothing is written.
    /// </summary>
    internal static unsafe void ZeroData(BlockSet* vector)
    {
        tDB_AttrValElem** data = DataPointer(vector);
        if (data == null)
        {
        }
        else
        {
            memset((void*)data, 0, (uint)(*(int*)((nint)vector + 8) * 4));
        }
    }
    /// <summary>
    /// Copies the same way as CopyVector, but returns nothing. The target is cleared before rel is
    /// called, so the copy starts from an empty vector.
    /// </summary>
    internal static unsafe void AssignVector(BlockSet* target, BlockSet* src_arr)
    {
        ClearVector(target);
        rel(target, VectorCount(src_arr), 0);
        int index;
        int count = VectorCount(src_arr);
        index = 0;
        while (index < count)
        {
            *(int*)rec(target, index) = *(int*)rec(src_arr, index);
            index = index + 1;
        }
    }
    /// <summary>
    /// Uses the address rel returns as the destination for num_elems 4-byte slots copied from
    /// src_array. That address must therefore have room for all of them.
    /// </summary>
    internal static unsafe void AppendCopy(BlockSet* vector, tDB_AttrValElem** src_array, int num_elems)
    {
        memcpy((void*)rel(vector, num_elems, 0), (void*)src_array, (uint)(num_elems * 4));
    }
    /// <summary>
    /// Moves ownership of other's buffer to target. Clearing target first frees target's own
    /// buffer, which overwriting its address would otherwise lose. The block size at offset 16 is
    /// not moved, so target keeps its own. Afterwards other has address, count and capacity all
    /// zero. A later ClearVector on other sees both rounded capacities as zero and frees nothing.
    /// </summary>
    internal static unsafe void MoveFrom(BlockSet* target, BlockSet* other)
    {
        ClearVector(target);
        *(int*)((nint)target + 4) = *(int*)((nint)other + 4);
        *(int*)((nint)target + 8) = *(int*)((nint)other + 8);
        *(int*)((nint)target + 12) = *(int*)((nint)other + 12);
        *(int*)((nint)other + 4) = 0;
        *(int*)((nint)other + 8) = 0;
        *(int*)((nint)other + 12) = 0;
    }
    /// <summary>
    /// Sets the iterator at index 0. EndIter sets one at the count, one past the last element, so
    /// the pair covers indices 0 to count - 1.
    /// </summary>
    internal static unsafe BlockSet.Iter* BeginIter(BlockSet* vector, BlockSet.Iter* iter)
    {
        InitBlockIterator(iter, vector, 0);
        BlockSet.Iter* result = iter;
        return result;
    }
    internal static unsafe BlockSet.Iter* EndIter(BlockSet* vector, BlockSet.Iter* iter)
    {
        InitBlockIterator(iter, vector, VectorCount(vector));
        BlockSet.Iter* result = iter;
        return result;
    }
    /// <summary>
    /// Initialises the core part at the header's start and the index part 8 bytes in, then returns
    /// the header so the call can be chained.
    /// </summary>
    internal static unsafe AttrValueTableHeader* ResetHeads(AttrValueTableHeader* header)
    {
        InitAttrValueTableCore((srutil.AttrValueTableCore*)header);
        InitAttrValueTableIndex((srutil.AttrValueTableIndex*)((nint)header + 8));
        return header;
    }
    /// <summary>
    /// Attribute-value arrays use the same 112-byte link offset as attribute arrays. The node xpz
    /// returns minus 112 is the containing tDB_AttrValArray, and null stays null.
    /// </summary>
    internal static unsafe tDB_AttrValArray* FirstAttrValue(AttrValueList* list)
    {
        CList2ElBs* node = xpz((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttrValArray* result = (tDB_AttrValArray*)address;
        return result;
    }
    /// <summary>
    /// Applies the same 112-byte node-to-item conversion to the node xqa returns.
    /// </summary>
    internal static unsafe tDB_AttrValArray* NextAttrValue(AttrValueList* list)
    {
        CList2ElBs* node = xqa((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttrValArray* result = (tDB_AttrValArray*)address;
        return result;
    }
    /// <summary>
    /// Applies the same 112-byte node-to-item conversion to the node xom returns.
    /// </summary>
    internal static unsafe tDB_AttrValArray* LastAttrValue(AttrValueList* list)
    {
        CList2ElBs* node = xom((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttrValArray* result = (tDB_AttrValArray*)address;
        return result;
    }
    /// <summary>
    /// Applies the same 112-byte node-to-item conversion to the node xon returns.
    /// </summary>
    internal static unsafe tDB_AttrValArray* RootAttrValue(AttrValueList* list)
    {
        CList2ElBs* node = xon((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttrValArray* result = (tDB_AttrValArray*)address;
        return result;
    }
    /// <summary>
    /// Passes position to xom unchanged, with no range check here. A null node from xom gives a
    /// null result.
    /// </summary>
    internal static unsafe tDB_AttrValArray* AttrValueAt(AttrValueList* list, uint position)
    {
        CList2ElBs* node = xom((CList2ElBs*)list, position);
        nint address;
        if (node != null)
        {
            address = (nint)node - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttrValArray* result = (tDB_AttrValArray*)address;
        return result;
    }
    /// <summary>
    /// Passes position to xon unchanged. A null node gives null, and any other node is moved back
    /// 112 bytes to its array.
    /// </summary>
    internal static unsafe tDB_AttrValArray* AttrValueAtIndex(AttrValueList* list, uint position)
    {
        CList2ElBs* node = xon((CList2ElBs*)list, position);
        nint address;
        if (node != null)
        {
            address = (nint)node - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttrValArray* result = (tDB_AttrValArray*)address;
        return result;
    }
    /// <summary>
    /// Uses the same item-to-node mapping as NextAttribOf: plus 112 going in, minus 112 coming out,
    /// with null kept as null.
    /// </summary>
    internal static unsafe tDB_AttrValArray* PrevAttrValue(AttrValueList* list, tDB_AttrValArray* item)
    {
        CList2ElBs* found;
        tDB_AttrValArray* link;
        if (item != null)
        {
            link = (tDB_AttrValArray*)((nint)item + 112);
        }
        else
        {
            link = null;
        }
        found = xqb((CList2ElBs*)list, (CList2ElBs*)link);
        nint address;
        if (found != null)
        {
            address = (nint)found - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttrValArray* result = (tDB_AttrValArray*)address;
        return result;
    }
    /// <summary>
    /// Passes the item's node (item plus 112) to xqc and converts the node returned back to an
    /// array.
    /// </summary>
    internal static unsafe tDB_AttrValArray* NextAttrValueOf(AttrValueList* list, tDB_AttrValArray* item)
    {
        CList2ElBs* found;
        tDB_AttrValArray* link;
        if (item != null)
        {
            link = (tDB_AttrValArray*)((nint)item + 112);
        }
        else
        {
            link = null;
        }
        found = xqc((CList2ElBs*)list, (CList2ElBs*)link);
        nint address;
        if (found != null)
        {
            address = (nint)found - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttrValArray* result = (tDB_AttrValArray*)address;
        return result;
    }
    /// <summary>
    /// Passes the item's node to xqd. The result is converted with the same minus-112 offset, so it
    /// is always an array address or null.
    /// </summary>
    internal static unsafe tDB_AttrValArray* PrevAttrValueOf(AttrValueList* list, tDB_AttrValArray* item)
    {
        CList2ElBs* found;
        tDB_AttrValArray* link;
        if (item != null)
        {
            link = (tDB_AttrValArray*)((nint)item + 112);
        }
        else
        {
            link = null;
        }
        found = xqd((CList2ElBs*)list, (CList2ElBs*)link);
        nint address;
        if (found != null)
        {
            address = (nint)found - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttrValArray* result = (tDB_AttrValArray*)address;
        return result;
    }
    /// <summary>
    /// Applies the same 112-byte node-to-item conversion to the node xqg returns for the value
    /// list.
    /// </summary>
    internal static unsafe tDB_AttrValArray* FirstFreeAttrValue(AttrValueList* list)
    {
        CList2ElBs* node = xqg((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttrValArray* result = (tDB_AttrValArray*)address;
        return result;
    }
    internal static unsafe tDB_AttrValArray* LastFreeAttrValue(AttrValueList* list)
    {
        CList2ElBs* node = xqe((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttrValArray* result = (tDB_AttrValArray*)address;
        return result;
    }
    internal static unsafe tDB_AttrValArray* RootFreeAttrValue(AttrValueList* list)
    {
        CList2ElBs* node = xqf((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttrValArray* result = (tDB_AttrValArray*)address;
        return result;
    }
    /// <summary>
    /// Maps the item to its node, calls xqh, and maps the result back to an array. A null item is
    /// passed as a null node.
    /// </summary>
    internal static unsafe tDB_AttrValArray* InsertAttrValueAfter(AttrValueList* list, tDB_AttrValArray* item)
    {
        CList2ElBs* found;
        tDB_AttrValArray* link;
        if (item != null)
        {
            link = (tDB_AttrValArray*)((nint)item + 112);
        }
        else
        {
            link = null;
        }
        found = xqh((CList2ElBs*)list, (CList2ElBs*)link);
        nint address;
        if (found != null)
        {
            address = (nint)found - 112;
        }
        else
        {
            address = 0;
        }
        tDB_AttrValArray* result = (tDB_AttrValArray*)address;
        return result;
    }
    /// <summary>
    /// Stores the flag at offset 20 of this record kind, the field CopyFlaggedJButtons copies.
    /// </summary>
    internal static unsafe void SetFlaggedOn(BfjRecord* record, int on)
    {
        *(int*)((nint)record + 20) = on;
    }
    /// <summary>
    /// Follows the same order as CopyFlagged: rfn runs on target, the flag is copied, and then
    /// target takes other's buffer, leaving other empty.
    /// </summary>
    internal static unsafe void CopyFlaggedJButtons(BfjRecord* target, BfjRecord* other)
    {
        rfn(target);
        *(int*)((nint)target + 20) = *(int*)((nint)other + 20);
        MoveJButtonsFrom((ConditionHeader*)target, (ConditionHeader*)other);
    }
    /// <summary>
    /// Uses the same block rounding and layout as ResizeBuffer. ResetJButtonVector sets the block
    /// size for this vector to 256. Count 300 gives 299 / 256 = 1, so 512 slots (2048 bytes); count
    /// 256 gives 255 / 256 = 0, so 256 slots. Count 0 frees the buffer.
    /// </summary>
    internal static unsafe void ResizeJButtonBuffer(ConditionHeader* vector)
    {
        int wantedCapacity;
        void* buffer;
        int currentRounded, wantedRounded;
        if (*(int*)((nint)vector + 8) != 0)
        {
            int lastIndex;
            if (*(int*)((nint)vector + 8) - 1 > 0)
            {
                lastIndex = *(int*)((nint)vector + 8) - 1;
            }
            else
            {
                lastIndex = 0;
            }
            wantedRounded = (lastIndex / *(int*)((nint)vector + 16) + 1) * *(int*)((nint)vector + 16);
        }
        else
        {
            wantedRounded = 0;
        }
        wantedCapacity = wantedRounded;
        if (*(int*)((nint)vector + 12) != 0)
        {
            int lastSlot;
            if (*(int*)((nint)vector + 12) - 1 > 0)
            {
                lastSlot = *(int*)((nint)vector + 12) - 1;
            }
            else
            {
                lastSlot = 0;
            }
            currentRounded = (lastSlot / *(int*)((nint)vector + 16) + 1) * *(int*)((nint)vector + 16);
        }
        else
        {
            currentRounded = 0;
        }
        int currentCapacity = currentRounded;
        if (wantedCapacity == currentCapacity && *(int*)((nint)vector + 8) <= *(int*)((nint)vector + 12))
        {
        }
        else
        {
            if (wantedCapacity != 0)
            {
                if (*(int*)((nint)vector + 4) != 0)
                {
                    buffer = realloc((void*)*(int*)((nint)vector + 4), (uint)(wantedCapacity * 4));
                }
                else
                {
                    buffer = malloc((uint)(wantedCapacity * 4));
                }
                *(int*)((nint)vector + 4) = (int)buffer;
                *(int*)((nint)vector + 12) = wantedCapacity;
            }
            else
            {
                free((void*)*(int*)((nint)vector + 4));
                *(int*)((nint)vector + 4) = 0;
                *(int*)((nint)vector + 12) = 0;
            }
        }
    }
    /// <summary>
    /// Copies button pointers slot by slot through rgt and rgl, after clearing target. Only the
    /// 4-byte pointers are copied.
    /// </summary>
    internal static unsafe ConditionHeader* CopyJButtonVector(ConditionHeader* target, ConditionHeader* src)
    {
        ClearJButtonVector(target);
        int index;
        int count = JButtonVectorCount(src);
        rgt(target, count, 0);
        index = 0;
        while (index < count)
        {
            *(int*)rgl(target, index) = *(int*)rgl(src, index);
            index = index + 1;
        }
        ConditionHeader* result = target;
        return result;
    }
    /// <summary>
    /// Prepares a vector that owns no buffer, with block size 256, so capacity grows in steps of
    /// 256 slots.
    /// </summary>
    internal static unsafe void ResetJButtonVector(ConditionHeader* vector)
    {
        *(int*)((nint)vector + 8) = 0;
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 4) = 0;
        *(int*)((nint)vector + 16) = 256;
    }
    internal static unsafe int JButtonVectorCount(ConditionHeader* vector)
    {
        int count = *(int*)((nint)vector + 8);
        return count;
    }
    /// <summary>
    /// Returns the count minus one, read after rgh returns. An empty vector gives -1.
    /// </summary>
    internal static unsafe int LastJButtonIndex(ConditionHeader* vector, tDB_JBtnElem* what)
    {
        rgh(vector, -1, what);
        int index = *(int*)((nint)vector + 8) - 1;
        return index;
    }
    internal static unsafe int FirstJButtonIndex(ConditionHeader* vector, tDB_JBtnElem* what)
    {
        rgi(vector, 0, what);
        int index = 0;
        return index;
    }
    /// <summary>
    /// A zero count makes ResizeJButtonBuffer free the buffer and zero the address and capacity.
    /// </summary>
    internal static unsafe void ClearJButtonVector(ConditionHeader* vector)
    {
        *(int*)((nint)vector + 8) = 0;
        ResizeJButtonBuffer(vector);
    }
    internal static unsafe tDB_JBtnElem** JButtonAt(ConditionHeader* vector, int ind)
    {
        tDB_JBtnElem** slot = rgl(vector, ind);
        return slot;
    }
    internal static unsafe tDB_JBtnElem** JButtonData(ConditionHeader* vector)
    {
        tDB_JBtnElem** data = (tDB_JBtnElem**)*(int*)((nint)vector + 4);
        return data;
    }
    /// <summary>
    /// Zeroes only count times 4 bytes of the used slots. It skips the write when no buffer exists.
    /// </summary>
    internal static unsafe void ZeroJButtonData(ConditionHeader* vector)
    {
        tDB_JBtnElem** data = JButtonData(vector);
        if (data == null)
        {
        }
        else
        {
            memset((void*)data, 0, (uint)(*(int*)((nint)vector + 8) * 4));
        }
    }
    /// <summary>
    /// Clears target, calls rgt with the source count, then writes that many slots through rgl.
    /// </summary>
    internal static unsafe void AssignJButtons(ConditionHeader* target, ConditionHeader* src_arr)
    {
        ClearJButtonVector(target);
        rgt(target, JButtonVectorCount(src_arr), 0);
        int index;
        int count = JButtonVectorCount(src_arr);
        index = 0;
        while (index < count)
        {
            *(int*)rgl(target, index) = *(int*)rgl(src_arr, index);
            index = index + 1;
        }
    }
    /// <summary>
    /// The address rgt returns receives num_elems 4-byte pointers from src_array.
    /// </summary>
    internal static unsafe void AppendJButtons(ConditionHeader* vector, tDB_JBtnElem** src_array, int num_elems)
    {
        memcpy((void*)rgt(vector, num_elems, 0), (void*)src_array, (uint)(num_elems * 4));
    }
    /// <summary>
    /// Frees target's own buffer before taking other's address, count and capacity. Other is then
    /// zeroed, so only target refers to the buffer. The block size stays with each vector.
    /// </summary>
    internal static unsafe void MoveJButtonsFrom(ConditionHeader* target, ConditionHeader* other)
    {
        ClearJButtonVector(target);
        *(int*)((nint)target + 4) = *(int*)((nint)other + 4);
        *(int*)((nint)target + 8) = *(int*)((nint)other + 8);
        *(int*)((nint)target + 12) = *(int*)((nint)other + 12);
        *(int*)((nint)other + 4) = 0;
        *(int*)((nint)other + 8) = 0;
        *(int*)((nint)other + 12) = 0;
    }
    /// <summary>
    /// Begin sits at index 0 and EndJButtonIter at the count, so an empty vector gives equal begin
    /// and end positions.
    /// </summary>
    internal static unsafe ConditionHeader.Iter* BeginJButtonIter(ConditionHeader* vector, ConditionHeader.Iter* iter)
    {
        InitNodeIterator(iter, vector, 0);
        ConditionHeader.Iter* result = iter;
        return result;
    }
    internal static unsafe ConditionHeader.Iter* EndJButtonIter(ConditionHeader* vector, ConditionHeader.Iter* iter)
    {
        InitNodeIterator(iter, vector, JButtonVectorCount(vector));
        ConditionHeader.Iter* result = iter;
        return result;
    }
    /// <summary>
    /// Button arrays keep their link node 24 bytes in, not 112. The node xpz returns minus 24 is
    /// the containing tDB_JBtnArray, and null stays null.
    /// </summary>
    internal static unsafe tDB_JBtnArray* JButtonRoot(BfkList* list)
    {
        CList2ElBs* node = xpz((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 24;
        }
        else
        {
            address = 0;
        }
        tDB_JBtnArray* result = (tDB_JBtnArray*)address;
        return result;
    }
    internal static unsafe tDB_JBtnArray* NextJButtonArray(BfkList* list)
    {
        CList2ElBs* node = xqa((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 24;
        }
        else
        {
            address = 0;
        }
        tDB_JBtnArray* result = (tDB_JBtnArray*)address;
        return result;
    }
    internal static unsafe tDB_JBtnArray* LastJButtonArray(BfkList* list)
    {
        CList2ElBs* node = xom((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 24;
        }
        else
        {
            address = 0;
        }
        tDB_JBtnArray* result = (tDB_JBtnArray*)address;
        return result;
    }
    internal static unsafe tDB_JBtnArray* RootJButtonArray(BfkList* list)
    {
        CList2ElBs* node = xon((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 24;
        }
        else
        {
            address = 0;
        }
        tDB_JBtnArray* result = (tDB_JBtnArray*)address;
        return result;
    }
    internal static unsafe tDB_JBtnArray* JButtonArrayAt(BfkList* list, uint position)
    {
        CList2ElBs* node = xom((CList2ElBs*)list, position);
        nint address;
        if (node != null)
        {
            address = (nint)node - 24;
        }
        else
        {
            address = 0;
        }
        tDB_JBtnArray* result = (tDB_JBtnArray*)address;
        return result;
    }
    internal static unsafe tDB_JBtnArray* JButtonArrayAtIndex(BfkList* list, uint position)
    {
        CList2ElBs* node = xon((CList2ElBs*)list, position);
        nint address;
        if (node != null)
        {
            address = (nint)node - 24;
        }
        else
        {
            address = 0;
        }
        tDB_JBtnArray* result = (tDB_JBtnArray*)address;
        return result;
    }
    /// <summary>
    /// The item plus 24 is the node passed to xqb, and the node returned minus 24 is the
    /// neighbouring array. Null is preserved both ways.
    /// </summary>
    internal static unsafe tDB_JBtnArray* NextJButtonOf(BfkList* list, tDB_JBtnArray* item)
    {
        CList2ElBs* found;
        tDB_JBtnArray* link;
        if (item != null)
        {
            link = (tDB_JBtnArray*)((nint)item + 24);
        }
        else
        {
            link = null;
        }
        found = xqb((CList2ElBs*)list, (CList2ElBs*)link);
        nint address;
        if (found != null)
        {
            address = (nint)found - 24;
        }
        else
        {
            address = 0;
        }
        tDB_JBtnArray* result = (tDB_JBtnArray*)address;
        return result;
    }
    /// <summary>
    /// Uses the same 24-byte mapping around xqc.
    /// </summary>
    internal static unsafe tDB_JBtnArray* PrevJButtonOf(BfkList* list, tDB_JBtnArray* item)
    {
        CList2ElBs* found;
        tDB_JBtnArray* link;
        if (item != null)
        {
            link = (tDB_JBtnArray*)((nint)item + 24);
        }
        else
        {
            link = null;
        }
        found = xqc((CList2ElBs*)list, (CList2ElBs*)link);
        nint address;
        if (found != null)
        {
            address = (nint)found - 24;
        }
        else
        {
            address = 0;
        }
        tDB_JBtnArray* result = (tDB_JBtnArray*)address;
        return result;
    }
    /// <summary>
    /// Uses the same 24-byte mapping around xqd, so the result is an array address or null.
    /// </summary>
    internal static unsafe tDB_JBtnArray* InsertJButtonAfter(BfkList* list, tDB_JBtnArray* item)
    {
        CList2ElBs* found;
        tDB_JBtnArray* link;
        if (item != null)
        {
            link = (tDB_JBtnArray*)((nint)item + 24);
        }
        else
        {
            link = null;
        }
        found = xqd((CList2ElBs*)list, (CList2ElBs*)link);
        nint address;
        if (found != null)
        {
            address = (nint)found - 24;
        }
        else
        {
            address = 0;
        }
        tDB_JBtnArray* result = (tDB_JBtnArray*)address;
        return result;
    }
    internal static unsafe tDB_JBtnArray* FirstFreeJButton(BfkList* list)
    {
        CList2ElBs* node = xqg((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 24;
        }
        else
        {
            address = 0;
        }
        tDB_JBtnArray* result = (tDB_JBtnArray*)address;
        return result;
    }
    internal static unsafe tDB_JBtnArray* LastFreeJButton(BfkList* list)
    {
        CList2ElBs* node = xqe((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 24;
        }
        else
        {
            address = 0;
        }
        tDB_JBtnArray* result = (tDB_JBtnArray*)address;
        return result;
    }
    internal static unsafe tDB_JBtnArray* RootFreeJButton(BfkList* list)
    {
        CList2ElBs* node = xqf((CList2ElBs*)list);
        nint address;
        if (node != null)
        {
            address = (nint)node - 24;
        }
        else
        {
            address = 0;
        }
        tDB_JBtnArray* result = (tDB_JBtnArray*)address;
        return result;
    }
    /// <summary>
    /// Uses the same 24-byte mapping around xqh.
    /// </summary>
    internal static unsafe tDB_JBtnArray* PrevFreeJButtonOf(BfkList* list, tDB_JBtnArray* item)
    {
        CList2ElBs* found;
        tDB_JBtnArray* link;
        if (item != null)
        {
            link = (tDB_JBtnArray*)((nint)item + 24);
        }
        else
        {
            link = null;
        }
        found = xqh((CList2ElBs*)list, (CList2ElBs*)link);
        nint address;
        if (found != null)
        {
            address = (nint)found - 24;
        }
        else
        {
            address = 0;
        }
        tDB_JBtnArray* result = (tDB_JBtnArray*)address;
        return result;
    }
    /// <summary>
    /// Client elements are cast directly to and from list nodes with no offset, so the link node
    /// sits at the start of tDB_ClientElem. The array accessors above, by contrast, shift by 112 or
    /// 24 bytes.
    /// </summary>
    internal static unsafe tDB_ClientElem* ClientRoot(BflList* list)
    {
        tDB_ClientElem* client = (tDB_ClientElem*)xpz((CList2ElBs*)list);
        return client;
    }
    internal static unsafe tDB_ClientElem* NextClient(BflList* list)
    {
        tDB_ClientElem* client = (tDB_ClientElem*)xqa((CList2ElBs*)list);
        return client;
    }
    internal static unsafe tDB_ClientElem* LastClient(BflList* list)
    {
        tDB_ClientElem* client = (tDB_ClientElem*)xom((CList2ElBs*)list);
        return client;
    }
    internal static unsafe tDB_ClientElem* RootClient(BflList* list)
    {
        tDB_ClientElem* client = (tDB_ClientElem*)xon((CList2ElBs*)list);
        return client;
    }
    internal static unsafe tDB_ClientElem* ClientAt(BflList* list, uint position)
    {
        tDB_ClientElem* client = (tDB_ClientElem*)xom((CList2ElBs*)list, position);
        return client;
    }
    internal static unsafe tDB_ClientElem* ClientAtIndex(BflList* list, uint position)
    {
        tDB_ClientElem* client = (tDB_ClientElem*)xon((CList2ElBs*)list, position);
        return client;
    }
    /// <summary>
    /// Passes the item itself as the node, and the node returned is the client, because no offset
    /// is involved.
    /// </summary>
    internal static unsafe tDB_ClientElem* NextClientOf(BflList* list, tDB_ClientElem* item)
    {
        tDB_ClientElem* client = (tDB_ClientElem*)xqb((CList2ElBs*)list, (CList2ElBs*)item);
        return client;
    }
    internal static unsafe tDB_ClientElem* PrevClientOf(BflList* list, tDB_ClientElem* item)
    {
        tDB_ClientElem* client = (tDB_ClientElem*)xqc((CList2ElBs*)list, (CList2ElBs*)item);
        return client;
    }
    internal static unsafe tDB_ClientElem* InsertClientAfter(BflList* list, tDB_ClientElem* item)
    {
        tDB_ClientElem* client = (tDB_ClientElem*)xqd((CList2ElBs*)list, (CList2ElBs*)item);
        return client;
    }
    internal static unsafe tDB_ClientElem* FirstFreeClient(BflList* list)
    {
        tDB_ClientElem* client = (tDB_ClientElem*)xqg((CList2ElBs*)list);
        return client;
    }
    internal static unsafe tDB_ClientElem* LastFreeClient(BflList* list)
    {
        tDB_ClientElem* client = (tDB_ClientElem*)xqe((CList2ElBs*)list);
        return client;
    }
    internal static unsafe tDB_ClientElem* RootFreeClient(BflList* list)
    {
        tDB_ClientElem* client = (tDB_ClientElem*)xqf((CList2ElBs*)list);
        return client;
    }
    internal static unsafe tDB_ClientElem* PrevFreeClientOf(BflList* list, tDB_ClientElem* item)
    {
        tDB_ClientElem* client = (tDB_ClientElem*)xqh((CList2ElBs*)list, (CList2ElBs*)item);
        return client;
    }
    /// <summary>
    /// Reads the first answer while the holder's critical section is held, but tests for null after
    /// releasing it. The result therefore describes the list as it was at the lookup.
    /// </summary>
    internal static unsafe int IsAnswerEmpty(AnswerHolder* holder)
    {
        EnterCriticalSection(holder);
        int result;
        // The answer list sits at offset 72 of the holder.
        tDB_AnswerElem* first = GetFirstAnswer((AnswerList2*)((nint)holder + 72));
        LeaveCriticalSection(holder);
        int empty;
        if (first == null)
        {
            empty = 1;
        }
        else
        {
            empty = 0;
        }
        result = empty;
        return result;
    }
    internal static unsafe int AnswerCount(AnswerHolder* holder)
    {
        EnterCriticalSection(holder);
        int result;
        // 72 + 4 is the base part of the answer list: the list starts at 72, and its CList2Base is
        // 4 bytes into it, the same +4 every AnswerList2 accessor below uses. The count is read
        // under the lock.
        int count = (int)xse((CList2Base*)((nint)holder + 72 + 4));
        LeaveCriticalSection(holder);
        result = count;
        return result;
    }
    /// <summary>
    /// AnswerList2 accessors all work on the CList2Base 4 bytes into the list. Answer elements are
    /// cast directly, with no offset.
    /// </summary>
    internal static unsafe tDB_AnswerElem* FirstAnswer(AnswerList2* list)
    {
        tDB_AnswerElem* answer = (tDB_AnswerElem*)xrq((CList2Base*)((nint)list + 4));
        return answer;
    }
    internal static unsafe tDB_AnswerElem* InsertAnswerBefore(AnswerList2* list, tDB_AnswerElem* where, tDB_AnswerElem* what)
    {
        tDB_AnswerElem* answer = (tDB_AnswerElem*)xrt((CList2Base*)((nint)list + 4), (CList2ElBs*)where, (CList2ElBs*)what);
        return answer;
    }
    internal static unsafe tDB_AnswerElem* RemoveAnswerAt(AnswerList2* list, tDB_AnswerElem* where, tDB_AnswerElem* what)
    {
        tDB_AnswerElem* answer = (tDB_AnswerElem*)xru((CList2Base*)((nint)list + 4), (CList2ElBs*)where, (CList2ElBs*)what);
        return answer;
    }
    /// <summary>
    /// Passes a null where to xrt, the same call InsertAnswerBefore makes with a caller-supplied
    /// where. Returns the list, so calls can be chained.
    /// </summary>
    internal static unsafe AnswerList2* AddAnswer(AnswerList2* list, tDB_AnswerElem* answer)
    {
        xrt((CList2Base*)((nint)list + 4), null, (CList2ElBs*)answer);
        AnswerList2* result = list;
        return result;
    }
    internal static unsafe tDB_AnswerElem* NextAnswerOf(AnswerList2* list, tDB_AnswerElem* what)
    {
        tDB_AnswerElem* answer = (tDB_AnswerElem*)xrv((CList2Base*)((nint)list + 4), (CList2ElBs*)what);
        return answer;
    }
    internal static unsafe tDB_AnswerElem* PrevAnswerOf(AnswerList2* list, tDB_AnswerElem* what)
    {
        tDB_AnswerElem* answer = (tDB_AnswerElem*)xrw((CList2Base*)((nint)list + 4), (CList2ElBs*)what);
        return answer;
    }
    internal static unsafe tDB_AnswerElem* RemoveAnswer(AnswerList2* list, tDB_AnswerElem* what)
    {
        tDB_AnswerElem* answer = (tDB_AnswerElem*)xry((CList2Base*)((nint)list + 4), (CList2ElBs*)what);
        return answer;
    }
    internal static unsafe void ClearAnswers(AnswerList2* list)
    {
        xrx((CList2Base*)((nint)list + 4));
    }
    internal static unsafe void ResetAnswers(AnswerList2* list)
    {
        xrz((CList2Base*)((nint)list + 4));
    }
    /// <summary>
    /// Does nothing when target and _Right are the same object. Otherwise sce runs on target before
    /// scd reads _Right. The guard keeps sce from acting on the source before it is read.
    /// </summary>
    internal static unsafe Std.StdSetBase* AssignSetBase(Std.StdSetBase* target, Std.StdSetBase* _Right)
    {
        if ((nint)target != (nint)_Right)
        {
            sce((Std.ClientListHeader*)target);
            scd((Std.ClientListHeader*)target, (Std.ClientListHeader*)_Right);
        }
        Std.StdSetBase* result = target;
        return result;
    }
    /// <summary>
    /// Uses the critical section at offset 8 of the holder. UnlockHolder releases the same section,
    /// so each LockHolder must be matched by one UnlockHolder.
    /// </summary>
    internal static unsafe void LockHolder(ClientListBase* holder)
    {
        xtn((CRIT_SEC*)((nint)holder + 8), uint.MaxValue);
    }
    internal static unsafe void UnlockHolder(ClientListBase* holder)
    {
        xto((CRIT_SEC*)((nint)holder + 8));
    }
    /// <summary>
    /// Uses the same snapshot pattern as IsAnswerEmpty, with the holder's lock at offset 8 and the
    /// client list at offset 72. It returns 1 for empty and 0 otherwise.
    /// </summary>
    internal static unsafe int IsClientHolderEmpty(ClientListBase* holder)
    {
        LockHolder(holder);
        int result;
        tDB_ClientElem* first = GetFirstClient((BfpRecord*)((nint)holder + 72));
        UnlockHolder(holder);
        int empty;
        if (first == null)
        {
            empty = 1;
        }
        else
        {
            empty = 0;
        }
        result = empty;
        return result;
    }
    internal static unsafe int HolderCount(ClientListBase* holder)
    {
        LockHolder(holder);
        int result;
        // Reads the count under the lock from the base part 4 bytes into the list at offset 72, as
        // AnswerCount does for answers.
        int count = (int)xse((CList2Base*)((nint)holder + 72 + 4));
        UnlockHolder(holder);
        result = count;
        return result;
    }
}
