/*
 * Gives managed code typed access to native block-engine records that it holds only as raw
 * pointers, by reading and writing fields at fixed byte offsets and by forwarding to helper
 * routines declared elsewhere in EngineGlobals. Most members follow a few shapes: field getters
 * and setters, copy routines that call a helper for the leading part and then copy trailing fields
 * by hand, and Delete routines that empty an object and free it when bit 0 of flags is set. Many
 * members are thin typed wrappers over two shared list shapes. The gain, pixel-gain and attribute
 * lists all reuse the same list calls, so they differ only in the pointer types they hand back.
 * Only the extension holder code tests a held pointer against null; elsewhere callers must pass
 * live, correctly typed records.
 */
using Solrovan;
using System;
using D3API.Common.BlockHandler;

internal partial class EngineGlobals
{
	/// <summary>
	/// Reads the int at byte 12 of the repeat record. GetRepeatStart reads byte 8, so the two
	/// bounds sit side by side.
	/// </summary>
	internal static unsafe int GetRepeatEnd(
        BLK_REPEAT_INFO* a)
	{
		int b = *(int*)((nint)a + 12);
		return b;
	}
	
	internal static unsafe int GetRepeatStart(
        BLK_REPEAT_INFO* a)
	{
		int b = *(int*)((nint)a + 8);
		return b;
	}
	
	/// <summary>
	/// Treats the bytes from offset 36 of the repeat record as a flag holder and reports whether it
	/// is assigned, apart from the start and end values.
	/// </summary>
	internal unsafe static bool IsRepeatActive(
        BLK_REPEAT_INFO* a)
	{
		return IsStateAssigned((Std.FlagHolder*)((nint)a + 36));
	}

	/// <summary>
	/// Zeroes the byte at 0, the int at 4, the 8-byte value at 8 and the int at 16. The offset
	/// expressions are byte offsets: for example, ((long*)a) + 8/8 steps one long, which is 8
	/// bytes. Bytes 1 to 3 are not touched. The method returns the same pointer so it can be used
	/// inline.
	/// </summary>
	internal static unsafe BLK_CLONE_INFO* ResetCloneInfo(
        BLK_CLONE_INFO* a)
	{
		*((sbyte*)a) = 0;
		*(((int*)a) + 4 / unchecked((uint)sizeof(int))) = 0;
		*(((long*)a) + 8 / unchecked((uint)sizeof(long))) = 0L;
		*(((int*)a) + 16 / unchecked((uint)sizeof(int))) = 0;
		return (BLK_CLONE_INFO*)a;
	}
	
	/// <summary>
	/// The name lives in a FlaggedValue at byte 24 of the create-info record and is set through
	/// SetFlaggedFromSource.
	/// </summary>
	internal static unsafe void SetCreateInfoName(
        P_BLOCK_CREATE_INFO* a,
        NativeStrings.Bounds* name)
	{
		SetFlaggedFromSource((FlaggedValue*)((nint)a + 24), name);
	}
	
	/// <summary>
	/// A FlaggedValue begins with its string bounds, so releasing the name passes the same address
	/// to xiy as a Bounds.
	/// </summary>
	internal static unsafe void ReleaseNameInfo(
        FlaggedValue* a)
	{
		xiy((NativeStrings.Bounds*)a);
	}
	
	/// <summary>
	/// A RepeatInfoRef begins with the repeat record, and that address is what ofd receives.
	/// </summary>
	internal static unsafe void ReleaseRepeatInfo(
        RepeatInfoRef* a)
	{
		ofd((BLK_REPEAT_INFO*)a);
	}
	
	internal static unsafe void ReleaseGraphicInfo(
        GraphicInfo* a)
	{
		xit((NativeStrings.AnsiString*)a);
	}
	
	/// <summary>
	/// xiz copies the bounds part, then the byte at offset 4 is copied by hand so the copy also
	/// carries it. The target is returned for chaining.
	/// </summary>
	internal static unsafe FlaggedValue* CopyNameInfo(
        FlaggedValue* a,
        FlaggedValue* source)
	{
		xiz((NativeStrings.Bounds*)a, (NativeStrings.Bounds*)source);
		*((byte*)a + 4 / unchecked((uint)sizeof(byte))) = *((byte*)(source) + 4 / unchecked((uint)sizeof(byte)));

		return (FlaggedValue*)a;
	}
	
	/// <summary>
	/// Same pattern: ofg copies the repeat record, then the byte at 44, which lies past the fields
	/// read above, is copied by hand.
	/// </summary>
	internal static unsafe RepeatInfoRef* CopyRepeatInfo(
        RepeatInfoRef* a,
        RepeatInfoRef* source)
	{
		ofg((BLK_REPEAT_INFO*)a, (BLK_REPEAT_INFO*)source);
		*((byte*)a + 44 / unchecked((uint)sizeof(byte))) = *((byte*)(source) + 44 / unchecked((uint)sizeof(byte)));

		return (RepeatInfoRef*)a;
	}
	
	/// <summary>
	/// Same pattern as CopyNameInfo, with xiu for the ANSI string and the byte at 4 copied
	/// afterward.
	/// </summary>
	internal static unsafe GraphicInfo* CopyGraphicInfo(
        GraphicInfo* a,
        GraphicInfo* source)
	{
		xiu((NativeStrings.AnsiString*)a, (NativeStrings.AnsiString*)source);
		*((byte*)a + 4 / unchecked((uint)sizeof(byte))) = *((byte*)(source) + 4 / unchecked((uint)sizeof(byte)));

		return (GraphicInfo*)a;
	}

	/// <summary>
	/// The element starts with a string key copied by xpi. The int at byte 16, which is ((int*)a) +
	/// 4, is copied afterward. CopyBookElem uses the identical layout.
	/// </summary>
	internal static unsafe IMPORT_ERROR_ELEM* CopyImportErrorElem(
        IMPORT_ERROR_ELEM* a,
        IMPORT_ERROR_ELEM* source)
	{
		xpi((STR_KEY*)a, (STR_KEY*)source);
		*((int*)a + 16 / unchecked((uint)sizeof(int))) = *((int*)(source) + 16 / unchecked((uint)sizeof(int)));
		return (IMPORT_ERROR_ELEM*)a;
	}

	internal static unsafe void* DeleteImportErrorElem(
        IMPORT_ERROR_ELEM* a,
        uint flags)
	{
		ofz((IMPORT_ERROR_ELEM*)a);
		// Bit 0 of flags decides whether the memory itself is freed after the contents are released.
		// With 0 the object is only emptied and the same pointer is returned, as for an object
		// embedded in another one.
		if ((flags & 1u) != 0u)
		{
			delete((void*)a);
		}
		return (void*)a;
	}

	/// <summary>
	/// Emptying goes through xpl on the array viewed as a key array. DeleteImportErrorArray calls
	/// this first and then frees the array only when bit 0 of flags is set.
	/// </summary>
	internal static unsafe void ClearImportErrorArray(
        IMPORT_ERROR_ARRAY* a)
	{
		xpl((STR_KEY_ARRAY*)a);
	}

	internal static unsafe void* DeleteImportErrorArray(
        IMPORT_ERROR_ARRAY* a,
        uint flags)
	{
		ClearImportErrorArray((IMPORT_ERROR_ARRAY*)a);
		if ((flags & 1u) != 0u)
		{
			delete((void*)a);
		}
		return (void*)a;
	}

	internal static unsafe void ClearBookElem(
        BOOK_ELEM* a)
	{
		xoz((STR_KEY*)a);
	}
	
	/// <summary>
	/// Copies exactly as CopyImportErrorElem does: xpi for the key, then the int at byte 16.
	/// </summary>
	internal static unsafe BOOK_ELEM* CopyBookElem(
        BOOK_ELEM* a,
        BOOK_ELEM* source)
	{
		xpi((STR_KEY*)a, (STR_KEY*)source);
		*((int*)a + 16 / unchecked((uint)sizeof(int))) = *((int*)(source) + 16 / unchecked((uint)sizeof(int)));
		return (BOOK_ELEM*)a;
	}
	
	internal static unsafe void* DeleteBookElem(
        BOOK_ELEM* a,
        uint flags)
	{
		ClearBookElem((BOOK_ELEM*)a);
		// Contents are always cleared. The element is freed only when bit 0 of flags is set.
		if ((flags & 1u) != 0u)
		{
			delete((void*)a);
		}
		return (void*)a;
	}
	
	/// <summary>
	/// Zeroes six ints covering bytes 0 to 23 and leaves byte 24 alone, which is where
	/// InitCrossfadeInfo keeps check_blk_delete.
	/// </summary>
	internal static unsafe void ResetCrossfadeInfo(
        REC_CROSSFADE_INFO* a)
	{
		*((int*)a + 12 / unchecked((uint)sizeof(int))) = 0;
		*((int*)a + 16 / unchecked((uint)sizeof(int))) = 0;
		*((int*)a + 20 / unchecked((uint)sizeof(int))) = 0;
		*((int*)a) = 0;
		*((int*)a + 4 / unchecked((uint)sizeof(int))) = 0;
		*((int*)a + 8 / unchecked((uint)sizeof(int))) = 0;
	}
	
	/// <summary>
	/// Storing check_blk_delete before the reset does no harm, because the reset clears only bytes
	/// 0 to 23. For example, passing 1 leaves byte 24 at 1 and the six earlier ints at 0.
	/// </summary>
	internal static unsafe REC_CROSSFADE_INFO* InitCrossfadeInfo(
        REC_CROSSFADE_INFO* a,
        int check_blk_delete)
	{
		*((int*)a + 24 / unchecked((uint)sizeof(int))) = check_blk_delete;
		ResetCrossfadeInfo((REC_CROSSFADE_INFO*)a);
		return (REC_CROSSFADE_INFO*)a;
	}

	/// <summary>
	/// Reads the pointer stored at byte 0 of the holder.
	/// </summary>
	internal static unsafe P_BLOCK* GetPrimaryBlock(
        PBLOCK_PTR* a)
	{
		P_BLOCK* b = *((P_BLOCK**)a);
		return b;
	}
	
	internal static unsafe P_BLOCK* GetSecondaryBlock(
        PBLOCK_PTR* a)
	{
		P_BLOCK* b = *((P_BLOCK**)a);
		return b;
	}

	/// <summary>
	/// Copies four parts in order: the key element at 0 through xpj, the int at 4, the ANSI string
	/// at 8 through xiu, and the int at 12.
	/// </summary>
	internal static unsafe P_BLOCK_CMD* CopyBlockCmd(
        P_BLOCK_CMD* a,
        P_BLOCK_CMD* source)
	{
		xpj((KEY_ELEM*)a, (KEY_ELEM*)source);
		*(((int*)a) + 4 / unchecked((uint)sizeof(int))) = *(((int*)source) + 4 / unchecked((uint)sizeof(int)));
		xiu((NativeStrings.AnsiString*)((nint)a + 8), (NativeStrings.AnsiString*)((nint)source + 8));
		*(((int*)a) + 12 / unchecked((uint)sizeof(int))) = *(((int*)source) + 12 / unchecked((uint)sizeof(int)));
		return (P_BLOCK_CMD*)a;
	}
	
	internal static unsafe void ClearBlockCmd(
        P_BLOCK_CMD* a)
	{
		yzu((P_BLOCK_CMD*)a, 0);
	}
	
	internal static unsafe void* DeleteBlockCmd(
        P_BLOCK_CMD* a,
        uint flags)
	{
		xro((P_BLOCK_CMD*)a);
		// Contents are always cleared. The command is freed only when bit 0 of flags is set.
		if ((flags & 1u) != 0u)
		{
			delete((void*)a);
		}
		return (void*)a;
	}
	
	internal static unsafe void DestroyActionList(
        ActionList* a)
	{
		otv((ActionList*)a, 1);
	}

	/// <summary>
	/// The block name is the UStr at byte 496. GetBlockName and SetBlockName use its wide form, and
	/// the two Graphic methods use its ANSI form of the same field.
	/// </summary>
	internal static unsafe NativeStrings.Bounds* GetBlockName(
        P_BLOCK* a)
	{
		NativeStrings.Bounds* b = GetWidePart((UStr*)((nint)a + 496));
		return b;
	}
	
	internal static unsafe void SetBlockName(
        P_BLOCK* a,
        NativeStrings.Bounds* name_w)
	{
		CopyStringValue((UStr*)((nint)a + 496), (NativeStrings.Bounds*)name_w);
	}
	
	internal static unsafe NativeStrings.AnsiString* GetBlockNameGraphic(
        P_BLOCK* a)
	{
		NativeStrings.AnsiString* b = GetAnsiPart((UStr*)((nint)a + 496));
		return b;
	}
	
	internal static unsafe void SetBlockNameGraphic(
        P_BLOCK* a,
        NativeStrings.AnsiString* name_a)
	{
		AssignFromAnsi((UStr*)((nint)a + 496), (NativeStrings.AnsiString*)name_a);
	}
	
	/// <summary>
	/// Adds the ints at bytes 512 and 532. For example, values of 3 and 5 give a total of 8.
	/// </summary>
	internal unsafe static int GetBlockElemTotal(
        P_BLOCK* a)
	{
		return *(((int*)a) + 512 / unchecked((uint)sizeof(int))) + *(((int*)a) + 532 / unchecked((uint)sizeof(int)));
	}

	/// <summary>
	/// Sets the bit of value 2 in the flags word at byte 316 and keeps the other bits. IsBlockDirty
	/// tests that same bit.
	/// </summary>
	internal static unsafe void MarkBlockDirty(
        P_BLOCK* a)
	{
		*(((int*)a) + 316 / unchecked((uint)sizeof(int))) = *(((int*)a) + 316 / unchecked((uint)sizeof(int))) | 2;
	}
	
	/// <summary>
	/// ANDing with 0 clears the whole flags word at byte 316, not only the dirty bit, so every bit
	/// stored there is reset.
	/// </summary>
	internal static unsafe void ClearBlockFlags(
        P_BLOCK* a)
	{
		*(((int*)a) + 316 / unchecked((uint)sizeof(int))) = *(((int*)a) + 316 / unchecked((uint)sizeof(int))) & 0;
	}
	
	/// <summary>
	/// Returns 1 or 0 as an int rather than a bool. For example, a flags word of 6 has the value-2
	/// bit set and yields 1, while a word of 4 yields 0.
	/// </summary>
	internal unsafe static int IsBlockDirty(
        P_BLOCK* a)
	{
		return ((((*(((int*)a) + 316 / unchecked((uint)sizeof(int))) & 2) != 0) ? 1 : 0));
	}
	
	internal static unsafe void ResetBlock(
        P_BLOCK* a)
	{
		xql((P_BLOCK*)a);
		xqm((P_BLOCK*)a);
	}
	
	/// <summary>
	/// The element list sits at byte 160 of the block record.
	/// </summary>
	internal static unsafe void ReleaseBlockElems(
        P_BLOCK* a)
	{
		ClearElementList((BlockHeaderList*)((nint)a + 160));
	}
	
	/// <summary>
	/// FindBlockElemFlagged and FindBlockElem differ only in the 1 or 0 passed as the fourth
	/// argument to xqn. The mask-only pair below does the same with xqo.
	/// </summary>
	internal unsafe static int FindBlockElemFlagged(
        P_BLOCK* a,
        uint elem_id,
        uint mask,
        P_FILE_EDIT_INFO* be_info)
	{
		int b = xqn((P_BLOCK*)a, elem_id, mask, 1, (P_FILE_EDIT_INFO*)be_info);
		return b;
	}
	
	internal unsafe static int FindBlockElem(
        P_BLOCK* a,
        uint elem_id,
        uint mask,
        P_FILE_EDIT_INFO* be_info)
	{
		int b = xqn((P_BLOCK*)a, elem_id, mask, 0, (P_FILE_EDIT_INFO*)be_info);
		return b;
	}
	
	internal unsafe static int FindBlockMaskFlagged(
        P_BLOCK* a,
        uint mask,
        P_FILE_EDIT_INFO* be_info)
	{
		int b = xqo((P_BLOCK*)a, mask, 1, (P_FILE_EDIT_INFO*)be_info);
		return b;
	}
	
	internal unsafe static int FindBlockMask(
        P_BLOCK* a,
        uint mask,
        P_FILE_EDIT_INFO* be_info)
	{
		int b = xqo((P_BLOCK*)a, mask, 0, (P_FILE_EDIT_INFO*)be_info);
		return b;
	}
	
	internal unsafe static bool IsBlockValid(
        P_BLOCK* a)
	{
		return xqp((P_BLOCK*)a);
	}
	
	/// <summary>
	/// Tests bit 15, value 32768, of the flags word at byte 508. That word is separate from the
	/// dirty flags at byte 316.
	/// </summary>
	internal unsafe static bool IsBlockAutoDelete(
        P_BLOCK* a)
	{
		return ((((*(((int*)a) + 508 / unchecked((uint)sizeof(int))) & 32768u) != 0u) ? 1 : 0) != 0);
	}
	
	/// <summary>
	/// Setting ORs the bit in and clearing ANDs with its complement, so the other bits survive. For
	/// example, 32773 with on false becomes 5, and 5 with on true becomes 32773.
	/// </summary>
	internal static unsafe void SetBlockAutoDelete(
        P_BLOCK* a,
        bool on)
	{
		if (on)
		{
			*(((int*)a) + 508 / unchecked((uint)sizeof(int))) = *(((int*)a) + 508 / unchecked((uint)sizeof(int))) | 32768;
		}
		else
		{
			*(((int*)a) + 508 / unchecked((uint)sizeof(int))) = *(((int*)a) + 508 / unchecked((uint)sizeof(int))) & ~32768;
		}
	}
	
	/// <summary>
	/// Tests bit 0, value 1, of the word at byte 508. IsBlockFlagFour tests the value-4 bit of the
	/// same word.
	/// </summary>
	internal unsafe static bool IsBlockFlagOne(
        P_BLOCK* a)
	{
		return ((((*(((int*)a) + 508 / unchecked((uint)sizeof(int))) & 1u) != 0u) ? 1 : 0) != 0);
	}
	
	internal unsafe static bool IsBlockFlagFour(
        P_BLOCK* a)
	{
		return ((((*(((int*)a) + 508 / unchecked((uint)sizeof(int))) & 4u) != 0u) ? 1 : 0) != 0);
	}

	/// <summary>
	/// The list object starts 4 bytes into the header list, and xop releases that inner object.
	/// ReleaseBlockElemHeader does the same for a BlockList.
	/// </summary>
	internal static unsafe void ReleaseBlockHeaders(
        BlockHeaderList* a)
	{
		xop((CList2Base*)((nint)a + 4));
	}

	internal static unsafe void ReleaseBlockElemList(
        BlockElemList* a)
	{
		xol((CList2ElBs*)a);
	}

	/// <summary>
	/// xpb copies the whole element list, and the target is returned for chaining.
	/// </summary>
	internal static unsafe BlockElemList* CopyBlockElemList(
        BlockElemList* a,
        BlockElemList* source)
	{
		xpb((CList2ElBs*)a, (CList2ElBs*)source);
		return (BlockElemList*)a;
	}
	
	internal static unsafe void* DeleteBlockElemList(
        BlockElemList* a,
        uint flags)
	{
		ReleaseBlockElemList((BlockElemList*)a);
		// Contents are always cleared. The list is freed only when bit 0 of flags is set.
		if ((flags & 1u) != 0u)
		{
			delete((void*)a);
		}
		return (void*)a;
	}
	
	internal static unsafe void ReleaseBlockElemHeader(
        BlockList* a)
	{
		xop((CList2Base*)((nint)a + 4));
	}

	/// <summary>
	/// The session counts as active only when both the byte at 12 and the int at 4 are nonzero. The
	/// int at 4 overlaps the slot that GetSessionBlock reads as the block pointer, so a session
	/// whose block pointer is null reads as inactive.
	/// </summary>
	internal unsafe static bool IsSessionActive(
        P_BLOCK_SESSION* a)
	{
		int b;
		if (*(((byte*)a) + 12 / unchecked((uint)sizeof(byte))) != 0 && *(((int*)a) + 4 / unchecked((uint)sizeof(int))) != 0)
		{
			b = 1;
		}
		else
		{
			b = 0;
		}
		return b != 0;
	}
	
	internal static unsafe P_BLOCK* GetSessionBlock(
        P_BLOCK_SESSION* a)
	{
		P_BLOCK* b = *(P_BLOCK**)((nint)a + 4);
		return b;
	}

	/// <summary>
	/// Copies the ints at bytes 4 and 8 and the bytes at 12 and 13. Bytes 0 to 3 of the target keep
	/// their values.
	/// </summary>
	internal static unsafe P_BLOCK_SESSION* CopySession(
        P_BLOCK_SESSION* a,
        P_BLOCK_SESSION* source)
	{
		*(((int*)a) + 4 / unchecked((uint)sizeof(int))) = *(((int*)source) + 4 / unchecked((uint)sizeof(int)));
		*(((int*)a) + 8 / unchecked((uint)sizeof(int))) = *(((int*)source) + 8 / unchecked((uint)sizeof(int)));
		*(((byte*)a) + 12 / unchecked((uint)sizeof(byte))) = *(((byte*)source) + 12 / unchecked((uint)sizeof(byte)));
		*((byte*)a + 13 / unchecked((uint)sizeof(byte))) = *((byte*)(source) + 13 / unchecked((uint)sizeof(byte)));

		return (P_BLOCK_SESSION*)a;
	}
	
	/// <summary>
	/// Passes the default PSESSION_TYPE value to oih.
	/// </summary>
	internal static unsafe void ResetSession(
        P_BLOCK_SESSION* a)
	{
		oih((P_BLOCK_SESSION*)a, default(PSESSION_TYPE));
	}
	
	internal static unsafe void* DeleteSession(
        P_BLOCK_SESSION* a,
        uint flags)
	{
		xrb((P_BLOCK_SESSION*)a);
		// Contents are always cleared. The session is freed only when bit 0 of flags is set.
		if ((flags & 1u) != 0u)
		{
			delete((void*)a);
		}
		return (void*)a;
	}

	/// <summary>
	/// Copies only the int at byte 4. All other bytes of the target keep their values.
	/// </summary>
	internal static unsafe P_BLOCK_LOG* CopyBlockLog(
        P_BLOCK_LOG* a,
        P_BLOCK_LOG* source)
	{
		*(((int*)a) + 4 / unchecked((uint)sizeof(int))) = *(((int*)source) + 4 / unchecked((uint)sizeof(int)));
		return (P_BLOCK_LOG*)a;
	}
	
	internal static unsafe void* DeleteBlockLog(
        P_BLOCK_LOG* a,
        uint flags)
	{
		xqq((P_BLOCK_LOG*)a);
		// Contents are always cleared. The log is freed only when bit 0 of flags is set.
		if ((flags & 1u) != 0u)
		{
			delete((void*)a);
		}
		return (void*)a;
	}

	/// <summary>
	/// Converts the parameter block into its managed ActionWithArgument through ValueToObject, the
	/// same way ToManagedAction does, and reads IsEnabled.
	/// </summary>
	internal static unsafe bool IsActionEnabled(
        ExtenderActionParameters* a)
	{
        return ValueToObject<ActionWithArgument>((Value*)a).IsEnabled;
	}

	/// <summary>
	/// Returns true when nlc applied to the result of oiz is positive. Zero or a negative value
	/// gives false.
	/// </summary>
	internal static unsafe bool HasExtensionPoints()
	{
	    return (((nlc(oiz()) > 0) ? 1 : 0) != 0);
	}

	internal static unsafe ActionWithArgument ToManagedAction(ExtenderActionParameters* action)
	{
	    ActionWithArgument sarg = ValueToObject<ActionWithArgument>((Value*)action);
	    return sarg;
	}

	/// <summary>
	/// Writes the count under "ExtensionsCount" before the per-action nodes, so the stored count
	/// and the node names go together.
	/// </summary>
	internal static unsafe void SaveExtenders(Solrovan.IValueContainer container, Std.ExtenderActionVector* actions, bool long_int_index)
	{
	    container.SetValue("ExtensionsCount", (int)oxt(actions));

	    // oxt is called again on each pass, so the loop bound follows the vector as it is at each
	    // step.
	    for (uint index = 0; index < oxt(actions); ++index)
	    {
	        // Node names depend on long_int_index. With it, index 7 gives "ExtensionData_0007" and
	        // 12345 gives "ExtensionData_12345", because the 0000 format pads to four digits but
	        // never cuts. Without it, 7 gives "ExtensionData_7", so names written one way do not
	        // match the other.
	        IValueContainer sub_cont
                = container.CreateNode(
                            String.Format(
                                    long_int_index
                                        ? "ExtensionData_{0:0000}"
                                        : "ExtensionData_{0}",
                                index),
                                        null);
	        // Each action is converted to its managed object and saves itself into its own child
	        // node.
	        ToManagedAction(oxu(actions, index)).Save(sub_cont);
	    }
	}

    /// <summary>
    /// xjz is applied to str2 only. The strings count as equal only when xpn returns exactly 0, and
    /// any other result, positive or negative, gives false.
    /// </summary>
    internal unsafe static bool AreStringsEqual(
        NativeStrings.Bounds* str1,
        NativeStrings.Bounds* str2)
    {
        return (((xpn(str1, xjz((NativeStrings.ItemPointer*)str2))) == 0)
                ? 1
                : 0) != 0;
    }

	/// <summary>
	/// Stores the pointer at byte 0 of the holder and returns the holder.
	/// </summary>
	internal unsafe static Std.ExtensionPtrHolder* AssignExtensionPtr(
        Std.ExtensionPtrHolder* a,
        CExtensionPointObj* _Ptr)
	{
		*(CExtensionPointObj**)a = _Ptr;
		return a;
	}

	/// <summary>
	/// Passes the held object to oxy with 1 when it is not null, so an empty holder makes this a
	/// no-op.
	/// </summary>
	internal unsafe static void ReleaseExtensionPtr(
        Std.ExtensionPtrHolder* a)
	{
		CExtensionPointObj* intPtr = *(CExtensionPointObj**)a;
		if (intPtr != null)
		{
			oxy(intPtr, 1u);
		}
	}

	internal unsafe static CExtensionPointObj* GetExtensionPtr(
        Std.ExtensionPtrHolder* a)
	{
		CExtensionPointObj* a_ = *(CExtensionPointObj**)a;
		return (CExtensionPointObj*)a_;
	}

	/// <summary>
	/// The old object goes to oxy only when a different pointer is assigned, so setting the pointer
	/// the holder already has never passes it to oxy. For example, a holder with P set to P makes
	/// no call, while a holder with P set to Q calls oxy(P, 1) and then stores Q. A null old
	/// pointer is skipped as well.
	/// </summary>
	internal unsafe static void SetExtensionPtr(
        Std.ExtensionPtrHolder* a,
        CExtensionPointObj* _Ptr)
	{
		if (_Ptr != *(CExtensionPointObj**)a)
		{
			CExtensionPointObj* intPtr = *(CExtensionPointObj**)a;
			if (intPtr != null)
			{
				oxy(intPtr, 1u);
			}
		}
		*(CExtensionPointObj**)a = _Ptr;
	}

	/// <summary>
	/// The element count is the int at byte 8 of the list.
	/// </summary>
	internal static unsafe int GetKeyElemCount(
        KeyElemList* a)
	{
		int b = *(((int*)a) + 8 / unchecked((uint)sizeof(int)));
		return b;
	}
	
	/// <summary>
	/// Calls oyr with index -1, then returns the count at byte 8 minus one, read after the call.
	/// For example, a count of 4 after the call gives 3.
	/// </summary>
	internal unsafe static int RemoveLastKeyElem(
        KeyElemList* a,
        T_KEY_ELEM* what)
	{
		oyr((KeyElemList*)a, -1, (T_KEY_ELEM*)what);
		int b = *(((int*)a) + 8 / unchecked((uint)sizeof(int))) - 1;

		return b;
	}
	
	internal unsafe static T_KEY_ELEM** GetKeyElemAt(
        KeyElemList* a,
        int ind)
	{
		return (T_KEY_ELEM**)(oys((KeyElemList*)a, ind));
	}

	/// <summary>
	/// AwpArray keeps its count at byte 8 too, in the same place as KeyElemList does.
	/// </summary>
	internal static unsafe int GetUintCount(
        AwpArray* a)
	{
		int _Size = *(((int*)a) + 8 / unchecked((uint)sizeof(int)));

		return _Size;
	}

	/// <summary>
	/// Same shape as RemoveLastKeyElem: oyw with index -1, then the count at byte 8 minus one, read
	/// after the call.
	/// </summary>
	internal unsafe static int RemoveLastUint(
        AwpArray* a,
        uint what)
	{
	    oyw((AwpArray*)a, -1, what);
		int b = *((int*)a + 8 / unchecked((uint)sizeof(int))) - 1;

		return b;
	}
	
	/// <summary>
	/// The count at byte 8 is set to 0 before oyu is called, so oyu already sees an empty count.
	/// </summary>
	internal unsafe static void ClearUints(
        AwpArray* a)
	{
		*(((int*)a) + 8 / unchecked((uint)sizeof(int))) = 0;
		oyu((AwpArray*)a);
	}
	
	internal unsafe static uint* GetUintAt(
        AwpArray* a,
        int ind)
	{
	    return (uint*)(oyx((AwpArray*)a, ind));
	}

	/// <summary>
	/// oyy runs on the target before pkl fills it from _Other. The target is returned for chaining.
	/// </summary>
	internal unsafe static Std.NodeList* CopyAssignNodeList(
        Std.NodeList* a,
        Std.NodeList* _Other)
	{
		oyy((Std.NodeBase*)a);
		pkl((Std.NodeBase*)a, (Std.NodeBase*)_Other);

	    return a;
	}
	
	/// <summary>
	/// ozb runs on the target before pkm fills it from _Other. The target is returned for chaining.
	/// </summary>
	internal unsafe static Std.MediaHandleBase* CopyAssignTreeSet(
        Std.MediaHandleBase* a,
        Std.MediaHandleBase* _Other)
	{
		ozb((Std.TreeBase*)a);
		pkm((Std.TreeBase*)a, (Std.TreeBase*)_Other);
	
		return a;
	}
	
    internal unsafe static void ReleaseTreeSet(
        Std.MediaHandleBase* a)
	{
		ozc((Std.TreeBase*)a);
	}
	
	/// <summary>
	/// Same two-step shape, with ozd and then pkn for the map.
	/// </summary>
	internal unsafe static Std.MapSet* CopyAssignMapSet(
        Std.MapSet* a,
        Std.MapSet* _Other)
	{
		ozd((Std.MapBase*)a);
		pkn((Std.MapBase*)a, (Std.MapBase*)_Other);
		return a;
	}
	
	internal unsafe static void ReleaseMapSet(
        Std.MapSet* a)
	{
		oze((Std.MapBase*)a);
	}

	/// <summary>
	/// Each element-level gain wrapper casts to the shared element-list type and calls the same
	/// list routine that the pixel-gain and attribute wrappers use. It then casts the result back
	/// to GAIN_ELEM.
	/// </summary>
	internal static unsafe GAIN_ELEM* GetGainFirst(
        GainElementBase* a)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xpz((CList2ElBs*)a);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
	internal static unsafe GAIN_ELEM* GetGainLast(
        GainElementBase* a)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xqa((CList2ElBs*)a);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
	internal static unsafe GAIN_ELEM* GetGainHead(
        GainElementBase* a)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xom((CList2ElBs*)a);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
	internal static unsafe GAIN_ELEM* GetGainTail(
        GainElementBase* a)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xon((CList2ElBs*)a);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
	/// <summary>
	/// Calls the two-argument form of xom with c. GetGainTailAt does the same with xon.
	/// </summary>
	internal static unsafe GAIN_ELEM* GetGainHeadAt(
        GainElementBase* a,
        uint c)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xom((CList2ElBs*)a, c);
		return (GAIN_ELEM*)gainElemPtr;
	}

	internal static unsafe GAIN_ELEM* GetGainTailAt(
        GainElementBase* a,
        uint c)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xon((CList2ElBs*)a, c);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
	internal static unsafe GAIN_ELEM* EraseGain(
        GainElementBase* a,
        GAIN_ELEM* p)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xqb((CList2ElBs*)a, (CList2ElBs*)p);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
	internal static unsafe GAIN_ELEM* PushGainFront(
        GainElementBase* a,
        GAIN_ELEM* e)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xqc((CList2ElBs*)a, (CList2ElBs*)e);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
	internal static unsafe GAIN_ELEM* PushGainBack(
        GainElementBase* a,
        GAIN_ELEM* e)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xqd((CList2ElBs*)a, (CList2ElBs*)e);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
	internal static unsafe GAIN_ELEM* PopGainFront(
        GainElementBase* a)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xqg((CList2ElBs*)a);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
	internal static unsafe GAIN_ELEM* PopGainBack(
        GainElementBase* a)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xqe((CList2ElBs*)a);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
	internal static unsafe GAIN_ELEM* GetGainNext(
        GainElementBase* a)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xqf((CList2ElBs*)a);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
	internal static unsafe GAIN_ELEM* GetGainPrevious(
        GainElementBase* a,
        GAIN_ELEM* h)
	{
		return (GAIN_ELEM*)(xqh((CList2ElBs*)a, (CList2ElBs*)h));
	}

	/// <summary>
	/// Collection-level wrappers work on the list base that starts 4 bytes into the GainCollection,
	/// not on the collection address itself.
	/// </summary>
	internal static unsafe GAIN_ELEM* GetGainBegin(
        GainCollection* a)
    {
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xrq((CList2Base*)((nint)a + 4));
		return (GAIN_ELEM*)gainElemPtr;
	}
	
    internal static unsafe GAIN_ELEM* GetGainEnd(
        GainCollection* a)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xoq((CList2Base*)((nint)a + 4));
		return (GAIN_ELEM*)gainElemPtr;
	}
	
    internal static unsafe GAIN_ELEM* GetGainReverseBegin(
        GainCollection* a)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xor((CList2Base*)((nint)a + 4));
		return (GAIN_ELEM*)gainElemPtr;
	}
	
    internal static unsafe GAIN_ELEM* GetGainAt(
        GainCollection* a,
        uint c)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xrr((CList2Base*)((nint)a + 4), c);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
    internal static unsafe GAIN_ELEM* GetGainAtReverse(
        GainCollection* a,
        uint c)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xrs((CList2Base*)((nint)a + 4), c);
		return (GAIN_ELEM*)gainElemPtr;
	}

    /// <summary>
    /// InsertGainBefore and AppendGain both go through xrt. Appending is xrt with a null position.
    /// </summary>
    internal static unsafe GAIN_ELEM* InsertGainBefore(
        GainCollection* a,
        GAIN_ELEM* where,
        GAIN_ELEM* what)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xrt((CList2Base*)((nint)a + 4), (CList2ElBs*)where, (CList2ElBs*)what);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
    internal static unsafe GAIN_ELEM* InsertGainAfter(
        GainCollection* a,
        GAIN_ELEM* where,
        GAIN_ELEM* what)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xru((CList2Base*)((nint)a + 4), (CList2ElBs*)where, (CList2ElBs*)what);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
	/// <summary>
	/// Appending passes null as the position to xrt and returns the collection rather than the
	/// element, so calls can be chained.
	/// </summary>
	internal static unsafe GainCollection* AppendGain(
        GainCollection* a,
        GAIN_ELEM* e)
	{
		xrt((CList2Base*)((nint)a + 4), (CList2ElBs*)null, (CList2ElBs*)e);
		return (GainCollection*)a;
	}
	
    internal static unsafe GAIN_ELEM* FindGain(
        GainCollection* a,
        GAIN_ELEM* what)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xrv((CList2Base*)((nint)a + 4), (CList2ElBs*)what);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
    internal static unsafe GAIN_ELEM* FindGainFrom(
        GainCollection* a,
        GAIN_ELEM* what)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xrw((CList2Base*)((nint)a + 4), (CList2ElBs*)what);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
    internal static unsafe GAIN_ELEM* FindGainReverse(
        GainCollection* a,
        GAIN_ELEM* what)
	{
		GAIN_ELEM* gainElemPtr = (GAIN_ELEM*)xry((CList2Base*)((nint)a + 4), (CList2ElBs*)what);
		return (GAIN_ELEM*)gainElemPtr;
	}
	
	internal static unsafe void ClearGains(
        GainCollection* a)
	{
		xrx((CList2Base*)((nint)a + 4));
	}
	
	internal static unsafe void ReleaseGains(
        GainCollection* a)
	{
		xrz((CList2Base*)((nint)a + 4));
	}
	
	internal static unsafe GainCollection.Iter* GetGainIterBegin(
        GainCollection* a,
        GainCollection.Iter* b)
	{
		pbu(b, GetGainEnd(a));
		return (GainCollection.Iter*)b;
	}
	
	/// <summary>
	/// An end iterator is built from null, so null marks the position past the last element.
	/// </summary>
	internal static unsafe GainCollection.Iter* GetGainIterEnd(
        GainCollection* a,
        GainCollection.Iter* b)
	{
		pbu(b, null);
		return (GainCollection.Iter*)b;
	}
	
    /// <summary>
    /// Reverse iteration starts at the element from GetGainReverseBegin. GetGainRevIterEnd again
    /// uses null as the end marker.
    /// </summary>
    internal static unsafe GainCollection.RIter* GetGainRevIterBegin(
        GainCollection* a,
        GainCollection.RIter* b)
	{
		pbv(b, GetGainReverseBegin(a));
		return (GainCollection.RIter*)b;
	}
	
    internal static unsafe GainCollection.RIter* GetGainRevIterEnd(
        GainCollection* a,
        GainCollection.RIter* b)
	{
		pbv(b, null);
		return (GainCollection.RIter*)b;
	}
	
	/// <summary>
	/// These wrappers mirror the element-level gain ones above with identical list calls, typed as
	/// PIX_GAIN_ELEM.
	/// </summary>
	internal static unsafe PIX_GAIN_ELEM* GetPixGainFirst(
        PixGainElementBase* a)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xpz((CList2ElBs*)a);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}
	
    internal static unsafe PIX_GAIN_ELEM* GetPixGainLast(
        PixGainElementBase* a)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xqa((CList2ElBs*)a);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}
	
    internal static unsafe PIX_GAIN_ELEM* GetPixGainHead(
        PixGainElementBase* a)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xom((CList2ElBs*)a);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}
	
    internal static unsafe PIX_GAIN_ELEM* GetPixGainTail(
        PixGainElementBase* a)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xon((CList2ElBs*)a);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}
	
    internal static unsafe PIX_GAIN_ELEM* GetPixGainHeadAt(
        PixGainElementBase* a,
        uint c)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xom((CList2ElBs*)a, c);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}
	
    internal static unsafe PIX_GAIN_ELEM* GetPixGainTailAt(
        PixGainElementBase* a,
        uint c)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xon((CList2ElBs*)a, c);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}
	
    internal static unsafe PIX_GAIN_ELEM* ErasePixGain(
        PixGainElementBase* a,
        PIX_GAIN_ELEM* p)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xqb((CList2ElBs*)a, (CList2ElBs*)p);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}
	
    internal static unsafe PIX_GAIN_ELEM* PushPixGainFront(
        PixGainElementBase* a,
        PIX_GAIN_ELEM* e)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xqc((CList2ElBs*)a, (CList2ElBs*)e);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}
	
    internal static unsafe PIX_GAIN_ELEM* PushPixGainBack(
        PixGainElementBase* a,
        PIX_GAIN_ELEM* e)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xqd((CList2ElBs*)a, (CList2ElBs*)e);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}
	
    internal static unsafe PIX_GAIN_ELEM* PopPixGainFront(
        PixGainElementBase* a)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xqg((CList2ElBs*)a);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}
	
    internal static unsafe PIX_GAIN_ELEM* PopPixGainBack(
        PixGainElementBase* a)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xqe((CList2ElBs*)a);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}
	
    internal static unsafe PIX_GAIN_ELEM* GetPixGainNext(
        PixGainElementBase* a)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xqf((CList2ElBs*)a);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}
	
    internal static unsafe PIX_GAIN_ELEM* GetPixGainPrevious(
        PixGainElementBase* a,
        PIX_GAIN_ELEM* h)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xqh((CList2ElBs*)a, (CList2ElBs*)h);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}

    /// <summary>
    /// As in the gain collection, the pixel collection's list base starts 4 bytes in.
    /// </summary>
    internal static unsafe PIX_GAIN_ELEM* GetPixCollectionBegin(
        PixGainCollection* a)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xrq((CList2Base*)((nint)a + 4));
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}

    internal static unsafe PIX_GAIN_ELEM* GetPixCollectionEnd(
        PixGainCollection* a)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xoq((CList2Base*)((nint)a + 4));
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}

    internal static unsafe PIX_GAIN_ELEM* GetPixCollectionReverseBegin(
        PixGainCollection* a)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xor((CList2Base*)((nint)a + 4));
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}

    internal static unsafe PIX_GAIN_ELEM* GetPixCollectionAt(
        PixGainCollection* a,
        uint c)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xrr((CList2Base*)((nint)a + 4), c);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}

    internal static unsafe PIX_GAIN_ELEM* GetPixCollectionAtReverse(
        PixGainCollection* a,
        uint c)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xrs((CList2Base*)((nint)a + 4), c);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}

    internal static unsafe PIX_GAIN_ELEM* InsertPixBefore(
        PixGainCollection* a,
        PIX_GAIN_ELEM* where,
        PIX_GAIN_ELEM* what)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xrt((CList2Base*)((nint)a + 4), (CList2ElBs*)where, (CList2ElBs*)what);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}
	
    internal static unsafe PIX_GAIN_ELEM* InsertPixAfter(
        PixGainCollection* a,
        PIX_GAIN_ELEM* where,
        PIX_GAIN_ELEM* what)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xru((CList2Base*)((nint)a + 4), (CList2ElBs*)where, (CList2ElBs*)what);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}
	
    /// <summary>
    /// Same as AppendGain: a null position goes to xrt, and the collection is returned for
    /// chaining.
    /// </summary>
    internal static unsafe PixGainCollection* AppendPixGain(
        PixGainCollection* a,
        PIX_GAIN_ELEM* e)
	{
		xrt((CList2Base*)((nint)a + 4), (CList2ElBs*)null, (CList2ElBs*)e);
		return (PixGainCollection*)a;
	}
	
    internal static unsafe PIX_GAIN_ELEM* FindPixGain(
        PixGainCollection* a,
        PIX_GAIN_ELEM* what)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xrv((CList2Base*)((nint)a + 4), (CList2ElBs*)what);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}
	
    internal static unsafe PIX_GAIN_ELEM* FindPixGainFrom(
        PixGainCollection* a,
        PIX_GAIN_ELEM* what)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xrw((CList2Base*)((nint)a + 4), (CList2ElBs*)what);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}
	
    internal static unsafe PIX_GAIN_ELEM* FindPixGainReverse(
        PixGainCollection* a,
        PIX_GAIN_ELEM* what)
	{
		PIX_GAIN_ELEM* pixGainElemPtr = (PIX_GAIN_ELEM*)xry((CList2Base*)((nint)a + 4), (CList2ElBs*)what);
		return (PIX_GAIN_ELEM*)pixGainElemPtr;
	}

    internal static unsafe void ClearPixGains(
        PixGainCollection* a)
	{
		xrx((CList2Base*)((nint)a + 4));
	}
	
    internal static unsafe void ReleasePixGains(
        PixGainCollection* a)
	{
		xrz((CList2Base*)((nint)a + 4));
	}

	internal static unsafe PixGainCollection.Iter* GetPixIterBegin(
        PixGainCollection* a,
        PixGainCollection.Iter* b)
	{
		pbz(b, GetPixCollectionEnd(a));
		return (PixGainCollection.Iter*)b;
	}
	
    /// <summary>
    /// Null again marks the end of iteration, matching GetGainIterEnd.
    /// </summary>
    internal static unsafe PixGainCollection.Iter* GetPixIterEnd(
        PixGainCollection* a,
        PixGainCollection.Iter* b)
	{
		pbz(b, null);
		return (PixGainCollection.Iter*)b;
	}

    internal static unsafe PixGainCollection.RIter* GetPixRevIterBegin(
        PixGainCollection* a,
        PixGainCollection.RIter* b)
	{
		pca(b, GetPixCollectionReverseBegin(a));
		return (PixGainCollection.RIter*)b;
	}
	
    internal static unsafe PixGainCollection.RIter* GetPixRevIterEnd(
        PixGainCollection* a,
        PixGainCollection.RIter* b)
	{
		pca(b, null);
		return (PixGainCollection.RIter*)b;
	}

	/// <summary>
	/// When both pointers are equal the method returns at once, so assigning a list to itself
	/// leaves it untouched. Otherwise ozm runs on the target before ozl copies from _Right.
	/// </summary>
	internal unsafe static Std.LabelSubobject* CopyAssignLinkedList(
        Std.LabelSubobject* a,
        Std.LabelSubobject* _Right)
	{
	    if ((nint)a != (nint)_Right)
		{
			ozm((Std.ListBase*)a);
			ozl((Std.ListBase*)a, (Std.ListBase*)_Right);
		}
		return a;
	}

	/// <summary>
	/// Attribute values are held in the same element-list shape, so these wrappers reuse the gain
	/// calls and only retype the result as PH_ATTRIB_VAL.
	/// </summary>
	internal static unsafe PH_ATTRIB_VAL* GetPhAttribFirst(
        NativeRecordOne* a)
	{
		PH_ATTRIB_VAL* pHAttribValPtr = (PH_ATTRIB_VAL*)xpz((CList2ElBs*)a);
		return (PH_ATTRIB_VAL*)pHAttribValPtr;
	}
	
	internal static unsafe PH_ATTRIB_VAL* GetPhAttribLast(
        NativeRecordOne* a)
	{
		PH_ATTRIB_VAL* pHAttribValPtr = (PH_ATTRIB_VAL*)xqa((CList2ElBs*)a);
		return (PH_ATTRIB_VAL*)pHAttribValPtr;
	}
	
	internal static unsafe PH_ATTRIB_VAL* GetPhAttribHead(
        NativeRecordOne* a)
	{
		PH_ATTRIB_VAL* pHAttribValPtr = (PH_ATTRIB_VAL*)xom((CList2ElBs*)a);
		return (PH_ATTRIB_VAL*)pHAttribValPtr;
	}
	
	internal static unsafe PH_ATTRIB_VAL* GetPhAttribTail(
        NativeRecordOne* a)
	{
		PH_ATTRIB_VAL* pHAttribValPtr = (PH_ATTRIB_VAL*)xon((CList2ElBs*)a);
		return (PH_ATTRIB_VAL*)pHAttribValPtr;
	}
	
	internal static unsafe PH_ATTRIB_VAL* GetPhAttribHeadAt(
        NativeRecordOne* a,
        uint c)
	{
		PH_ATTRIB_VAL* pHAttribValPtr = (PH_ATTRIB_VAL*)xom((CList2ElBs*)a, c);
		return (PH_ATTRIB_VAL*)pHAttribValPtr;
	}
}
