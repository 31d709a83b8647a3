/*
 * Thin unsafe accessors and lifetime helpers over native engine structures, reached only through
 * raw pointers and fixed byte offsets. Most members reinterpret their argument as another
 * structure type, sometimes shifted by 4 or 8 bytes, and forward it to a lower-level helper, so
 * the memory layout of each pointed-to structure is the contract that caller and helper share. The
 * flag-taking disposal routines pair a teardown step with an optional delete chosen by bit 0 of
 * the flags. The initialisers zero leading 32-bit words of a slot. The resize routines keep a
 * 4-byte-element buffer's capacity at a whole multiple of a step stored in its header.
 */
using System;

internal partial class EngineGlobals
{
    #region vector and iterator access

    /// <summary>
    /// The size comes from GetContainerSize, and the test uses &lt;=, so a position equal to the
    /// size counts as out of range and goes to ReportOutOfRange. The address is formed as in
    /// GetElementAt: the container's first pointer-sized word is the element base and each element
    /// is 32 bytes wide. Example: position 3 gives base + 96.
    /// </summary>
    internal static unsafe UserAttribProp* GetElementChecked(Std.StdContainer* container, uint position)
    {
        if (GetContainerSize(container) <= position)
        {
            ReportOutOfRange(container);
        }
        return (UserAttribProp*)(*(byte**)container + position * 32u);
    }

    /// <summary>
    /// Unchecked counterpart of GetElementChecked with the same base-plus-32-bytes-per-element
    /// address and no bounds test, so the caller must already know that position is below the
    /// container's size.
    /// </summary>
    internal static unsafe UserAttribProp* GetElementAt(Std.StdContainer* container, uint position)
    {
        return (UserAttribProp*)(*(byte**)container + position * 32u);
    }

    /// <summary>
    /// Iterators are orphaned first so that none is left referring to elements about to be
    /// destroyed. The range between the first and second 32-bit words is then handed to
    /// DestroyRange, and only afterwards is the second word set equal to the first. Reversing the
    /// last two steps would pass an empty range. No memory is freed here; only the second word
    /// changes.
    /// </summary>
    internal static unsafe void ResetTail(Std.StdContainer* container)
    {
        OrphanIterators((Std._Container_base0*)container);
        int* fields = (int*)container;
        DestroyRange(container, fields[0], fields[1]);
        fields[1] = fields[0];
    }

    /// <summary>
    /// The iterator's first word is read directly as the element pointer, so an iterator whose
    /// first word is null yields null.
    /// </summary>
    internal static unsafe UserAttribProp* GetFirst(Std.ListIteratorBase* iterator)
    {
        return *(UserAttribProp**)iterator;
    }

    /// <summary>
    /// Only the first 32-bit word of each iterator takes part in the comparison; any further
    /// iterator state is ignored.
    /// </summary>
    internal static unsafe bool IsEqual(Std.ListIteratorBase* iterator, Std.ListIteratorBase* other)
    {
        // The node pointers of the two iterators are compared; neither argument is changed.
        return *(int*)iterator == *(int*)other;
    }

    /// <summary>
    /// Built on IsEqual so that the two comparisons can never disagree.
    /// </summary>
    internal static unsafe bool IsNotEqual(Std.ListIteratorBase* iterator, Std.ListIteratorBase* other)
    {
        return !IsEqual(iterator, other);
    }

    /// <summary>
    /// The head is read as if it were an iterator, so its first word must hold the first element
    /// pointer for the result to be the list's beginning.
    /// </summary>
    internal static unsafe UserAttribProp* GetBegin(Std.ListHeadPointer* head)
    {
        return GetFirst((Std.ListIteratorBase*)head);
    }

    #endregion

    #region element list

    /// <summary>
    /// Every accessor in this region casts the header, and any element argument, to CList2ElBs and
    /// forwards it unchanged. The header and each PLAY_X_SET_ELEM must therefore match that
    /// structure's layout at offset 0. No null checks are made at this level.
    /// </summary>
    internal static unsafe PLAY_X_SET_ELEM* GetFirstNode(ElementListHeader* list)
    {
        return (PLAY_X_SET_ELEM*)ElementFirst((CList2ElBs*)list);
    }

    internal static unsafe PLAY_X_SET_ELEM* GetLastNode(ElementListHeader* list)
    {
        return (PLAY_X_SET_ELEM*)ElementLast((CList2ElBs*)list);
    }

    internal static unsafe PLAY_X_SET_ELEM* GetNextNode(ElementListHeader* list)
    {
        return (PLAY_X_SET_ELEM*)ElementNext((CList2ElBs*)list);
    }

    internal static unsafe PLAY_X_SET_ELEM* GetPreviousNode(ElementListHeader* list)
    {
        return (PLAY_X_SET_ELEM*)ElementPrevious((CList2ElBs*)list);
    }

    /// <summary>
    /// Count-taking overload that passes count straight to ElementNext; zero and large counts are
    /// forwarded as they are, and GetPreviousNode below does the same with ElementPrevious.
    /// </summary>
    internal static unsafe PLAY_X_SET_ELEM* GetNextNode(ElementListHeader* list, uint count)
    {
        return (PLAY_X_SET_ELEM*)ElementNext((CList2ElBs*)list, count);
    }

    internal static unsafe PLAY_X_SET_ELEM* GetPreviousNode(ElementListHeader* list, uint count)
    {
        return (PLAY_X_SET_ELEM*)ElementPrevious((CList2ElBs*)list, count);
    }

    /// <summary>
    /// The pointer returned by ElementInsertBefore is only cast back to the element type;
    /// InsertAfter mirrors this with ElementInsertAfter.
    /// </summary>
    internal static unsafe PLAY_X_SET_ELEM* InsertBefore(ElementListHeader* list, PLAY_X_SET_ELEM* element)
    {
        return (PLAY_X_SET_ELEM*)ElementInsertBefore((CList2ElBs*)list, (CList2ElBs*)element);
    }

    internal static unsafe PLAY_X_SET_ELEM* InsertAfter(ElementListHeader* list, PLAY_X_SET_ELEM* element)
    {
        return (PLAY_X_SET_ELEM*)ElementInsertAfter((CList2ElBs*)list, (CList2ElBs*)element);
    }

    /// <summary>
    /// Whatever ElementErase returns is handed back cast, with no further handling of the erased
    /// node here.
    /// </summary>
    internal static unsafe PLAY_X_SET_ELEM* EraseNode(ElementListHeader* list, PLAY_X_SET_ELEM* element)
    {
        return (PLAY_X_SET_ELEM*)ElementErase((CList2ElBs*)list, (CList2ElBs*)element);
    }

    internal static unsafe PLAY_X_SET_ELEM* GetHeadNode(ElementListHeader* list)
    {
        return (PLAY_X_SET_ELEM*)ElementHead((CList2ElBs*)list);
    }

    internal static unsafe PLAY_X_SET_ELEM* GetTailNode(ElementListHeader* list)
    {
        return (PLAY_X_SET_ELEM*)ElementTail((CList2ElBs*)list);
    }

    internal static unsafe PLAY_X_SET_ELEM* GetSentinelNode(ElementListHeader* list)
    {
        return (PLAY_X_SET_ELEM*)ElementSentinel((CList2ElBs*)list);
    }

    internal static unsafe PLAY_X_SET_ELEM* SetNodeValue(ElementListHeader* list, PLAY_X_SET_ELEM* value)
    {
        return (PLAY_X_SET_ELEM*)ElementSet((CList2ElBs*)list, (CList2ElBs*)value);
    }

    #endregion

    #region list proxy

    /// <summary>
    /// Every list-proxy accessor addresses the embedded CList2Base 4 bytes past the start of the
    /// ListProxy. The proxy's first 32-bit word is therefore skipped and is never passed to the
    /// list helpers.
    /// </summary>
    internal static unsafe PLAY_X_SET_ELEM* GetListHead(ListProxy* list)
    {
        return (PLAY_X_SET_ELEM*)BaseHead((CList2Base*)((byte*)list + 4));
    }

    /// <summary>
    /// Returns BaseFirst of the embedded list; BeginIter relies on this to start forward iteration
    /// at that node.
    /// </summary>
    internal static unsafe PLAY_X_SET_ELEM* GetListTail(ListProxy* list)
    {
        return (PLAY_X_SET_ELEM*)BaseFirst((CList2Base*)((byte*)list + 4));
    }

    /// <summary>
    /// Returns BaseLast of the embedded list; BeginReverseIter starts reverse iteration from this
    /// node.
    /// </summary>
    internal static unsafe PLAY_X_SET_ELEM* GetListEnd(ListProxy* list)
    {
        return (PLAY_X_SET_ELEM*)BaseLast((CList2Base*)((byte*)list + 4));
    }

    /// <summary>
    /// The index is forwarded unchanged to BaseAt, and GetListNodeAt forwards it to BaseNodeAt
    /// instead; range handling is left to those helpers.
    /// </summary>
    internal static unsafe PLAY_X_SET_ELEM* GetListAt(ListProxy* list, uint index)
    {
        return (PLAY_X_SET_ELEM*)BaseAt((CList2Base*)((byte*)list + 4), index);
    }

    internal static unsafe PLAY_X_SET_ELEM* GetListNodeAt(ListProxy* list, uint index)
    {
        return (PLAY_X_SET_ELEM*)BaseNodeAt((CList2Base*)((byte*)list + 4), index);
    }

    /// <summary>
    /// Only the proxy pointer is shifted by 4 bytes; both node pointers are forwarded in the order
    /// received, and InsertListAfter does the same with BaseInsertAfter.
    /// </summary>
    internal static unsafe PLAY_X_SET_ELEM* InsertListBefore(ListProxy* list, PLAY_X_SET_ELEM* where, PLAY_X_SET_ELEM* what)
    {
        return (PLAY_X_SET_ELEM*)BaseInsertBefore((CList2Base*)((byte*)list + 4), (CList2ElBs*)where, (CList2ElBs*)what);
    }

    internal static unsafe PLAY_X_SET_ELEM* InsertListAfter(ListProxy* list, PLAY_X_SET_ELEM* where, PLAY_X_SET_ELEM* what)
    {
        return (PLAY_X_SET_ELEM*)BaseInsertAfter((CList2Base*)((byte*)list + 4), (CList2ElBs*)where, (CList2ElBs*)what);
    }

    /// <summary>
    /// Calls BaseInsertBefore with a null first node and the given element, discards the helper's
    /// result and returns the proxy itself, so calls can be chained on the same list.
    /// </summary>
    internal static unsafe ListProxy* ClearListPosition(ListProxy* list, PLAY_X_SET_ELEM* element)
    {
        BaseInsertBefore((CList2Base*)((byte*)list + 4), null, (CList2ElBs*)element);
        return list;
    }

    internal static unsafe PLAY_X_SET_ELEM* GetListValue(ListProxy* list, PLAY_X_SET_ELEM* what)
    {
        return (PLAY_X_SET_ELEM*)BaseValue((CList2Base*)((byte*)list + 4), (CList2ElBs*)what);
    }

    internal static unsafe PLAY_X_SET_ELEM* GetListNext(ListProxy* list, PLAY_X_SET_ELEM* what)
    {
        return (PLAY_X_SET_ELEM*)BaseNext((CList2Base*)((byte*)list + 4), (CList2ElBs*)what);
    }

    internal static unsafe PLAY_X_SET_ELEM* GetListPrev(ListProxy* list, PLAY_X_SET_ELEM* what)
    {
        return (PLAY_X_SET_ELEM*)BasePrevious((CList2Base*)((byte*)list + 4), (CList2ElBs*)what);
    }

    /// <summary>
    /// ClearList and ResetList forward to two distinct helpers, BaseClear and BaseReset; the
    /// difference between them lies in those helpers.
    /// </summary>
    internal static unsafe void ClearList(ListProxy* list)
    {
        BaseClear((CList2Base*)((byte*)list + 4));
    }

    internal static unsafe void ResetList(ListProxy* list)
    {
        BaseReset((CList2Base*)((byte*)list + 4));
    }

    /// <summary>
    /// Fills caller-supplied iterator storage in place and returns that same pointer; the starting
    /// node is GetListTail, which is BaseFirst of the embedded list.
    /// </summary>
    internal static unsafe ListProxy.Iter* BeginIter(ListProxy* list, ListProxy.Iter* iterator)
    {
        InitSetNodeIterator(iterator, GetListTail(list));
        return iterator;
    }

    /// <summary>
    /// The list argument is never read; the iterator is initialised with a null node position and
    /// the same pointer is returned.
    /// </summary>
    internal static unsafe ListProxy.Iter* ClearIter(ListProxy* list, ListProxy.Iter* iterator)
    {
        InitSetNodeIterator(iterator, null);
        return iterator;
    }

    /// <summary>
    /// Reverse counterpart of BeginIter, seeded from GetListEnd, which is BaseLast;
    /// ClearReverseIter below seeds it with null.
    /// </summary>
    internal static unsafe ListProxy.RIter* BeginReverseIter(ListProxy* list, ListProxy.RIter* iterator)
    {
        InitSetReverseIterator(iterator, GetListEnd(list));
        return iterator;
    }

    internal static unsafe ListProxy.RIter* ClearReverseIter(ListProxy* list, ListProxy.RIter* iterator)
    {
        InitSetReverseIterator(iterator, null);
        return iterator;
    }

    #endregion

    #region disposal

    /// <summary>
    /// Strings are disposed in two steps. The pointer is reinterpreted as Std.StringStorage for
    /// DisposeStringCore, which reinterprets it again as Std.StringCore for ReleaseStringCore.
    /// There is no flags argument and no delete, so the string object's own memory is not freed
    /// here.
    /// </summary>
    internal static unsafe void DisposeString(Std.StringBase* text)
    {
        DisposeStringCore((Std.StringStorage*)text);
    }

    /// <summary>
    /// Pattern shared by every disposal routine below that takes flags: the object's contents are
    /// torn down first, then bit 0 of flags decides whether its memory is also released with
    /// delete. Example: flags 1 or 3 deletes; flags 0 or 2 only destroys and leaves the memory to
    /// its owner. The item pointer is returned either way, so after a deleting call it must not be
    /// dereferenced.
    /// </summary>
    internal static unsafe void* DisposeBeg(BufferHeader* item, uint flags)
    {
        DestroyBufferHeader(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    /// <summary>
    /// Same destroy-then-optionally-delete order; here the teardown step is DestroyMapBaseName.
    /// </summary>
    internal static unsafe void* DisposeMap(MAP_BASE* item, uint flags)
    {
        DestroyMapBaseName(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeDeque(DequeHeader* item, uint flags)
    {
        DestroyDequeHeader(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    /// <summary>
    /// Mirrors the string path for raw buffers: DisposeRawStringCore, then ReleaseRawStringCore,
    /// with no flags and no delete.
    /// </summary>
    internal static unsafe void DisposeRawBuffer(Std.RawBufferBase* buffer)
    {
        DisposeRawStringCore((Std.RawBufferStorage*)buffer);
    }

    internal static unsafe void* DisposeTree(DbStructMap* item, uint flags)
    {
        DestroyDbStructMap(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeSet(DbStructCollection* item, uint flags)
    {
        DestroyDbStructCollection(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeMultiSet(DbItemArray* item, uint flags)
    {
        DestroyDbItemArray(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    /// <summary>
    /// The teardown step is a Release helper, ReleaseBes, rather than a Destroy helper, but the
    /// flag handling is unchanged: release first, then delete only when bit 0 is set.
    /// </summary>
    internal static unsafe void* DisposeHash(BesRecord* item, uint flags)
    {
        ReleaseBes(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeHashSet(BerRecord* item, uint flags)
    {
        DestroyBerRecord(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeUnorderedMap(CursorSet* item, uint flags)
    {
        DestroyCursorSet(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeQueue(BewRecord* item, uint flags)
    {
        DestroyBewRecord(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    /// <summary>
    /// Another Release-based teardown, ReleaseBev, followed by the same bit-0 delete.
    /// </summary>
    internal static unsafe void* DisposeStack(BevRecord* item, uint flags)
    {
        ReleaseBev(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposePriorityQueue(BeuRecord* item, uint flags)
    {
        DestroyBeuRecord(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeArray(ArrayHeader* item, uint flags)
    {
        DestroyArrayHeader(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeBitSet(AttribElemSetHandle* item, uint flags)
    {
        DestroyAttribElemSetHandle(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    /// <summary>
    /// ReleaseBfa is the teardown step; delete still waits until it has returned.
    /// </summary>
    internal static unsafe void* DisposeValarray(AttribElemTree* item, uint flags)
    {
        ReleaseBfa(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeLinkedList(AttribElemSet* item, uint flags)
    {
        DestroyAttribElemSet(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeForwardList(AttribElemVector* item, uint flags)
    {
        DestroyAttribElemVector(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeStream(BfgRecord* item, uint flags)
    {
        DestroyBfgRecord(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    /// <summary>
    /// ReleaseBff tears the record down before the optional delete, as in DisposeHash.
    /// </summary>
    internal static unsafe void* DisposeFile(BffRecord* item, uint flags)
    {
        ReleaseBff(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeLocale(BfeRecord* item, uint flags)
    {
        DestroyBfeRecord(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeThread(BlockSet* item, uint flags)
    {
        DestroyBlockSet(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeMutex(BfjRecord* item, uint flags)
    {
        DestroyBfjRecord(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeCondition(ConditionHeader* item, uint flags)
    {
        // Teardown must come before delete, because running DestroyConditionHeader after freeing
        // would work on released memory.
        DestroyConditionHeader(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeFuture(AttribListOwner* item, uint flags)
    {
        DestroyAttribListOwner(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposePromise(AttribList* item, uint flags)
    {
        DestroyAttribList(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposePackagedTask(PackagedTaskHeader* item, uint flags)
    {
        DestroyPackagedTaskHeader(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeFunction(BfvRecord* item, uint flags)
    {
        DestroyBfvRecord(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeAllocator(AllocatorHeader* item, uint flags)
    {
        DestroyAllocatorHeader(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeRegex(NetworkMap* item, uint flags)
    {
        DestroyNetworkMap(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeMatch(BfyRecord* item, uint flags)
    {
        DestroyBfyRecord(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeSubMatch(NetworkList* item, uint flags)
    {
        DestroyNetworkList(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposeTuple(ClockMap* item, uint flags)
    {
        DestroyClockMap(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    internal static unsafe void* DisposePair(BgbRecord* item, uint flags)
    {
        DestroyBgbRecord(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    /// <summary>
    /// Last of the flag-taking routines. Each of them tests only bit 0 of flags, so every other bit
    /// has no effect.
    /// </summary>
    internal static unsafe void* DisposeOptional(ClockList* item, uint flags)
    {
        DestroyClockList(item);
        if ((flags & 1u) != 0u)
        {
            delete(item);
        }
        return item;
    }

    /// <summary>
    /// Second stage of string disposal; the cast to Std.StringCore requires the storage and core
    /// views to begin at the same address.
    /// </summary>
    internal static unsafe void DisposeStringCore(Std.StringStorage* text)
    {
        ReleaseStringCore((Std.StringCore*)text);
    }

    internal static unsafe void DisposeRawStringCore(Std.RawBufferStorage* buffer)
    {
        ReleaseRawStringCore((Std.RawStringCore*)buffer);
    }

    #endregion

    #region storage initialisation

    /// <summary>
    /// Zeroes the first two 32-bit words and returns the same pointer so it can sit in an
    /// initialising expression. After this call, DestroyVector finds a zero handle and does
    /// nothing.
    /// </summary>
    internal static unsafe Std.AliBuffer* InitVector(Std.AliBuffer* vector)
    {
        ((int*)vector)[0] = 0;
        ((int*)vector)[1] = 0;
        return vector;
    }

    /// <summary>
    /// The second word is read as a shared handle and released only when nonzero. The word is not
    /// cleared afterwards, so the vector must be reinitialised with InitVector before it is
    /// destroyed again.
    /// </summary>
    internal static unsafe void DestroyVector(Std.AliBuffer* vector)
    {
        int handle = ((int*)vector)[1];
        if (handle != 0)
        {
            ReleaseSharedHandle(handle);
        }
    }

    /// <summary>
    /// Same two-word zeroing as InitVector, applied to a different storage type.
    /// </summary>
    internal static unsafe Std.BkpBuffer* InitVectorStorage(Std.BkpBuffer* storage)
    {
        ((int*)storage)[0] = 0;
        ((int*)storage)[1] = 0;
        return storage;
    }

    /// <summary>
    /// Both lists are reinterpreted as Std.BkqBuffer, the type InitListStorage and
    /// DestroyListStorage work on, and passed to AssignSharedHandle. What happens to each side's
    /// handle is decided by that helper.
    /// </summary>
    internal static unsafe void SwapList(Std.ListCore* list, Std.ListCore* other)
    {
        AssignSharedHandle((Std.BkqBuffer*)list, (Std.BkqBuffer*)other);
    }

    internal static unsafe Std.BkqBuffer* InitListStorage(Std.BkqBuffer* storage)
    {
        ((int*)storage)[0] = 0;
        ((int*)storage)[1] = 0;
        return storage;
    }

    /// <summary>
    /// Same rule as DestroyVector: a zeroed second word releases nothing, and the word is left
    /// unchanged after release.
    /// </summary>
    internal static unsafe void DestroyListStorage(Std.BkqBuffer* storage)
    {
        int handle = ((int*)storage)[1];
        if (handle != 0)
        {
            ReleaseSharedHandle(handle);
        }
    }

    #endregion

    #region search tree

    /// <summary>
    /// keyType is masked with 0xFFFF7FFF before forwarding, which clears bit 15 only. Two keyType
    /// values differing only in that bit therefore give the same lookup; for example, 0x8003 is
    /// forwarded as 0x0003. The whole header is treated as the BckSlot.
    /// </summary>
    internal static unsafe void* FindInSearchTree(SearchTreeHeader* table, DB_STRUCT_ITEM* element, uint keyType)
    {
        return FindInBckSlot((srutil.BckSlot*)table, element, keyType & 0xFFFF7FFFu);
    }

    /// <summary>
    /// The index slot is addressed 8 bytes into the header, just past the two 32-bit words that
    /// InitSearchTreeCore zeroes. The key is passed through untouched, and the int result comes
    /// straight from FindInBclSlot.
    /// </summary>
    internal static unsafe int FindInSearchTreeIndex(SearchTreeHeader* table, DB_STRUCT_ITEM* element, void* key, uint keyType)
    {
        return FindInBclSlot((srutil.BclSlot*)((byte*)table + 8), element, key, keyType & 0xFFFF7FFFu);
    }

    /// <summary>
    /// Core and index emptiness are tested separately, each as the negation of its helper's
    /// has-entries result.
    /// </summary>
    internal static unsafe bool IsSearchTreeEmpty(SearchTreeHeader* table)
    {
        return !HasBckEntries((srutil.BckSlot*)table);
    }

    internal static unsafe bool IsSearchTreeIndexEmpty(SearchTreeHeader* table)
    {
        return !HasBclEntries((srutil.BclSlot*)((byte*)table + 8));
    }

    internal static unsafe srutil.BckSlot* InitSearchTreeCore(srutil.BckSlot* slot)
    {
        ((int*)slot)[0] = 0;
        ((int*)slot)[1] = 0;
        return slot;
    }

    internal static unsafe srutil.BclSlot* InitSearchTreeIndex(srutil.BclSlot* slot)
    {
        ((int*)slot)[0] = 0;
        ((int*)slot)[1] = 0;
        return slot;
    }

    #endregion

    #region resizable buffer

    /// <summary>
    /// Header words: 1 holds the data pointer, 2 the count, 3 the capacity and 4 the step, with
    /// elements 4 bytes wide. Both count and capacity are rounded up to a multiple of step.
    /// Example: count 9, capacity 8, step 4 gives needed 12 and allocated 8, so the data is
    /// reallocated to 48 bytes and the capacity becomes 12. Step is a divisor, so it must be
    /// nonzero whenever count or capacity is.
    /// </summary>
    internal static unsafe void ResizeBuffer(ResizableBufferHeader* buffer)
    {
        int* fields = (int*)buffer;
        int count = fields[2];
        int capacity = fields[3];
        int step = fields[4];
        int needed = count != 0 ? (Math.Max(count - 1, 0) / step + 1) * step : 0;
        int allocated = capacity != 0 ? (Math.Max(capacity - 1, 0) / step + 1) * step : 0;
        // Both checks are needed. With capacity 6, step 4 and count 7, the rounded values are both
        // 8, but 7 exceeds 6, so the buffer still grows to 8 elements instead of returning.
        if (needed == allocated && count <= capacity)
        {
            return;
        }
        // The code also shrinks: count 3 with capacity 12 and step 4 gives needed 4, so the block
        // is reallocated down to 16 bytes.
        if (needed != 0)
        {
            void* data;
            // realloc keeps the existing contents when a block exists; malloc is used only while
            // the pointer word is zero.
            if (fields[1] != 0)
            {
                data = realloc((void*)fields[1], (uint)(needed * 4));
            }
            else
            {
                data = malloc((uint)(needed * 4));
            }
            fields[1] = (int)data;
            fields[3] = needed;
        }
        else
        {
            // A count of zero releases the block and zeroes both the pointer and the capacity, so
            // a later growth call takes the malloc path.
            free((void*)fields[1]);
            fields[1] = 0;
            fields[3] = 0;
        }
    }

    /// <summary>
    /// With the count set to zero, ResizeBuffer computes needed 0 and frees the data. If the
    /// capacity was already zero, it returns early instead, without calling free.
    /// </summary>
    internal static unsafe void ClearAndShrinkBuffer(ResizableBufferHeader* buffer)
    {
        ((int*)buffer)[2] = 0;
        ResizeBuffer(buffer);
    }

    #endregion

    #region sorted table

    /// <summary>
    /// Same layout and masking as the search tree: the core BcpSlot sits at the header start, the
    /// BcqSlot index 8 bytes in, and bit 15 of keyType is cleared before each lookup.
    /// </summary>
    internal static unsafe void* FindInSortedTable(OrderKeyFunctor* table, SCH_ORDER_ELEM* element, uint keyType)
    {
        return FindInBcpSlot((srutil.BcpSlot*)table, element, keyType & 0xFFFF7FFFu);
    }

    internal static unsafe int FindInSortedTableIndex(OrderKeyFunctor* table, SCH_ORDER_ELEM* element, void* key, uint keyType)
    {
        return FindInBcqSlot((srutil.BcqSlot*)((byte*)table + 8), element, key, keyType & 0xFFFF7FFFu);
    }

    internal static unsafe bool IsSortedTableEmpty(OrderKeyFunctor* table)
    {
        return !HasBcpEntries((srutil.BcpSlot*)table);
    }

    internal static unsafe bool IsSortedTableIndexEmpty(OrderKeyFunctor* table)
    {
        return !HasBcqEntries((srutil.BcqSlot*)((byte*)table + 8));
    }

    internal static unsafe srutil.BcpSlot* InitSortedTableCore(srutil.BcpSlot* slot)
    {
        ((int*)slot)[0] = 0;
        ((int*)slot)[1] = 0;
        return slot;
    }

    /// <summary>
    /// Zeroes both words of the index slot, just as InitSortedTableCore does for the core.
    /// </summary>
    internal static unsafe srutil.BcqSlot* InitSortedTableIndex(srutil.BcqSlot* slot)
    {
        ((int*)slot)[0] = 0;
        ((int*)slot)[1] = 0;
        return slot;
    }

    #endregion

    #region ordered table

    /// <summary>
    /// Ordered tables follow the same scheme, with BcvSlot at offset 0, BcwSlot at offset 8 and the
    /// same 0xFFFF7FFF mask on keyType.
    /// </summary>
    internal static unsafe void* FindInOrderedTable(OrderedTableHeader* table, tDB_PhElem* element, uint keyType)
    {
        return FindInBcvSlot((srutil.BcvSlot*)table, element, keyType & 0xFFFF7FFFu);
    }

    internal static unsafe int FindInOrderedTableIndex(OrderedTableHeader* table, tDB_PhElem* element, void* key, uint keyType)
    {
        return FindInBcwSlot((srutil.BcwSlot*)((byte*)table + 8), element, key, keyType & 0xFFFF7FFFu);
    }

    internal static unsafe bool IsOrderedTableEmpty(OrderedTableHeader* table)
    {
        return !HasBcvEntries((srutil.BcvSlot*)table);
    }

    internal static unsafe bool IsOrderedTableIndexEmpty(OrderedTableHeader* table)
    {
        return !HasBcwEntries((srutil.BcwSlot*)((byte*)table + 8));
    }

    internal static unsafe srutil.BcvSlot* InitOrderedTableCore(srutil.BcvSlot* slot)
    {
        ((int*)slot)[0] = 0;
        ((int*)slot)[1] = 0;
        return slot;
    }

    internal static unsafe srutil.BcwSlot* InitOrderedTableIndex(srutil.BcwSlot* slot)
    {
        ((int*)slot)[0] = 0;
        ((int*)slot)[1] = 0;
        return slot;
    }

    #endregion

    #region attribute table

    /// <summary>
    /// Attribute tables use a compare-state core at offset 0 and a hash-state index at offset 8;
    /// keyType is masked the same way in both lookups.
    /// </summary>
    internal static unsafe void* FindAttribute(AttribKeyFunctor* table, tDB_AttribElem* element, uint keyType)
    {
        return FindInAttribKeyCompare((srutil.AttribKeyCompareState*)table, element, keyType & 0xFFFF7FFFu);
    }

    internal static unsafe int FindAttributeIndex(AttribKeyFunctor* table, tDB_AttribElem* element, void* key, uint keyType)
    {
        return FindInAttribKeyHash((srutil.AttribKeyHashState*)((byte*)table + 8), element, key, keyType & 0xFFFF7FFFu);
    }

    internal static unsafe bool IsAttributeTableEmpty(AttribKeyFunctor* table)
    {
        return !HasBcyEntries((srutil.AttribKeyCompareState*)table);
    }

    internal static unsafe bool IsAttributeTableIndexEmpty(AttribKeyFunctor* table)
    {
        return !HasBczEntries((srutil.AttribKeyHashState*)((byte*)table + 8));
    }

    internal static unsafe srutil.AttribKeyCompareState* InitAttributeTableCore(srutil.AttribKeyCompareState* slot)
    {
        ((int*)slot)[0] = 0;
        ((int*)slot)[1] = 0;
        return slot;
    }

    internal static unsafe srutil.AttribKeyHashState* InitAttributeTableIndex(srutil.AttribKeyHashState* slot)
    {
        ((int*)slot)[0] = 0;
        ((int*)slot)[1] = 0;
        return slot;
    }

    #endregion

    #region attribute value table

    /// <summary>
    /// Attribute-value tables use the same split again: the core at offset 0, the index at offset 8
    /// and the masked keyType.
    /// </summary>
    internal static unsafe void* FindAttrValue(AttrValueTableHeader* table, tDB_AttrValElem* element, uint keyType)
    {
        return FindInAttrValueCore((srutil.AttrValueTableCore*)table, element, keyType & 0xFFFF7FFFu);
    }

    internal static unsafe int FindAttrValueIndex(AttrValueTableHeader* table, tDB_AttrValElem* element, void* key, uint keyType)
    {
        return FindInAttrValueIndex((srutil.AttrValueTableIndex*)((byte*)table + 8), element, key, keyType & 0xFFFF7FFFu);
    }

    internal static unsafe bool IsAttrValueTableEmpty(AttrValueTableHeader* table)
    {
        return !HasBdaEntries((srutil.AttrValueTableCore*)table);
    }

    internal static unsafe bool IsAttrValueTableIndexEmpty(AttrValueTableHeader* table)
    {
        return !HasBdbEntries((srutil.AttrValueTableIndex*)((byte*)table + 8));
    }

    internal static unsafe srutil.AttrValueTableCore* InitAttrValueTableCore(srutil.AttrValueTableCore* slot)
    {
        ((int*)slot)[0] = 0;
        ((int*)slot)[1] = 0;
        return slot;
    }

    internal static unsafe srutil.AttrValueTableIndex* InitAttrValueTableIndex(srutil.AttrValueTableIndex* slot)
    {
        ((int*)slot)[0] = 0;
        ((int*)slot)[1] = 0;
        return slot;
    }

    #endregion

    #region answers and clients

    /// <summary>
    /// The critical section is reached 8 bytes into the AnswerHolder, and uint.MaxValue is passed
    /// as the second argument to LockCriticalSection. Each call must be matched by
    /// LeaveCriticalSection on the same holder, which unlocks the section at that same offset.
    /// </summary>
    internal static unsafe void EnterCriticalSection(AnswerHolder* holder)
    {
        LockCriticalSection((CRIT_SEC*)((byte*)holder + 8), uint.MaxValue);
    }

    internal static unsafe void LeaveCriticalSection(AnswerHolder* holder)
    {
        UnlockCriticalSection((CRIT_SEC*)((byte*)holder + 8));
    }

    /// <summary>
    /// Answer lists reach their embedded CList2Base at the same 4-byte offset that ListProxy uses.
    /// </summary>
    internal static unsafe tDB_AnswerElem* GetFirstAnswer(AnswerList2* list)
    {
        return (tDB_AnswerElem*)BaseFirst((CList2Base*)((byte*)list + 4));
    }

    internal static unsafe tDB_AnswerElem* GetLastAnswer(AnswerList2* list)
    {
        return (tDB_AnswerElem*)BaseLast((CList2Base*)((byte*)list + 4));
    }

    /// <summary>
    /// Only the fifth 32-bit word, at byte offset 16, is zeroed; the other words of the header are
    /// not touched here.
    /// </summary>
    internal static unsafe Std.ClientListHeader* InitClientList(Std.ClientListHeader* list)
    {
        ((int*)list)[4] = 0;
        return list;
    }

    internal static unsafe void DestroyClientList(Std.ClientListHeader* list)
    {
        ReleaseClientList(list);
    }

    /// <summary>
    /// Client lists use the same 4-byte offset to their embedded CList2Base as answer lists.
    /// </summary>
    internal static unsafe tDB_ClientElem* GetFirstClient(BfpRecord* list)
    {
        return (tDB_ClientElem*)BaseFirst((CList2Base*)((byte*)list + 4));
    }

    internal static unsafe tDB_ClientElem* GetLastClient(BfpRecord* list)
    {
        return (tDB_ClientElem*)BaseLast((CList2Base*)((byte*)list + 4));
    }

    #endregion

    #region counted tables

    /// <summary>
    /// Same rounding and reallocation as ResizeBuffer, so CountedItemA must keep the same word
    /// layout: pointer in word 1, count in word 2, capacity in word 3 and step in word 4.
    /// </summary>
    internal static unsafe void ResizeTable(CountedItemA* table)
    {
        int* fields = (int*)table;
        int count = fields[2];
        int capacity = fields[3];
        int step = fields[4];
        int needed = count != 0 ? (Math.Max(count - 1, 0) / step + 1) * step : 0;
        int allocated = capacity != 0 ? (Math.Max(capacity - 1, 0) / step + 1) * step : 0;
        if (needed == allocated && count <= capacity)
        {
            return;
        }
        if (needed != 0)
        {
            void* data;
            if (fields[1] != 0)
            {
                data = realloc((void*)fields[1], (uint)(needed * 4));
            }
            else
            {
                data = malloc((uint)(needed * 4));
            }
            fields[1] = (int)data;
            fields[3] = needed;
        }
        else
        {
            free((void*)fields[1]);
            fields[1] = 0;
            fields[3] = 0;
        }
    }

    /// <summary>
    /// Sets the count to zero so that ResizeTable frees the storage, or returns early when the
    /// capacity is already zero.
    /// </summary>
    internal static unsafe void ClearAndResizeTable(CountedItemA* table)
    {
        ((int*)table)[2] = 0;
        ResizeTable(table);
    }

    /// <summary>
    /// Third copy of the step-rounding resize, this time for CountedItemB, with the same word
    /// layout and the same nonzero-step requirement.
    /// </summary>
    internal static unsafe void ResizeTableAlt(CountedItemB* table)
    {
        int* fields = (int*)table;
        int count = fields[2];
        int capacity = fields[3];
        int step = fields[4];
        int needed = count != 0 ? (Math.Max(count - 1, 0) / step + 1) * step : 0;
        int allocated = capacity != 0 ? (Math.Max(capacity - 1, 0) / step + 1) * step : 0;
        if (needed == allocated && count <= capacity)
        {
            return;
        }
        if (needed != 0)
        {
            void* data;
            if (fields[1] != 0)
            {
                data = realloc((void*)fields[1], (uint)(needed * 4));
            }
            else
            {
                data = malloc((uint)(needed * 4));
            }
            fields[1] = (int)data;
            fields[3] = needed;
        }
        else
        {
            free((void*)fields[1]);
            fields[1] = 0;
            fields[3] = 0;
        }
    }

    /// <summary>
    /// Zeroing the count before ResizeTableAlt is what makes it compute needed 0 and release the
    /// block.
    /// </summary>
    internal static unsafe void ResetTableAlt(CountedItemB* table)
    {
        ((int*)table)[2] = 0;
        ResizeTableAlt(table);
    }

    #endregion
}
