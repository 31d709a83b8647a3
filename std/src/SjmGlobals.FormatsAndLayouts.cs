/*
 * Static helpers that build, copy, release and compare native structures through raw 32-bit fields
 * at fixed byte offsets. Many structures are pairs whose word at offset 0 is an object pointer and
 * whose word at offset 4 is a std._Ref_count_base block; the Reset methods zero both words, the
 * Share methods pass a new block to duq and then hand it to the Replace methods, and the Release
 * methods pass a non-null block to dur. Allocator wrappers mostly return their argument unchanged,
 * while allocation and deletion go through @new, delete, malloc, realloc and free. The later
 * methods turn SJM layout records into NJM.LayoutInfo objects, compare button links, rectangles
 * and strings, and parse ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.ServiceModel;
using System.Reflection;
using System.Xml.Serialization;

internal unsafe partial class SjmGlobals
{
    /// <summary>
    /// Treats the object as two 8-byte headers, one at offset 0 and one at offset 8, and zeroes
    /// both words of each.
    /// </summary>
    internal static aez* ResetTwoHeaders(aez* _This)
    {
        ResetHeaderK((srutil.xk*)_This);
        ResetHeaderL((srutil.xl*)((nint)_This + 8));
        return _This;
    }
    [DebuggerStepThrough, SecurityCritical]
    internal static aff* SetProgressCallbackTarget(aff* _This, Solrovan.Actions.IProgressCallback value)
    {
        // The first 32-bit word of the object holds a GCHandle value, so setting Target changes
        // which managed callback that handle refers to without allocating a new handle.
        nint pin = new IntPtr(*(int*)_This);
        GCHandle hin = (GCHandle)pin;
        hin.Target = value;
        return _This;
    }
    internal static void ReleaseListBase(std.afg* _This)
    {
        // Each of these Release wrappers only casts the pointer and forwards it, so the real
        // cleanup lives in the method that is called.
        ReleaseListNode((std.afl*)_This);
    }
    internal static void ReleaseComId(INTERF_BASE* _This)
    {
        // The COM_ID sits 4 bytes into the interface base, after its first word, and only that
        // part is passed on.
        dww((COM_ID*)((nint)_This + 4));
    }
    internal static void ReleaseVectorBase(std.afh* _This)
    {
        ReleaseListHead((std.afm*)_This);
    }
    internal static void ReleaseListNode(std.afl* _This)
    {
        evv((std.afv*)_This);
    }
    internal static void ReleaseListHead(std.afm* _This)
    {
        evw((std.agc*)_This);
    }
    internal static ATL.IAtlStringMgr* GetStringManager()
    {
        // The manager comes from AfxGetStringManager and is returned as is, with no null check.
        ATL.IAtlStringMgr* pIStringMgr = (ATL.IAtlStringMgr*)AfxGetStringManager();
        return pIStringMgr;
    }
    /// <summary>
    /// Recomputes the capacity of a 4-byte-element array. Field layout: +4 buffer pointer, +8
    /// requested count, +12 allocated count, +16 growth step (16 after InitBuffer). Capacities are
    /// rounded up to a whole multiple of the step.
    /// </summary>
    internal static void ResizeBuffer(aag* _This)
    {
        int nNewAllocSize, nOldAllocSize;
        void* pBuffer;
        if (*(int*)((nint)_This + 8) != 0)
        {
            // Example with count 17 and step 16: nNewElement is 16, so 16 / 16 + 1 = 2 blocks of
            // 16 gives 32. A count of 1 gives 0 / 16 + 1 = 1 block, so 16.
            int nNewElement = (*(int*)((nint)_This + 8) - 1 <= 0) ? 0 : *(int*)((nint)_This + 8) - 1;
            nNewAllocSize = (nNewElement / *(int*)((nint)_This + 16) + 1) * *(int*)((nint)_This + 16);
        }
        else
            nNewAllocSize = 0;
        // The allocated count is rounded the same way, so a capacity the method already set
        // compares equal to a freshly computed one.
        if (*(int*)((nint)_This + 12) != 0)
        {
            int nOldElement = (*(int*)((nint)_This + 12) - 1 <= 0) ? 0 : *(int*)((nint)_This + 12) - 1;
            nOldAllocSize = (nOldElement / *(int*)((nint)_This + 16) + 1) * *(int*)((nint)_This + 16);
        }
        else
            nOldAllocSize = 0;
        // Nothing changes when the rounded size is the same and the requested count still fits in
        // the allocated count. A count of 20 with 32 allocated returns here.
        if (nNewAllocSize == nOldAllocSize && *(int*)((nint)_This + 8) <= *(int*)((nint)_This + 12))
            return;
        // Sizes are in elements; the byte count passed to malloc or realloc is the size times 4.
        // Realloc is used when a buffer already exists so that the earlier contents are kept.
        if (nNewAllocSize != 0)
        {
            if (*(int*)((nint)_This + 4) != 0)
                pBuffer = realloc((void*)*(int*)((nint)_This + 4), (uint)(nNewAllocSize * 4));
            else
                pBuffer = malloc((uint)(nNewAllocSize * 4));
            *(int*)((nint)_This + 4) = (int)pBuffer;
            *(int*)((nint)_This + 12) = nNewAllocSize;
        }
        else
        {
            // A requested count of 0 frees the buffer and zeroes the pointer and allocated count,
            // so the next grow starts with malloc again.
            free((void*)*(int*)((nint)_This + 4));
            *(int*)((nint)_This + 4) = 0;
            *(int*)((nint)_This + 12) = 0;
        }
    }
    /// <summary>
    /// Sets an empty state, with no buffer and no counts, and a growth step of 16, which
    /// ResizeBuffer uses to divide. The step must be set before the first resize.
    /// </summary>
    internal static void InitBuffer(aag* _This)
    {
        *(int*)((nint)_This + 8) = 0;
        *(int*)((nint)_This + 12) = 0;
        *(int*)((nint)_This + 4) = 0;
        *(int*)((nint)_This + 16) = 16;
    }
    /// <summary>
    /// Zeroes the pointer word and the control-block word, so a later Replace call finds no block
    /// to pass to dur.
    /// </summary>
    internal static std.afo* ResetMediaFormatPair(std.afo* _This)
    {
        *(int*)_This = 0;
        *(int*)((nint)_This + 4) = 0;
        return _This;
    }
    [SpecialName]
    internal static std.abv* AssignFromCopy(std.abv* _This, std.abv* _Other)
    {
        // The holder is zeroed first, so the share step that follows has no earlier block to hand
        // to dur and simply takes the other holder's pointer and block.
        ResetVideoFormatHolder((std.ahk*)_This);
        AssignVideoHolder((std.ahk*)_This, (std.ahk*)_Other);
        return _This;
    }
    [SpecialName]
    internal static std.abw* AssignFromCopy(std.abw* _This, std.abw* _Other)
    {
        ResetAudioFormatHolder((std.ahl*)_This);
        AssignAudioHolder((std.ahl*)_This, (std.ahl*)_Other);
        return _This;
    }
    internal static std.afq* ResetVideoFormatPair(std.afq* _This)
    {
        *(int*)_This = 0;
        *(int*)((nint)_This + 4) = 0;
        return _This;
    }
    internal static void ReleaseVideoFormatPair(std.afq* _This)
    {
        // A pair with a null control block needs no release; otherwise the block at offset 4 is
        // passed to dur. The pointer word itself is left as it is.
        if (*(int*)((nint)_This + 4) != 0)
            dur((std._Ref_count_base*)*(int*)((nint)_This + 4));
    }
    internal static std.afr* ResetAudioFormatPair(std.afr* _This)
    {
        *(int*)_This = 0;
        *(int*)((nint)_This + 4) = 0;
        return _This;
    }
    internal static void ReleaseAudioFormatPair(std.afr* _This)
    {
        if (*(int*)((nint)_This + 4) != 0)
            dur((std._Ref_count_base*)*(int*)((nint)_This + 4));
    }
    internal static std.agb* ResetFieldDescriptorPair(std.agb* _This)
    {
        *(int*)_This = 0;
        *(int*)((nint)_This + 4) = 0;
        return _This;
    }
    internal static void ReleaseFieldDescriptorPair(std.agb* _This)
    {
        if (*(int*)((nint)_This + 4) != 0)
            dur((std._Ref_count_base*)*(int*)((nint)_This + 4));
    }
    internal static void ClearNodes(std.agd* _This)
    {
        // Each ClearNodes overload forwards to its own helper for that container type.
        eal(_This);
    }
    internal static void ClearNodes(std.agf* _This)
    {
        eao(_This);
    }
    internal static void ClearNodes(std.agh* _This)
    {
        ear(_This);
    }
    internal static std.ago* ReturnSelf(std.ago* _This)
    {
        return _This;
    }
    internal static std.agp* InitLayoutHolder(std.agp* _This, std.ago* _Other)
    {
        // The _Other argument is not used; only the 12-byte layout block at the start of this
        // holder is zeroed.
        ResetLayoutBlock((std.aig*)_This);
        return _This;
    }
    internal static std.agq* ResetIteratorPointer(std.agq* _This)
    {
        *(int*)((nint)_This + 16) = 0;
        return _This;
    }
    internal static void CleanupIterator(std.agq* _This)
    {
        eay(_This);
    }
    internal static void ClearIteratorPointer(std.agq* _This)
    {
        // Stores null at offset 16 through the same setter used for other values.
        SetIteratorPointer(_This, null);
    }
    internal static std.ags* ResetStringPair(std.ags* _This)
    {
        *(int*)_This = 0;
        *(int*)((nint)_This + 4) = 0;
        return _This;
    }
    internal static void ReleaseStringPair(std.ags* _This)
    {
        if (*(int*)((nint)_This + 4) != 0)
            dur((std._Ref_count_base*)*(int*)((nint)_This + 4));
    }
    internal static srutil.xk* ResetHeaderK(srutil.xk* _This)
    {
        *(int*)_This = 0;
        *(int*)((nint)_This + 4) = 0;
        return _This;
    }
    internal static srutil.xl* ResetHeaderL(srutil.xl* _This)
    {
        *(int*)_This = 0;
        *(int*)((nint)_This + 4) = 0;
        return _This;
    }
    internal static std.ahk* ResetVideoFormatHolder(std.ahk* _This)
    {
        *(int*)_This = 0;
        *(int*)((nint)_This + 4) = 0;
        return _This;
    }
    internal static std.ahl* ResetAudioFormatHolder(std.ahl* _This)
    {
        *(int*)_This = 0;
        *(int*)((nint)_This + 4) = 0;
        return _This;
    }
    internal static std.afw* InitAllocatorHolder(std.afw* _This)
    {
        // The allocator wrappers have no state: ReturnAllocator gives back its first argument, so
        // these init and copy calls change no memory.
        ReturnAllocator((std.ahr*)_This);
        return _This;
    }
    internal static std.afw* InitAllocatorHolder(std.afw* _This, std.ahr* _Right)
    {
        ReturnAllocator((std.ahr*)_This, _Right);
        return _This;
    }
    internal static std.ahr* CopyAllocator(std.ahr* _This, std.ahr* _Al)
    {
        // The arguments are passed to SwapAllocators in reverse order, which calls ReturnAllocator
        // and returns _Al's peer; no data moves between the two allocators.
        SwapAllocators(_Al, _This);
        return _This;
    }
    internal static void SetNodePointer(std.agd* _This, std.ahy* _Ptr)
    {
        *(int*)((nint)_This + 16) = (int)_Ptr;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNodeEmpty(std.agd* _This)
    {
        bool return_value;
        // True only when the word at offset 16 equals the container's own address, which means the
        // stored node points back at the container. A value of 0, as set by ResetNodePointer,
        // gives false.
        return_value = ((nint)(*(int*)((nint)_This + 16)) == (nint)_This) ? true : false;
        return return_value;
    }
    internal static void SetNodePointer(std.agf* _This, std.ahz* _Ptr)
    {
        *(int*)((nint)_This + 16) = (int)_Ptr;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNodeEmpty(std.agf* _This)
    {
        bool return_value;
        return_value = ((nint)(*(int*)((nint)_This + 16)) == (nint)_This) ? true : false;
        return return_value;
    }
    internal static void SetNodePointer(std.agh* _This, std.aia* _Ptr)
    {
        *(int*)((nint)_This + 16) = (int)_Ptr;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNodeEmpty(std.agh* _This)
    {
        bool return_value;
        return_value = ((nint)(*(int*)((nint)_This + 16)) == (nint)_This) ? true : false;
        return return_value;
    }
    internal static std.aid* CopyColumnAllocator(std.agp* _This, std.aid* _Right)
    {
        // _This is ignored; the result is the _Right allocator, passed through
        // ReturnColumnAllocator unchanged.
        ReturnColumnAllocator(_Right);
        return _Right;
    }
    internal static void DeallocateColumnInfo(std.aid* _This, COLUMN_INFO* _Ptr, uint _Count)
    {
        // The count is passed on, but FreeColumnInfoArray deletes the whole block whatever the
        // count.
        FreeColumnInfoArray((std.ago*)_This, _Ptr, _Count);
    }
    internal static std.aig* ResetLayoutBlock(std.aig* _This)
    {
        *(int*)_This = 0;
        *(int*)((nint)_This + 4) = 0;
        *(int*)((nint)_This + 8) = 0;
        return _This;
    }
    internal static void SetIteratorPointer(std.agq* _This, std.aih* _Ptr)
    {
        *(int*)((nint)_This + 16) = (int)_Ptr;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsIteratorEnd(std.agq* _This)
    {
        bool return_value;
        // The same self-address test as IsNodeEmpty, applied to the iterator's word at offset 16.
        return_value = ((nint)(*(int*)((nint)_This + 16)) == (nint)_This) ? true : false;
        return return_value;
    }
    internal static void DeallocateBuffer(std.afw* _This, std.ahq* _Ptr, uint _Count)
    {
        FreeBufferArray((std.ahr*)_This, _Ptr, _Count);
    }
    internal static std.ahr* SwapAllocators(std.ahr* _This, std.ahr* _Right)
    {
        ReturnAllocator(_Right, _This);
        return _Right;
    }
    internal static std.ahr* ReturnAllocator(std.ahr* _This)
    {
        return _This;
    }
    [SpecialName]
    internal static std.ahr* ReturnAllocator(std.ahr* _This, std.ahr* _Other)
    {
        return _This;
    }
    internal static std.ahw* InitAllocatorHolderK(std.ahw* _This)
    {
        ReturnAllocatorK((std.ajk*)_This);
        return _This;
    }
    internal static void DeallocateBufferK(std.ahw* _This, std.ahx* _Ptr, uint _Count)
    {
        FreeBufferArrayK((std.ajk*)_This, _Ptr, _Count);
    }
    internal static void FreeColumnInfoArray(std.ago* _This, COLUMN_INFO* _Ptr, uint __unnamed001)
    {
        // The element count is not used; the pointer given to delete must be the one the matching
        // allocation returned.
        delete((void*)_Ptr);
    }
    internal static std.aid* ReturnColumnAllocator(std.aid* _This)
    {
        ReturnSelf((std.ago*)_This);
        return _This;
    }
    internal static void FreeBufferArray(std.ahr* _This, std.ahq* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }
    internal static std.ajk* ReturnAllocatorK(std.ajk* _This)
    {
        return _This;
    }
    internal static void FreeBufferArrayK(std.ajk* _This, std.ahx* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }
    internal static std.ahq* AllocateBuffers(std.afw* _This, uint _Count)
    {
        std.ahq* return_value;
        // Both allocator layers only forward the count; sizing and the failure check are done in
        // AllocateBuffer.
        return_value = AllocateBuffersRaw((std.ahr*)_This, _Count);
        return return_value;
    }
    internal static std.ahq* AllocateBuffersRaw(std.ahr* _This, uint _Count)
    {
        std.ahq* return_value;
        return_value = AllocateBuffer(_Count, null);
        return return_value;
    }
    internal static void AssignMediaFormat(std.afo* _This, std.afo* _Other)
    {
        // Reads the other pair's pointer (offset 0) and control block (offset 4) and shares them
        // into this pair. The other pair itself is not modified.
        ShareMediaFormat(_This, (NMedia.MEDIA_FORMAT*)*(int*)_Other, (std._Ref_count_base*)*(int*)((nint)_Other + 4));
    }
    internal static void AssignVideoFormat(std.afq* _This, std.afq* _Other)
    {
        ShareVideoFormat(_This, (NMedia.VIDEO_FORMAT*)*(int*)_Other, (std._Ref_count_base*)*(int*)((nint)_Other + 4));
    }
    internal static void AssignAudioFormat(std.afr* _This, std.afr* _Other)
    {
        ShareAudioFormat(_This, (NMedia.AUDIO_FORMAT*)*(int*)_Other, (std._Ref_count_base*)*(int*)((nint)_Other + 4));
    }
    internal static std.afu* InitAllocatorBase(std.afu* _This, std.ahr* _Al)
    {
        return _This;
    }
    internal static void AssignFieldDescriptor(std.agb* _This, std.agb* _Other)
    {
        // The field descriptor pair uses the same pointer-plus-block layout as the media format
        // pairs.
        ShareFieldDescriptor(_This, (IFieldDescriptor*)*(int*)_Other, (std._Ref_count_base*)*(int*)((nint)_Other + 4));
    }
    internal static void AssignVideoHolder(std.ahk* _This, std.ahk* _Other)
    {
        ShareVideoHolder(_This, (NMedia.VIDEO_FORMAT*)*(int*)_Other, (std._Ref_count_base*)*(int*)((nint)_Other + 4));
    }
    internal static void AssignAudioHolder(std.ahl* _This, std.ahl* _Other)
    {
        ShareAudioHolder(_This, (NMedia.AUDIO_FORMAT*)*(int*)_Other, (std._Ref_count_base*)*(int*)((nint)_Other + 4));
    }
    internal static std.ahq** AddressOfBuffer(std.ahq** _Val)
    {
        // Returns the address it was given, for use as the place where a buffer pointer is
        // destroyed.
        return &*_Val;
    }
    internal static void DestroyBuffer(std.afw* _This, std.ahq** _Ptr)
    {
        DestroyBufferWith((std.ahr*)_This, _Ptr);
    }
    internal static std.ahx** AddressOfBufferK(std.ahx** _Val)
    {
        return &*_Val;
    }
    internal static void DestroyBufferK(std.ahw* _This, std.ahx** _Ptr)
    {
        DestroyBufferWithK((std.ajk*)_This, _Ptr);
    }
    internal static void DestroyColumnRange(COLUMN_INFO* _First, COLUMN_INFO* _Last, std.aid* _Al)
    {
        // The tag carries no data; it only selects the four-argument overload that walks the range
        // element by element.
        std._Nonscalar_ptr_iterator_tag nonscalar_ptr_iterator_tag = GetIteratorTag(_First, _Last);
        DestroyColumnRange(_First, _Last, _Al, nonscalar_ptr_iterator_tag);
    }
    internal static ATL.cy* AddressOfString(ATL.cy* _Val)
    {
        return _Val;
    }
    internal static void DestroyString(std.afw* _This, ATL.cy* _Ptr)
    {
        DestroyStringWith((std.ahr*)_This, _Ptr);
    }
    internal static std.ajl* AddressOfEntry(std.ajl* _Val)
    {
        return &*_Val;
    }
    internal static void DestroyEntry(std.ahw* _This, std.ajl* _Ptr)
    {
        DestroyEntryWith((std.ajk*)_This, _Ptr);
    }
    internal static void DestroyBufferRange(std.afw* _This, std.ahq** _Ptr, std.ahq** _Last)
    {
        // The end pointer is forwarded unchanged, so DestroyBufferRangeWith gets the same bounds
        // the caller passed.
        DestroyBufferRangeWith((std.ahr*)_This, _Ptr, ForwardBufferPointer(_Last));
    }
    /// <summary>
    /// Each element takes 20 bytes. A count of 0 returns null without calling euv.
    /// </summary>
    internal static std.ahq* AllocateBuffer(uint _Count, std.ahq* __unnamed001)
    {
        void* memory = null;
        if (_Count != 0u)
        {
            // The largest count allowed keeps the product within uint range: 214748364 * 20 =
            // 4294967280. Larger counts leave memory null, and euv is then called just as it is
            // when @new returns null.
            if (214748364u >= _Count)
                memory = @new(_Count * 20u);
            if (memory == null)
                euv();
        }
        std.ahq* start = (std.ahq*)memory;
        return start;
    }
    internal static void ShareMediaFormat(std.afo* _This, NMedia.MEDIA_FORMAT* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        // The incoming block goes to duq before ReplaceMediaFormat hands the current block to dur.
        // When a pair is shared into itself, both calls get the same block, and duq runs first.
        if (_Other_rep != null)
            duq(_Other_rep);
        // A null incoming block skips duq but is still stored, so the pair ends up with a null
        // block and whatever pointer was given.
        ReplaceMediaFormat(_This, _Other_ptr, _Other_rep);
    }
    internal static void ShareVideoHolder(std.ahk* _This, NMedia.VIDEO_FORMAT* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        if (_Other_rep != null)
            duq(_Other_rep);
        ReplaceVideoHolder(_This, _Other_ptr, _Other_rep);
    }
    internal static void ShareAudioHolder(std.ahl* _This, NMedia.AUDIO_FORMAT* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        if (_Other_rep != null)
            duq(_Other_rep);
        ReplaceAudioHolder(_This, _Other_ptr, _Other_rep);
    }
    internal static void ShareVideoFormat(std.afq* _This, NMedia.VIDEO_FORMAT* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        if (_Other_rep != null)
            duq(_Other_rep);
        ReplaceVideoFormat(_This, _Other_ptr, _Other_rep);
    }
    internal static void ShareAudioFormat(std.afr* _This, NMedia.AUDIO_FORMAT* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        if (_Other_rep != null)
            duq(_Other_rep);
        ReplaceAudioFormat(_This, _Other_ptr, _Other_rep);
    }
    internal static void ShareFieldDescriptor(std.agb* _This, IFieldDescriptor* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        if (_Other_rep != null)
            duq(_Other_rep);
        ReplaceFieldDescriptor(_This, _Other_ptr, _Other_rep);
    }
    internal static void ReplaceMediaFormat(std.afo* _This, NMedia.MEDIA_FORMAT* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        // The old block is released before the new words are stored. The block word at offset 4 is
        // written before the pointer word at offset 0.
        if (*(int*)((nint)_This + 4) != 0)
            dur((std._Ref_count_base*)*(int*)((nint)_This + 4));
        *(int*)((nint)_This + 4) = (int)_Other_rep;
        *(int*)_This = (int)_Other_ptr;
    }
    internal static void ReplaceVideoHolder(std.ahk* _This, NMedia.VIDEO_FORMAT* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        if (*(int*)((nint)_This + 4) != 0)
            dur((std._Ref_count_base*)*(int*)((nint)_This + 4));
        *(int*)((nint)_This + 4) = (int)_Other_rep;
        *(int*)_This = (int)_Other_ptr;
    }
    internal static void ReplaceAudioHolder(std.ahl* _This, NMedia.AUDIO_FORMAT* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        if (*(int*)((nint)_This + 4) != 0)
            dur((std._Ref_count_base*)*(int*)((nint)_This + 4));
        *(int*)((nint)_This + 4) = (int)_Other_rep;
        *(int*)_This = (int)_Other_ptr;
    }
    internal static void ReplaceVideoFormat(std.afq* _This, NMedia.VIDEO_FORMAT* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        if (*(int*)((nint)_This + 4) != 0)
            dur((std._Ref_count_base*)*(int*)((nint)_This + 4));
        *(int*)((nint)_This + 4) = (int)_Other_rep;
        *(int*)_This = (int)_Other_ptr;
    }
    internal static void ReplaceAudioFormat(std.afr* _This, NMedia.AUDIO_FORMAT* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        if (*(int*)((nint)_This + 4) != 0)
            dur((std._Ref_count_base*)*(int*)((nint)_This + 4));
        *(int*)((nint)_This + 4) = (int)_Other_rep;
        *(int*)_This = (int)_Other_ptr;
    }
    internal static void ReplaceFieldDescriptor(std.agb* _This, IFieldDescriptor* _Other_ptr, std._Ref_count_base* _Other_rep)
    {
        if (*(int*)((nint)_This + 4) != 0)
            dur((std._Ref_count_base*)*(int*)((nint)_This + 4));
        *(int*)((nint)_This + 4) = (int)_Other_rep;
        *(int*)_This = (int)_Other_ptr;
    }
    internal static void DestroyBufferWith(std.ahr* _Al, std.ahq** _Ptr)
    {
        DestroyBufferAt(_Al, _Ptr);
    }
    internal static void DestroyBufferWithK(std.ajk* _Al, std.ahx** _Ptr)
    {
        DestroyBufferAtK(_Al, _Ptr);
    }
    internal static std._Nonscalar_ptr_iterator_tag GetIteratorTag(COLUMN_INFO* _First, COLUMN_INFO* _Last)
    {
        std._Nonscalar_ptr_iterator_tag tag;
        return tag = default(std._Nonscalar_ptr_iterator_tag);
    }
    internal static void DestroyColumnRange(COLUMN_INFO* _First, COLUMN_INFO* _Last, std.aid* _Al, std._Nonscalar_ptr_iterator_tag tag)
    {
        // The range is half-open: _Last itself is not destroyed, and equal pointers destroy
        // nothing.
        while (_First != _Last)
        {
            DestroyColumn(_Al, _First);
            // COLUMN_INFO elements are 56 bytes apart, so the pointer advances by raw byte
            // arithmetic instead of by the declared type's size.
            _First = (COLUMN_INFO*)((nint)_First + 56);
        }
    }
    internal static sbyte* ForwardCharPointer(sbyte* _Arg)
    {
        return _Arg;
    }
    internal static void DestroyStringWith(std.ahr* _Al, ATL.cy* _Ptr)
    {
        DestroyStringAt(_Al, _Ptr);
    }
    internal static void DestroyEntryWith(std.ajk* _Al, std.ajl* _Ptr)
    {
        DestroyEntryAt(_Al, _Ptr);
    }
    internal static std.ahq** ForwardBufferPointer(std.ahq** _Arg)
    {
        return _Arg;
    }
    internal static void DestroyBufferRangeWith(std.ahr* _Al, std.ahq** _Ptr, std.ahq** _Last)
    {
        // Only a range destroy with pointer elements; the per-element DestroyBufferAt below has an
        // empty body.
        eei(_Al, _Ptr, ForwardBufferPointer(_Last));
    }
    [SpecialName]
    internal static std.ajk* ReturnAllocatorK(std.ajk* _This, std.ajk* _Other)
    {
        return _This;
    }
    /// <summary>
    /// Elements are plain pointers, so destroying one in place needs no work.
    /// </summary>
    internal static void DestroyBufferAt(std.ahr* _This, std.ahq** _Ptr)
    {
    }
    internal static void DestroyBufferAtK(std.ajk* _This, std.ahx** _Ptr)
    {
    }
    internal static void DestroyColumn(std.aid* _Al, COLUMN_INFO* _Ptr)
    {
        DestroyColumnWith((std.ago*)_Al, _Ptr);
    }
    internal static void DestroyStringAt(std.ahr* _This, ATL.cy* _Ptr)
    {
        // Flag 0 is passed to dux here.
        dux(_Ptr, 0u);
    }
    internal static void DestroyEntryAt(std.ajk* _This, std.ajl* _Ptr)
    {
        // Flag 0 means the entry is only destroyed through eek; its storage is left for the
        // allocator's own free call, FreeBufferArrayK.
        DeleteEntry(_Ptr, 0u);
    }
    /// <summary>
    /// Bit 1 of flags decides whether the memory is freed after eek runs. With 0 the object is
    /// destroyed but its storage stays allocated.
    /// </summary>
    internal static void* DeleteEntry(std.ajl* _This, uint flags)
    {
        // eek runs before any delete, so the object is destroyed while its memory is still valid.
        eek(_This);
        if ((flags & 1u) != 0u)
            delete((void*)_This);
        // When bit 1 was set, the returned pointer refers to storage that has just been deleted.
        return _This;
    }
    internal static void DestroyColumnWith(std.ago* _Al, COLUMN_INFO* _Ptr)
    {
        DestroyColumnAt(_Al, _Ptr);
    }
    internal static std.ahx* AllocateBuffersK(std.ahw* _This, uint _Count)
    {
        std.ahx* return_value;
        // As with AllocateBuffers, the two wrappers forward the count to AllocateBufferK, where
        // the size limit and the failure check are applied.
        return_value = AllocateBuffersRawK((std.ajk*)_This, _Count);
        return return_value;
    }
    internal static std.ahx* AllocateBuffersRawK(std.ajk* _This, uint _Count)
    {
        std.ahx* return_value;
        return_value = AllocateBufferK(_Count, null);
        return return_value;
    }
    internal static ATL.cy* ForwardString(ATL.cy* _Arg)
    {
        return _Arg;
    }
    internal static void DestroyStringRange(std.afw* _This, ATL.cy* _Ptr, ATL.cy* _Last)
    {
        DestroyStringRangeWith((std.ahr*)_This, _Ptr, ForwardString(_Last));
    }
    internal static std.ajl* ForwardEntry(std.ajl* _Arg)
    {
        return _Arg;
    }
    internal static void DestroyEntryRange(std.ahw* _This, std.ajl* _Ptr, std.ajl* _Last)
    {
        DestroyEntryRangeWith((std.ajk*)_This, _Ptr, ForwardEntry(_Last));
    }
    internal static void DestroyColumnAt(std.ago* _This, COLUMN_INFO* _Ptr)
    {
        // Flag 0 destroys the column through evf and keeps its memory, which FreeColumnInfoArray
        // later deletes as a single block.
        DeleteColumnInfo(_Ptr, 0u);
    }
    internal static void DestroyBufferRangeK(std.ahw* _This, std.ahx** _Ptr, std.ahx** _Last)
    {
        DestroyBufferRangeWithK((std.ajk*)_This, _Ptr, ForwardBufferPointerK(_Last));
    }
    /// <summary>
    /// Elements here take 24 bytes; a count of 0 returns null without calling euv.
    /// </summary>
    internal static std.ahx* AllocateBufferK(uint _Count, std.ahx* __unnamed001)
    {
        void* memory = null;
        if (_Count != 0u)
        {
            // 178956970 * 24 = 4294967280 stays within uint range; larger counts leave memory null
            // and end in euv.
            if (178956970u >= _Count)
                memory = @new(_Count * 24u);
            if (memory == null)
                euv();
        }
        std.ahx* return_value;
        return_value = (std.ahx*)memory;
        return return_value;
    }
    /// <summary>
    /// Bit 1 of flags chooses between destroying the object only and destroying it and then deleting
    /// its storage.
    /// </summary>
    internal static void* DeleteColumnInfo(COLUMN_INFO* _This, uint flags)
    {
        // evf is called before the optional delete, in the same order as DeleteEntry.
        evf(_This);
        if ((flags & 1u) != 0u)
            delete((void*)_This);
        return _This;
    }
    internal static void DestroyStringRangeWith(std.ahr* _Al, ATL.cy* _Ptr, ATL.cy* _Last)
    {
        efa(_Al, _Ptr, ForwardString(_Last));
    }
    internal static void DestroyEntryRangeWith(std.ajk* _Al, std.ajl* _Ptr, std.ajl* _Last)
    {
        efb(_Al, _Ptr, ForwardEntry(_Last));
    }
    internal static std.ahx** ForwardBufferPointerK(std.ahx** _Arg)
    {
        return _Arg;
    }
    internal static void DestroyBufferRangeWithK(std.ajk* _Al, std.ahx** _Ptr, std.ahx** _Last)
    {
        efc(_Al, _Ptr, ForwardBufferPointerK(_Last));
    }
    internal static std.agd* ResetNodePointer(std.agd* _This)
    {
        *(int*)((nint)_This + 16) = 0;
        return _This;
    }
    internal static std.agf* ResetNodePointer(std.agf* _This)
    {
        *(int*)((nint)_This + 16) = 0;
        return _This;
    }
    internal static std.agh* ResetNodePointer(std.agh* _This)
    {
        *(int*)((nint)_This + 16) = 0;
        return _This;
    }
    internal static std.ahw* InitAllocatorHolderK(std.ahw* _This, std.ajk* _Right)
    {
        ReturnAllocatorK((std.ajk*)_This, _Right);
        return _This;
    }
    internal static std.ajk* CopyAllocatorK(std.ajk* _This, std.ajk* _Al)
    {
        // Like CopyAllocator, this goes through stateless wrappers and returns _This unchanged.
        SwapAllocatorsK(_Al, _This);
        return _This;
    }
    internal static std.ajk* SwapAllocatorsK(std.ajk* _This, std.ajk* _Al)
    {
        ReturnAllocatorK(_Al, _This);
        return _Al;
    }
    internal static std.ako* InitAllocatorBaseK(std.ako* _This, std.ajk* _Al)
    {
        return _This;
    }
    internal static void InitBmb()
    {
        // Each InitBmb variant overwrites the static bmb with a fresh dfa() result, so the last
        // one run decides the value.
        bmb = dfa();
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool RegisterJobExtenders()
    {
        // GetCallingAssembly names the assembly of the code that called RegisterJobExtenders, and
        // that assembly is searched for extensions. The method always returns true.
        Solrovan.Plugins.PluginManager.SearchForExtentions(Assembly.GetCallingAssembly());
        return true;
    }
    internal static CRect* ResetRect(CRect* _This)
    {
        *(int*)_This = 0;
        *(int*)((nint)_This + 4) = 0;
        *(int*)((nint)_This + 8) = 0;
        *(int*)((nint)_This + 12) = 0;
        return _This;
    }
    internal static int RectWidth(CRect* _This)
    {
        int return_value;
        // Right minus left, for example left 10 and right 50 give 40. A rectangle that is not
        // normalized gives a negative width.
        return_value = *(int*)((nint)_This + 8) - *(int*)_This;
        return return_value;
    }
    internal static int RectHeight(CRect* _This)
    {
        int return_value;
        return_value = *(int*)((nint)_This + 12) - *(int*)((nint)_This + 4);
        return return_value;
    }
    internal static int RectsDiffer(CRect* _This, tagRECT* rect)
    {
        int return_value;
        // Returns 1 when EqualRect reports the rectangles unequal (0) and 0 when it reports them
        // equal, the reverse of EqualRect's result.
        return_value = ((EqualRect((tagRECT*)_This, rect) == 0) ? 1 : 0);
        return return_value;
    }
    internal static void InitBmb2()
    {
        bmb = dfa();
    }
    internal static uint ParseNjmId(string str)
    {
        uint id;
        // Null and empty strings map to id 0.
        if (string.IsNullOrEmpty(str))
            id = 0u;
        else
            id = (uint)int.Parse(str);
        return id;
    }
    internal static k.__l5.aqy* SetIdValue(k.__l5.aqy* _This, uint* __id)
    {
        *(int*)_This = *(int*)__id;
        return _This;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IdMatches(k.__l5.aqy* _This, SJM_LAY_INFO* l)
    {
        // Offset 8 of SJM_LAY_INFO is the same id word that LayoutInfoFromSjm turns into Id.
        return (*(int*)((nint)l + 8) == *(int*)_This) ? true : false;
    }
    internal static SJM_LAY_INFO* CopyLayoutInfo(SJM_LAY_INFO* _This, SJM_LAY_INFO* source)
    {
        // Copies the offsets that LayoutInfoFromSjm reads: the row data source words, the title
        // string at 12, the words at 16 and 20, and the group array at 24.
        CopyRowDataSource((ROW_DATA_SRC*)_This, (ROW_DATA_SRC*)source);
        // The string at 12 and the array at 24 are copied through eug and dji rather than word by
        // word.
        eug((ATL.cy*)((nint)_This + 12), (ATL.cy*)((nint)source + 12));
        *(int*)((nint)_This + 16) = *(int*)((nint)source + 16);
        *(int*)((nint)_This + 20) = *(int*)((nint)source + 20);
        dji((fr*)((nint)_This + 24), (fr*)((nint)source + 24));
        return _This;
    }
    internal static ROW_DATA_SRC* CopyRowDataSource(ROW_DATA_SRC* _This, ROW_DATA_SRC* source)
    {
        *(int*)((nint)_This + 4) = *(int*)((nint)source + 4);
        *(int*)((nint)_This + 8) = *(int*)((nint)source + 8);
        return _This;
    }
    internal static NJM.LayoutInfo LayoutInfoFromSjm(SJM_LAY_INFO* sjm)
    {
        int count;
        // A null record gives a null result, not an empty LayoutInfo.
        if (sjm == null)
            return null;
        NJM.LayoutInfo info = new NJM.LayoutInfo();
        // The id word is read as unsigned, so a stored -1 becomes "4294967295".
        info.Id = ((uint)(*(int*)((nint)sjm + 8))).ToString();
        info.Title = new string(eub((ATL.gc*)((nint)sjm + 12)));
        // Any nonzero word at offset 16 counts as ready.
        info.ReadyForAir = (*(int*)((nint)sjm + 16) == 0) ? false : true;
        if (dkx((ja*)((nint)sjm + 24)) == 0)
        {
            info.LayoutGroups = Enumerable.Empty<string>();
            return info;
        }
        List<string> list = new List<string>();
        for (count = 0; count < dkx((ja*)((nint)sjm + 24)); count++)
        {
            uint nNode;
            // Each element of the array at offset 24 is read as a 32-bit word and stored as its
            // unsigned decimal text, keeping the array's order.
            nNode = (uint)(*(int*)eyc((ja*)((nint)sjm + 24), count));
            list.Add(nNode.ToString());
        }
        info.LayoutGroups = list;
        return info;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsButtonLinksDiffers(ara* src, ara* dst)
    {
        int count;
        // Lists of different lengths differ at once. Otherwise elements are compared pairwise by
        // index, so the same links in a different order also count as different.
        if (eym((asl*)src) != eym((asl*)dst))
            return true;
        for (count = 0; count < eym((asl*)src); count++)
        {
            // Only the words at offsets 4 and 8 of each element are compared; other fields do not
            // affect the result.
            if (*(int*)((nint)eyq((asl*)src, count) + 4) != *(int*)((nint)eyq((asl*)dst, count) + 4) || *(int*)((nint)eyq((asl*)src, count) + 8) != *(int*)((nint)eyq((asl*)dst, count) + 8))
                return true;
        }
        return false;
    }
    internal static g.__l13.arb* SetPageIteratorFields(g.__l13.arb* _This, int* __i, SJM_PAGE* __dst)
    {
        *(int*)_This = (int)__i;
        *(int*)((nint)_This + 4) = (int)__dst;
        return _This;
    }
    internal static i.__l53.ard* SetLayoutIteratorFields(i.__l53.ard* _This, SJM_LAYOUT* __ref, SJM_LAYOUT* __s_lay)
    {
        *(int*)_This = (int)__ref;
        *(int*)((nint)_This + 4) = (int)__s_lay;
        return _This;
    }
    internal static i.__l58.are* SetLayoutIterator(i.__l58.are* _This, SJM_LAYOUT* __s_lay)
    {
        *(int*)_This = (int)__s_lay;
        return _This;
    }
    internal static e.__l61.arf* SetPageIterator(e.__l61.arf* _This, SJM_PAGE** __s_page)
    {
        *(int*)_This = (int)__s_page;
        return _This;
    }
    internal static e.__l85.arg* SetLayoutRef(e.__l85.arg* _This, SJM_LAYOUT* __ref)
    {
        *(int*)_This = (int)__ref;
        return _This;
    }
    internal static void ClearButtonRow(e.__l89.arh* _This, SJM_BUTTON* b)
    {
        // The _This argument is not used; only the button's row data source is passed to exo.
        exo((ROW_DATA_SRC*)b);
    }
    internal static e.__l93.ari* SetPageRef(e.__l93.ari* _This, SJM_PAGE** __s_page)
    {
        *(int*)_This = *(int*)__s_page;
        return _This;
    }
    internal static d.__l61.ark* SetPageRefPointer(d.__l61.ark* _This, SJM_PAGE** __ref_p)
    {
        *(int*)_This = *(int*)__ref_p;
        return _This;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StringsEqual(ATL.NativeRef4* str1, ATL.NativeRef4* str2)
    {
        // The second string is first converted through etz, and a nonzero eya result means equal.
        return ((eya(str1, etz((ATL.gb*)str2)) != 0) ? true : false);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StringsEqual(ATL.cy* str1, ATL.cy* str2)
    {
        // Same pattern for ATL.cy strings, with eub giving the text of str2 and eyb doing the
        // comparison.
        return ((eyb(str1, eub((ATL.gc*)str2)) != 0) ? true : false);
    }
    internal static int CopyNarrowString(a.ml* _Dest, sbyte* _Source, uint _Count)
    {
        int return_value;
        // The destination capacity is fixed at 32 elements, so _Count should leave room for the
        // terminator; strncpy_s returns nonzero on failure.
        return_value = strncpy_s((sbyte*)_Dest, 32u, _Source, _Count);
        return return_value;
    }
    internal static int CopyWideString(a.mm* _Dest, char* _Source, uint _Count)
    {
        int return_value;
        // The wide version also assumes a 32-element destination.
        return_value = wcsncpy_s((char*)_Dest, 32u, _Source, _Count);
        return return_value;
    }
    internal static void InitBmb3()
    {
        bmb = dfa();
    }
}
