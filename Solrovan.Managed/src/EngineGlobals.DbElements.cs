/*
 * Manages the lifetimes and copies of native engine records that are reached only through raw
 * pointers. Each Dispose helper runs a type-specific destroy or release routine and then calls
 * delete only when bit 0 of flags is set. Each Copy or Assign helper copies plain int or byte
 * slots at fixed offsets. It hands embedded strings, lists, sets, critical sections and
 * sub-records to their own copy routines, and it returns the destination. The list wrappers are
 * reinterpreted as CList2ElBs so that they share one pair of clear and assign routines. Some
 * records embed others, so one copy chains into the next: CopyClientElem calls CopyBfmRecord, and
 * CopyClientList calls CopyClientListBase.
 */
using System.Drawing.Design;
using ManagedPlugins.Controller;
using Structures;
using TpLayout;

partial class EngineGlobals
{
    /// <summary>
    /// Releases the record's contents, then frees the memory only when bit 0 of flags is set. The
    /// pointer is returned either way, so callers must not use it after a delete. Every Dispose*
    /// helper below follows this same pattern.
    /// </summary>
    internal unsafe static void* DisposeAnswerElem(tDB_AnswerElem* a, uint flags)
    {
        // The contents are destroyed while the memory is still allocated. Running delete first
        // would make DestroyAnswerElem read freed memory.
        DestroyAnswerElem(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// The parameter type is AnswerList, but teardown goes through DestroyBeoBase; the
    /// Destroy/delete order is the same as in DisposeAnswerElem.
    /// </summary>
    internal unsafe static void* DisposeBeo(AnswerList* a, uint flags)
    {
        DestroyBeoBase(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// Writes the byte value 1 at byte offset 128 of the Database record. Nothing here resets it to
    /// 0, so the flag stays set until other code clears it.
    /// </summary>
    internal unsafe static void MarkDatabaseDirty(Database* a)
    {
        (*(((sbyte*)(a)) + 128)) = 1;
    }
    /// <summary>
    /// Reads int slot 4, which is byte offset 16 (4 × 4 bytes), without any bounds or null check.
    /// </summary>
    internal unsafe static int GetDatabaseFirstCount(Database* a)
    {
        int result = (*(((int*)(a)) + 4));
        return result;
    }
    /// <summary>
    /// Reads int slot 5 (byte offset 20), the field right after the one GetDatabaseFirstCount
    /// reads.
    /// </summary>
    internal unsafe static int GetDatabaseSecondCount(Database* a)
    {
        int result = (*(((int*)(a)) + 5));
        return result;
    }
    /// <summary>
    /// Reinterprets the pointer as a BhmRecord, so a BepRecord must begin with the BhmRecord layout
    /// for this release to be correct.
    /// </summary>
    internal unsafe static void ReleaseBep(BepRecord* a)
    {
        ReleaseBhmRecord(((BhmRecord*)(a)));
    }
    /// <summary>
    /// Chains through ReleaseBep, so releasing an ATTRIB_ARR ends in ReleaseBhmRecord on the same
    /// address.
    /// </summary>
    internal unsafe static void ReleaseAttribArray(ATTRIB_ARR* a)
    {
        ReleaseBep(((BepRecord*)(a)));
    }
    internal unsafe static void* DisposeSchOrderElem(SCH_ORDER_ELEM* a, uint flags)
    {
        DestroySchOrderElem(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// Passes 1 as the second argument to ClearBerRecord. ReleaseBeu, ReleaseBez, ReleaseBfe,
    /// ReleaseBfj and the other Clear-based releases below use the same form.
    /// </summary>
    internal unsafe static void ReleaseBer(BerRecord* a)
    {
        ClearBerRecord(a, 1);
    }
    /// <summary>
    /// Unlike ReleaseBer, this goes through DestroyBerRecord on the BerRecord view of the same
    /// pointer, so BesRecord must start with a BerRecord.
    /// </summary>
    internal unsafe static void ReleaseBes(BesRecord* a)
    {
        DestroyBerRecord(((BerRecord*)(a)));
    }
    internal unsafe static void* DisposeSchOrderArray(SCH_ORDER_ARRAY* a, uint flags)
    {
        DestroySchOrderArray(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// Zeros both int slots, the same two that SetPhaseElem fills: slot 0 holds pelem_id and slot 1
    /// holds cat_id. Returns the element for chaining.
    /// </summary>
    internal unsafe static SchGenPhElem* ResetPhaseElem(SchGenPhElem* a)
    {
        (*(((int*)(a)))) = 0;
        (*((((int*)(a)) + 1))) = 0;
        SchGenPhElem* result = a;
        return result;
    }
    /// <summary>
    /// The uint ids are stored as raw int bits. For example, 0x80000000 is held as int.MinValue,
    /// but IsPhaseElemLess casts back to uint, so ordering still treats it as 2147483648.
    /// </summary>
    internal unsafe static SchGenPhElem* SetPhaseElem(SchGenPhElem* a, uint pelem_id, uint cat_id)
    {
        (*(((int*)(a)))) = ((int)(pelem_id));
        (*((((int*)(a)) + 1))) = ((int)(cat_id));
        SchGenPhElem* result = a;
        return result;
    }
    internal unsafe static bool IsPhaseElemLess(SchGenPhElem* a, SchGenPhElem* other)
    {
        // Orders by cat_id (slot 1) first and then by pelem_id (slot 0), both compared unsigned.
        // Example: (pelem 5, cat 2) against (1, 3) gives true because 2 < 3. (5, 3) against (1, 3)
        // has equal cats and 5 < 1 is false, so it gives false. Equal elements give false, so this
        // is a strict ordering usable for sorted containers.
        bool result = (((uint)((*((((int*)(a)) + 1))))) < ((uint)((*((((int*)(other)) + 1)))))) || ((((*((((int*)(a)) + 1)))) == ((*((((int*)(other)) + 1))))) && (((uint)((*(((int*)(a)))))) < ((uint)((*(((int*)(other))))))));
        return result;
    }
    /// <summary>
    /// Sets only selected fields that are packed at odd byte offsets between 971 and 1030. Three
    /// longs (971, 979, 987) and the float at 1027 become zero. The ints at 995, 999 and 1007
    /// become 0, the int at 1003 becomes 1, and the int at 1011 becomes -1. Bytes 1015–1026 and
    /// everything below 971 are not touched, so this does not clear the whole record.
    /// </summary>
    internal unsafe static void InitPhaseElem(tDB_PhElem* a)
    {
        (*((int*)(((byte*)(a)) + 995))) = 0;
        (*((int*)(((byte*)(a)) + 999))) = 0;
        (*((int*)(((byte*)(a)) + 1003))) = 1;
        (*((long*)(((byte*)(a)) + 971))) = (long)0;
        (*((long*)(((byte*)(a)) + 979))) = (long)0;
        (*((float*)(((byte*)(a)) + 1027))) = ((float)(0));
        (*((long*)(((byte*)(a)) + 987))) = (long)0;
        (*((int*)(((byte*)(a)) + 1007))) = 0;
        (*((int*)(((byte*)(a)) + 1011))) = ((int)-1);
    }
    /// <summary>
    /// Returns the address 4 bytes before a. The caller must pass a pointer that sits 4 bytes into
    /// a larger block, or the result points outside it.
    /// </summary>
    internal unsafe static tDB_PhElem* GetPhaseElemHeader(tDB_PhElem* a)
    {
        tDB_PhElem* result = ((tDB_PhElem*)(((int*)(a)) - 1));
        return result;
    }
    internal unsafe static void* DisposePhaseElem(tDB_PhElem* a, uint flags)
    {
        DestroyPhaseElem(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// The name is a UStr at byte offset 4. The &amp;* expression only computes that address and
    /// does not read the record. The four name accessors all use this same UStr, so a narrow set
    /// and a later wide get act on one stored string.
    /// </summary>
    internal unsafe static NativeStrings.Bounds* GetAttribNameWide(tDB_AttribElem* a)
    {
        NativeStrings.Bounds* result = GetWidePart((((UStr*)(((tDB_AttribElem*)(&(*(((tDB_AttribElem*)(((int*)(a)) + 1))))))))));
        return result;
    }
    /// <summary>
    /// Copies name_w into the embedded UStr through CopyStringValue rather than keeping the
    /// pointer, so the caller keeps ownership of name_w.
    /// </summary>
    internal unsafe static void SetAttribNameWide(tDB_AttribElem* a, NativeStrings.Bounds* name_w)
    {
        CopyStringValue((((UStr*)(((tDB_AttribElem*)(&(*(((tDB_AttribElem*)(((int*)(a)) + 1))))))))), name_w);
    }
    internal unsafe static NativeStrings.AnsiString* GetAttribNameNarrow(tDB_AttribElem* a)
    {
        NativeStrings.AnsiString* result = GetAnsiPart((((UStr*)(((tDB_AttribElem*)(&(*(((tDB_AttribElem*)(((int*)(a)) + 1))))))))));
        return result;
    }
    /// <summary>
    /// Fills the same UStr at offset 4 from an ANSI string. Any conversion between narrow and wide
    /// forms happens inside AssignFromAnsi and GetWidePart.
    /// </summary>
    internal unsafe static void SetAttribNameNarrow(tDB_AttribElem* a, NativeStrings.AnsiString* name_a)
    {
        AssignFromAnsi((((UStr*)(((tDB_AttribElem*)(&(*(((tDB_AttribElem*)(((int*)(a)) + 1))))))))), name_a);
    }
    internal unsafe static void* DisposeAttribElem(tDB_AttribElem* a, uint flags)
    {
        DestroyAttribElem(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// Uses the same layout as the tDB_AttribElem accessors: the name is a UStr at byte offset 4.
    /// The get/set pairs below all share that one string.
    /// </summary>
    internal unsafe static NativeStrings.Bounds* GetAttrValNameWide(tDB_AttrValElem* a)
    {
        NativeStrings.Bounds* result = GetWidePart((((UStr*)(((tDB_AttrValElem*)(&(*(((tDB_AttrValElem*)(((int*)(a)) + 1))))))))));
        return result;
    }
    internal unsafe static void SetAttrValNameWide(tDB_AttrValElem* a, NativeStrings.Bounds* name_w)
    {
        CopyStringValue((((UStr*)(((tDB_AttrValElem*)(&(*(((tDB_AttrValElem*)(((int*)(a)) + 1))))))))), name_w);
    }
    internal unsafe static NativeStrings.AnsiString* GetAttrValNameNarrow(tDB_AttrValElem* a)
    {
        NativeStrings.AnsiString* result = GetAnsiPart((((UStr*)(((tDB_AttrValElem*)(&(*(((tDB_AttrValElem*)(((int*)(a)) + 1))))))))));
        return result;
    }
    internal unsafe static void SetAttrValNameNarrow(tDB_AttrValElem* a, NativeStrings.AnsiString* name_a)
    {
        AssignFromAnsi((((UStr*)(((tDB_AttrValElem*)(&(*(((tDB_AttrValElem*)(((int*)(a)) + 1))))))))), name_a);
    }
    internal unsafe static void ReleaseBeu(BeuRecord* a)
    {
        ClearBeuRecord(a, 1);
    }
    /// <summary>
    /// Same pattern as ReleaseBes: a BevRecord is torn down through DestroyBeuRecord, so BevRecord
    /// must begin with a BeuRecord.
    /// </summary>
    internal unsafe static void ReleaseBev(BevRecord* a)
    {
        DestroyBeuRecord(((BeuRecord*)(a)));
    }
    /// <summary>
    /// Calls ResetBewRecord with 0 and 1 as its extra arguments. ClearBfb and ClearBfg below call
    /// their reset routines the same way.
    /// </summary>
    internal unsafe static void ClearBew(BewRecord* a)
    {
        ResetBewRecord(a, 0U, 1);
    }
    /// <summary>
    /// The list types here are cast to CList2ElBs, so every one of them must begin with that
    /// layout. ClearElementList does the actual clearing.
    /// </summary>
    internal unsafe static void ReleaseBexList(BexList* a)
    {
        ClearElementList(((CList2ElBs*)(a)));
    }
    /// <summary>
    /// Copies the elements through AssignElementList and returns the destination. How
    /// self-assignment is handled depends on AssignElementList.
    /// </summary>
    internal unsafe static BexList* AssignBexList(BexList* a, BexList* source)
    {
        AssignElementList(((CList2ElBs*)(a)), ((CList2ElBs*)(source)));
        BexList* result = a;
        return result;
    }
    /// <summary>
    /// Teardown goes through ReleaseBexList, and so through ClearElementList, rather than a
    /// separate Destroy routine. It then deletes under the same flags bit.
    /// </summary>
    internal unsafe static void* DisposeBexList(BexList* a, uint flags)
    {
        ReleaseBexList(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    internal unsafe static void ReleaseBez(AttribElemSet* a)
    {
        ClearAttribElemSet(a, 1);
    }
    /// <summary>
    /// Same two-level pattern as Ber/Bes: the tree is destroyed through the DestroyAttribElemSet
    /// routine of its AttribElemSet base.
    /// </summary>
    internal unsafe static void ReleaseBfa(AttribElemTree* a)
    {
        DestroyAttribElemSet(((AttribElemSet*)(a)));
    }
    internal unsafe static void ClearBfb(AttribElemSetHandle* a)
    {
        ResetAttribElemSetHandle(a, 0U, 1);
    }
    internal unsafe static void ReleaseBfcList(AttribArrayList* a)
    {
        ClearElementList(((CList2ElBs*)(a)));
    }
    /// <summary>
    /// Uses the same shared list-copy path as AssignBexList, so its behaviour matches that method.
    /// </summary>
    internal unsafe static AttribArrayList* AssignBfcList(AttribArrayList* a, AttribArrayList* source)
    {
        AssignElementList(((CList2ElBs*)(a)), ((CList2ElBs*)(source)));
        AttribArrayList* result = a;
        return result;
    }
    /// <summary>
    /// Teardown is delegated to DestroyAttribArrayTable. The attribute-array list elsewhere has its
    /// own DisposeBfcList.
    /// </summary>
    internal unsafe static void* DisposeAttribArrayTable(tDB_AttribArray* a, uint flags)
    {
        DestroyAttribArrayTable(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    internal unsafe static void* DisposeBfcList(AttribArrayList* a, uint flags)
    {
        ReleaseBfcList(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    internal unsafe static void ReleaseBfe(BfeRecord* a)
    {
        ClearBfeRecord(a, 1);
    }
    /// <summary>
    /// BffRecord is released through DestroyBfeRecord on its BfeRecord base, the same pairing as
    /// Ber/Bes and Beu/Bev.
    /// </summary>
    internal unsafe static void ReleaseBff(BffRecord* a)
    {
        DestroyBfeRecord(((BfeRecord*)(a)));
    }
    internal unsafe static void ClearBfg(BfgRecord* a)
    {
        ResetBfgRecord(a, 0U, 1);
    }
    internal unsafe static void ReleaseBfhList(AttrValueList* a)
    {
        ClearElementList(((CList2ElBs*)(a)));
    }
    /// <summary>
    /// Uses the same CList2ElBs copy as the other list wrappers and returns the destination for
    /// chaining.
    /// </summary>
    internal unsafe static AttrValueList* AssignBfhList(AttrValueList* a, AttrValueList* source)
    {
        AssignElementList(((CList2ElBs*)(a)), ((CList2ElBs*)(source)));
        AttrValueList* result = a;
        return result;
    }
    internal unsafe static void* DisposeAttrValArray(tDB_AttrValArray* a, uint flags)
    {
        DestroyAttrValArray(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    internal unsafe static void* DisposeBfhList(AttrValueList* a, uint flags)
    {
        ReleaseBfhList(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// Copies int slots 1–4 (bytes 4–19) only. Slot 0 of the destination is never written, so it
    /// keeps its own value.
    /// </summary>
    internal unsafe static tDB_JBtnElem* CopyJButtonElem(tDB_JBtnElem* a, tDB_JBtnElem* other)
    {
        (*(((int*)(a)) + 1)) = (*(((int*)(other)) + 1));
        (*((((int*)(a)) + 2))) = (*((((int*)(other)) + 2)));
        (*((((int*)(a)) + 3))) = (*((((int*)(other)) + 3)));
        (*((((int*)(a)) + 4))) = (*((((int*)(other)) + 4)));
        tDB_JBtnElem* result = a;
        return result;
    }
    internal unsafe static void* DisposeJButtonElem(tDB_JBtnElem* a, uint flags)
    {
        DestroyJButtonElem(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    internal unsafe static void ReleaseBfj(BfjRecord* a)
    {
        ClearBfjRecord(a, 1);
    }
    internal unsafe static void ReleaseBfkList(BfkList* a)
    {
        ClearElementList(((CList2ElBs*)(a)));
    }
    /// <summary>
    /// Forwards to the shared element-list copy, like AssignBexList and AssignBflList.
    /// </summary>
    internal unsafe static BfkList* AssignBfkList(BfkList* a, BfkList* source)
    {
        AssignElementList(((CList2ElBs*)(a)), ((CList2ElBs*)(source)));
        BfkList* result = a;
        return result;
    }
    internal unsafe static void* DisposeJButtonArray(tDB_JBtnArray* a, uint flags)
    {
        DestroyJButtonArray(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    internal unsafe static void* DisposeBfkList(BfkList* a, uint flags)
    {
        ReleaseBfkList(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    internal unsafe static void ReleaseBflList(BflList* a)
    {
        ClearElementList(((CList2ElBs*)(a)));
    }
    internal unsafe static BflList* AssignBflList(BflList* a, BflList* source)
    {
        AssignElementList(((CList2ElBs*)(a)), ((CList2ElBs*)(source)));
        BflList* result = a;
        return result;
    }
    /// <summary>
    /// Copies member by member in slot order and leaves slots 1, 2 and 37 unwritten.
    /// </summary>
    internal unsafe static tDB_ClientElem* CopyClientElem(tDB_ClientElem* a, tDB_ClientElem* source)
    {
        // The BflList view at offset 0 is copied through the list routine, so the elements are
        // copied by AssignElementList rather than sharing nodes.
        AssignBflList(((BflList*)(a)), ((BflList*)(source)));
        (*((((int*)(a)) + 3))) = (*((((int*)(source)) + 3)));
        // The embedded AnswerHolder starts at int slot 4. CopyBfmRecord copies its critical
        // section and its answer list, which sit at client slots 6 and 22.
        CopyBfmRecord(((AnswerHolder*)(((int*)(a)) + 4)), ((AnswerHolder*)(((int*)(source)) + 4)));
        (*((((int*)(a)) + 26))) = (*((((int*)(source)) + 26)));
        (*((((int*)(a)) + 27))) = (*((((int*)(source)) + 27)));
        (*((((int*)(a)) + 28))) = (*((((int*)(source)) + 28)));
        (*((((int*)(a)) + 29))) = (*((((int*)(source)) + 29)));
        (*((((int*)(a)) + 30))) = (*((((int*)(source)) + 30)));
        // The string at slot 31 is assigned through AssignAnsiString, so the destination gets its
        // own copy of the text.
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 31)), ((NativeStrings.AnsiString*)(((int*)(source)) + 31)));
        (*((((int*)(a)) + 32))) = (*((((int*)(source)) + 32)));
        (*((((int*)(a)) + 33))) = (*((((int*)(source)) + 33)));
        (*((((int*)(a)) + 34))) = (*((((int*)(source)) + 34)));
        (*((((int*)(a)) + 35))) = (*((((int*)(source)) + 35)));
        (*((((int*)(a)) + 36))) = (*((((int*)(source)) + 36)));
        // The set at int slot 38 is copied through AssignSetBase. It is the last member copied,
        // after the plain ints in slots 32–36.
        AssignSetBase(((Std.StdSetBase*)(((int*)(a)) + 38)), ((Std.StdSetBase*)(((int*)(source)) + 38)));
        tDB_ClientElem* result = a;
        return result;
    }
    internal unsafe static void* DisposeClientElem(tDB_ClientElem* a, uint flags)
    {
        DestroyClientElem(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    internal unsafe static void* DisposeBflList(BflList* a, uint flags)
    {
        ReleaseBflList(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// Copies only two members: the critical section at int slot 2 and the AnswerList2 at slot 18.
    /// Slots 0 and 1 of the destination are left as they were.
    /// </summary>
    internal unsafe static AnswerHolder* CopyBfmRecord(AnswerHolder* a, AnswerHolder* source)
    {
        // The critical section is copied through CopyCriticalSection rather than as raw bytes, so
        // the destination gets whatever state that routine produces.
        CopyCriticalSection(((CRIT_SEC*)(((int*)(a)) + 2)), ((CRIT_SEC*)(((int*)(source)) + 2)));
        CopyAnswerList2(((AnswerList2*)(((int*)(a)) + 18)), ((AnswerList2*)(((int*)(source)) + 18)));
        AnswerHolder* result = a;
        return result;
    }
    /// <summary>
    /// Clears the list base that starts at int slot 1. Slot 0 is not touched. ReleaseBfpRecord does
    /// the same for BfpRecord.
    /// </summary>
    internal unsafe static void ReleaseBfnRecord(AnswerList2* a)
    {
        ClearListBase(((CList2Base*)(((int*)(a)) + 1)));
    }
    /// <summary>
    /// Has the same shape as CopyBfmRecord: the critical section at slot 2 is copied, then the
    /// embedded BfpRecord at slot 18. Slots 0 and 1 are left as they were.
    /// </summary>
    internal unsafe static ClientListBase* CopyClientListBase(ClientListBase* a, ClientListBase* source)
    {
        CopyCriticalSection(((CRIT_SEC*)(((int*)(a)) + 2)), ((CRIT_SEC*)(((int*)(source)) + 2)));
        CopyBfpRecord(((BfpRecord*)(((int*)(a)) + 18)), ((BfpRecord*)(((int*)(source)) + 18)));
        ClientListBase* result = a;
        return result;
    }
    internal unsafe static void ReleaseClientList(tDB_ClientList* a)
    {
        DestroyClientListBase(((ClientListBase*)(a)));
    }
    /// <summary>
    /// Copies the ClientListBase part first, then the extra int at slot 22 that tDB_ClientList
    /// adds.
    /// </summary>
    internal unsafe static tDB_ClientList* CopyClientList(tDB_ClientList* a, tDB_ClientList* source)
    {
        CopyClientListBase(((ClientListBase*)(a)), ((ClientListBase*)(source)));
        (*((((int*)(a)) + 22))) = (*((((int*)(source)) + 22)));
        tDB_ClientList* result = a;
        return result;
    }
    /// <summary>
    /// Release goes through ReleaseClientList and so through DestroyClientListBase.
    /// DisposeClientListBase below calls that same destroy routine directly.
    /// </summary>
    internal unsafe static void* DisposeClientList(tDB_ClientList* a, uint flags)
    {
        ReleaseClientList(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    internal unsafe static void* DisposeClientListBase(ClientListBase* a, uint flags)
    {
        DestroyClientListBase(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    internal unsafe static void ReleaseBfpRecord(BfpRecord* a)
    {
        ClearListBase(((CList2Base*)(((int*)(a)) + 1)));
    }
    /// <summary>
    /// Returns 1 when any of the five embedded counters reports a positive count, and 0 otherwise.
    /// The counters sit at int slots 0, 6, 12, 24 and 18, checked in that order. Slots 12 and 24
    /// both use GetBinCount.
    /// </summary>
    internal unsafe static int HasChangeArrays(tDB_ChngArrays* a)
    {
        int result;
        // The checks stop at the first counter above 0. Example: counts 0, 0, 3 stop at the third
        // test, which is slot 12, and return 1. A negative count is treated the same as 0.
        if ((GetBijCount(((CountedItemA*)(a))) <= 0) && (GetBilCount(((CountedItemB*)(((int*)(a)) + 6))) <= 0) && (GetBinCount(((CountedItemC*)(((int*)(a)) + 12))) <= 0) && (GetBinCount(((CountedItemC*)(((int*)(a)) + 24))) <= 0) && (GetBipCount(((CountedItemD*)(((int*)(a)) + 18))) <= 0))
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return result;
    }
    internal unsafe static void ReleaseBfrRecord(AttribListOwner* a)
    {
        ClearAttribListOwner(a, 1);
    }
    /// <summary>
    /// ATTRIB_TMP_ARRAY is destroyed through the DestroyAttribListOwner routine of its
    /// AttribListOwner base. DisposeAttribTmpArray then deletes it when bit 0 of flags is set.
    /// </summary>
    internal unsafe static void ReleaseAttribTmpArray(ATTRIB_TMP_ARRAY* a)
    {
        DestroyAttribListOwner(((AttribListOwner*)(a)));
    }
    internal unsafe static void* DisposeAttribTmpArray(ATTRIB_TMP_ARRAY* a, uint flags)
    {
        ReleaseAttribTmpArray(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// Copies in this order: the Bounds at offset 0, the five single bytes at offsets 4–8, then int
    /// slots 3 and 4 (bytes 12–19). Bytes 9–11 are not copied.
    /// </summary>
    internal unsafe static INSERT_ITEM_OPTIONS* CopyInsertItemOptions(INSERT_ITEM_OPTIONS* a, INSERT_ITEM_OPTIONS* source)
    {
        CopyBounds(((NativeStrings.Bounds*)(a)), ((NativeStrings.Bounds*)(source)));
        (*(((sbyte*)(a)) + 4)) = (*(((sbyte*)(source)) + 4));
        (*(((sbyte*)(a)) + 5)) = (*(((sbyte*)(source)) + 5));
        (*(((sbyte*)(a)) + 6)) = (*(((sbyte*)(source)) + 6));
        (*(((sbyte*)(a)) + 7)) = (*(((sbyte*)(source)) + 7));
        (*(((sbyte*)(a)) + 8)) = (*(((sbyte*)(source)) + 8));
        (*(((int*)(a)) + 3)) = (*(((int*)(source)) + 3));
        (*(((int*)(a)) + 4)) = (*(((int*)(source)) + 4));
        INSERT_ITEM_OPTIONS* result = a;
        return result;
    }
    internal unsafe static tDB_AnswerElemAv* CopyAnswerElemAv(tDB_AnswerElemAv* a, tDB_AnswerElemAv* source)
    {
        // The tDB_AnswerElem base is copied first, then the one extra int at slot 7. The Att and
        // Ph variants below have the same shape.
        CopyAnswerElem(((tDB_AnswerElem*)(a)), ((tDB_AnswerElem*)(source)));
        (*(((int*)(a)) + 7)) = (*(((int*)(source)) + 7));
        tDB_AnswerElemAv* result = a;
        return result;
    }
    internal unsafe static void* DisposeAnswerElemAv(tDB_AnswerElemAv* a, uint flags)
    {
        DestroyAnswerElemAv(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    internal unsafe static tDB_AnswerElemAtt* CopyAnswerElemAtt(tDB_AnswerElemAtt* a, tDB_AnswerElemAtt* source)
    {
        // Same as CopyAnswerElemAv: base copy first, then int slot 7.
        CopyAnswerElem(((tDB_AnswerElem*)(a)), ((tDB_AnswerElem*)(source)));
        (*(((int*)(a)) + 7)) = (*(((int*)(source)) + 7));
        tDB_AnswerElemAtt* result = a;
        return result;
    }
    internal unsafe static void* DisposeAnswerElemAtt(tDB_AnswerElemAtt* a, uint flags)
    {
        DestroyAnswerElemAtt(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    internal unsafe static tDB_AnswerElemPh* CopyAnswerElemPh(tDB_AnswerElemPh* a, tDB_AnswerElemPh* source)
    {
        // Same as CopyAnswerElemAv: base copy first, then int slot 7.
        CopyAnswerElem(((tDB_AnswerElem*)(a)), ((tDB_AnswerElem*)(source)));
        (*(((int*)(a)) + 7)) = (*(((int*)(source)) + 7));
        tDB_AnswerElemPh* result = a;
        return result;
    }
    internal unsafe static void* DisposeAnswerElemPh(tDB_AnswerElemPh* a, uint flags)
    {
        DestroyAnswerElemPh(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// Copies int slots 1 and 2 only, so slot 0 of the destination keeps its value.
    /// </summary>
    internal unsafe static ROTATOR_ENGINE* CopyRotatorEngine(ROTATOR_ENGINE* a, ROTATOR_ENGINE* source)
    {
        (*((((int*)(a)) + 1))) = (*((((int*)(source)) + 1)));
        (*((((int*)(a)) + 2))) = (*((((int*)(source)) + 2)));
        ROTATOR_ENGINE* result = a;
        return result;
    }
    internal unsafe static void* DisposeRotatorEngine(ROTATOR_ENGINE* a, uint flags)
    {
        DestroyRotatorEngine(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// Destroys only the EngineContainer at int slot 2. Slots 0 and 1 are not touched here.
    /// </summary>
    internal unsafe static void ReleaseRotatorIntegration(RotatorEngineIntegration* a)
    {
        DestroyEngineContainer(((Std.EngineContainer*)(((int*)(a)) + 2)));
    }
    /// <summary>
    /// Int slot 1 of ROW_DATA_SRC holds a 0/1 flag. This method writes 0 and SetRowDataSrcFlag
    /// writes 1.
    /// </summary>
    internal unsafe static void ClearRowDataSrcFlag(ROW_DATA_SRC* a)
    {
        (*((((int*)(a)) + 1))) = 0;
    }
    internal unsafe static void SetRowDataSrcFlag(ROW_DATA_SRC* a)
    {
        (*((((int*)(a)) + 1))) = 1;
    }
    /// <summary>
    /// Stores the uint identity as raw int bits in slot 2, so values above int.MaxValue appear
    /// negative when read as int.
    /// </summary>
    internal unsafe static void SetRowDataSrcIdentity(ROW_DATA_SRC* a, uint identity)
    {
        (*((((int*)(a)) + 2))) = ((int)(identity));
    }
    /// <summary>
    /// Stores the identity bits in int slot 2 of the SCHEDULE record.
    /// </summary>
    internal unsafe static void SetScheduleIdentity(SCHEDULE* a, uint identity)
    {
        (*(((int*)(a)) + 2)) = ((int)(identity));
    }
    internal unsafe static SCHEDULE* CopySchedule(SCHEDULE* a, SCHEDULE* source)
    {
        // The KEY_ELEM base (slot 0) is copied first, then the embedded ROW_DATA_SRC that starts
        // at int slot 1.
        CopyKeyElem(((KEY_ELEM*)(a)), ((KEY_ELEM*)(source)));
        SCHEDULE* rowSource = null;
        // A null source passes a null row source on, but the later field reads below still
        // dereference source, so the source must not be null.
        if ((source != null))
        {
            rowSource = ((&(*(((SCHEDULE*)(((int*)(source)) + 1))))));
        }
        // CopyRowDataSrc copies the row source's own slots 1 and 2, which are schedule slots 2 and
        // 3.
        CopyRowDataSrc(((ROW_DATA_SRC*)(((int*)(a)) + 1)), ((ROW_DATA_SRC*)(rowSource)));
        // Strings at slots 4, 5, 6, 8 and 9 each go through AssignAnsiString, with plain ints
        // copied in between at 7, 10 and 11.
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 4)), ((NativeStrings.AnsiString*)(((int*)(source)) + 4)));
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 5)), ((NativeStrings.AnsiString*)(((int*)(source)) + 5)));
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 6)), ((NativeStrings.AnsiString*)(((int*)(source)) + 6)));
        (*(((int*)(a)) + 7)) = (*(((int*)(source)) + 7));
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 8)), ((NativeStrings.AnsiString*)(((int*)(source)) + 8)));
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 9)), ((NativeStrings.AnsiString*)(((int*)(source)) + 9)));
        (*(((int*)(a)) + 10)) = (*(((int*)(source)) + 10));
        (*(((int*)(a)) + 11)) = (*(((int*)(source)) + 11));
        // The NC_NODE at slot 12 is copied through CopyNodeLink, then the last plain int at slot
        // 17 is copied. Slots 13–16 are not written here.
        CopyNodeLink(((NC_NODE*)(((int*)(a)) + 12)), ((NC_NODE*)(((int*)(source)) + 12)));
        (*(((int*)(a)) + 17)) = (*(((int*)(source)) + 17));
        SCHEDULE* result = a;
        return result;
    }
    internal unsafe static void* DisposeSchedule(SCHEDULE* a, uint flags)
    {
        DestroySchedule(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// Copies the flag (slot 1) and the identity (slot 2). Slot 0 of the destination keeps its
    /// value.
    /// </summary>
    internal unsafe static ROW_DATA_SRC* CopyRowDataSrc(ROW_DATA_SRC* a, ROW_DATA_SRC* source)
    {
        (*((((int*)(a)) + 1))) = (*((((int*)(source)) + 1)));
        (*((((int*)(a)) + 2))) = (*((((int*)(source)) + 2)));
        ROW_DATA_SRC* result = a;
        return result;
    }
    internal unsafe static void ReleaseBfvRecord(BfvRecord* a)
    {
        ClearBfvRecord(a, 1);
    }
    internal unsafe static void* DisposeSchedules(SCHEDULES* a, uint flags)
    {
        DestroySchedules(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// Adds nothing beyond CopySchedules, so copying a SCHEDULES_SAVE copies exactly the SCHEDULES
    /// part.
    /// </summary>
    internal unsafe static SCHEDULES_SAVE* CopySchedulesSave(SCHEDULES_SAVE* a, SCHEDULES_SAVE* source)
    {
        CopySchedules(((SCHEDULES*)(a)), ((SCHEDULES*)(source)));
        SCHEDULES_SAVE* result = a;
        return result;
    }
    internal unsafe static void* DisposeSchedulesSave(SCHEDULES_SAVE* a, uint flags)
    {
        DestroySchedulesSave(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// Forwards to AssignNetwork and returns the destination. CopyNetworks below does the same with
    /// AssignNetworks.
    /// </summary>
    internal unsafe static NETWORK* CopyNetwork(NETWORK* a, NETWORK* @ref)
    {
        AssignNetwork(a, @ref);
        NETWORK* result = a;
        return result;
    }
    /// <summary>
    /// Writes the identity bits to int slot 2 in the same way as SetScheduleIdentity.
    /// </summary>
    internal unsafe static void SetNetworkIdentity(NETWORK* a, uint identity)
    {
        (*(((int*)(a)) + 2)) = ((int)(identity));
    }
    internal unsafe static void* DisposeNetwork(NETWORK* a, uint flags)
    {
        DestroyNetwork(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    internal unsafe static NETWORKS* CopyNetworks(NETWORKS* a, NETWORKS* @ref)
    {
        AssignNetworks(a, @ref);
        NETWORKS* result = a;
        return result;
    }
    internal unsafe static void ReleaseBfyRecord(BfyRecord* a)
    {
        ClearBfyRecord(a, 1);
    }
    internal unsafe static void* DisposeNetworks(NETWORKS* a, uint flags)
    {
        DestroyNetworks(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// Copies the KEY_ELEM base, the int at slot 1 and the string at slot 2, in that order.
    /// </summary>
    internal unsafe static CLOCK_ELEM* CopyClockElem(CLOCK_ELEM* a, CLOCK_ELEM* source)
    {
        CopyKeyElem(((KEY_ELEM*)(a)), ((KEY_ELEM*)(source)));
        (*((((int*)(a)) + 1))) = (*((((int*)(source)) + 1)));
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 2)), ((NativeStrings.AnsiString*)(((int*)(source)) + 2)));
        CLOCK_ELEM* result = a;
        return result;
    }
    internal unsafe static void* DisposeClockElem(CLOCK_ELEM* a, uint flags)
    {
        DestroyClockElem(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    internal unsafe static void ReleaseBgbRecord(BgbRecord* a)
    {
        ClearBgbRecord(a, 1);
    }
    internal unsafe static void* DisposeClockArray(CLOCK_ARR* a, uint flags)
    {
        DestroyClockArray(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// Compares only the strings at slots 0 and 1 and the int at slot 2. Two devices that differ
    /// only in slots 3–6 compare equal, even though CopyVideoDevice copies those slots. The string
    /// checks run first and stop early on a mismatch.
    /// </summary>
    internal unsafe static bool VideoDeviceEquals(VIDEO_DEVICE* a, VIDEO_DEVICE* device)
    {
        bool result = (AreStringsEqual(((NativeStrings.AnsiString*)(device)), ((NativeStrings.AnsiString*)(a))) && AreStringsEqual(((NativeStrings.AnsiString*)(((int*)(device)) + 1)), ((NativeStrings.AnsiString*)(((int*)(a)) + 1)))) && ((*(((int*)(device)) + 2)) == (*(((int*)(a)) + 2)));
        return result;
    }
    /// <summary>
    /// Strings at slots 0, 1, 5 and 6 are assigned through AssignAnsiString. The ints at slots 2–4
    /// are copied directly.
    /// </summary>
    internal unsafe static VIDEO_DEVICE* CopyVideoDevice(VIDEO_DEVICE* a, VIDEO_DEVICE* source)
    {
        AssignAnsiString(((NativeStrings.AnsiString*)(a)), ((NativeStrings.AnsiString*)(source)));
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 1)), ((NativeStrings.AnsiString*)(((int*)(source)) + 1)));
        (*(((int*)(a)) + 2)) = (*(((int*)(source)) + 2));
        (*(((int*)(a)) + 3)) = (*(((int*)(source)) + 3));
        (*(((int*)(a)) + 4)) = (*(((int*)(source)) + 4));
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 5)), ((NativeStrings.AnsiString*)(((int*)(source)) + 5)));
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 6)), ((NativeStrings.AnsiString*)(((int*)(source)) + 6)));
        VIDEO_DEVICE* result = a;
        return result;
    }
    /// <summary>
    /// Builds only the Bounds at int slot 1. Slot 0 is left untouched, so callers must set it
    /// before it is read.
    /// </summary>
    internal unsafe static MEDIA_PLAN* InitMediaPlan(MEDIA_PLAN* a)
    {
        ConstructBounds(((NativeStrings.Bounds*)(((int*)(a)) + 1)));
        return a;
    }
    /// <summary>
    /// Destroys the Bounds at slot 1 that InitMediaPlan or AssignMediaPlan built.
    /// </summary>
    internal unsafe static void ReleaseMediaPlanName(MEDIA_PLAN* a)
    {
        DestroyBounds(((NativeStrings.Bounds*)(((int*)(a)) + 1)));
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static MEDIA_PLAN* AssignMediaPlan(MEDIA_PLAN* a, MEDIA_PLAN* source)
    {
        (*(((int*)(a)))) = (*(((int*)(source))));
        // Builds the destination Bounds with the ConstructBounds form that takes a source, the
        // same routine InitMediaPlan uses. CopyMediaPlan instead calls CopyBounds on a Bounds that
        // already exists.
        ConstructBounds(((NativeStrings.Bounds*)(((int*)(a)) + 1)), ((NativeStrings.Bounds*)(((int*)(source)) + 1)));
        return a;
    }
    internal unsafe static MEDIA_PLAN* CopyMediaPlan(MEDIA_PLAN* a, MEDIA_PLAN* source)
    {
        (*(((int*)(a)))) = (*(((int*)(source))));
        CopyBounds(((NativeStrings.Bounds*)(((int*)(a)) + 1)), ((NativeStrings.Bounds*)(((int*)(source)) + 1)));
        MEDIA_PLAN* result = a;
        return result;
    }
    /// <summary>
    /// Does no work and returns a unchanged.
    /// </summary>
    internal unsafe static MEDIA_PLAN_MANAGER* InitMediaPlanManager(MEDIA_PLAN_MANAGER* a)
    {
        return a;
    }
    /// <summary>
    /// Ignores source and returns a, so no data moves from source to destination.
    /// </summary>
    internal unsafe static MEDIA_PLAN_MANAGER* AssignMediaPlanManager(MEDIA_PLAN_MANAGER* a, MEDIA_PLAN_MANAGER* source)
    {
        MEDIA_PLAN_MANAGER* result = a;
        return result;
    }
    /// <summary>
    /// Compares attrName with the string at offset 0 of the property through AreStringsEqual.
    /// </summary>
    internal unsafe static bool AttribNameMatches(UserAttribProp* a, NativeStrings.AnsiString* attrName)
    {
        bool result = AreStringsEqual(attrName, ((NativeStrings.AnsiString*)(a)));
        return result;
    }
    internal unsafe static DefaultUserAttrs* InitDefaultUserAttrs(DefaultUserAttrs* a)
    {
        InitStdContainer(((Std.StdContainer*)(a)));
        return a;
    }
    internal unsafe static void ReleaseDefaultUserAttrs(DefaultUserAttrs* a)
    {
        ClearStdContainer(((Std.StdContainer*)(a)));
    }
    /// <summary>
    /// When a and item are the same object, CopyDefaultUserAttrs is skipped, so it never receives
    /// the same object as both source and destination.
    /// </summary>
    internal unsafe static DefaultUserAttrs* AssignDefaultUserAttrs(DefaultUserAttrs* a, DefaultUserAttrs* item)
    {
        DefaultUserAttrs* result;
        if (((a == item)))
        {
            result = a;
        }
        else
        {
            CopyDefaultUserAttrs(a, item);
            result = a;
        }
        return result;
    }
    internal unsafe static Std.StdContainer* AsBaseUserAttrs(DefaultUserAttrs* a)
    {
        Std.StdContainer* result = ((Std.StdContainer*)(a));
        return result;
    }
    /// <summary>
    /// Forwards to AddToStdContainer, so any duplicate handling or copying of attrProp happens
    /// inside that routine.
    /// </summary>
    internal unsafe static void AddUserAttrProp(DefaultUserAttrs* a, UserAttribProp* attrProp)
    {
        AddToStdContainer(((Std.StdContainer*)(a)), attrProp);
    }
    /// <summary>
    /// Narrows the container size to int with a cast.
    /// </summary>
    internal unsafe static int GetUserAttrCount(DefaultUserAttrs* a)
    {
        int result = ((int)(GetContainerSize(((Std.StdContainer*)(a)))));
        return result;
    }
    internal unsafe static UserAttribProp* CopyUserAttribProp(UserAttribProp* a, UserAttribProp* source)
    {
        // Strings at slots 0–2 are assigned through AssignAnsiString, then ints at slots 3–7 are
        // copied directly.
        AssignAnsiString(((NativeStrings.AnsiString*)(a)), ((NativeStrings.AnsiString*)(source)));
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 1)), ((NativeStrings.AnsiString*)(((int*)(source)) + 1)));
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 2)), ((NativeStrings.AnsiString*)(((int*)(source)) + 2)));
        (*(((int*)(a)) + 3)) = (*(((int*)(source)) + 3));
        (*(((int*)(a)) + 4)) = (*(((int*)(source)) + 4));
        (*(((int*)(a)) + 5)) = (*(((int*)(source)) + 5));
        (*(((int*)(a)) + 6)) = (*(((int*)(source)) + 6));
        (*(((int*)(a)) + 7)) = (*(((int*)(source)) + 7));
        UserAttribProp* result = a;
        return result;
    }
    /// <summary>
    /// Only sets the normalize direction to DB_RMS through SetNormalizeDirection. No other field of
    /// the info is changed here.
    /// </summary>
    internal unsafe static void NormalizeAudioInfo(AudioNormalizeInfoEx* a)
    {
        SetNormalizeDirection(a, NORMALIZE.DIRECTION.DB_RMS);
    }
    internal unsafe static SendMailEnvironment.SmtpSettings* CopySmtpSettings(SendMailEnvironment.SmtpSettings* a, SendMailEnvironment.SmtpSettings* source)
    {
        // Copies the Bounds at offset 0, then the int at slot 1, then a single byte at offset 8,
        // then the Bounds at slots 3, 4 and 5. Bytes 9–11 are not copied.
        CopyBounds(((NativeStrings.Bounds*)(a)), ((NativeStrings.Bounds*)(source)));
        (*(((int*)(a)) + 1)) = (*(((int*)(source)) + 1));
        (*(((byte*)(a)) + 8)) = (*(((byte*)(source)) + 8));
        CopyBounds(((NativeStrings.Bounds*)(((int*)(a)) + 3)), ((NativeStrings.Bounds*)(((int*)(source)) + 3)));
        CopyBounds(((NativeStrings.Bounds*)(((int*)(a)) + 4)), ((NativeStrings.Bounds*)(((int*)(source)) + 4)));
        CopyBounds(((NativeStrings.Bounds*)(((int*)(a)) + 5)), ((NativeStrings.Bounds*)(((int*)(source)) + 5)));
        SendMailEnvironment.SmtpSettings* result = a;
        return result;
    }
    internal unsafe static SendMailEnvironment.SmtpEmailContent* CopySmtpEmailContent(SendMailEnvironment.SmtpEmailContent* a, SendMailEnvironment.SmtpEmailContent* source)
    {
        // Copies three Bounds members at slots 0, 1 and 2 through CopyBounds.
        CopyBounds(((NativeStrings.Bounds*)(a)), ((NativeStrings.Bounds*)(source)));
        CopyBounds(((NativeStrings.Bounds*)(((int*)(a)) + 1)), ((NativeStrings.Bounds*)(((int*)(source)) + 1)));
        CopyBounds(((NativeStrings.Bounds*)(((int*)(a)) + 2)), ((NativeStrings.Bounds*)(((int*)(source)) + 2)));
        SendMailEnvironment.SmtpEmailContent* result = a;
        return result;
    }
    internal unsafe static PARAM_SWP* CopyParamSwp(PARAM_SWP* a, PARAM_SWP* source)
    {
        // Slot 0 is not copied. Strings at slots 1–5 are assigned, then the ints at slots 6 and 7
        // are copied.
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 1)), ((NativeStrings.AnsiString*)(((int*)(source)) + 1)));
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 2)), ((NativeStrings.AnsiString*)(((int*)(source)) + 2)));
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 3)), ((NativeStrings.AnsiString*)(((int*)(source)) + 3)));
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 4)), ((NativeStrings.AnsiString*)(((int*)(source)) + 4)));
        AssignAnsiString(((NativeStrings.AnsiString*)(((int*)(a)) + 5)), ((NativeStrings.AnsiString*)(((int*)(source)) + 5)));
        (*(((int*)(a)) + 6)) = (*(((int*)(source)) + 6));
        (*(((int*)(a)) + 7)) = (*(((int*)(source)) + 7));
        PARAM_SWP* result = a;
        return result;
    }
    internal unsafe static void* DisposeParamSwp(PARAM_SWP* a, uint flags)
    {
        DestroyParamSwp(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    internal unsafe static PARAM_SP* CopyParamSp(PARAM_SP* a, PARAM_SP* source)
    {
        // Adds nothing beyond CopyParamSwp, so a PARAM_SP copies exactly the PARAM_SWP part.
        CopyParamSwp(((PARAM_SWP*)(a)), ((PARAM_SWP*)(source)));
        PARAM_SP* result = a;
        return result;
    }
    internal unsafe static void* DisposeParamSp(PARAM_SP* a, uint flags)
    {
        DestroyParamSp(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    internal unsafe static PARAM_SW* CopyParamSw(PARAM_SW* a, PARAM_SW* source)
    {
        // Like CopyParamSp, this forwards to CopyParamSwp and copies no extra fields.
        CopyParamSwp(((PARAM_SWP*)(a)), ((PARAM_SWP*)(source)));
        PARAM_SW* result = a;
        return result;
    }
    internal unsafe static void* DisposeParamSw(PARAM_SW* a, uint flags)
    {
        DestroyParamSw(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// The body is empty, so a call has no effect on the record. FlushBaseParamFile and
    /// CloseBaseParamFile are the same.
    /// </summary>
    internal unsafe static void ResetBaseParamFile(BASE_PARAM_FILE* a)
    {
    }
    internal unsafe static void FlushBaseParamFile(BASE_PARAM_FILE* a)
    {
    }
    internal unsafe static void CloseBaseParamFile(BASE_PARAM_FILE* a)
    {
    }
    internal unsafe static void* DisposeBaseParamFile(BASE_PARAM_FILE* a, uint flags)
    {
        DestroyBaseParamFile(a);
        if (((flags & 1U) != 0U))
        {
            delete(a);
        }
        void* result = ((void*)a);
        return result;
    }
    /// <summary>
    /// Returns 1 for any filename and never reads a or filename.
    /// </summary>
    internal unsafe static int IsLightParamFileSupported(LIGHT_PARAM_FILE* a, sbyte* filename)
    {
        int result = 1;
        return result;
    }
}
