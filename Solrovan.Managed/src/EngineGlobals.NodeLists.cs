internal partial class EngineGlobals
{
    /// <summary>
    /// Translates between each SCH_SEND_ELEM and the list link 4 bytes into it, and between the
    /// AvtBase and the list base 4 bytes into it, before calling xrt. The link xrt returns is
    /// shifted back by 4 to give the element. For example, an element at 0x1000 is passed as
    /// 0x1004, and a returned 0x1004 comes back as 0x1000.
    /// </summary>
    internal static unsafe SCH_SEND_ELEM* InsertBeforeNode(AvtBase* list, SCH_SEND_ELEM* where, SCH_SEND_ELEM* what)
    {
        void* element;
        SCH_SEND_ELEM* _param;
        SCH_SEND_ELEM* _param_1;

        // Null stays null instead of being offset, so a missing element is never turned into
        // address 4.
        if (what != null)
        {
            _param_1 = (SCH_SEND_ELEM*)((long)(void*)(what) + 4L);
        }
        else
        {
            _param_1 = null;
        }

        if (where != null)
        {
            _param = (SCH_SEND_ELEM*)((long)(void*)(where) + 4L);
        }
        else
        {
            _param = null;
        }

        element = xrt((CList2Base*)((long)(void*)(list) + 4L), (CList2ElBs*)_param, (CList2ElBs*)_param_1);
        // Only a non-null link is shifted back by 4. A null result stays null, so callers can test
        // the returned element against null.
        SCH_SEND_ELEM* result = (SCH_SEND_ELEM*)(void*)((element != null) ? (((long)(void*)(element)) - 4L) : 0L);
        return result;
    }

    /// <summary>
    /// Uses the same address translation as InsertBeforeNode, with the list, position and new
    /// element passed in the same order, but the call goes to xru.
    /// </summary>
    internal static unsafe SCH_SEND_ELEM* InsertAfterNode(AvtBase* list, SCH_SEND_ELEM* where, SCH_SEND_ELEM* what)
    {
        void* element;
        SCH_SEND_ELEM* _param;
        SCH_SEND_ELEM* _param_1;

        if (what != null)
        {
            _param_1 = (SCH_SEND_ELEM*)((long)(void*)(what) + 4L);
        }
        else
        {
            _param_1 = null;
        }

        if (where != null)
        {
            _param = (SCH_SEND_ELEM*)((long)(void*)(where) + 4L);
        }
        else
        {
            _param = null;
        }

        element = xru((CList2Base*)((long)(void*)(list) + 4L), (CList2ElBs*)_param, (CList2ElBs*)_param_1);
        SCH_SEND_ELEM* result = (SCH_SEND_ELEM*)(void*)((element != null) ? (((long)(void*)(element)) - 4L) : 0L);
        return result;
    }

    /// <summary>
    /// Passes null as the position to xrt, the routine InsertBeforeNode uses, and discards its
    /// result. The list pointer itself is returned so calls can be chained.
    /// </summary>
    internal static unsafe AvtBase* PrependNode(AvtBase* list, SCH_SEND_ELEM* e)
    {
        SCH_SEND_ELEM* _param;
        AvtBase* result;

        if (e != null)
        {
            _param = (SCH_SEND_ELEM*)((long)(void*)(e) + 4L);
        }
        else
        {
            _param = null;
        }

        xrt((CList2Base*)((long)(void*)(list) + 4L), null, (CList2ElBs*)_param);
        result = list;
        return result;
    }

    /// <summary>
    /// Every lookup here follows one pattern. It offsets the element by 4 into its link, passes it
    /// with the list base at offset 4, and maps the returned link back while keeping null as null.
    /// FindNode uses xrv, FindPrevNode uses xrw and FindNextNode uses xry.
    /// </summary>
    internal static unsafe SCH_SEND_ELEM* FindNode(AvtBase* list, SCH_SEND_ELEM* what)
    {
        void* element;
        SCH_SEND_ELEM* _param;

        if (what != null)
        {
            _param = (SCH_SEND_ELEM*)((long)(void*)(what) + 4L);
        }
        else
        {
            _param = null;
        }

        // The list base is always taken 4 bytes into the AvtBase, whatever the element argument
        // is.
        element = xrv((CList2Base*)((long)(void*)(list) + 4L), (CList2ElBs*)_param);
        SCH_SEND_ELEM* result = (SCH_SEND_ELEM*)(void*)((element != null) ? (((long)(void*)(element)) - 4L) : 0L);
        return result;
    }

    internal static unsafe SCH_SEND_ELEM* FindPrevNode(AvtBase* list, SCH_SEND_ELEM* what)
    {
        void* element;
        SCH_SEND_ELEM* _param;

        if (what != null)
        {
            _param = (SCH_SEND_ELEM*)((long)(void*)(what) + 4L);
        }
        else
        {
            _param = null;
        }

        element = xrw((CList2Base*)((long)(void*)(list) + 4L), (CList2ElBs*)_param);
        SCH_SEND_ELEM* result = (SCH_SEND_ELEM*)(void*)((element != null) ? (((long)(void*)(element)) - 4L) : 0L);
        return result;
    }

    internal static unsafe SCH_SEND_ELEM* FindNextNode(AvtBase* list, SCH_SEND_ELEM* what)
    {
        void* element;
        SCH_SEND_ELEM* _param;

        if (what != null)
        {
            _param = (SCH_SEND_ELEM*)((long)(void*)(what) + 4L);
        }
        else
        {
            _param = null;
        }

        element = xry((CList2Base*)((long)(void*)(list) + 4L), (CList2ElBs*)_param);
        SCH_SEND_ELEM* result = (SCH_SEND_ELEM*)(void*)((element != null) ? (((long)(void*)(element)) - 4L) : 0L);
        return result;
    }

    /// <summary>
    /// Clear and Release both act on the list base at offset 4, through two different routines, xrx
    /// and xrz.
    /// </summary>
    internal static unsafe void ClearNodeList(AvtBase* list)
    {
        xrx((CList2Base*)((long)(void*)(list) + 4L));
    }

    internal static unsafe void ReleaseNodeList(AvtBase* list)
    {
        xrz((CList2Base*)((long)(void*)(list) + 4L));
    }

    /// <summary>
    /// The begin iterator starts at the send that BaseLastSend returns and the end iterator at
    /// null, so a forward walk is finished once its position compares equal to null.
    /// </summary>
    internal static unsafe AvtBase.Iter* GetNodeBeginIter(AvtBase* list, AvtBase.Iter* iter)
    {
        pco(iter, BaseLastSend(list));
        return iter;
    }

    internal static unsafe AvtBase.Iter* GetNodeEndIter(AvtBase* list, AvtBase.Iter* iter)
    {
        pco(iter, null);
        return iter;
    }

    /// <summary>
    /// The reverse pair mirrors the forward one: it begins at BaseTerminalSend and ends at null.
    /// </summary>
    internal static unsafe AvtBase.RIter* GetNodeReverseBegin(AvtBase* list, AvtBase.RIter* iter)
    {
        pcp(iter, BaseTerminalSend(list));
        return iter;
    }

    internal static unsafe AvtBase.RIter* GetNodeReverseEnd(AvtBase* list, AvtBase.RIter* iter)
    {
        pcp(iter, null);
        return iter;
    }

    /// <summary>
    /// The flag byte at offset 4 is copied first; the int value at offset 0 is then copied only
    /// while that flag is set, so an empty optional leaves the target's own value in place.
    /// </summary>
    internal static unsafe OptionalInt* CopyOptionalInt(OptionalInt* target, OptionalInt* src)
    {
        *(byte*)((long)(void*)(target) + 4L) = *(byte*)((long)(void*)(src) + 4L);
        // The test reads the byte just copied, so it checks the source's flag. When that flag is
        // clear, the target keeps its old int but now reports no value.
        if (*(byte*)((long)(void*)(target) + 4L) != 0)
        {
            *(int*)target = *(int*)src;
        }
        // Returns the target so the copy can be used inside an expression, the way an assignment
        // can.
        return target;
    }

    /// <summary>
    /// Delegates the work to par and returns the target for chaining.
    /// </summary>
    internal static unsafe OptionalInt* SetOptionalInt(OptionalInt* target, int* src)
    {
        par(target, src);
        return target;
    }

    /// <summary>
    /// Reads only the flag byte at offset 4. The int at offset 0 is never looked at and may hold a
    /// stale value while the flag is zero.
    /// </summary>
    internal static unsafe bool HasOptionalValue(OptionalInt* value)
    {
        return *(byte*)((long)(void*)(value) + 4L) != 0;
    }

    /// <summary>
    /// Sets the flag to 1 without writing the value, so the int at offset 0 keeps whatever it held
    /// before. A meaningful value has to be stored separately.
    /// </summary>
    internal static unsafe void MarkOptionalSet(OptionalInt* value)
    {
        *(byte*)((long)(void*)(value) + 4L) = 1;
    }

    /// <summary>
    /// pat is applied to the holder first, and then pkp receives the holder and other. Swapping the
    /// two calls would apply pat to the state that pkp has just produced.
    /// </summary>
    internal static unsafe Std.FlagHolder* CopyStateHolder(Std.FlagHolder* holder, Std.FlagHolder* other)
    {
        pat((Std.StateBase*)holder);
        pkp((Std.StateBase*)holder, (Std.StateBase*)other);
        return holder;
    }

    internal static unsafe void ResetStateHolder(Std.FlagHolder* holder)
    {
        pav((Std.StateBase*)holder);
    }

    /// <summary>
    /// Reports assigned whenever pau returns a non-null pointer for the holder. Nothing else is
    /// checked.
    /// </summary>
    internal static unsafe bool IsStateAssigned(Std.FlagHolder* holder)
    {
        return pau((Std.StateBase*)holder) != null;
    }

    /// <summary>
    /// Delegates to paw with the source bounds and returns the value for chaining.
    /// </summary>
    internal static unsafe FlaggedValue* SetFlaggedFromSource(FlaggedValue* value, NativeStrings.Bounds* src)
    {
        paw(value, src);
        return value;
    }

    /// <summary>
    /// Uses the same flag layout as OptionalInt, where a nonzero byte at offset 4 means set.
    /// </summary>
    internal static unsafe bool IsFlaggedSet(FlaggedValue* value)
    {
        return *(byte*)((long)(void*)(value) + 4L) != 0;
    }

    /// <summary>
    /// CopySlotA to CopySlotE follow the same layout as CopyOptionalInt: flag byte at
    /// offset 4, int value copied only while the flag is zero.
    /// </summary>
    internal static unsafe SlotA* CopySlotA(SlotA* target, SlotA* src)
    {
        *(byte*)((long)(void*)(target) + 4L) = *(byte*)((long)(void*)(src) + 4L);
        // Because the flag is copied before the test, the source flag decides. With a source flag
        // of 0, the source's int is copied. With a flag of 1, the target's old int survives under
        // the new flag. This is the reverse of CopyOptionalInt.
        if (*(byte*)((long)(void*)(target) + 4L) == 0)
        {
            *(int*)target = *(int*)src;
        }
        return target;
    }

    internal static unsafe SlotB* CopySlotB(SlotB* target, SlotB* src)
    {
        *(byte*)((long)(void*)(target) + 4L) = *(byte*)((long)(void*)(src) + 4L);
        // Same rule as CopySlotA: a source flag of 0 copies the int, and a nonzero flag keeps the
        // target's int.
        if (*(byte*)((long)(void*)(target) + 4L) == 0)
        {
            *(int*)target = *(int*)src;
        }
        return target;
    }

    internal static unsafe SlotC* CopySlotC(SlotC* target, SlotC* src)
    {
        *(byte*)((long)(void*)(target) + 4L) = *(byte*)((long)(void*)(src) + 4L);
        // Same rule as CopySlotA: a source flag of 0 copies the int, and a nonzero flag keeps the
        // target's int.
        if (*(byte*)((long)(void*)(target) + 4L) == 0)
        {
            *(int*)target = *(int*)src;
        }
        return target;
    }

    internal static unsafe SlotD* CopySlotD(SlotD* target, SlotD* src)
    {
        *(byte*)((long)(void*)(target) + 4L) = *(byte*)((long)(void*)(src) + 4L);
        // Same rule as CopySlotA: a source flag of 0 copies the int, and a nonzero flag keeps the
        // target's int.
        if (*(byte*)((long)(void*)(target) + 4L) == 0)
        {
            *(int*)target = *(int*)src;
        }
        return target;
    }

    internal static unsafe SlotE* CopySlotE(SlotE* target, SlotE* src)
    {
        *(byte*)((long)(void*)(target) + 4L) = *(byte*)((long)(void*)(src) + 4L);
        // Same rule as CopySlotA: a source flag of 0 copies the int, and a nonzero flag keeps the
        // target's int.
        if (*(byte*)((long)(void*)(target) + 4L) == 0)
        {
            *(int*)target = *(int*)src;
        }
        return target;
    }

    /// <summary>
    /// The table's key list is an AwpArray 24 bytes into the table. The result is true only for
    /// exactly one stored key equal to the given one. An empty list gives false, and so does a list
    /// of two keys even when the first one matches.
    /// </summary>
    internal static unsafe bool CommandTableHasKey(CommandTable* table, uint key)
    {
        AwpArray* keys = (AwpArray*)((long)(void*)(table) + 24L);
        // The stored int and the uint key are compared by bit pattern, so a key of 0xFFFFFFFF
        // matches a stored -1.
        return GetUintCount(keys) == 1 && *(int*)GetUintAt(keys, 0) == (int)key;
    }

    /// <summary>
    /// The command pointer is reinterpreted as a KEY_ELEM at the same address, with no offset,
    /// before xqw is called with keyType.
    /// </summary>
    internal static unsafe void* FindCommandByKey(P_BLOCK_CMD* command, uint keyType)
    {
        return xqw((KEY_ELEM*)command, keyType);
    }

    internal static unsafe bool ValidateKeyArray(CommandTable* table, T_KEY_ARRAY* keyArray, bool unique)
    {
        // Passes nqp the same array at offset 24 that CommandTableHasKey reads, viewed as a
        // T_DWORD_ARR, together with the caller's key array and the unique flag.
        return nqp((T_DWORD_ARR*)((long)(void*)(table) + 24L), keyArray, unique);
    }

    /// <summary>
    /// Chooses the lookup through validation. When nqp accepts keyArray with unique set, oth is
    /// called with 1 and 0; otherwise oti is called. FindCommandAfterIndex and FindCommandLastIndex
    /// each call one of these directly without this check.
    /// </summary>
    internal static unsafe int ResolveKeyIndex(CommandTable* table, T_KEY_ARRAY* keyArray)
    {
        int index;

        if (ValidateKeyArray(table, keyArray, true))
        {
            index = oth(table, keyArray, 1, 0);
        }
        else
        {
            index = oti(table, keyArray);
        }

        return index;
    }

    /// <summary>
    /// Resolves the index once, writes it to the optional out parameter, and passes that same index
    /// to ouf on the table viewed as an ActionList. The reported index and the returned command
    /// therefore always come from one lookup.
    /// </summary>
    internal static unsafe P_BLOCK_CMD* FindCommandIndex(CommandTable* table, T_KEY_ARRAY* keyArray, int* index)
    {
        int found = ResolveKeyIndex(table, keyArray);
        // A null index pointer is allowed; it only skips the write.
        if (index != null)
        {
            *index = found;
        }
        return ouf((ActionList*)table, found);
    }

    /// <summary>
    /// Always uses oth with 1 and 0, skipping the nqp validation that ResolveKeyIndex performs.
    /// </summary>
    internal static unsafe P_BLOCK_CMD* FindCommandAfterIndex(CommandTable* table, T_KEY_ARRAY* keyArray, int* index)
    {
        int found = oth(table, keyArray, 1, 0);
        if (index != null)
        {
            *index = found;
        }
        return ouf((ActionList*)table, found);
    }

    /// <summary>
    /// Always uses oti, skipping the nqp validation that ResolveKeyIndex performs.
    /// </summary>
    internal static unsafe P_BLOCK_CMD* FindCommandLastIndex(CommandTable* table, T_KEY_ARRAY* keyArray, int* index)
    {
        int found = oti(table, keyArray);
        if (index != null)
        {
            *index = found;
        }
        return ouf((ActionList*)table, found);
    }

    /// <summary>
    /// ouc is run on the target first. Then each pointer from src is appended in order, so the
    /// target ends with the same pointers in the same order. The commands they point at are shared,
    /// not duplicated.
    /// </summary>
    internal static unsafe void CopyCommandTable(CommandTable* target, CommandTable* src)
    {
        ouc((ActionList*)target);
        // The source count is read once, before the loop starts.
        int count = GetPointerCount((PointerVector*)src);
        for (int i = 0; i < count; i++)
        {
            AppendPointer((PointerVector*)target, *GetPointerSlot((PointerVector*)src, i));
        }
    }

    /// <summary>
    /// The int at offset 20 lies past the PointerVector fields at offsets 4 through 16.
    /// CopyOwnedVector carries it over together with the storage.
    /// </summary>
    internal static unsafe void SetOwnedFlag(ActionList* list, int on)
    {
        *(int*)((long)(void*)(list) + 20L) = on;
    }

    internal static unsafe void CopyOwnedVector(ActionList* list, ActionList* other)
    {
        // ouc runs on the list before its flag and storage are replaced.
        ouc(list);
        *(int*)((long)(void*)(list) + 20L) = *(int*)((long)(void*)(other) + 20L);
        // The storage is moved, not copied. Other loses its buffer, count and capacity, so a
        // buffer never has two owners.
        MovePointerStorage((PointerVector*)list, (PointerVector*)other);
    }

    /// <summary>
    /// Sizes the buffer to the element count, rounded up to whole blocks of step slots of 4 bytes
    /// each. The layout is: data pointer at 4, count at 8, capacity at 12 and step at 16. Callers
    /// set the count first and then call this method. The step must be nonzero, or the divisions
    /// throw.
    /// </summary>
    internal static unsafe void ReserveStorage(PointerVector* vector)
    {
        void** data = (void**)((long)(void*)(vector) + 4L);
        int* count = (int*)((long)(void*)(vector) + 8L);
        int* capacity = (int*)((long)(void*)(vector) + 12L);
        int step = *(int*)((long)(void*)(vector) + 16L);

        int wanted = 0;
        if (*count != 0)
        {
            // Rounds count up to a multiple of step. With a step of 1024, a count of 1 or 1024
            // gives 1024, and a count of 1025 gives 2048. The guard against negatives only matters
            // for a count below 1.
            int last = (*count - 1 > 0) ? *count - 1 : 0;
            wanted = (last / step + 1) * step;
        }

        int held = 0;
        if (*capacity != 0)
        {
            // Capacity is rounded in the same way, so both sides are compared block by block.
            int last = (*capacity - 1 > 0) ? *capacity - 1 : 0;
            held = (last / step + 1) * step;
        }

        // Nothing changes while count and capacity round to the same block and count fits. Count
        // 10 with capacity 1024 returns here. Count 10 with capacity 2048 compares 1024 against
        // 2048, so the buffer is shrunk to 1024 slots.
        if (wanted == held && *count <= *capacity)
        {
            return;
        }

        // Each slot takes 4 bytes, so 1024 slots need 4096 bytes. realloc keeps the existing
        // contents up to the new size; malloc is used only when there is no buffer yet.
        if (wanted != 0)
        {
            if (*data != null)
            {
                *data = realloc(*data, (uint)(wanted * 4));
            }
            else
            {
                *data = malloc((uint)(wanted * 4));
            }
            *capacity = wanted;
        }
        else
        {
            // A zero count releases the buffer and resets capacity, so an emptied vector holds no
            // memory until it grows again.
            free(*data);
            *data = null;
            *capacity = 0;
        }
    }

    /// <summary>
    /// Clearing the target frees its buffer through ReserveStorage. ovj then receives the source
    /// count and 0 before the slots are copied one by one. Only pointers are copied, not the
    /// commands they refer to.
    /// </summary>
    internal static unsafe PointerVector* CopyPointerVector(PointerVector* target, PointerVector* src)
    {
        ClearPointerVector(target);
        int count = GetPointerCount(src);
        ovj(target, count, 0);
        for (int i = 0; i < count; i++)
        {
            *ovb(target, i) = *ovb(src, i);
        }
        return target;
    }

    /// <summary>
    /// Sets up the empty state that ReserveStorage expects: no buffer, count and capacity 0, and a
    /// growth step of 1024 slots. Without a nonzero step, the divisions in ReserveStorage would
    /// throw.
    /// </summary>
    internal static unsafe void InitPointerVector(PointerVector* vector)
    {
        *(int*)((long)(void*)(vector) + 8L) = 0;
        *(int*)((long)(void*)(vector) + 12L) = 0;
        *(void**)((long)(void*)(vector) + 4L) = null;
        *(int*)((long)(void*)(vector) + 16L) = 1024;
    }

    internal static unsafe int GetPointerCount(PointerVector* vector)
    {
        return *(int*)((long)(void*)(vector) + 8L);
    }

    /// <summary>
    /// oux receives -1 as the position. The value returned is the count read after the call minus
    /// one, which is the index of the last slot.
    /// </summary>
    internal static unsafe int AppendPointer(PointerVector* vector, P_BLOCK_CMD* what)
    {
        oux(vector, -1, what);
        return *(int*)((long)(void*)(vector) + 8L) - 1;
    }

    /// <summary>
    /// ouy receives position 0, and 0 is returned whatever ouy did.
    /// </summary>
    internal static unsafe int PrependPointer(PointerVector* vector, P_BLOCK_CMD* what)
    {
        ouy(vector, 0, what);
        return 0;
    }

    internal static unsafe void ClearPointerVector(PointerVector* vector)
    {
        *(int*)((long)(void*)(vector) + 8L) = 0;
        // Setting count to 0 first makes ReserveStorage compute wanted as 0. Any buffer is then
        // freed, and data and capacity are reset.
        ReserveStorage(vector);
    }

    internal static unsafe P_BLOCK_CMD** GetPointerSlot(PointerVector* vector, int index)
    {
        return ovb(vector, index);
    }

    /// <summary>
    /// Returns the raw buffer, which is null for an empty or freshly initialised vector. A resize
    /// in ReserveStorage can realloc or free it, so the pointer is only usable until the next such
    /// change.
    /// </summary>
    internal static unsafe P_BLOCK_CMD** GetPointerData(PointerVector* vector)
    {
        return *(P_BLOCK_CMD***)((long)(void*)(vector) + 4L);
    }

    internal static unsafe void ZeroPointerStorage(PointerVector* vector)
    {
        P_BLOCK_CMD** data = GetPointerData(vector);
        if (data != null)
        {
            // Zeroes only the first count slots, count times 4 bytes. Count is left unchanged, and
            // the slots between count and capacity are not touched.
            memset(data, 0, (uint)(*(int*)((long)(void*)(vector) + 8L) * 4));
        }
    }

    /// <summary>
    /// Takes the same steps as CopyPointerVector but returns nothing. The source count is read
    /// twice, once for ovj and once for the loop bound.
    /// </summary>
    internal static unsafe void CopyPointerVectorFrom(PointerVector* target, PointerVector* source)
    {
        ClearPointerVector(target);
        ovj(target, GetPointerCount(source), 0);
        int count = GetPointerCount(source);
        for (int i = 0; i < count; i++)
        {
            *ovb(target, i) = *ovb(source, i);
        }
    }

    internal static unsafe void CopyPointerArray(PointerVector* vector, P_BLOCK_CMD** sourceArray, int count)
    {
        // Copies count times 4 bytes from sourceArray into the pointer that ovj returns for count
        // and 0. sourceArray must hold at least count pointers, and a count of 0 copies nothing.
        memcpy((void*)ovj(vector, count, 0), sourceArray, (uint)(count * 4));
    }

    internal static unsafe void MovePointerStorage(PointerVector* target, PointerVector* other)
    {
        // Clearing first releases the target's own buffer, so overwriting its data pointer does
        // not lose that memory.
        ClearPointerVector(target);
        *(void**)((long)(void*)(target) + 4L) = *(void**)((long)(void*)(other) + 4L);
        *(int*)((long)(void*)(target) + 8L) = *(int*)((long)(void*)(other) + 8L);
        *(int*)((long)(void*)(target) + 12L) = *(int*)((long)(void*)(other) + 12L);
        *(void**)((long)(void*)(other) + 4L) = null;
        *(int*)((long)(void*)(other) + 8L) = 0;
        *(int*)((long)(void*)(other) + 12L) = 0;
    }

    /// <summary>
    /// The begin iterator sits at position 0 and the end iterator at position count, so on an empty
    /// vector begin equals end.
    /// </summary>
    internal static unsafe PointerVector.Iter* GetPointerBeginIter(PointerVector* vector, PointerVector.Iter* iter)
    {
        pcz(iter, vector, 0);
        return iter;
    }

    internal static unsafe PointerVector.Iter* GetPointerEndIter(PointerVector* vector, PointerVector.Iter* iter)
    {
        pcz(iter, vector, GetPointerCount(vector));
        return iter;
    }

    /// <summary>
    /// pbd runs on the header at offset 0 and pbe on the body 8 bytes in. The holder is returned
    /// for chaining.
    /// </summary>
    internal static unsafe PairHolder* ResetPairHolder(PairHolder* holder)
    {
        pbd((srutil.StateHeader*)holder);
        pbe((srutil.StateBody*)((long)(void*)(holder) + 8L));
        return holder;
    }

    /// <summary>
    /// BlockHeaderList uses the same list base at offset 4, but the P_ELEM link sits 673 bytes into
    /// each element. A returned link at 0x2000 therefore maps to the element at 0x2000 minus 673,
    /// which is 0x1D5F.
    /// </summary>
    internal static unsafe P_ELEM* GetElementHead(BlockHeaderList* list)
    {
        void* element;

        element = xrq((CList2Base*)((long)(void*)(list) + 4L));
        P_ELEM* result = (P_ELEM*)(void*)((element != null) ? (((long)(void*)(element)) - 673L) : 0L);
        return result;
    }

    /// <summary>
    /// Uses the same 673-byte mapping, but through xoq instead of xrq. GetElementBeginIter starts
    /// from this result.
    /// </summary>
    internal static unsafe P_ELEM* GetElementHeadConst(BlockHeaderList* list)
    {
        void* element;

        element = xoq((CList2Base*)((long)(void*)(list) + 4L));
        P_ELEM* result = (P_ELEM*)(void*)((element != null) ? (((long)(void*)(element)) - 673L) : 0L);
        return result;
    }

    /// <summary>
    /// Gets the link from xor and maps it back by 673. GetElementReverseBegin starts from this
    /// result.
    /// </summary>
    internal static unsafe P_ELEM* GetElementTail(BlockHeaderList* list)
    {
        void* element;

        element = xor((CList2Base*)((long)(void*)(list) + 4L));
        P_ELEM* result = (P_ELEM*)(void*)((element != null) ? (((long)(void*)(element)) - 673L) : 0L);
        return result;
    }

    internal static unsafe P_ELEM* FindElementByKey(BlockHeaderList* list, uint key)
    {
        void* element;

        // The key goes to xrr unchanged; only the returned link is mapped back to its element.
        element = xrr((CList2Base*)((long)(void*)(list) + 4L), key);
        P_ELEM* result = (P_ELEM*)(void*)((element != null) ? (((long)(void*)(element)) - 673L) : 0L);
        return result;
    }

    internal static unsafe P_ELEM* FindElementByIndex(BlockHeaderList* list, uint index)
    {
        void* element;

        // The index goes to xrs unchanged; a null result stays null.
        element = xrs((CList2Base*)((long)(void*)(list) + 4L), index);
        P_ELEM* result = (P_ELEM*)(void*)((element != null) ? (((long)(void*)(element)) - 673L) : 0L);
        return result;
    }

    /// <summary>
    /// Works like InsertBeforeNode, but with the 673-byte link offset applied to both the position
    /// and the new element.
    /// </summary>
    internal static unsafe P_ELEM* InsertElementBefore(BlockHeaderList* list, P_ELEM* where, P_ELEM* what)
    {
        void* element;
        P_ELEM* _param;
        P_ELEM* _param_1;

        if (what != null)
        {
            _param_1 = (P_ELEM*)((long)(void*)(what) + 673L);
        }
        else
        {
            _param_1 = null;
        }

        if (where != null)
        {
            _param = (P_ELEM*)((long)(void*)(where) + 673L);
        }
        else
        {
            _param = null;
        }

        element = xrt((CList2Base*)((long)(void*)(list) + 4L), (CList2ElBs*)_param, (CList2ElBs*)_param_1);
        P_ELEM* result = (P_ELEM*)(void*)((element != null) ? (((long)(void*)(element)) - 673L) : 0L);
        return result;
    }

    /// <summary>
    /// Works like InsertAfterNode through xru, with both arguments offset by 673.
    /// </summary>
    internal static unsafe P_ELEM* InsertElementAfter(BlockHeaderList* list, P_ELEM* where, P_ELEM* what)
    {
        void* element;
        P_ELEM* _param;
        P_ELEM* _param_1;

        if (what != null)
        {
            _param_1 = (P_ELEM*)((long)(void*)(what) + 673L);
        }
        else
        {
            _param_1 = null;
        }

        if (where != null)
        {
            _param = (P_ELEM*)((long)(void*)(where) + 673L);
        }
        else
        {
            _param = null;
        }

        element = xru((CList2Base*)((long)(void*)(list) + 4L), (CList2ElBs*)_param, (CList2ElBs*)_param_1);
        P_ELEM* result = (P_ELEM*)(void*)((element != null) ? (((long)(void*)(element)) - 673L) : 0L);
        return result;
    }

    /// <summary>
    /// Passes null as the position to xrt and returns the list itself, ignoring xrt's result.
    /// </summary>
    internal static unsafe BlockHeaderList* PrependElement(BlockHeaderList* list, P_ELEM* e)
    {
        P_ELEM* _param;
        BlockHeaderList* result;

        if (e != null)
        {
            _param = (P_ELEM*)((long)(void*)(e) + 673L);
        }
        else
        {
            _param = null;
        }

        xrt((CList2Base*)((long)(void*)(list) + 4L), null, (CList2ElBs*)_param);
        result = list;
        return result;
    }

    /// <summary>
    /// FindElement, FindPrevElement and FindNextElement call xrv, xrw and xry with the element's
    /// link at offset 673, and map a non-null result back.
    /// </summary>
    internal static unsafe P_ELEM* FindElement(BlockHeaderList* list, P_ELEM* what)
    {
        void* element;
        P_ELEM* _param;

        if (what != null)
        {
            _param = (P_ELEM*)((long)(void*)(what) + 673L);
        }
        else
        {
            _param = null;
        }

        element = xrv((CList2Base*)((long)(void*)(list) + 4L), (CList2ElBs*)_param);
        P_ELEM* result = (P_ELEM*)(void*)((element != null) ? (((long)(void*)(element)) - 673L) : 0L);
        return result;
    }

    internal static unsafe P_ELEM* FindPrevElement(BlockHeaderList* list, P_ELEM* what)
    {
        void* element;
        P_ELEM* _param;

        if (what != null)
        {
            _param = (P_ELEM*)((long)(void*)(what) + 673L);
        }
        else
        {
            _param = null;
        }

        element = xrw((CList2Base*)((long)(void*)(list) + 4L), (CList2ElBs*)_param);
        P_ELEM* result = (P_ELEM*)(void*)((element != null) ? (((long)(void*)(element)) - 673L) : 0L);
        return result;
    }

    internal static unsafe P_ELEM* FindNextElement(BlockHeaderList* list, P_ELEM* what)
    {
        void* element;
        P_ELEM* _param;

        if (what != null)
        {
            _param = (P_ELEM*)((long)(void*)(what) + 673L);
        }
        else
        {
            _param = null;
        }

        element = xry((CList2Base*)((long)(void*)(list) + 4L), (CList2ElBs*)_param);
        P_ELEM* result = (P_ELEM*)(void*)((element != null) ? (((long)(void*)(element)) - 673L) : 0L);
        return result;
    }

    /// <summary>
    /// Clear and Release act on the list base at offset 4 through xrx and xrz respectively.
    /// </summary>
    internal static unsafe void ClearElementList(BlockHeaderList* list)
    {
        xrx((CList2Base*)((long)(void*)(list) + 4L));
    }

    internal static unsafe void ReleaseElementList(BlockHeaderList* list)
    {
        xrz((CList2Base*)((long)(void*)(list) + 4L));
    }

    /// <summary>
    /// The forward walk runs from GetElementHeadConst to null. The reverse walk below runs from
    /// GetElementTail to null.
    /// </summary>
    internal static unsafe BlockHeaderList.Iter* GetElementBeginIter(BlockHeaderList* list, BlockHeaderList.Iter* iter)
    {
        pbf(iter, GetElementHeadConst(list));
        return iter;
    }

    internal static unsafe BlockHeaderList.Iter* GetElementEndIter(BlockHeaderList* list, BlockHeaderList.Iter* iter)
    {
        pbf(iter, null);
        return iter;
    }

    internal static unsafe BlockHeaderList.RIter* GetElementReverseBegin(BlockHeaderList* list, BlockHeaderList.RIter* iter)
    {
        pbg(iter, GetElementTail(list));
        return iter;
    }

    internal static unsafe BlockHeaderList.RIter* GetElementReverseEnd(BlockHeaderList* list, BlockHeaderList.RIter* iter)
    {
        pbg(iter, null);
        return iter;
    }

    /// <summary>
    /// BlockElemList is handed to the link routines as a CList2ElBs at its own address, with no
    /// offset. The P_BLOCK link lies 172 bytes into each block, so every non-null result is shifted
    /// back by 172.
    /// </summary>
    internal static unsafe P_BLOCK* GetBlockNodeHead(BlockElemList* list)
    {
        void* element;

        element = xpz((CList2ElBs*)list);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    /// <summary>
    /// Same mapping as GetBlockNodeHead, but through xqa.
    /// </summary>
    internal static unsafe P_BLOCK* GetBlockNodeHeadAlt(BlockElemList* list)
    {
        void* element;

        element = xqa((CList2ElBs*)list);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    /// <summary>
    /// Uses the one-argument xom; FindBlockNodeByKey calls a two-argument xom.
    /// </summary>
    internal static unsafe P_BLOCK* GetBlockNodeTail(BlockElemList* list)
    {
        void* element;

        element = xom((CList2ElBs*)list);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    /// <summary>
    /// Uses the one-argument xon; FindBlockNodeByIndex calls a two-argument xon.
    /// </summary>
    internal static unsafe P_BLOCK* GetBlockNodeNext(BlockElemList* list)
    {
        void* element;

        element = xon((CList2ElBs*)list);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    internal static unsafe P_BLOCK* FindBlockNodeByKey(BlockElemList* list, uint key)
    {
        void* element;

        // The key goes to xom unchanged; only the result is shifted back by 172.
        element = xom((CList2ElBs*)list, key);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    internal static unsafe P_BLOCK* FindBlockNodeByIndex(BlockElemList* list, uint index)
    {
        void* element;

        // The index goes to xon unchanged; only the result is shifted back by 172.
        element = xon((CList2ElBs*)list, index);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    /// <summary>
    /// Only the block argument is offset by 172; the list itself is passed as the first argument to
    /// xqb.
    /// </summary>
    internal static unsafe P_BLOCK* InsertBlockNodeBefore(BlockElemList* list, P_BLOCK* p)
    {
        void* element;
        P_BLOCK* _param;

        if (p != null)
        {
            _param = (P_BLOCK*)((long)(void*)(p) + 172L);
        }
        else
        {
            _param = null;
        }

        element = xqb((CList2ElBs*)list, (CList2ElBs*)_param);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    /// <summary>
    /// Works like InsertBlockNodeBefore, but through xqc.
    /// </summary>
    internal static unsafe P_BLOCK* InsertBlockNodeAfter(BlockElemList* list, P_BLOCK* e)
    {
        void* element;
        P_BLOCK* _param;

        if (e != null)
        {
            _param = (P_BLOCK*)((long)(void*)(e) + 172L);
        }
        else
        {
            _param = null;
        }

        element = xqc((CList2ElBs*)list, (CList2ElBs*)_param);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    /// <summary>
    /// Works like InsertBlockNodeBefore, but through xqd, and the mapped result of xqd is returned
    /// instead of the list.
    /// </summary>
    internal static unsafe P_BLOCK* PrependBlockNode(BlockElemList* list, P_BLOCK* e)
    {
        void* element;
        P_BLOCK* _param;

        if (e != null)
        {
            _param = (P_BLOCK*)((long)(void*)(e) + 172L);
        }
        else
        {
            _param = null;
        }

        element = xqd((CList2ElBs*)list, (CList2ElBs*)_param);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    /// <summary>
    /// GetBlockNodeBack, GetBlockNodeFront and GetBlockNodeRear differ only in the routine they
    /// call: xqg, xqe and xqf. Each maps its result back by 172.
    /// </summary>
    internal static unsafe P_BLOCK* GetBlockNodeBack(BlockElemList* list)
    {
        void* element;

        element = xqg((CList2ElBs*)list);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    internal static unsafe P_BLOCK* GetBlockNodeFront(BlockElemList* list)
    {
        void* element;

        element = xqe((CList2ElBs*)list);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    internal static unsafe P_BLOCK* GetBlockNodeRear(BlockElemList* list)
    {
        void* element;

        element = xqf((CList2ElBs*)list);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    /// <summary>
    /// where is offset by 172 into its link before xqh is called, and the result is mapped back the
    /// same way.
    /// </summary>
    internal static unsafe P_BLOCK* FindBlockNodeNext(BlockElemList* list, P_BLOCK* where)
    {
        void* element;
        P_BLOCK* _param;

        if (where != null)
        {
            _param = (P_BLOCK*)((long)(void*)(where) + 172L);
        }
        else
        {
            _param = null;
        }

        element = xqh((CList2ElBs*)list, (CList2ElBs*)_param);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    /// <summary>
    /// BlockList holds P_BLOCK items through a list base at offset 4, like AvtBase and
    /// BlockHeaderList, and uses the same 172-byte link as BlockElemList.
    /// </summary>
    internal static unsafe P_BLOCK* GetBlockListFirst(BlockList* list)
    {
        void* element;

        element = xrq((CList2Base*)((long)(void*)(list) + 4L));
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    /// <summary>
    /// Uses xoq instead of xrq. GetBlockListBeginIter starts from this result.
    /// </summary>
    internal static unsafe P_BLOCK* GetBlockListHead(BlockList* list)
    {
        void* element;

        element = xoq((CList2Base*)((long)(void*)(list) + 4L));
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    internal static unsafe P_BLOCK* GetBlockListTail(BlockList* list)
    {
        void* element;

        element = xor((CList2Base*)((long)(void*)(list) + 4L));
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    internal static unsafe P_BLOCK* FindBlockListByKey(BlockList* list, uint key)
    {
        void* element;

        element = xrr((CList2Base*)((long)(void*)(list) + 4L), key);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    internal static unsafe P_BLOCK* FindBlockListByIndex(BlockList* list, uint index)
    {
        void* element;

        element = xrs((CList2Base*)((long)(void*)(list) + 4L), index);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    /// <summary>
    /// Works like InsertElementBefore, but with a 172-byte offset for both _where and what.
    /// </summary>
    internal static unsafe P_BLOCK* InsertBlockListBefore(BlockList* list, P_BLOCK* _where, P_BLOCK* what)
    {
        void* element;
        P_BLOCK* _param;
        P_BLOCK* _param_1;

        if (what != null)
        {
            _param_1 = (P_BLOCK*)((long)(void*)(what) + 172L);
        }
        else
        {
            _param_1 = null;
        }

        if (_where != null)
        {
            _param = (P_BLOCK*)((long)(void*)(_where) + 172L);
        }
        else
        {
            _param = null;
        }

        element = xrt((CList2Base*)((long)(void*)(list) + 4L), (CList2ElBs*)_param, (CList2ElBs*)_param_1);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    /// <summary>
    /// Works like InsertElementAfter through xru, with a 172-byte offset for both _where and what.
    /// </summary>
    internal static unsafe P_BLOCK* InsertBlockListAfter(BlockList* list, P_BLOCK* _where, P_BLOCK* what)
    {
        void* element;
        P_BLOCK* _param;
        P_BLOCK* _param_1;

        if (what != null)
        {
            _param_1 = (P_BLOCK*)((long)(void*)(what) + 172L);
        }
        else
        {
            _param_1 = null;
        }

        if (_where != null)
        {
            _param = (P_BLOCK*)((long)(void*)(_where) + 172L);
        }
        else
        {
            _param = null;
        }

        element = xru((CList2Base*)((long)(void*)(list) + 4L), (CList2ElBs*)_param, (CList2ElBs*)_param_1);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    /// <summary>
    /// Passes null as the position to xrt and returns the list for chaining.
    /// </summary>
    internal static unsafe BlockList* PrependBlockList(BlockList* list, P_BLOCK* e)
    {
        P_BLOCK* _param;
        BlockList* result;

        if (e != null)
        {
            _param = (P_BLOCK*)((long)(void*)(e) + 172L);
        }
        else
        {
            _param = null;
        }

        xrt((CList2Base*)((long)(void*)(list) + 4L), null, (CList2ElBs*)_param);
        result = list;
        return result;
    }

    /// <summary>
    /// FindBlockList, FindPrevBlockList and FindNextBlockList call xrv, xrw and xry with the
    /// block's link at offset 172, and map a non-null result back.
    /// </summary>
    internal static unsafe P_BLOCK* FindBlockList(BlockList* list, P_BLOCK* what)
    {
        void* element;
        P_BLOCK* _param;

        if (what != null)
        {
            _param = (P_BLOCK*)((long)(void*)(what) + 172L);
        }
        else
        {
            _param = null;
        }

        element = xrv((CList2Base*)((long)(void*)(list) + 4L), (CList2ElBs*)_param);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    internal static unsafe P_BLOCK* FindPrevBlockList(BlockList* list, P_BLOCK* what)
    {
        void* element;
        P_BLOCK* _param;

        if (what != null)
        {
            _param = (P_BLOCK*)((long)(void*)(what) + 172L);
        }
        else
        {
            _param = null;
        }

        element = xrw((CList2Base*)((long)(void*)(list) + 4L), (CList2ElBs*)_param);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    internal static unsafe P_BLOCK* FindNextBlockList(BlockList* list, P_BLOCK* what)
    {
        void* element;
        P_BLOCK* _param;

        if (what != null)
        {
            _param = (P_BLOCK*)((long)(void*)(what) + 172L);
        }
        else
        {
            _param = null;
        }

        element = xry((CList2Base*)((long)(void*)(list) + 4L), (CList2ElBs*)_param);
        P_BLOCK* result = (P_BLOCK*)(void*)((element != null) ? (((long)(void*)(element)) - 172L) : 0L);
        return result;
    }

    /// <summary>
    /// Clear and Release act on the list base at offset 4 through xrx and xrz respectively.
    /// </summary>
    internal static unsafe void ClearBlockList(BlockList* list)
    {
        xrx((CList2Base*)((long)(void*)(list) + 4L));
    }

    internal static unsafe void ReleaseBlockList(BlockList* list)
    {
        xrz((CList2Base*)((long)(void*)(list) + 4L));
    }

    /// <summary>
    /// The forward walk runs from GetBlockListHead to null; the end iterator holds null.
    /// </summary>
    internal static unsafe BlockList.Iter* GetBlockListBeginIter(BlockList* list, BlockList.Iter* iter)
    {
        pdg(iter, GetBlockListHead(list));
        return iter;
    }

    internal static unsafe BlockList.Iter* GetBlockListEndIter(BlockList* list, BlockList.Iter* iter)
    {
        pdg(iter, null);
        return iter;
    }

}
