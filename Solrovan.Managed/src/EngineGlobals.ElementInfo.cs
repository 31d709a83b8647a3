internal partial class EngineGlobals
{
    /// <summary>
    /// PH_ATTRIB_VAL is read through fixed byte offsets: the packet id is the 32-bit word at offset
    /// 24. It is stored as a signed int and reinterpreted as uint, so a stored -1 comes back as
    /// 4294967295.
    /// </summary>
    internal static unsafe uint GetAttribPacketId(PH_ATTRIB_VAL* attribVal)
    {
        uint result = (uint)(*(int*)((nint)attribVal + 24));
        return result;
    }
    /// <summary>
    /// Writes the packet id back into the same word at offset 24 that GetAttribPacketId reads. The
    /// uint goes through an unchecked int cast, so values above int.MaxValue survive a round trip
    /// unchanged.
    /// </summary>
    internal static unsafe void SetAttribPacketId(PH_ATTRIB_VAL* attribVal, uint packet_id)
    {
        *(int*)((nint)attribVal + 24) = (int)packet_id;
    }
    /// <summary>
    /// The attribute id is the int at offset 12, between the words at 16 (position) and 24 (packet
    /// id).
    /// </summary>
    internal static unsafe uint GetAttribId(PH_ATTRIB_VAL* attribVal)
    {
        uint result = (uint)(*(int*)((nint)attribVal + 12));
        return result;
    }
    /// <summary>
    /// The position is kept signed, unlike the two ids, so negative positions read back as
    /// negative.
    /// </summary>
    internal static unsafe int GetAttribPosition(PH_ATTRIB_VAL* attribVal)
    {
        int result = *(int*)((nint)attribVal + 16);
        return result;
    }
    internal static unsafe void SetAttribId(PH_ATTRIB_VAL* attribVal, uint new_id)
    {
        *(int*)((nint)attribVal + 12) = (int)new_id;
    }
    internal static unsafe void SetAttribPosition(PH_ATTRIB_VAL* attribVal, int pos)
    {
        *(int*)((nint)attribVal + 16) = pos;
    }
    /// <summary>
    /// The element list is handed to xol as a CList2ElBs. The item, Aih, Avs and block-type lists
    /// in this file are cleared the same way.
    /// </summary>
    internal static unsafe void ClearElementList(NativeRecordOne* list)
    {
        xol((CList2ElBs*)list);
    }
    /// <summary>
    /// Copies the source list into the target through xpb and returns the target, so assignments
    /// can be chained like an assignment operator.
    /// </summary>
    internal static unsafe NativeRecordOne* AssignElementList(NativeRecordOne* target, NativeRecordOne* source)
    {
        xpb((CList2ElBs*)target, (CList2ElBs*)source);
        NativeRecordOne* result = target;
        return result;
    }
    /// <summary>
    /// Runs the value's cleanup through nvp first, then frees the memory only when bit 0 of flags
    /// is set. Flags 0 cleans up in place; flags 1 also deletes. Either way the same pointer is
    /// returned, and after a delete the caller must not dereference it. Every Destroy method below
    /// follows this pattern.
    /// </summary>
    internal static unsafe void* DestroyAttribVal(PH_ATTRIB_VAL* attribVal, uint flags)
    {
        nvp(attribVal);
        if ((flags & 1u) != 0u)
        {
            delete((void*)attribVal);
        }
        void* result = (void*)attribVal;
        return result;
    }
    /// <summary>
    /// Clears the list before the optional delete, so its contents are released even when only the
    /// storage for the list itself is kept.
    /// </summary>
    internal static unsafe void* DestroyElementList(NativeRecordOne* list, uint flags)
    {
        ClearElementList(list);
        if ((flags & 1u) != 0u)
        {
            delete((void*)list);
        }
        void* result = (void*)list;
        return result;
    }
    /// <summary>
    /// An attribute's name is a UStr at byte offset 33. This wide getter, its setter and the two
    /// ANSI accessors below all address that same UStr.
    /// </summary>
    internal static unsafe NativeStrings.Bounds* GetAttribName(PH_ATTRIB* attrib)
    {
        NativeStrings.Bounds* result = GetWidePart((UStr*)((nint)attrib + 33));
        return result;
    }
    /// <summary>
    /// The wide name is stored with CopyStringValue into the UStr at offset 33.
    /// </summary>
    internal static unsafe void SetAttribName(PH_ATTRIB* attrib, NativeStrings.Bounds* name_w)
    {
        CopyStringValue((UStr*)((nint)attrib + 33), name_w);
    }
    internal static unsafe NativeStrings.AnsiString* GetAttribNameAnsi(PH_ATTRIB* attrib)
    {
        NativeStrings.AnsiString* result = GetAnsiPart((UStr*)((nint)attrib + 33));
        return result;
    }
    /// <summary>
    /// Unlike SetAttribName, the ANSI form goes through AssignFromAnsi into the same UStr.
    /// </summary>
    internal static unsafe void SetAttribNameAnsi(PH_ATTRIB* attrib, NativeStrings.AnsiString* name_a)
    {
        AssignFromAnsi((UStr*)((nint)attrib + 33), name_a);
    }
    internal static unsafe void ClearItemList(NativeRecordTwo* list)
    {
        xol((CList2ElBs*)list);
    }
    internal static unsafe NativeRecordTwo* AssignItemList(NativeRecordTwo* target, NativeRecordTwo* source)
    {
        xpb((CList2ElBs*)target, (CList2ElBs*)source);
        NativeRecordTwo* result = target;
        return result;
    }
    /// <summary>
    /// Cleans up the attribute through nwd; bit 0 of flags decides whether the memory is also
    /// deleted.
    /// </summary>
    internal static unsafe void* DestroyAttrib(PH_ATTRIB* attrib, uint flags)
    {
        nwd(attrib);
        if ((flags & 1u) != 0u)
        {
            delete((void*)attrib);
        }
        void* result = (void*)attrib;
        return result;
    }
    /// <summary>
    /// The CList2Base inside ItemListHolder starts 4 bytes into the structure, so xop receives
    /// holder plus 4, not the holder pointer itself.
    /// </summary>
    internal static unsafe void ClearItemListHolder(ItemListHolder* holder)
    {
        xop((CList2Base*)((nint)holder + 4));
    }
    internal static unsafe void* DestroyItemList(NativeRecordTwo* list, uint flags)
    {
        ClearItemList(list);
        if ((flags & 1u) != 0u)
        {
            delete((void*)list);
        }
        void* result = (void*)list;
        return result;
    }
    /// <summary>
    /// Same layout as ClearItemListHolder: the base list is 4 bytes into the record.
    /// </summary>
    internal static unsafe void ClearAttribList(NativeRecordThree* list)
    {
        xop((CList2Base*)((nint)list + 4));
    }
    /// <summary>
    /// PH_ATTRIBS is treated as having the NativeRecordThree layout, so clearing it clears the list
    /// at offset 4.
    /// </summary>
    internal static unsafe void ClearAttribs(PH_ATTRIBS* attribs)
    {
        ClearAttribList((NativeRecordThree*)attribs);
    }
    /// <summary>
    /// FONO_STRING_INFO holds three UStr slots 8 bytes apart: album at 0, name at 8 and comment at
    /// 16. The getters and setters below map one to one onto these slots.
    /// </summary>
    internal static unsafe NativeStrings.Bounds* GetStringInfoName(FONO_STRING_INFO* info)
    {
        NativeStrings.Bounds* result = GetWidePart((UStr*)((nint)info + 8));
        return result;
    }
    internal static unsafe void SetStringInfoName(FONO_STRING_INFO* info, NativeStrings.Bounds* name_w)
    {
        CopyStringValue((UStr*)((nint)info + 8), name_w);
    }
    internal static unsafe NativeStrings.AnsiString* GetStringInfoNameAnsi(FONO_STRING_INFO* info)
    {
        NativeStrings.AnsiString* result = GetAnsiPart((UStr*)((nint)info + 8));
        return result;
    }
    internal static unsafe void SetStringInfoNameAnsi(FONO_STRING_INFO* info, NativeStrings.AnsiString* name_a)
    {
        AssignFromAnsi((UStr*)((nint)info + 8), name_a);
    }
    /// <summary>
    /// Returns the address of the name slot itself rather than one of its string forms, letting the
    /// caller work on the UStr directly.
    /// </summary>
    internal static unsafe UStr* GetStringInfoNameRaw(FONO_STRING_INFO* info)
    {
        UStr* result = (UStr*)((nint)info + 8);
        return result;
    }
    /// <summary>
    /// Produces the same pointer as GetStringInfoName, since both take the wide part of the UStr at
    /// offset 8.
    /// </summary>
    internal static unsafe NativeStrings.Bounds* GetStringInfoNameWide(FONO_STRING_INFO* info)
    {
        NativeStrings.Bounds* result = GetWidePart((UStr*)((nint)info + 8));
        return result;
    }
    /// <summary>
    /// The album is the first field, so the info pointer itself is used as the UStr with no offset.
    /// </summary>
    internal static unsafe NativeStrings.Bounds* GetStringInfoAlbum(FONO_STRING_INFO* info)
    {
        NativeStrings.Bounds* result = GetWidePart((UStr*)info);
        return result;
    }
    internal static unsafe void SetStringInfoAlbum(FONO_STRING_INFO* info, NativeStrings.Bounds* album_w)
    {
        CopyStringValue((UStr*)info, album_w);
    }
    internal static unsafe NativeStrings.AnsiString* GetStringInfoAlbumAnsi(FONO_STRING_INFO* info)
    {
        NativeStrings.AnsiString* result = GetAnsiPart((UStr*)info);
        return result;
    }
    internal static unsafe void SetStringInfoAlbumAnsi(FONO_STRING_INFO* info, NativeStrings.AnsiString* album_a)
    {
        AssignFromAnsi((UStr*)info, album_a);
    }
    internal static unsafe UStr* GetStringInfoAlbumRaw(FONO_STRING_INFO* info)
    {
        UStr* result = (UStr*)info;
        return result;
    }
    /// <summary>
    /// The comment lives in the third slot, at offset 16.
    /// </summary>
    internal static unsafe NativeStrings.Bounds* GetStringInfoComment(FONO_STRING_INFO* info)
    {
        NativeStrings.Bounds* result = GetWidePart((UStr*)((nint)info + 16));
        return result;
    }
    internal static unsafe void SetStringInfoComment(FONO_STRING_INFO* info, NativeStrings.Bounds* comment_w)
    {
        CopyStringValue((UStr*)((nint)info + 16), comment_w);
    }
    internal static unsafe NativeStrings.AnsiString* GetStringInfoCommentAnsi(FONO_STRING_INFO* info)
    {
        NativeStrings.AnsiString* result = GetAnsiPart((UStr*)((nint)info + 16));
        return result;
    }
    internal static unsafe void SetStringInfoCommentAnsi(FONO_STRING_INFO* info, NativeStrings.AnsiString* comment_a)
    {
        AssignFromAnsi((UStr*)((nint)info + 16), comment_a);
    }
    internal static unsafe UStr* GetStringInfoCommentRaw(FONO_STRING_INFO* info)
    {
        UStr* result = (UStr*)((nint)info + 16);
        return result;
    }
    /// <summary>
    /// A CStringW_CI is passed to xiy as NativeStrings.Bounds, so the wide string is cleared
    /// through the same routine as a Bounds value.
    /// </summary>
    internal static unsafe void ClearCStringW(CStringW_CI* text)
    {
        xiy((NativeStrings.Bounds*)text);
    }
    /// <summary>
    /// The rotator info is cleaned up through xrg; bit 0 of flags also frees it.
    /// </summary>
    internal static unsafe void* DestroyRotatorInfo(FONO_ROTATOR_INFO* info, uint flags)
    {
        xrg(info);
        if ((flags & 1u) != 0u)
        {
            delete((void*)info);
        }
        void* result = (void*)info;
        return result;
    }
    /// <summary>
    /// Adds the values xkm returns for the two Position_t fields, at offsets 4 and 20. xpc then
    /// writes the sum into the caller-supplied duration. The caller owns that storage, and its
    /// pointer is returned.
    /// </summary>
    internal static unsafe TIME_CODE* GetVideoDuration(FONO_VIDEO_INFO* info, TIME_CODE* duration)
    {
        xpc(duration, xkm((Media.Position_t*)((nint)info + 4)) + xkm((Media.Position_t*)((nint)info + 20)));
        TIME_CODE* result = duration;
        return result;
    }
    /// <summary>
    /// The video info is cleaned up through xrn before the optional delete.
    /// </summary>
    internal static unsafe void* DestroyVideoInfo(FONO_VIDEO_INFO* info, uint flags)
    {
        xrn(info);
        if ((flags & 1u) != 0u)
        {
            delete((void*)info);
        }
        void* result = (void*)info;
        return result;
    }
    /// <summary>
    /// The FONO_INFO name is a UStr at byte offset 557. The name accessors here, including the Wide
    /// variant, all address that offset.
    /// </summary>
    internal static unsafe NativeStrings.Bounds* GetFonoInfoName(FONO_INFO* info)
    {
        NativeStrings.Bounds* result = GetWidePart((UStr*)((nint)info + 557));
        return result;
    }
    internal static unsafe void SetFonoInfoName(FONO_INFO* info, NativeStrings.Bounds* name_w)
    {
        CopyStringValue((UStr*)((nint)info + 557), name_w);
    }
    internal static unsafe NativeStrings.AnsiString* GetFonoInfoNameAnsi(FONO_INFO* info)
    {
        NativeStrings.AnsiString* result = GetAnsiPart((UStr*)((nint)info + 557));
        return result;
    }
    internal static unsafe void SetFonoInfoNameAnsi(FONO_INFO* info, NativeStrings.AnsiString* name_a)
    {
        AssignFromAnsi((UStr*)((nint)info + 557), name_a);
    }
    /// <summary>
    /// Identical to GetFonoInfoName; both return the wide part of the UStr at offset 557.
    /// </summary>
    internal static unsafe NativeStrings.Bounds* GetFonoInfoNameWide(FONO_INFO* info)
    {
        NativeStrings.Bounds* result = GetWidePart((UStr*)((nint)info + 557));
        return result;
    }
    /// <summary>
    /// FONO_INFO_ORIGINAL is cleared by treating it as a FONO_INFO and passing it to xqz.
    /// </summary>
    internal static unsafe void ClearFonoInfoOriginal(FONO_INFO_ORIGINAL* info)
    {
        xqz((FONO_INFO*)info);
    }
    internal static unsafe void* DestroyFonoInfoOriginal(FONO_INFO_ORIGINAL* info, uint flags)
    {
        ClearFonoInfoOriginal(info);
        if ((flags & 1u) != 0u)
        {
            delete((void*)info);
        }
        void* result = (void*)info;
        return result;
    }
    /// <summary>
    /// StdList is cleared through its StdListBase view with ooo.
    /// </summary>
    internal static unsafe void ClearStdList(StandardCollections.StdList* list)
    {
        ooo((StandardCollections.StdListBase*)list);
    }
    /// <summary>
    /// Copies the string at offset 4 through xiz, then the four ints at offsets 8 through 20 word
    /// by word. The 4 bytes at offset 0 are left as they were in the target.
    /// </summary>
    internal static unsafe ElemSourceInfo* AssignElemSourceInfo(ElemSourceInfo* target, ElemSourceInfo* source)
    {
        xiz((NativeStrings.Bounds*)((nint)target + 4), (NativeStrings.Bounds*)((nint)source + 4));
        *(int*)((nint)target + 8) = *(int*)((nint)source + 8);
        *(int*)((nint)target + 12) = *(int*)((nint)source + 12);
        *(int*)((nint)target + 16) = *(int*)((nint)source + 16);
        *(int*)((nint)target + 20) = *(int*)((nint)source + 20);
        ElemSourceInfo* result = target;
        return result;
    }
    /// <summary>
    /// Cleanup goes through xrc; bit 0 of flags adds the delete.
    /// </summary>
    internal static unsafe void* DestroyElemSourceInfo(ElemSourceInfo* info, uint flags)
    {
        xrc(info);
        if ((flags & 1u) != 0u)
        {
            delete((void*)info);
        }
        void* result = (void*)info;
        return result;
    }
    internal static unsafe IPElemSrcOwner* AssignElemSrcOwner(IPElemSrcOwner* target, IPElemSrcOwner* source)
    {
        IPElemSrcOwner* result = target;
        return result;
    }
    /// <summary>
    /// Reads the 32-bit value at offset 730 of elem and passes it to xrj for element. The two
    /// arguments may be different elements, so one element's auto source can be applied to another.
    /// </summary>
    internal static unsafe void ResetElemAutoSrc(P_ELEM* element, P_ELEM* elem)
    {
        xrj(element, *(int*)((nint)elem + 730));
    }
    /// <summary>
    /// The auto source pointer is stored as a 32-bit int at offset 730 and cast back to a pointer.
    /// </summary>
    internal static unsafe P_ELEM_AUTO_SRC* GetElemAutoSrc(P_ELEM* element)
    {
        P_ELEM_AUTO_SRC* result = (P_ELEM_AUTO_SRC*)(*(int*)((nint)element + 730));
        return result;
    }
    /// <summary>
    /// The element id is the word at offset 706.
    /// </summary>
    internal static unsafe void SetElemId(P_ELEM* element, uint id)
    {
        *(int*)((nint)element + 706) = (int)id;
    }
    /// <summary>
    /// The sub id is read from offset 742.
    /// </summary>
    internal static unsafe uint GetElemSubId(P_ELEM* element)
    {
        uint result = (uint)(*(int*)((nint)element + 742));
        return result;
    }
    internal static unsafe void NotifyContainer(P_ELEM* element, NC_CONTAINER* nc)
    {
    }
    internal static unsafe int CanAttachContainer(P_ELEM* element, NC_CONTAINER* nc)
    {
        int result = 1;
        return result;
    }
    /// <summary>
    /// Both source getters forward to xrk and differ only in the second argument: 1 here, 0 in
    /// GetSndSource. check_new and use_read_cache pass through unchanged.
    /// </summary>
    internal static unsafe SND_SRC* GetSndSourceCached(P_ELEM* element, int check_new, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool use_read_cache)
    {
        SND_SRC* result = xrk(element, 1, check_new, use_read_cache);
        return result;
    }
    internal static unsafe SND_SRC* GetSndSource(P_ELEM* element, int check_new, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool use_read_cache)
    {
        SND_SRC* result = xrk(element, 0, check_new, use_read_cache);
        return result;
    }
    /// <summary>
    /// Ignores the element and always returns null.
    /// </summary>
    internal static unsafe tDB_PhElem* GetNullPhElem(P_ELEM* element)
    {
        tDB_PhElem* result = null;
        return result;
    }
    /// <summary>
    /// Any nonzero word at offset 738 counts as active, so 1, -1 and 5 all give true.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsElemActive(P_ELEM* element)
    {
        int flag;
        if (*(int*)((nint)element + 738) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        bool result = flag != 0;
        return result;
    }
    /// <summary>
    /// The rotation engine type is the word at offset 770. Every rotation setter below writes only
    /// that word.
    /// </summary>
    internal static unsafe void SetRotationEngine(P_ELEM* element, RotationEngineTypes engine_type)
    {
        *(int*)((nint)element + 770) = (int)engine_type;
    }
    internal static unsafe RotationEngineTypes GetRotationEngine(P_ELEM* element)
    {
        RotationEngineTypes result = (RotationEngineTypes)(*(int*)((nint)element + 770));
        return result;
    }
    internal static unsafe void ResetRotationEngine(P_ELEM* element)
    {
        *(int*)((nint)element + 770) = (int)RotationEngineTypes.None;
    }
    /// <summary>
    /// Switching off writes None whatever engine was set. A call with false therefore also clears
    /// an Alternate engine set by SetRotationEngineAlt.
    /// </summary>
    internal static unsafe void SetRotationEngineOn(P_ELEM* element, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool on)
    {
        RotationEngineTypes engine;
        if (on)
        {
            engine = RotationEngineTypes.Primary;
        }
        else
        {
            engine = RotationEngineTypes.None;
        }
        *(int*)((nint)element + 770) = (int)engine;
    }
    /// <summary>
    /// Mirrors SetRotationEngineOn with Alternate. Passing false clears Primary as well, because
    /// both methods share the word at offset 770.
    /// </summary>
    internal static unsafe void SetRotationEngineAlt(P_ELEM* element, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool on)
    {
        RotationEngineTypes engine;
        if (on)
        {
            engine = RotationEngineTypes.Alternate;
        }
        else
        {
            engine = RotationEngineTypes.None;
        }
        *(int*)((nint)element + 770) = (int)engine;
    }
    /// <summary>
    /// Tests bit 4096 (bit 12) of the flags word at offset 597. A word of 4097 gives true and 4095
    /// gives false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBitsOperSet(P_ELEM* element)
    {
        int flag;
        if ((*(int*)((nint)element + 597) & 4096) != 0)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        bool result = flag != 0;
        return result;
    }
    /// <summary>
    /// Rather than writing the flags word directly, this hands the same 4096 mask to xrl with Set
    /// or Reset.
    /// </summary>
    internal static unsafe void SetBitsOper4096(P_ELEM* element, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool on)
    {
        BITS_OPER operation;
        if (on)
        {
            operation = BITS_OPER.Set;
        }
        else
        {
            operation = BITS_OPER.Reset;
        }
        xrl(element, 4096u, operation);
    }
    internal static unsafe void ClearAihList(NativeRecordFour* list)
    {
        xol((CList2ElBs*)list);
    }
    internal static unsafe NativeRecordFour* AssignAihList(NativeRecordFour* target, NativeRecordFour* source)
    {
        xpb((CList2ElBs*)target, (CList2ElBs*)source);
        NativeRecordFour* result = target;
        return result;
    }
    /// <summary>
    /// The Aih list follows the same clear, then optionally delete, sequence as the other list
    /// destructors.
    /// </summary>
    internal static unsafe void* DestroyAihList(NativeRecordFour* list, uint flags)
    {
        ClearAihList(list);
        if ((flags & 1u) != 0u)
        {
            delete((void*)list);
        }
        void* result = (void*)list;
        return result;
    }
    /// <summary>
    /// Copies the first 8 bytes as one long, then the six string slots at offsets 8 through 28 (4
    /// bytes apart) through xiz, then the int at 32.
    /// </summary>
    internal static unsafe DBG_LOG_PLAYER* AssignDbgLogPlayer(DBG_LOG_PLAYER* target, DBG_LOG_PLAYER* source)
    {
        *(long*)target = *(long*)source;
        xiz((NativeStrings.Bounds*)((nint)target + 8), (NativeStrings.Bounds*)((nint)source + 8));
        xiz((NativeStrings.Bounds*)((nint)target + 12), (NativeStrings.Bounds*)((nint)source + 12));
        xiz((NativeStrings.Bounds*)((nint)target + 16), (NativeStrings.Bounds*)((nint)source + 16));
        xiz((NativeStrings.Bounds*)((nint)target + 20), (NativeStrings.Bounds*)((nint)source + 20));
        xiz((NativeStrings.Bounds*)((nint)target + 24), (NativeStrings.Bounds*)((nint)source + 24));
        xiz((NativeStrings.Bounds*)((nint)target + 28), (NativeStrings.Bounds*)((nint)source + 28));
        *(int*)((nint)target + 32) = *(int*)((nint)source + 32);
        DBG_LOG_PLAYER* result = target;
        return result;
    }
    /// <summary>
    /// Values up to 16 pass only if they are 1, 2, 4 or 16; any larger value passes only if it
    /// equals 1073741824. For example 3 → false, 0 → false, -5 → false, 16 → true, 17 → false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsValidBlockType(int val)
    {
        bool result;
        if (val <= 16)
        {
            result = val == 16 || (val > 0 && (val <= 2 || val == 4));
        }
        else
        {
            result = val == 1073741824;
        }
        return result;
    }
    /// <summary>
    /// The word is preset to 1073741824, the one value above 16 that IsValidBlockType accepts,
    /// before oal receives the requested type. The overload below does the same for PBlockTypes.
    /// </summary>
    internal static unsafe CPBlockType* SetBlockType(CPBlockType* blockType, P_BLOCK_TYPES type)
    {
        *(int*)blockType = 1073741824;
        oal(blockType, (int)type);
        return blockType;
    }
    internal static unsafe CPBlockType* SetBlockType(CPBlockType* blockType, PBlockTypes type)
    {
        *(int*)blockType = 1073741824;
        oal(blockType, (int)type);
        return blockType;
    }
    /// <summary>
    /// The raw word is reinterpreted as either enum without any validation, so IsValidBlockType is
    /// the place to check it.
    /// </summary>
    internal static unsafe PBlockTypes GetBlockType(CPBlockType* blockType)
    {
        PBlockTypes result = (PBlockTypes)(*(int*)blockType);
        return result;
    }
    internal static unsafe P_BLOCK_TYPES GetLegacyBlockType(CPBlockType* blockType)
    {
        P_BLOCK_TYPES result = (P_BLOCK_TYPES)(*(int*)blockType);
        return result;
    }
    /// <summary>
    /// All three comparisons work on the raw 32-bit word, not on any decoded form.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool BlockTypeEquals(CPBlockType* blockType, CPBlockType* src)
    {
        int flag;
        if (*(int*)blockType == *(int*)src)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        bool result = flag != 0;
        return result;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool BlockTypeNotEquals(CPBlockType* blockType, CPBlockType* src)
    {
        int flag;
        if (*(int*)blockType != *(int*)src)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        bool result = flag != 0;
        return result;
    }
    /// <summary>
    /// The comparison is signed. 1073741824 therefore sorts after every value from 1 to 16, and a
    /// negative word would sort before them.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool BlockTypeLess(CPBlockType* blockType, CPBlockType* src)
    {
        int flag;
        if (*(int*)blockType < *(int*)src)
        {
            flag = 1;
        }
        else
        {
            flag = 0;
        }
        bool result = flag != 0;
        return result;
    }
    /// <summary>
    /// Copies only the int at 12 and the two ANSI strings at 16 and 20. The list part and the int
    /// at 24 are left alone; AssignBlkTypeElemFull copies those as well.
    /// </summary>
    internal static unsafe void AssignBlkTypeElem(BLK_TYPE_ELEM* target, BLK_TYPE_ELEM* el)
    {
        *(int*)((nint)target + 12) = *(int*)((nint)el + 12);
        xiu((NativeStrings.AnsiString*)((nint)target + 16), (NativeStrings.AnsiString*)((nint)el + 16));
        xiu((NativeStrings.AnsiString*)((nint)target + 20), (NativeStrings.AnsiString*)((nint)el + 20));
    }
    internal static unsafe void ClearBlkTypeList(BlkList* list)
    {
        xol((CList2ElBs*)list);
    }
    internal static unsafe BlkList* AssignBlkTypeList(BlkList* target, BlkList* source)
    {
        xpb((CList2ElBs*)target, (CList2ElBs*)source);
        BlkList* result = target;
        return result;
    }
    /// <summary>
    /// The element starts with its list, so the target is first assigned as a BlkList. The int at
    /// 12, the ANSI strings at 16 and 20, and the int at 24 follow.
    /// </summary>
    internal static unsafe BLK_TYPE_ELEM* AssignBlkTypeElemFull(BLK_TYPE_ELEM* target, BLK_TYPE_ELEM* source)
    {
        AssignBlkTypeList((BlkList*)target, (BlkList*)source);
        *(int*)((nint)target + 12) = *(int*)((nint)source + 12);
        xiu((NativeStrings.AnsiString*)((nint)target + 16), (NativeStrings.AnsiString*)((nint)source + 16));
        xiu((NativeStrings.AnsiString*)((nint)target + 20), (NativeStrings.AnsiString*)((nint)source + 20));
        *(int*)((nint)target + 24) = *(int*)((nint)source + 24);
        BLK_TYPE_ELEM* result = target;
        return result;
    }
    /// <summary>
    /// The element is cleaned up through oau, which is separate from ClearBlkTypeList.
    /// </summary>
    internal static unsafe void* DestroyBlkTypeElem(BLK_TYPE_ELEM* element, uint flags)
    {
        oau(element);
        if ((flags & 1u) != 0u)
        {
            delete((void*)element);
        }
        void* result = (void*)element;
        return result;
    }
    internal static unsafe void* DestroyBlkTypeList(BlkList* list, uint flags)
    {
        ClearBlkTypeList(list);
        if ((flags & 1u) != 0u)
        {
            delete((void*)list);
        }
        void* result = (void*)list;
        return result;
    }
    /// <summary>
    /// As with the other base lists, the CList2Base sits 4 bytes in.
    /// </summary>
    internal static unsafe void ClearBlkTypeListBase(BlkBaseList* list)
    {
        xop((CList2Base*)((nint)list + 4));
    }
    /// <summary>
    /// The base list is copied through obk, then the extra int at offset 12.
    /// </summary>
    internal static unsafe BLK_TYPE_LIST* AssignBlkTypeListFull(BLK_TYPE_LIST* target, BLK_TYPE_LIST* source)
    {
        obk((BlkBaseList*)target, (BlkBaseList*)source);
        *(int*)((nint)target + 12) = *(int*)((nint)source + 12);
        BLK_TYPE_LIST* result = target;
        return result;
    }
    internal static unsafe void* DestroyBlkTypeListFull(BLK_TYPE_LIST* list, uint flags)
    {
        obf(list);
        if ((flags & 1u) != 0u)
        {
            delete((void*)list);
        }
        void* result = (void*)list;
        return result;
    }
    /// <summary>
    /// The current block pointer is kept as a 32-bit int at offset 40 minus 4, that is offset 36.
    /// The block list lives inline at offset 40.
    /// </summary>
    internal static unsafe P_BLOCK* GetPlistBlock(CLP_PLIST* plist)
    {
        P_BLOCK* result = (P_BLOCK*)(*(int*)((nint)plist + 36));
        return result;
    }
    /// <summary>
    /// Returns the address of the inline list, not a copy, so changes made through the pointer
    /// affect the plist.
    /// </summary>
    internal static unsafe PlistBlockList* GetPlistBlockList(CLP_PLIST* plist)
    {
        PlistBlockList* result = (PlistBlockList*)((nint)plist + 40);
        return result;
    }
    /// <summary>
    /// Reads the block pointer and zeroes its slot. Ownership passes to the caller, and a second
    /// call returns null.
    /// </summary>
    internal static unsafe P_BLOCK* TakePlistBlock(CLP_PLIST* plist)
    {
        P_BLOCK* result;
        P_BLOCK* block = (P_BLOCK*)(*(int*)((nint)plist + 36));
        *(int*)((nint)plist + 36) = 0;
        result = block;
        return result;
    }
    /// <summary>
    /// Stores the flag unchanged and returns it, so any nonzero value counts as on for readers that
    /// test nonzero.
    /// </summary>
    internal static unsafe int SetPlistOn(CLP_PLIST* plist, int on)
    {
        *(int*)((nint)plist + 64) = on;
        int result = on;
        return result;
    }
    internal static unsafe int GetPlistOn(CLP_PLIST* plist)
    {
        int result = *(int*)((nint)plist + 64);
        return result;
    }
    /// <summary>
    /// A nonzero block id at offset 68 makes the plist refer to a block. The category and fono type
    /// getters then report 0.
    /// </summary>
    internal static unsafe uint GetPlistBlockId(CLP_PLIST* plist)
    {
        uint result = (uint)(*(int*)((nint)plist + 68));
        return result;
    }
    /// <summary>
    /// Gives the category at 72 only when there is no block id and the fono type at 76 is set. For
    /// example, block 0, category 5, type 2 gives 5; block 0, category 5, type 0 gives 0; block 9
    /// gives 0.
    /// </summary>
    internal static unsafe uint GetPlistCatId(CLP_PLIST* plist)
    {
        uint result;
        if (*(int*)((nint)plist + 68) != 0)
        {
            result = 0u;
        }
        else
        {
            int catId;
            if (*(int*)((nint)plist + 76) != 0)
            {
                catId = *(int*)((nint)plist + 72);
            }
            else
            {
                catId = 0;
            }
            result = (uint)catId;
        }
        return result;
    }
    /// <summary>
    /// The fono type at 76 is reported only when no block id is set.
    /// </summary>
    internal static unsafe uint GetPlistFonoType(CLP_PLIST* plist)
    {
        uint result;
        if (*(int*)((nint)plist + 68) != 0)
        {
            result = 0u;
        }
        else
        {
            result = (uint)(*(int*)((nint)plist + 76));
        }
        return result;
    }
    /// <summary>
    /// A plist with a block id matches only on an equal nonzero blk_id. A plist without one matches
    /// only when category and type, both nonzero, equal the stored ones, and blk_id is then not
    /// consulted. For a plist of (0, 5, 2), the arguments (7, 5, 2) match but (0, 5, 3) do not.
    /// </summary>
    internal static unsafe int MatchPlistItem(CLP_PLIST* plist, uint blk_id, uint cat_id, uint fono_type)
    {
        int result;
        if (blk_id != 0u && *(int*)((nint)plist + 68) != 0 && (int)blk_id == *(int*)((nint)plist + 68))
        {
            result = 1;
        }
        else
        {
            if (*(int*)((nint)plist + 68) != 0)
            {
                result = 0;
            }
            else
            {
                if (cat_id != 0u && fono_type != 0u && *(int*)((nint)plist + 72) != 0 && *(int*)((nint)plist + 76) != 0 && (int)cat_id == *(int*)((nint)plist + 72) && *(int*)((nint)plist + 76) == (int)fono_type)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// The base part is copied through xpg. The block pointer at 36 is copied as a raw value, so
    /// both plists then refer to the same P_BLOCK. TakePlistBlock on one leaves the other's slot
    /// set.
    /// </summary>
    internal static unsafe CLP_PLIST* AssignPlist(CLP_PLIST* target, CLP_PLIST* source)
    {
        xpg((CLP_BASE*)target, (CLP_BASE*)source);
        *(int*)((nint)target + 36) = *(int*)((nint)source + 36);
        AssignSlot((PlistBlockList*)((nint)target + 40), (PlistBlockList*)((nint)source + 40));
        *(int*)((nint)target + 64) = *(int*)((nint)source + 64);
        *(int*)((nint)target + 68) = *(int*)((nint)source + 68);
        *(int*)((nint)target + 72) = *(int*)((nint)source + 72);
        *(int*)((nint)target + 76) = *(int*)((nint)source + 76);
        CLP_PLIST* result = target;
        return result;
    }
    /// <summary>
    /// Passes 2 to obx; the meaning of that argument is decided there.
    /// </summary>
    internal static unsafe void ResetPlist(CLP_PLIST* plist)
    {
        obx(plist, 2u);
    }
    internal static unsafe void* DestroyPlist(CLP_PLIST* plist, uint flags)
    {
        xrp(plist);
        if ((flags & 1u) != 0u)
        {
            delete((void*)plist);
        }
        void* result = (void*)plist;
        return result;
    }
    /// <summary>
    /// The block list is cleared through its PlistBlockBase view, which in turn passes it as an
    /// AxeList to oqk.
    /// </summary>
    internal static unsafe void ClearPlistBlockList(PlistBlockList* list)
    {
        ClearPlistBlockBase((PlistBlockBase*)list);
    }
    internal static unsafe void ClearPlistBlockBase(PlistBlockBase* list)
    {
        oqk((AxeList*)list);
    }
    /// <summary>
    /// The block list is cleaned up through xqj before the optional delete.
    /// </summary>
    internal static unsafe void* DestroyClpBlkList(CLP_BLK_LIST* list, uint flags)
    {
        xqj(list);
        if ((flags & 1u) != 0u)
        {
            delete((void*)list);
        }
        void* result = (void*)list;
        return result;
    }
    /// <summary>
    /// Same base copy as AssignPlist, then three ints at 36 through 44 and the bookmark list at 48
    /// through AssignInts.
    /// </summary>
    internal static unsafe CLP_BMK* AssignClpBookmark(CLP_BMK* target, CLP_BMK* source)
    {
        xpg((CLP_BASE*)target, (CLP_BASE*)source);
        *(int*)((nint)target + 36) = *(int*)((nint)source + 36);
        *(int*)((nint)target + 40) = *(int*)((nint)source + 40);
        *(int*)((nint)target + 44) = *(int*)((nint)source + 44);
        AssignInts((BookmarkList*)((nint)target + 48), (BookmarkList*)((nint)source + 48));
        CLP_BMK* result = target;
        return result;
    }
    /// <summary>
    /// Passes 3 to och.
    /// </summary>
    internal static unsafe void ResetClpBookmark(CLP_BMK* bookmark)
    {
        och(bookmark, 3u);
    }
    internal static unsafe void* DestroyClpBookmark(CLP_BMK* bookmark, uint flags)
    {
        oci(bookmark);
        if ((flags & 1u) != 0u)
        {
            delete((void*)bookmark);
        }
        void* result = (void*)bookmark;
        return result;
    }
    /// <summary>
    /// Both track getters ask for index 0: xre gives the TRACK_MAN and xrf the char pointer.
    /// </summary>
    internal static unsafe TRACK_MAN* GetFirstTrackMan(CLP_TM_ARR* tracks)
    {
        TRACK_MAN* result = xre(tracks, 0);
        return result;
    }
    internal static unsafe char* GetFirstTrackChars(CLP_TM_ARR* tracks)
    {
        char* result = xrf(tracks, 0);
        return result;
    }
    internal static unsafe void* DestroyTrackArr(CLP_TM_ARR* tracks, uint flags)
    {
        xrd(tracks);
        if ((flags & 1u) != 0u)
        {
            delete((void*)tracks);
        }
        void* result = (void*)tracks;
        return result;
    }
    /// <summary>
    /// Copies the CLP_BASE part, then the two ints at 36 and 40. AssignViewSjmPageItem below has
    /// the same layout.
    /// </summary>
    internal static unsafe CLP_VIEW_TAB_ITEM* AssignViewTabItem(CLP_VIEW_TAB_ITEM* target, CLP_VIEW_TAB_ITEM* source)
    {
        xpg((CLP_BASE*)target, (CLP_BASE*)source);
        *(int*)((nint)target + 36) = *(int*)((nint)source + 36);
        *(int*)((nint)target + 40) = *(int*)((nint)source + 40);
        CLP_VIEW_TAB_ITEM* result = target;
        return result;
    }
    /// <summary>
    /// The tab item is cleaned up through oct; the SJM page item uses ocy instead.
    /// </summary>
    internal static unsafe void* DestroyViewTabItem(CLP_VIEW_TAB_ITEM* item, uint flags)
    {
        oct(item);
        if ((flags & 1u) != 0u)
        {
            delete((void*)item);
        }
        void* result = (void*)item;
        return result;
    }
    internal static unsafe CLP_VIEW_SJM_PAGE_ITEM* AssignViewSjmPageItem(CLP_VIEW_SJM_PAGE_ITEM* target, CLP_VIEW_SJM_PAGE_ITEM* source)
    {
        xpg((CLP_BASE*)target, (CLP_BASE*)source);
        *(int*)((nint)target + 36) = *(int*)((nint)source + 36);
        *(int*)((nint)target + 40) = *(int*)((nint)source + 40);
        CLP_VIEW_SJM_PAGE_ITEM* result = target;
        return result;
    }
    internal static unsafe void* DestroyViewSjmPageItem(CLP_VIEW_SJM_PAGE_ITEM* item, uint flags)
    {
        ocy(item);
        if ((flags & 1u) != 0u)
        {
            delete((void*)item);
        }
        void* result = (void*)item;
        return result;
    }
    internal static unsafe void ClearAvsList(AvsList* list)
    {
        xol((CList2ElBs*)list);
    }
    internal static unsafe AvsList* AssignAvsList(AvsList* target, AvsList* source)
    {
        xpb((CList2ElBs*)target, (CList2ElBs*)source);
        AvsList* result = target;
        return result;
    }
    internal static unsafe void* DestroyAvsList(AvsList* list, uint flags)
    {
        ClearAvsList(list);
        if ((flags & 1u) != 0u)
        {
            delete((void*)list);
        }
        void* result = (void*)list;
        return result;
    }
    /// <summary>
    /// As with the other base lists, the AvtBase's CList2Base sits 4 bytes in.
    /// </summary>
    internal static unsafe void ClearAvtBase(AvtBase* list)
    {
        xop((CList2Base*)((nint)list + 4));
    }
    internal static unsafe ADEV_SRC* AssignAdevSrc(ADEV_SRC* target, ADEV_SRC* source)
    {
        ADEV_SRC* result = target;
        return result;
    }
    /// <summary>
    /// Plain ints and strings alternate through the record: ints at 0 to 12, 20, 28 and 32, and
    /// strings through xiz at 16, 24, 36 and 40. The FENTETOR_WAVE at 44 is copied last through
    /// xqk.
    /// </summary>
    internal static unsafe BlockMergeParams* AssignBlockMergeParams(BlockMergeParams* target, BlockMergeParams* source)
    {
        *(int*)target = *(int*)source;
        *(int*)((nint)target + 4) = *(int*)((nint)source + 4);
        *(int*)((nint)target + 8) = *(int*)((nint)source + 8);
        *(int*)((nint)target + 12) = *(int*)((nint)source + 12);
        xiz((NativeStrings.Bounds*)((nint)target + 16), (NativeStrings.Bounds*)((nint)source + 16));
        *(int*)((nint)target + 20) = *(int*)((nint)source + 20);
        xiz((NativeStrings.Bounds*)((nint)target + 24), (NativeStrings.Bounds*)((nint)source + 24));
        *(int*)((nint)target + 28) = *(int*)((nint)source + 28);
        *(int*)((nint)target + 32) = *(int*)((nint)source + 32);
        xiz((NativeStrings.Bounds*)((nint)target + 36), (NativeStrings.Bounds*)((nint)source + 36));
        xiz((NativeStrings.Bounds*)((nint)target + 40), (NativeStrings.Bounds*)((nint)source + 40));
        xqk((FENTETOR_WAVE*)((nint)target + 44), (FENTETOR_WAVE*)((nint)source + 44));
        BlockMergeParams* result = target;
        return result;
    }
    internal static unsafe BlockMergeStatus* AssignBlockMergeStatus(BlockMergeStatus* target, BlockMergeStatus* source)
    {
        BlockMergeStatus* result = target;
        return result;
    }
    /// <summary>
    /// The duration between the start time at 16 and the long at 24 is scaled by freq and divided
    /// by 10,000,000. The product is computed in 64 bits before truncation to int. For example, a
    /// difference of 20,000,000 at freq 44100 gives 88200. If the end is earlier than the start,
    /// the result is negative.
    /// </summary>
    internal static unsafe int GetLoudnessDurationA(SoundEditorAPI.LoudnessParams* loudness, int freq)
    {
        int result = (int)((*(long*)((nint)loudness + 24) - *(long*)((nint)loudness + 16)) * freq / 10000000L);
        return result;
    }
    /// <summary>
    /// Same scaling, measured to the long at 48.
    /// </summary>
    internal static unsafe int GetLoudnessDurationB(SoundEditorAPI.LoudnessParams* loudness, int freq)
    {
        int result = (int)((*(long*)((nint)loudness + 48) - *(long*)((nint)loudness + 16)) * freq / 10000000L);
        return result;
    }
    /// <summary>
    /// Same scaling, measured to the long at 32.
    /// </summary>
    internal static unsafe int GetLoudnessDurationC(SoundEditorAPI.LoudnessParams* loudness, int freq)
    {
        int result = (int)((*(long*)((nint)loudness + 32) - *(long*)((nint)loudness + 16)) * freq / 10000000L);
        return result;
    }
    /// <summary>
    /// Same scaling, measured to the long at 40.
    /// </summary>
    internal static unsafe int GetLoudnessDurationD(SoundEditorAPI.LoudnessParams* loudness, int freq)
    {
        int result = (int)((*(long*)((nint)loudness + 40) - *(long*)((nint)loudness + 16)) * freq / 10000000L);
        return result;
    }
    /// <summary>
    /// The three string slots at 0, 4 and 8 are copied through xiz, and the six longs at 16 through
    /// 56 word by word. These include the start and end times that the duration getters read.
    /// </summary>
    internal static unsafe SoundEditorAPI.LoudnessParams* AssignLoudnessParams(SoundEditorAPI.LoudnessParams* target, SoundEditorAPI.LoudnessParams* source)
    {
        xiz((NativeStrings.Bounds*)target, (NativeStrings.Bounds*)source);
        xiz((NativeStrings.Bounds*)((nint)target + 4), (NativeStrings.Bounds*)((nint)source + 4));
        xiz((NativeStrings.Bounds*)((nint)target + 8), (NativeStrings.Bounds*)((nint)source + 8));
        *(long*)((nint)target + 16) = *(long*)((nint)source + 16);
        *(long*)((nint)target + 24) = *(long*)((nint)source + 24);
        *(long*)((nint)target + 32) = *(long*)((nint)source + 32);
        *(long*)((nint)target + 40) = *(long*)((nint)source + 40);
        *(long*)((nint)target + 48) = *(long*)((nint)source + 48);
        *(long*)((nint)target + 56) = *(long*)((nint)source + 56);
        SoundEditorAPI.LoudnessParams* result = target;
        return result;
    }
    /// <summary>
    /// Zeroes the int at 0, the byte at 4 and the int at 8, then initializes the embedded
    /// LoudnessParams at 16 through oep.
    /// </summary>
    internal static unsafe SoundEditorAPI.RunParams* InitRunParams(SoundEditorAPI.RunParams* runParams)
    {
        *(int*)runParams = 0;
        *(sbyte*)((nint)runParams + 4) = 0;
        *(int*)((nint)runParams + 8) = 0;
        oep((SoundEditorAPI.LoudnessParams*)((nint)runParams + 16));
        return runParams;
    }
    /// <summary>
    /// Releases only the embedded LoudnessParams through oeq. The leading scalar fields need no
    /// cleanup.
    /// </summary>
    internal static unsafe void ClearRunParams(SoundEditorAPI.RunParams* runParams)
    {
        oeq((SoundEditorAPI.LoudnessParams*)((nint)runParams + 16));
    }
    /// <summary>
    /// Copies the three scalar fields directly and hands the embedded LoudnessParams at 16 to the
    /// two-argument oep.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe SoundEditorAPI.RunParams* AssignRunParams(SoundEditorAPI.RunParams* target, SoundEditorAPI.RunParams* source)
    {
        *(int*)target = *(int*)source;
        *(byte*)((nint)target + 4) = *(byte*)((nint)source + 4);
        *(int*)((nint)target + 8) = *(int*)((nint)source + 8);
        oep((SoundEditorAPI.LoudnessParams*)((nint)target + 16), (SoundEditorAPI.LoudnessParams*)((nint)source + 16));
        return target;
    }
    /// <summary>
    /// Differs from AssignRunParams only in copying the embedded LoudnessParams through
    /// AssignLoudnessParams.
    /// </summary>
    internal static unsafe SoundEditorAPI.RunParams* AssignRunParamsFull(SoundEditorAPI.RunParams* target, SoundEditorAPI.RunParams* source)
    {
        *(int*)target = *(int*)source;
        *(byte*)((nint)target + 4) = *(byte*)((nint)source + 4);
        *(int*)((nint)target + 8) = *(int*)((nint)source + 8);
        AssignLoudnessParams((SoundEditorAPI.LoudnessParams*)((nint)target + 16), (SoundEditorAPI.LoudnessParams*)((nint)source + 16));
        SoundEditorAPI.RunParams* result = target;
        return result;
    }
    /// <summary>
    /// The repeat info begins with an OptionalInt. It counts as set when that optional holds a
    /// value.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBlkRepeatSet(BLK_REPEAT_INFO* repeatInfo)
    {
        bool result = HasOptionalValue((OptionalInt*)repeatInfo);
        return result;
    }
    /// <summary>
    /// Reads the count from the same OptionalInt through osd.
    /// </summary>
    internal static unsafe int GetBlkRepeatCount(BLK_REPEAT_INFO* repeatInfo)
    {
        int result = osd((OptionalInt*)repeatInfo);
        return result;
    }
}
