/*
 * Provides flat static helpers that treat native engine containers as raw memory, reading and
 * writing 32-bit int fields at fixed byte offsets. Iterator helpers fill an iterator struct that
 * the caller supplies and return that same pointer, so begin/end pairs can be compared with
 * ExtenderIteratorEqual or stepped with ExtenderIteratorIncrement. The growable word arrays
 * (KeyElemList, AwpArray, BookmarkList, AxeList) share one layout: data pointer at +4, element
 * count at +8, capacity at +12 and growth step at +16. Each Init helper sets the step that the
 * matching Adjust helper later divides by. The extender vector keeps first, last and
 * end-of-storage pointers at +0, +4 and +8 over 44-byte elements, and the Delete helpers run a
 * teardown before an optional free.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class EngineGlobals
{
  /// <summary>
  /// Places the reverse iterator on the list tail from GetBlockListTail. A backward walk then
  /// continues until it compares equal to the null position that GetBlockListREnd produces. The
  /// iterator is written into b, which the caller owns, and b is returned.
  /// </summary>
  internal static unsafe BlockList.RIter* GetBlockListRBegin(BlockList* a, BlockList.RIter* b)
  {
    BlockList.RIter* r = (BlockList.RIter*) 0;
    CreateBlockRIter((BlockList.RIter*) b, (P_BLOCK*) GetBlockListTail((BlockList*) a));
    r = (BlockList.RIter* ) b;
    return r;
  }
  /// <summary>
  /// The reverse end is a BlockList reverse iterator holding a null block pointer. A reverse walk
  /// started by GetBlockListRBegin stops when its iterator reaches this null position.
  /// </summary>
  internal static unsafe BlockList.RIter* GetBlockListREnd(BlockList* a, BlockList.RIter* b)
  {
    BlockList.RIter* r = (BlockList.RIter*) 0;
    CreateBlockRIter((BlockList.RIter*) b, (P_BLOCK*) 0);
    r = (BlockList.RIter* ) b;
    return r;
  }
  internal static unsafe void DestroyExtenderVector(Std.ExtenderActionVector* a)
  {
    pbk((Std.ExtenderActionVector*) a);
  }
  /// <summary>
  /// Reads the first-element pointer stored as a 32-bit int at offset 0. InitExtenderIterator then
  /// ties the iterator to the vector, so it can be compared with the one from ExtenderVectorEnd.
  /// </summary>
  internal static unsafe Std.ExtenderActionIterator* ExtenderVectorBegin(Std.ExtenderActionVector* a, Std.ExtenderActionIterator* b)
  {
    Std.ExtenderActionIterator* r = (Std.ExtenderActionIterator*) 0;
    InitExtenderIterator((Std.ExtenderActionIterator*) b, (ExtenderActionParameters*) (*(int*) a), (Std._Container_base0*) a);
    r = (Std.ExtenderActionIterator* ) b;
    return r;
  }
  /// <summary>
  /// The end iterator uses the last pointer at offset 4, which points one past the final element. A
  /// loop runs while ExtenderIteratorNotEqual(begin, end) holds, so an empty vector, where first
  /// equals last, runs zero times.
  /// </summary>
  internal static unsafe Std.ExtenderActionIterator* ExtenderVectorEnd(Std.ExtenderActionVector* a, Std.ExtenderActionIterator* b)
  {
    Std.ExtenderActionIterator* r = (Std.ExtenderActionIterator*) 0;
    InitExtenderIterator((Std.ExtenderActionIterator*) b, (ExtenderActionParameters*) (*(int*) ((nint) a + 4)), (Std._Container_base0*) a);
    r = (Std.ExtenderActionIterator* ) b;
    return r;
  }
  internal static unsafe uint ExtenderVectorSize(Std.ExtenderActionVector* a)
  {
    uint r = (uint) 0;
    // Divides the byte distance from first (offset 0) to last (offset 4) by the 44-byte element
    // size. Pointers 132 bytes apart give 3 elements, and a vector whose pointers are both 0 gives
    // 0.
    r = (uint) ((*(int*) ((nint) a + 4) - *(int*) a) / 44);
    return r;
  }
  internal static unsafe ExtenderActionParameters* ExtenderVectorAt(Std.ExtenderActionVector* a, uint _Pos)
  {
    ExtenderActionParameters* r = (ExtenderActionParameters*) 0;
    // Indexes by byte arithmetic from the first-element pointer, adding _Pos * 44. _Pos is not
    // compared with ExtenderVectorSize, so the caller must keep it below the size. With data at
    // 1000, position 2 yields 1088.
    r = (ExtenderActionParameters*) (*(int*) a + _Pos * 44);
    return r;
  }
  internal static unsafe ExtenderActionParameters* ExtenderIteratorDeref(Std.ExtenderActionIterator* a)
  {
    ExtenderActionParameters* r = (ExtenderActionParameters*) 0;
    // Returns the element pointer held in the iterator's first slot. The iterator must not be at
    // end, which points one past the last element.
    r = (ExtenderActionParameters*) (*(int*) a);
    return r;
  }
  internal static unsafe Std.ExtenderActionIterator* ExtenderIteratorIncrement(Std.ExtenderActionIterator* a)
  {
    Std.ExtenderActionIterator* r = (Std.ExtenderActionIterator*) 0;
    ExtenderActionParameters* current = *(ExtenderActionParameters**) a;
    // Pointer arithmetic on ExtenderActionParameters* advances by one whole element, not one byte.
    // The result is stored back as a 32-bit int, so the iterator itself changes and is returned
    // for chaining.
    current = (ExtenderActionParameters*) ((ExtenderActionParameters*) current + (int) (uint) 1);
    *(int*) a = (int) current;
    r = (Std.ExtenderActionIterator* ) a;
    return r;
  }
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool ExtenderIteratorNotEqual(Std.ExtenderActionIterator* a, Std.ExtenderActionIterator* _Right)
  {
    bool r = false;
    {
      bool res_0;
      // Returns the negation of ExtenderIteratorEqual, which compares only the stored element
      // pointers.
      if (!ExtenderIteratorEqual((Std.ExtenderActionIterator*) a, (Std.ExtenderActionIterator*) _Right))
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  /// <summary>
  /// Always runs the teardown. The memory is released only when bit 0 of flags is set, so the same
  /// routine works both for objects it owns and for objects embedded in others. It returns the
  /// pointer either way.
  /// </summary>
  internal static unsafe void* DeleteExtensionPoint(CExtensionPointObj* a, uint flags)
  {
    void* r = (void*) 0;
    xnu((CExtensionPointObj*) a);
    if ((uint) (flags & 1) != 0)
      delete((void*) a);
    r = (void* ) a;
    return r;
  }
  internal static unsafe void* DeleteCommandTable(CommandTable* a, uint flags)
  {
    void* r = (void*) 0;
    // Uses the same delete pattern as DeleteExtensionPoint, with ogy as the teardown for a
    // CommandTable. The returned pointer is the original address even after delete has freed it,
    // so callers that pass bit 0 must not touch it again.
    ogy((CommandTable*) a);
    if ((uint) (flags & 1) != 0)
      delete((void*) a);
    r = (void* ) a;
    return r;
  }
  internal static unsafe void* DeleteActionList(ActionList* a, uint flags)
  {
    void* r = (void*) 0;
    // Runs otw before the optional delete, so the teardown always works on memory that is still
    // allocated.
    otw((ActionList*) a);
    if ((uint) (flags & 1) != 0)
      delete((void*) a);
    r = (void* ) a;
    return r;
  }
  internal static unsafe void* DeletePointerVector(PointerVector* a, uint flags)
  {
    void* r = (void*) 0;
    // Tears the PointerVector down with ouv, then frees it only when bit 0 of flags is set.
    ouv((PointerVector*) a);
    if ((uint) (flags & 1) != 0)
      delete((void*) a);
    r = (void* ) a;
    return r;
  }
  /// <summary>
  /// Resizes the KeyElemList buffer so its capacity equals the element count rounded up to a
  /// multiple of the growth step at offset 16. The capacity can shrink as well as grow. The step
  /// must be nonzero; InitKeyElemList sets it to 16.
  /// </summary>
  internal static unsafe void AdjustKeyElemCapacity(KeyElemList* a)
  {
    int oldCapacity;
    void* block;
    int newCapacity;
    // Rounds the count up to the step. With step 16, a count of 17 gives (max(16,0)/16 + 1) * 16 =
    // 32, a count of 16 gives 16, and a count of 1 gives 16. A count of 0 means no buffer at all.
    if (*(int*) ((nint) a + 8) != 0)
      newCapacity = (Math.Max(*(int*) ((nint) a + 8) - 1, 0) / *(int*) ((nint) a + 16) + 1) * *(int*) ((nint) a + 16);
    else
      newCapacity = 0;
    // Rounds the current capacity on the same grid, so both values compare directly. A capacity
    // that is already a multiple of the step rounds to itself.
    if (*(int*) ((nint) a + 12) != 0)
      oldCapacity = (Math.Max(*(int*) ((nint) a + 12) - 1, 0) / *(int*) ((nint) a + 16) + 1) * *(int*) ((nint) a + 16);
    else
      oldCapacity = 0;
    // Leaves the buffer alone when the rounded sizes match and the count still fits. With count
    // 20, capacity 32 and step 16, both round to 32 and nothing changes. Dropping the count to 5
    // gives 16 against 32, so the buffer is reallocated smaller.
    if (newCapacity == oldCapacity && *(int*) ((nint) a + 8) <= *(int*) ((nint) a + 12))
    {
    }
    else
    {
      if (newCapacity != 0)
      {
        // Elements are 4 bytes, so the byte size is newCapacity * 4. An existing buffer is resized
        // with realloc, which keeps its contents up to the smaller of the two sizes. A missing
        // buffer is allocated fresh with malloc.
        if (*(int*) ((nint) a + 4) != 0)
          block = realloc((void*) *(int*) ((nint) a + 4), (uint) (newCapacity * 4));
        else
          block = malloc((uint) (newCapacity * 4));
        *(int*) ((nint) a + 4) = (int) block;
        *(int*) ((nint) a + 12) = newCapacity;
      }
      else
      {
        // A count of 0 frees the buffer and resets the data pointer and capacity to 0, so the next
        // growth starts again from malloc.
        free((void*) *(int*) ((nint) a + 4));
        *(int*) ((nint) a + 4) = (int) 0;
        *(int*) ((nint) a + 12) = (int) 0;
      }
    }
  }
  /// <summary>
  /// Sets the count to 0 before adjusting, which makes the new capacity 0 and frees the buffer. A
  /// list that never allocated has capacity 0, so the new and old values match and nothing happens.
  /// </summary>
  internal static unsafe void ClearKeyElems(KeyElemList* a)
  {
    *(int*) ((nint) a + 8) = (int) 0;
    AdjustKeyElemCapacity((KeyElemList*) a);
  }
  /// <summary>
  /// Applies the same rounding and resize rule as AdjustKeyElemCapacity to an AwpArray, with the
  /// same field offsets and 4-byte elements.
  /// </summary>
  internal static unsafe void AdjustAwpCapacity(AwpArray* a)
  {
    int oldCapacity;
    void* block;
    int newCapacity;
    if (*(int*) ((nint) a + 8) != 0)
      newCapacity = (Math.Max(*(int*) ((nint) a + 8) - 1, 0) / *(int*) ((nint) a + 16) + 1) * *(int*) ((nint) a + 16);
    else
      newCapacity = 0;
    if (*(int*) ((nint) a + 12) != 0)
      oldCapacity = (Math.Max(*(int*) ((nint) a + 12) - 1, 0) / *(int*) ((nint) a + 16) + 1) * *(int*) ((nint) a + 16);
    else
      oldCapacity = 0;
    // With step 16, raising the count from 16 to 17 turns a rounded 16 into 32, so realloc runs.
    // Raising it further from 17 to 30 keeps 32 on both sides and skips the reallocation.
    if (newCapacity == oldCapacity && *(int*) ((nint) a + 8) <= *(int*) ((nint) a + 12))
    {
    }
    else
    {
      if (newCapacity != 0)
      {
        if (*(int*) ((nint) a + 4) != 0)
          block = realloc((void*) *(int*) ((nint) a + 4), (uint) (newCapacity * 4));
        else
          block = malloc((uint) (newCapacity * 4));
        *(int*) ((nint) a + 4) = (int) block;
        *(int*) ((nint) a + 12) = newCapacity;
      }
      else
      {
        free((void*) *(int*) ((nint) a + 4));
        *(int*) ((nint) a + 4) = (int) 0;
        *(int*) ((nint) a + 12) = (int) 0;
      }
    }
  }
  /// <summary>
  /// Starts an empty AwpArray with no buffer, count and capacity 0, and growth step 16. It must run
  /// before AdjustAwpCapacity, which divides by the step.
  /// </summary>
  internal static unsafe void InitAwpArray(AwpArray* a)
  {
    *(int*) ((nint) a + 8) = (int) 0;
    *(int*) ((nint) a + 12) = (int) 0;
    *(int*) ((nint) a + 4) = (int) 0;
    *(int*) ((nint) a + 16) = (int) (uint) 16;
  }
  /// <summary>
  /// Zeroes both 32-bit slots and returns the same pointer so the call can be chained.
  /// </summary>
  internal static unsafe Std.NodeBase* InitNodeBase(Std.NodeBase* a)
  {
    Std.NodeBase* r = (Std.NodeBase*) 0;
    *(int*) a = (int) 0;
    *(int*) ((nint) a + 4) = (int) 0;
    r = (Std.NodeBase* ) a;
    return r;
  }
  /// <summary>
  /// Zeroes both slots of the destination through InitSharedPairA first, so pkw always starts from
  /// an empty pair when it fills it from _Other.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName] internal static unsafe Std.ain* AssignSharedPairA(Std.ain* a, Std.ain* _Other)
  {
    Std.ain* r = (Std.ain*) 0;
    InitSharedPairA((Std.aks*) a);
    pkw((Std.aks*) a, (Std.aks*) _Other);
    r = (Std.ain* ) a;
    return r;
  }
  /// <summary>
  /// Uses the same two-step assignment for the B pair type: InitSharedPairB clears the destination,
  /// then pkx copies from _Other.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName] internal static unsafe Std.aio* AssignSharedPairB(Std.aio* a, Std.aio* _Other)
  {
    Std.aio* r = (Std.aio*) 0;
    InitSharedPairB((Std.akt*) a);
    pkx((Std.akt*) a, (Std.akt*) _Other);
    r = (Std.aio* ) a;
    return r;
  }
  internal static unsafe Std.TreeBase* InitTreeBase(Std.TreeBase* a)
  {
    Std.TreeBase* r = (Std.TreeBase*) 0;
    *(int*) a = (int) 0;
    *(int*) ((nint) a + 4) = (int) 0;
    r = (Std.TreeBase* ) a;
    return r;
  }
  /// <summary>
  /// Calls ljz only when the second slot at offset 4 is nonzero. The first slot is not touched, and
  /// a base just set up by InitTreeBase is skipped entirely.
  /// </summary>
  internal static unsafe void ReleaseTreeBase(Std.TreeBase* a)
  {
    if (*(int*) ((nint) a + 4) != 0)
      ljz((void*) *(int*) ((nint) a + 4));
  }
  internal static unsafe Std.MapBase* InitMapBase(Std.MapBase* a)
  {
    Std.MapBase* r = (Std.MapBase*) 0;
    *(int*) a = (int) 0;
    *(int*) ((nint) a + 4) = (int) 0;
    r = (Std.MapBase* ) a;
    return r;
  }
  /// <summary>
  /// Follows the same release rule as ReleaseTreeBase: ljz runs only when the offset-4 slot holds a
  /// nonzero value.
  /// </summary>
  internal static unsafe void ReleaseMapBase(Std.MapBase* a)
  {
    if (*(int*) ((nint) a + 4) != 0)
      ljz((void*) *(int*) ((nint) a + 4));
  }
  /// <summary>
  /// Passes the first stored pointer, at offset 0, to pds as the start position.
  /// </summary>
  internal static unsafe void ClearImageModes(Std.all* a)
  {
    pds((Std.all*) a, (ImageMode*) (*(int*) a));
  }
  /// <summary>
  /// Initializes the caller-supplied b through ClearList and returns it.
  /// </summary>
  internal static unsafe Std.alm* GetImageModeAllocator(Std.all* a, Std.alm* b)
  {
    Std.alm* r = (Std.alm*) 0;
    ClearList((Std.alm*) b);
    r = (Std.alm* ) b;
    return r;
  }
  /// <summary>
  /// Clears only the head slot at offset 16. ListBaseUsesLocalStorage compares this slot with the
  /// object's own address, so after init it reports false.
  /// </summary>
  internal static unsafe Std.ListBase* InitListBase(Std.ListBase* a)
  {
    Std.ListBase* r = (Std.ListBase*) 0;
    *(int*) ((nint) a + 16) = (int) 0;
    r = (Std.ListBase* ) a;
    return r;
  }
  internal static unsafe void DestroyListBase(Std.ListBase* a)
  {
    ozm((Std.ListBase*) a);
  }
  internal static unsafe Std.ListNode* InitListNode(Std.ListNode* a)
  {
    Std.ListNode* r = (Std.ListNode*) 0;
    *(int*) a = (int) 0;
    *(int*) ((nint) a + 4) = (int) 0;
    r = (Std.ListNode* ) a;
    return r;
  }
  /// <summary>
  /// Calls ljz on the offset-4 slot when it is set; a node fresh from InitListNode has that slot
  /// zeroed and is skipped.
  /// </summary>
  internal static unsafe void ReleaseListNode(Std.ListNode* a)
  {
    if (*(int*) ((nint) a + 4) != 0)
      ljz((void*) *(int*) ((nint) a + 4));
  }
  /// <summary>
  /// Hands pea the first-element pointer read from offset 0 as the start position.
  /// </summary>
  internal static unsafe void ClearBlkTypes(Std.alv* a)
  {
    pea((Std.alv*) a, (BLK_TYPE_ELEM*) (*(int*) a));
  }
  internal static unsafe void DestroyAlw(Std.alw* a)
  {
    ozt((Std.alw*) a);
  }
  internal static unsafe void DestroyAly(Std.aly* a)
  {
    ozw((Std.aly*) a);
  }
  internal static unsafe void DestroyAma(Std.ama* a)
  {
    ozz((Std.ama*) a);
  }
  /// <summary>
  /// Returns the count at offset 8, the same field the Adjust helpers round up.
  /// </summary>
  internal static unsafe int AxeCount(AxeList* a)
  {
    int r = (int) 0;
    r = *(int*) ((nint) a + 8);
    return r;
  }
  /// <summary>
  /// Mirrors ClearKeyElems: a zero count makes AdjustAxeCapacity free the buffer and reset the
  /// capacity.
  /// </summary>
  internal static unsafe void ClearAxe(AxeList* a)
  {
    *(int*) ((nint) a + 8) = (int) 0;
    AdjustAxeCapacity((AxeList*) a);
  }
  /// <summary>
  /// Returns the buffer pointer at offset 4. It is null before the first allocation and after a
  /// clear.
  /// </summary>
  internal static unsafe uint* AxeData(AxeList* a)
  {
    uint* r = (uint*) 0;
    r = (uint*) *(int*) ((nint) a + 4);
    return r;
  }
  internal static unsafe void CopyIntoAxe(AxeList* a, uint* src_array, int num_elems)
  {
    // pek(a, num_elems, 0) supplies the destination. The copy moves num_elems * 4 bytes, so
    // src_array must hold at least num_elems 32-bit values, and a count of 0 copies nothing.
    memcpy((void*) pek((AxeList*) a, num_elems, 0), (void*) src_array, (uint) num_elems * 4);
  }
  /// <summary>
  /// Follows the shared Adjust rule, but InitBookmarkList sets a step of 64. A count of 65
  /// therefore rounds to 128, while a count of 64 stays at 64.
  /// </summary>
  internal static unsafe void AdjustBookmarkCapacity(BookmarkList* a)
  {
    int oldCapacity;
    void* block;
    int newCapacity;
    if (*(int*) ((nint) a + 8) != 0)
      newCapacity = (Math.Max(*(int*) ((nint) a + 8) - 1, 0) / *(int*) ((nint) a + 16) + 1) * *(int*) ((nint) a + 16);
    else
      newCapacity = 0;
    if (*(int*) ((nint) a + 12) != 0)
      oldCapacity = (Math.Max(*(int*) ((nint) a + 12) - 1, 0) / *(int*) ((nint) a + 16) + 1) * *(int*) ((nint) a + 16);
    else
      oldCapacity = 0;
    if (newCapacity == oldCapacity && *(int*) ((nint) a + 8) <= *(int*) ((nint) a + 12))
    {
    }
    else
    {
      if (newCapacity != 0)
      {
        if (*(int*) ((nint) a + 4) != 0)
          block = realloc((void*) *(int*) ((nint) a + 4), (uint) (newCapacity * 4));
        else
          block = malloc((uint) (newCapacity * 4));
        *(int*) ((nint) a + 4) = (int) block;
        *(int*) ((nint) a + 12) = newCapacity;
      }
      else
      {
        free((void*) *(int*) ((nint) a + 4));
        *(int*) ((nint) a + 4) = (int) 0;
        *(int*) ((nint) a + 12) = (int) 0;
      }
    }
  }
  /// <summary>
  /// Sets the BookmarkList step to 64, four times the KeyElemList and AwpArray step, so bookmark
  /// buffers grow in larger chunks.
  /// </summary>
  internal static unsafe void InitBookmarkList(BookmarkList* a)
  {
    *(int*) ((nint) a + 8) = (int) 0;
    *(int*) ((nint) a + 12) = (int) 0;
    *(int*) ((nint) a + 4) = (int) 0;
    *(int*) ((nint) a + 16) = (int) (uint) 64;
  }
  internal static unsafe Std.ayj* InitAyj(Std.ayj* a)
  {
    Std.ayj* r = (Std.ayj*) 0;
    r = (Std.ayj* ) a;
    return r;
  }
  /// <summary>
  /// Sets up the object by zeroing its three slots through InitAzp.
  /// </summary>
  internal static unsafe Std.ayk* InitAyk(Std.ayk* a, Std.ayj* other)
  {
    Std.ayk* r = (Std.ayk*) 0;
    InitAzp((Std.azp*) a);
    r = (Std.ayk* ) a;
    return r;
  }
  internal static unsafe Std.ayl* InitAyl(Std.ayl* a)
  {
    Std.ayl* r = (Std.ayl*) 0;
    *(int*) ((nint) a + 16) = (int) 0;
    r = (Std.ayl* ) a;
    return r;
  }
  internal static unsafe void DestroyAyl(Std.ayl* a)
  {
    pap((Std.ayl*) a);
  }
  /// <summary>
  /// Resets the head slot at offset 16 to null through SetAylHead.
  /// </summary>
  internal static unsafe void ResetAyl(Std.ayl* a)
  {
    SetAylHead((Std.ayl*) a, (Std.azq*) 0);
  }
  /// <summary>
  /// Releases the block at offset 8 through xjd only when one is present. Offsets 4 and 8 are
  /// zeroed in both cases, so a second call does nothing further.
  /// </summary>
  internal static unsafe void ReleaseAvu(avu* a)
  {
    if (*(int*) ((nint) a + 8) != 0)
      xjd((void*) *(int*) ((nint) a + 8));
    *(int*) ((nint) a + 4) = (int) 0;
    *(int*) ((nint) a + 8) = (int) 0;
  }
  /// <summary>
  /// Clears the flag byte at offset 4, then copies the int into offset 0. SetFlaggedValue follows
  /// the same order.
  /// </summary>
  internal static unsafe void SetOptionalInt(OptionalInt* a, int* src)
  {
    *(byte*) ((nint) a + 4) = (byte) 0;
    *(int*) a = *(int*) src;
  }
  internal static unsafe void CopyFlagHolder(Std.FlagHolder* a, Std.FlagHolder* _Other)
  {
    CopyStateBase((Std.StateBase*) a, (Std.StateBase*) _Other);
  }
  internal static unsafe Std.StateBase* InitStateBase(Std.StateBase* a)
  {
    Std.StateBase* r = (Std.StateBase*) 0;
    *(int*) a = (int) 0;
    *(int*) ((nint) a + 4) = (int) 0;
    r = (Std.StateBase* ) a;
    return r;
  }
  /// <summary>
  /// Returns the BLK_SET_PARAMS pointer in slot 0. Slot 4 is the one CopyStateBase passes to mit
  /// and ReleaseStateBase passes to ljz.
  /// </summary>
  internal static unsafe BLK_SET_PARAMS* GetStateParams(Std.StateBase* a)
  {
    BLK_SET_PARAMS* r = (BLK_SET_PARAMS*) 0;
    r = (BLK_SET_PARAMS*) (*(int*) a);
    return r;
  }
  internal static unsafe void ReleaseStateBase(Std.StateBase* a)
  {
    if (*(int*) ((nint) a + 4) != 0)
      ljz((void*) *(int*) ((nint) a + 4));
  }
  /// <summary>
  /// Clears the byte at offset 4, then lets xiz copy src into the object viewed as Bounds.
  /// </summary>
  internal static unsafe void SetFlaggedValue(FlaggedValue* a, NativeStrings.Bounds* src)
  {
    *(byte*) ((nint) a + 4) = (byte) 0;
    xiz((NativeStrings.Bounds*) a, (NativeStrings.Bounds*) src);
  }
  internal static unsafe void* FindInHeader(PairHolder* a, P_BLOCK_CMD* el, uint key_type)
  {
    void* r = (void*) 0;
    // The mask clears bit 15 (value 32768) of key_type and keeps every other bit. Two key types
    // that differ only in that bit therefore reach pev as the same value.
    uint maskedKeyType = key_type & 4294934527u;
    r = (void* ) pev((srutil.StateHeader*) a, (void*) el, (uint) maskedKeyType);
    return r;
  }
  internal static unsafe int FindInBody(PairHolder* a, P_BLOCK_CMD* el, void* key, uint key_type)
  {
    int r = (int) 0;
    uint maskedKeyType = key_type & 4294934527u;
    // Searches the body, which starts 8 bytes into the PairHolder, with the same masked key type,
    // and also passes key to pex. The int result is returned unchanged.
    r = (int) pex((srutil.StateBody*) ((nint) a + 8), (void*) el, (void*) key, (uint) maskedKeyType);
    return r;
  }
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool PairHolderHasHeader(PairHolder* a)
  {
    bool r = false;
    {
      bool res_0;
      // A PairHolder has a header at offset 0 and a body at offset 8. Each reports data when its
      // own second slot, offset 4 within it, is nonzero.
      if (HeaderHasData((srutil.StateHeader*) a))
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool PairHolderHasBody(PairHolder* a)
  {
    bool r = false;
    {
      bool res_0;
      // Checks the body at offset 8, so it reads a different field from PairHolderHasHeader.
      if (BodyHasData((srutil.StateBody*) ((nint) a + 8)))
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  /// <summary>
  /// Zeroes both slots, so HeaderHasData returns false until something stores a value at offset 4.
  /// </summary>
  internal static unsafe srutil.StateHeader* InitStateHeader(srutil.StateHeader* a)
  {
    srutil.StateHeader* r = (srutil.StateHeader*) 0;
    *(int*) a = (int) 0;
    *(int*) ((nint) a + 4) = (int) 0;
    r = (srutil.StateHeader* ) a;
    return r;
  }
  /// <summary>
  /// Zeroes both slots, so BodyHasData reports no data for a freshly initialized body.
  /// </summary>
  internal static unsafe srutil.StateBody* InitStateBody(srutil.StateBody* a)
  {
    srutil.StateBody* r = (srutil.StateBody*) 0;
    *(int*) a = (int) 0;
    *(int*) ((nint) a + 4) = (int) 0;
    r = (srutil.StateBody* ) a;
    return r;
  }
  /// <summary>
  /// Forward and reverse block-header iterators share InitBlockHeaderIter, which stores only the
  /// element pointer. The direction comes from the iterator type the caller holds.
  /// </summary>
  internal static unsafe BlockHeaderList.Iter* CreateBlockHeaderIter(BlockHeaderList.Iter* a, P_ELEM* elem)
  {
    BlockHeaderList.Iter* r = (BlockHeaderList.Iter*) 0;
    InitBlockHeaderIter((BlockHeaderList.BaseIter*) a, (P_ELEM*) elem);
    r = (BlockHeaderList.Iter* ) a;
    return r;
  }
  internal static unsafe BlockHeaderList.RIter* CreateBlockHeaderRIter(BlockHeaderList.RIter* a, P_ELEM* elem)
  {
    BlockHeaderList.RIter* r = (BlockHeaderList.RIter*) 0;
    InitBlockHeaderIter((BlockHeaderList.BaseIter*) a, (P_ELEM*) elem);
    r = (BlockHeaderList.RIter* ) a;
    return r;
  }
  /// <summary>
  /// Calls xoi first, then copies the first, last and end pointers from _Right. It zeroes those
  /// slots in _Right, so _Right no longer refers to the buffer and reports size 0.
  /// </summary>
  internal static unsafe void MoveExtenderVector(Std.ExtenderActionVector* a, Std.ExtenderActionVector* _Right, Std.AllocatorTag2 unusedTag)
  {
    xoi((Std._Container_base0*) a, (Std._Container_base0*) _Right);
    *(int*) a = (int) (*(int*) _Right);
    *(int*) ((nint) a + 4) = (int) (*(int*) ((nint) _Right + 4));
    *(int*) ((nint) a + 8) = (int) (*(int*) ((nint) _Right + 8));
    *(int*) _Right = (int) 0;
    *(int*) ((nint) _Right + 4) = (int) 0;
    *(int*) ((nint) _Right + 8) = (int) 0;
  }
  /// <summary>
  /// Returns true when first &lt;= _Ptr &lt; last. The check covers constructed elements only, not
  /// spare capacity between last and end, so a pointer equal to last returns false.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool ExtenderVectorOwns(Std.ExtenderActionVector* a, ExtenderActionParameters* _Ptr)
  {
    bool r = false;
    {
      bool res_0;
      if (!(_Ptr >= *(ExtenderActionParameters**) ((nint) a + 4)) && !((ExtenderActionParameters*) (*(int*) a) > (ExtenderActionParameters*) _Ptr))
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  /// <summary>
  /// Grows only when the spare capacity, (end - last)/44, is below _Count. First it compares pfb
  /// minus the current size with _Count and calls pff when that room is too small. Then pfe
  /// receives the capacity GrowExtenderCapacity picks for size + _Count.
  /// </summary>
  internal static unsafe void ReserveExtenderVector(Std.ExtenderActionVector* a, uint _Count)
  {
    if ((uint) UnusedExtenderCapacity((Std.ExtenderActionVector*) a) < _Count)
    {
      if ((uint) pfb((Std.ExtenderActionVector*) a) - ExtenderVectorSize((Std.ExtenderActionVector*) a) < _Count)
        pff((Std.ExtenderActionVector*) a);
      pfe((Std.ExtenderActionVector*) a, (uint) GrowExtenderCapacity((Std.ExtenderActionVector*) a, (uint) ExtenderVectorSize((Std.ExtenderActionVector*) a) + _Count));
    }
  }
  internal static unsafe void ExtenderVectorDestroyRange(Std.ExtenderActionVector* a, ExtenderActionParameters* first, ExtenderActionParameters* last)
  {
  }
  internal static unsafe Std.ayo* InitAyo(Std.ayo* a)
  {
    Std.ayo* r = (Std.ayo*) 0;
    r = (Std.ayo* ) a;
    return r;
  }
  /// <summary>
  /// Sets up the object by zeroing its three slots through InitAzr.
  /// </summary>
  internal static unsafe Std.ayp* InitAyp(Std.ayp* a, Std.ayo* other)
  {
    Std.ayp* r = (Std.ayp*) 0;
    InitAzr((Std.azr*) a);
    r = (Std.ayp* ) a;
    return r;
  }
  /// <summary>
  /// Initializes b through InitAyq and returns it.
  /// </summary>
  internal static unsafe Std.ayq* GetAypAllocator(Std.ayp* a, Std.ayq* b)
  {
    Std.ayq* r = (Std.ayq*) 0;
    InitAyq((Std.ayq*) b);
    r = (Std.ayq* ) b;
    return r;
  }
  /// <summary>
  /// Stores the element pointer in the first slot, then links the iterator to its vector through
  /// InitIteratorBase. ExtenderVectorBegin and ExtenderVectorEnd pass the same vector, so their
  /// iterators compare meaningfully.
  /// </summary>
  internal static unsafe Std.ExtenderActionIterator* InitExtenderIterator(Std.ExtenderActionIterator* a, ExtenderActionParameters* _Parg, Std._Container_base0* _Pvector)
  {
    Std.ExtenderActionIterator* r = (Std.ExtenderActionIterator*) 0;
    *(int*) a = (int) _Parg;
    InitIteratorBase((Std._Iterator_base0*) a, (void*) _Pvector);
    r = (Std.ExtenderActionIterator* ) a;
    return r;
  }
  /// <summary>
  /// Equality depends only on the stored element pointers, so two iterators at the same element are
  /// equal however they were produced.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool ExtenderIteratorEqual(Std.ExtenderActionIterator* a, Std.ExtenderActionIterator* _Right)
  {
    bool r = false;
    CheckIteratorsCompatible((Std.ExtenderActionIterator*) a, (Std.ExtenderActionIterator*) _Right);
    {
      bool res_0;
      if (*(ExtenderActionParameters**) a == *(ExtenderActionParameters**) _Right)
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  /// <summary>
  /// Returns true when IsAmoEmpty finds the slot at offset 16 nonzero.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAjlItems(Std.ajl* a)
  {
    bool r = false;
    {
      bool res_0;
      if (!IsAmoEmpty((Std.amo*) a))
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  /// <summary>
  /// Sets up the forward gain iterator through InitGainIter, which stores only the element pointer;
  /// CreateGainRIter uses the same helper.
  /// </summary>
  internal static unsafe GainCollection.Iter* CreateGainIter(GainCollection.Iter* a, GAIN_ELEM* elem)
  {
    GainCollection.Iter* r = (GainCollection.Iter*) 0;
    InitGainIter((GainCollection.BaseIter*) a, (GAIN_ELEM*) elem);
    r = (GainCollection.Iter* ) a;
    return r;
  }
  internal static unsafe GainCollection.RIter* CreateGainRIter(GainCollection.RIter* a, GAIN_ELEM* elem)
  {
    GainCollection.RIter* r = (GainCollection.RIter*) 0;
    InitGainIter((GainCollection.BaseIter*) a, (GAIN_ELEM*) elem);
    r = (GainCollection.RIter* ) a;
    return r;
  }
  /// <summary>
  /// Negates pfo on the object viewed as amq.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAjmItems(Std.ajm* a)
  {
    bool r = false;
    {
      bool res_0;
      if (!pfo((Std.amq*) a))
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  /// <summary>
  /// Sets up forward and reverse PixGain iterators the same way through pfr, passing only the
  /// element pointer.
  /// </summary>
  internal static unsafe PixGainCollection.Iter* CreatePixGainIter(PixGainCollection.Iter* a, PIX_GAIN_ELEM* elem)
  {
    PixGainCollection.Iter* r = (PixGainCollection.Iter*) 0;
    pfr((PixGainCollection.BaseIter*) a, (PIX_GAIN_ELEM*) elem);
    r = (PixGainCollection.Iter* ) a;
    return r;
  }
  internal static unsafe PixGainCollection.RIter* CreatePixGainRIter(PixGainCollection.RIter* a, PIX_GAIN_ELEM* elem)
  {
    PixGainCollection.RIter* r = (PixGainCollection.RIter*) 0;
    pfr((PixGainCollection.BaseIter*) a, (PIX_GAIN_ELEM*) elem);
    r = (PixGainCollection.RIter* ) a;
    return r;
  }
  /// <summary>
  /// Negates pfs on the object viewed as ams.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAjqItems(Std.ajq* a)
  {
    bool r = false;
    {
      bool res_0;
      if (!pfs((Std.ams*) a))
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  /// <summary>
  /// Builds both record iterator directions through pfv with the given PH_ATTRIB pointer.
  /// </summary>
  internal static unsafe NativeRecordThree.Iter* CreateRecordIter(NativeRecordThree.Iter* a, PH_ATTRIB* elem)
  {
    NativeRecordThree.Iter* r = (NativeRecordThree.Iter*) 0;
    pfv((NativeRecordThree.BaseIter*) a, (PH_ATTRIB*) elem);
    r = (NativeRecordThree.Iter* ) a;
    return r;
  }
  internal static unsafe NativeRecordThree.RIter* CreateRecordRIter(NativeRecordThree.RIter* a, PH_ATTRIB* elem)
  {
    NativeRecordThree.RIter* r = (NativeRecordThree.RIter*) 0;
    pfv((NativeRecordThree.BaseIter*) a, (PH_ATTRIB*) elem);
    r = (NativeRecordThree.RIter* ) a;
    return r;
  }
  /// <summary>
  /// Negates pfw on the object viewed as ayw.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAxdItems(Std.axd* a)
  {
    bool r = false;
    {
      bool res_0;
      if (!pfw((Std.ayw*) a))
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  /// <summary>
  /// Builds both BLK_TYPE_ELEM iterator directions through pfz.
  /// </summary>
  internal static unsafe BlkBaseList.Iter* CreateBlkTypeIter(BlkBaseList.Iter* a, BLK_TYPE_ELEM* elem)
  {
    BlkBaseList.Iter* r = (BlkBaseList.Iter*) 0;
    pfz((BlkBaseList.BaseIter*) a, (BLK_TYPE_ELEM*) elem);
    r = (BlkBaseList.Iter* ) a;
    return r;
  }
  internal static unsafe BlkBaseList.RIter* CreateBlkTypeRIter(BlkBaseList.RIter* a, BLK_TYPE_ELEM* elem)
  {
    BlkBaseList.RIter* r = (BlkBaseList.RIter*) 0;
    pfz((BlkBaseList.BaseIter*) a, (BLK_TYPE_ELEM*) elem);
    r = (BlkBaseList.RIter* ) a;
    return r;
  }
  /// <summary>
  /// Negates pga on the object viewed as ayy.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAxpItems(Std.axp* a)
  {
    bool r = false;
    {
      bool res_0;
      if (!pga((Std.ayy*) a))
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  /// <summary>
  /// Builds both SCH_SEND_ELEM iterator directions through pgd.
  /// </summary>
  internal static unsafe AvtBase.Iter* CreateSchSendIter(AvtBase.Iter* a, SCH_SEND_ELEM* elem)
  {
    AvtBase.Iter* r = (AvtBase.Iter*) 0;
    pgd((AvtBase.BaseIter*) a, (SCH_SEND_ELEM*) elem);
    r = (AvtBase.Iter* ) a;
    return r;
  }
  internal static unsafe AvtBase.RIter* CreateSchSendRIter(AvtBase.RIter* a, SCH_SEND_ELEM* elem)
  {
    AvtBase.RIter* r = (AvtBase.RIter*) 0;
    pgd((AvtBase.BaseIter*) a, (SCH_SEND_ELEM*) elem);
    r = (AvtBase.RIter* ) a;
    return r;
  }
  internal static unsafe void DestroyAya(Std.aya* a)
  {
    pgn((Std.aya*) a);
  }
  /// <summary>
  /// Entries are 4 bytes, so shifting the byte span from first to last right by 2 gives the count.
  /// A 40-byte span gives 10 entries.
  /// </summary>
  internal static unsafe uint AyaSize(Std.aya* a)
  {
    uint r = (uint) 0;
    r = (uint) ((*(int*) ((nint) a + 4) - *(int*) a) >> 2);
    return r;
  }
  /// <summary>
  /// Records the owning vector and an index instead of an element pointer. The iterator therefore
  /// refers to whatever sits at that index when it is used.
  /// </summary>
  internal static unsafe PointerVector.Iter* InitPointerVectorIter(PointerVector.Iter* a, PointerVector* obj, int ind)
  {
    PointerVector.Iter* r = (PointerVector.Iter*) 0;
    *(int*) a = (int) 0;
    *(int*) ((nint) a + 4) = (int) 0;
    *(int*) a = (int) obj;
    *(int*) ((nint) a + 4) = (int) ind;
    r = (PointerVector.Iter* ) a;
    return r;
  }
  /// <summary>
  /// Negates pgs on the object viewed as aze.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAybItems(Std.ayb* a)
  {
    bool r = false;
    {
      bool res_0;
      if (!pgs((Std.aze*) a))
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  /// <summary>
  /// Negates pgv on the object viewed as azg.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HasAycItems(Std.ayc* a)
  {
    bool r = false;
    {
      bool res_0;
      if (!pgv((Std.azg*) a))
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  /// <summary>
  /// Builds BlockList iterators through pgy. CreateBlockRIter is the one GetBlockListRBegin and
  /// GetBlockListREnd use for the reverse walk.
  /// </summary>
  internal static unsafe BlockList.Iter* CreateBlockIter(BlockList.Iter* a, P_BLOCK* elem)
  {
    BlockList.Iter* r = (BlockList.Iter*) 0;
    pgy((BlockList.BaseIter*) a, (P_BLOCK*) elem);
    r = (BlockList.Iter* ) a;
    return r;
  }
  internal static unsafe BlockList.RIter* CreateBlockRIter(BlockList.RIter* a, P_BLOCK* elem)
  {
    BlockList.RIter* r = (BlockList.RIter*) 0;
    pgy((BlockList.BaseIter*) a, (P_BLOCK*) elem);
    r = (BlockList.RIter* ) a;
    return r;
  }
  /// <summary>
  /// Starts an empty KeyElemList with growth step 16, which AdjustKeyElemCapacity requires to be
  /// nonzero.
  /// </summary>
  internal static unsafe void InitKeyElemList(KeyElemList* a)
  {
    *(int*) ((nint) a + 8) = (int) 0;
    *(int*) ((nint) a + 12) = (int) 0;
    *(int*) ((nint) a + 4) = (int) 0;
    *(int*) ((nint) a + 16) = (int) (uint) 16;
  }
  /// <summary>
  /// Zeroes both slots; AssignSharedPairA relies on this before pkw copies into the pair.
  /// </summary>
  internal static unsafe Std.aks* InitSharedPairA(Std.aks* a)
  {
    Std.aks* r = (Std.aks*) 0;
    *(int*) a = (int) 0;
    *(int*) ((nint) a + 4) = (int) 0;
    r = (Std.aks* ) a;
    return r;
  }
  internal static unsafe Std.akt* InitSharedPairB(Std.akt* a)
  {
    Std.akt* r = (Std.akt*) 0;
    *(int*) a = (int) 0;
    *(int*) ((nint) a + 4) = (int) 0;
    r = (Std.akt* ) a;
    return r;
  }
  /// <summary>
  /// Builds the begin iterator from the value pha returns and the end iterator from the value
  /// stored at offset 0 of a. Both are tied to a through phg.
  /// </summary>
  internal static unsafe Std.amx* SaveOptionsBegin(Std.SaveOptionsCore* a, Std.amx* b)
  {
    Std.amx* r = (Std.amx*) 0;
    phg((Std.amx*) b, (int) (*(int*) pha((Std.SaveOptionsCore*) a)), (Std.aoc*) a);
    r = (Std.amx* ) b;
    return r;
  }
  internal static unsafe Std.amx* SaveOptionsEnd(Std.SaveOptionsCore* a, Std.amx* b)
  {
    Std.amx* r = (Std.amx*) 0;
    phg((Std.amx*) b, (int) *(int*) a, (Std.aoc*) a);
    r = (Std.amx* ) b;
    return r;
  }
  /// <summary>
  /// Lets phb fill b from the container and returns b.
  /// </summary>
  internal static unsafe Std.alj* GetSaveOptionsAllocator(Std.SaveOptionsCore* a, Std.alj* b)
  {
    Std.alj* r = (Std.alj*) 0;
    phb((Std.akk*) a, (Std.alj*) b);
    r = (Std.alj* ) b;
    return r;
  }
  internal static unsafe Std.akk* InitAkk(Std.akk* a, Std.alj* unusedTag, Std.alk* _Al)
  {
    Std.akk* r = (Std.akk*) 0;
    phc((Std.akn*) a, (Std.alk*) _Al);
    r = (Std.akk* ) a;
    return r;
  }
  /// <summary>
  /// Stores the head pointer at offset 16, the slot ListBaseUsesLocalStorage compares with the
  /// object's own address.
  /// </summary>
  internal static unsafe void SetListBaseHead(Std.ListBase* a, Std.anb* _Ptr)
  {
    *(int*) ((nint) a + 16) = (int) _Ptr;
  }
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool ListBaseUsesLocalStorage(Std.ListBase* a)
  {
    bool r = false;
    {
      bool res_0;
      // The double negation reduces to head == a, so this is true only when the stored head points
      // at the list base itself.
      if (!((Std.anb*) (uint) (*(int*) ((nint) a + 16)) != (Std.anb*) a))
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  /// <summary>
  /// Uses the node from phl for the begin iterator, while StdListEnd uses the value at offset 0.
  /// </summary>
  internal static unsafe Std.anh* StdListBegin(Std.StdListBase* a, Std.anh* b)
  {
    Std.anh* r = (Std.anh*) 0;
    pir((Std.anh*) b, (int) (*(int*) phl((Std.StdListBase*) a)), (Std.aof*) a);
    r = (Std.anh* ) b;
    return r;
  }
  internal static unsafe Std.anh* StdListEnd(Std.StdListBase* a, Std.anh* b)
  {
    Std.anh* r = (Std.anh*) 0;
    pir((Std.anh*) b, (int) *(int*) a, (Std.aof*) a);
    r = (Std.anh* ) b;
    return r;
  }
  /// <summary>
  /// Passes the old value from phn to phk before anything is overwritten. Afterwards the phn, phl
  /// and phm slots all hold the offset-0 value and the count at offset 4 is zero, so StdListBegin
  /// and StdListEnd build equal iterators.
  /// </summary>
  internal static unsafe void StdListClear(Std.StdListBase* a)
  {
    phk((Std.StdListBase*) a, (int) (*(int*) phn((Std.StdListBase*) a)));
    *(int*) phn((Std.StdListBase*) a) = (int) *(int*) a;
    *(int*) phl((Std.StdListBase*) a) = (int) *(int*) a;
    *(int*) phm((Std.StdListBase*) a) = (int) *(int*) a;
    *(int*) ((nint) a + 4) = (int) 0;
  }
  internal static unsafe Std.alj* GetAkmAllocator(Std.akm* a, Std.alj* b)
  {
    Std.alj* r = (Std.alj*) 0;
    r = (Std.alj* ) b;
    return r;
  }
  /// <summary>
  /// Passes b to ReleaseVector and returns it.
  /// </summary>
  internal static unsafe Std.anj* GetAlvAllocator(Std.alv* a, Std.anj* b)
  {
    Std.anj* r = (Std.anj*) 0;
    ReleaseVector((Std.anj*) b);
    r = (Std.anj* ) b;
    return r;
  }
  internal static unsafe void SetAlwHead(Std.alw* a, Std.anl* _Ptr)
  {
    *(int*) ((nint) a + 16) = (int) _Ptr;
  }
  /// <summary>
  /// Uses the same head == self test as ListBaseUsesLocalStorage, applied to the alw head at offset
  /// 16.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool AlwUsesLocalStorage(Std.alw* a)
  {
    bool r = false;
    {
      bool res_0;
      if (!((Std.anl*) (uint) (*(int*) ((nint) a + 16)) != (Std.anl*) a))
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  internal static unsafe void SetAlyHead(Std.aly* a, Std.anm* _Ptr)
  {
    *(int*) ((nint) a + 16) = (int) _Ptr;
  }
  /// <summary>
  /// Uses the same head == self test on the aly head slot at offset 16.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool AlyUsesLocalStorage(Std.aly* a)
  {
    bool r = false;
    {
      bool res_0;
      if (!((Std.anm*) (uint) (*(int*) ((nint) a + 16)) != (Std.anm*) a))
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  internal static unsafe void SetAmaHead(Std.ama* a, Std.ann* _Ptr)
  {
    *(int*) ((nint) a + 16) = (int) _Ptr;
  }
  /// <summary>
  /// Uses the same head == self test on the ama head slot at offset 16.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool AmaUsesLocalStorage(Std.ama* a)
  {
    bool r = false;
    {
      bool res_0;
      if (!((Std.ann*) (uint) (*(int*) ((nint) a + 16)) != (Std.ann*) a))
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  /// <summary>
  /// Shares the Adjust rule with the 100-element step from InitAxeList. A count of 250 becomes
  /// (249/100 + 1) * 100 = 300, and a count of 100 stays at 100.
  /// </summary>
  internal static unsafe void AdjustAxeCapacity(AxeList* a)
  {
    int oldCapacity;
    void* block;
    int newCapacity;
    if (*(int*) ((nint) a + 8) != 0)
      newCapacity = (Math.Max(*(int*) ((nint) a + 8) - 1, 0) / *(int*) ((nint) a + 16) + 1) * *(int*) ((nint) a + 16);
    else
      newCapacity = 0;
    if (*(int*) ((nint) a + 12) != 0)
      oldCapacity = (Math.Max(*(int*) ((nint) a + 12) - 1, 0) / *(int*) ((nint) a + 16) + 1) * *(int*) ((nint) a + 16);
    else
      oldCapacity = 0;
    if (newCapacity == oldCapacity && *(int*) ((nint) a + 8) <= *(int*) ((nint) a + 12))
    {
    }
    else
    {
      if (newCapacity != 0)
      {
        if (*(int*) ((nint) a + 4) != 0)
          block = realloc((void*) *(int*) ((nint) a + 4), (uint) (newCapacity * 4));
        else
          block = malloc((uint) (newCapacity * 4));
        *(int*) ((nint) a + 4) = (int) block;
        *(int*) ((nint) a + 12) = newCapacity;
      }
      else
      {
        free((void*) *(int*) ((nint) a + 4));
        *(int*) ((nint) a + 4) = (int) 0;
        *(int*) ((nint) a + 12) = (int) 0;
      }
    }
  }
  /// <summary>
  /// Starts an empty AxeList with growth step 100.
  /// </summary>
  internal static unsafe void InitAxeList(AxeList* a)
  {
    *(int*) ((nint) a + 8) = (int) 0;
    *(int*) ((nint) a + 12) = (int) 0;
    *(int*) ((nint) a + 4) = (int) 0;
    *(int*) ((nint) a + 16) = (int) (uint) 100;
  }
  internal static unsafe uint* BookmarkData(BookmarkList* a)
  {
    uint* r = (uint*) 0;
    r = (uint*) *(int*) ((nint) a + 4);
    return r;
  }
  /// <summary>
  /// Unlike ClearAxe and ClearKeyElems, this zeroes the count * 4 bytes of stored values but keeps
  /// the count, capacity and buffer. A list with no buffer is left alone.
  /// </summary>
  internal static unsafe void ClearBookmarks(BookmarkList* a)
  {
    uint* data;
    data = (uint*) BookmarkData((BookmarkList*) a);
    if ((uint*) data == (uint*) 0)
    {
    }
    else
    {
      memset((void*) data, (int) 0, (uint) *(int*) ((nint) a + 8) * 4);
    }
  }
  /// <summary>
  /// Initializes b through pht and returns it.
  /// </summary>
  internal static unsafe Std.azm* GetAykAllocator(Std.ayk* a, Std.azm* b)
  {
    Std.azm* r = (Std.azm*) 0;
    pht((Std.azm*) b);
    r = (Std.azm* ) b;
    return r;
  }
  internal static unsafe void DeallocateColumns(Std.azm* a, COLUMN_INFO* _Ptr, uint _Count)
  {
    phs((Std.ayj*) a, (COLUMN_INFO*) _Ptr, (uint) _Count);
  }
  /// <summary>
  /// Zeroes the three 32-bit slots at offsets 0, 4 and 8.
  /// </summary>
  internal static unsafe Std.azp* InitAzp(Std.azp* a)
  {
    Std.azp* r = (Std.azp*) 0;
    *(int*) a = (int) 0;
    *(int*) ((nint) a + 4) = (int) 0;
    *(int*) ((nint) a + 8) = (int) 0;
    r = (Std.azp* ) a;
    return r;
  }
  internal static unsafe void SetAylHead(Std.ayl* a, Std.azq* _Ptr)
  {
    *(int*) ((nint) a + 16) = (int) _Ptr;
  }
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool AylUsesLocalStorage(Std.ayl* a)
  {
    bool r = false;
    {
      bool res_0;
      if (!((Std.azq*) (uint) (*(int*) ((nint) a + 16)) != (Std.azq*) a))
        res_0 = true;
      else
        res_0 = false;
      r = res_0;
      return r;
    }
  }
  /// <summary>
  /// Passes the slot at offset 4 through mit and slot 0 through pll, each paired with the matching
  /// slot of _Right.
  /// </summary>
  internal static unsafe void CopyStateBase(Std.StateBase* a, Std.StateBase* _Right)
  {
    mit((Std._Ref_count_base**) ((nint) a + 4), (Std._Ref_count_base**) ((nint) _Right + 4));
    pll((BLK_SET_PARAMS**) a, (BLK_SET_PARAMS**) _Right);
  }
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool HeaderHasData(srutil.StateHeader* a)
  {
    bool r = false;
    // Reports data when the second slot, at offset 4, is nonzero; InitStateHeader leaves it at 0.
    r = (bool) (*(int*) ((nint) a + 4) != 0);
    return r;
  }
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool BodyHasData(srutil.StateBody* a)
  {
    bool r = false;
    r = (bool) (*(int*) ((nint) a + 4) != 0);
    return r;
  }
  internal static unsafe BlockHeaderList.BaseIter* InitBlockHeaderIter(BlockHeaderList.BaseIter* a, P_ELEM* elem)
  {
    BlockHeaderList.BaseIter* r = (BlockHeaderList.BaseIter*) 0;
    *(int*) a = (int) 0;
    *(int*) a = (int) elem;
    r = (BlockHeaderList.BaseIter* ) a;
    return r;
  }
  /// <summary>
  /// Computes spare capacity as (end - last)/44, with end at offset 8 and last at offset 4. 88
  /// spare bytes give 2 elements.
  /// </summary>
  internal static unsafe uint UnusedExtenderCapacity(Std.ExtenderActionVector* a)
  {
    uint r = (uint) 0;
    r = (uint) ((*(int*) ((nint) a + 8) - *(int*) ((nint) a + 4)) / 44);
    return r;
  }
  /// <summary>
  /// Starts from phu's value r and proposes r + r/2, so 10 becomes 15. When pfb minus r/2 is below
  /// r, the proposal drops to 0. Either way the result is raised to at least _Count, so a request
  /// for 20 with r = 10 returns 20.
  /// </summary>
  internal static unsafe uint GrowExtenderCapacity(Std.ExtenderActionVector* a, uint _Count)
  {
    uint r = (uint) 0;
    r = (uint) phu((Std.ExtenderActionVector*) a);
    {
      uint grown;
      if ((uint) pfb((Std.ExtenderActionVector*) a) - r / 2 < r)
        grown = (uint) 0;
      else
        grown = (uint) r + r / 2;
      r = grown;
    }
    if (r < _Count)
      r = _Count;
    return r;
  }
  internal static unsafe Std.ayq* InitAyq(Std.ayq* a)
  {
    Std.ayq* r = (Std.ayq*) 0;
    InitAyo((Std.ayo*) a);
    r = (Std.ayq* ) a;
    return r;
  }
  /// <summary>
  /// Forwards the pointer and element count to phv on the object viewed as ayo.
  /// </summary>
  internal static unsafe void DeallocateExtenders(Std.ayq* a, ExtenderActionParameters* _Ptr, uint _Count)
  {
    phv((Std.ayo*) a, (ExtenderActionParameters*) _Ptr, (uint) _Count);
  }
  internal static unsafe Std.azr* InitAzr(Std.azr* a)
  {
    Std.azr* r = (Std.azr*) 0;
    *(int*) a = (int) 0;
    *(int*) ((nint) a + 4) = (int) 0;
    *(int*) ((nint) a + 8) = (int) 0;
    r = (Std.azr* ) a;
    return r;
  }
  internal static unsafe void CheckIteratorsCompatible(Std.ExtenderActionIterator* a, Std.ExtenderActionIterator* other)
  {
  }
  /// <summary>
  /// The object counts as empty when its slot at offset 16 is zero; HasAjlItems negates this.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)] internal static unsafe bool IsAmoEmpty(Std.amo* a)
  {
    bool r = false;
    r = (bool) (*(int*) ((nint) a + 16) == 0);
    return r;
  }
  internal static unsafe void DestroyAmo(Std.amo* a)
  {
    pfm((Std.amo*) a);
  }
  /// <summary>
  /// Stores elem in the first slot and returns the same iterator. A null elem gives an iterator
  /// with a null position.
  /// </summary>
  internal static unsafe GainCollection.BaseIter* InitGainIter(GainCollection.BaseIter* a, GAIN_ELEM* elem)
  {
    GainCollection.BaseIter* r = (GainCollection.BaseIter*) 0;
    *(int*) a = (int) 0;
    *(int*) a = (int) elem;
    r = (GainCollection.BaseIter* ) a;
    return r;
  }
}
