/*
 * Wraps native objects that are reached through raw pointers and fixed byte offsets, storing each
 * pointer as a 4-byte int. Parameter-file accessors read flags, numbers and strings at set
 * offsets. The list wrappers cast their typed lists to CList2ElBs or CList2Base and forward to
 * shared routines. SafeIntVector and SafeIntPtrVector keep a buffer pointer at offset 4, a count
 * at 8, a capacity at 12 and a growth step at 16; their clear and resize steps allocate,
 * reallocate or free that buffer. The Destroy methods tear an object down, free its memory only
 * when bit 0 of __flags is set, and return the pointer.
 */
using System.Runtime.InteropServices;

internal partial class EngineGlobals
{
	#region _SUPERLIGHT
	internal static unsafe int
	LightParamLoad(LIGHT_PARAM_FILE *a, sbyte *filename)
	{
		return 1;
	}

	// _SUPERLIGHT& _SUPERLIGHT::operator=(const _SUPERLIGHT &params)
	internal static unsafe LIGHT_PARAM_FILE *
	LightParamAssign(LIGHT_PARAM_FILE *a, LIGHT_PARAM_FILE *source)
	{
		*(int*)((byte*)a + 4) = *(int*)((byte*)source + 4);
		// Only the int at byte offset 4 is taken from source; every other byte of a keeps its
		// value. The method returns a, as a C++ assignment operator does.
		return a;
	}

	// void _SUPERLIGHT::~_SUPERLIGHT(UINT __flags)
	internal static unsafe void*
	LightParamDestroy(LIGHT_PARAM_FILE *a, uint __flags)
	{
		// Teardown through qgr always runs first, so the object's owned parts are released before
		// its own memory can be freed.
		qgr(a);
		// Bit 0 of __flags chooses whether the object's memory is released after teardown. With
		// __flags 0 only the teardown runs; with 1 delete follows it. Either way the now-torn-down
		// pointer is returned, so callers must not use it as a live object afterwards.
		if ((__flags & 1u) != 0u)
			delete(a);
		return a;
	}
	#endregion

	#region _SIMPLE_PARAM_FILE
	// void _SIMPLE_PARAM_FILE::~_SIMPLE_PARAM_FILE(UINT __flags)
	internal static unsafe void*
	SimpleParamFileDestroy(SIMPLE_PARAM_FILE *a, uint __flags)
	{
		// The same pattern as the other Destroy methods: teardown through qgy, then delete only
		// when bit 0 of __flags is set.
		qgy(a);
		if ((__flags & 1u) != 0u)
			delete(a);
		return a;
	}
	#endregion

	#region _WS_PARAM_FILE
	// const CHAR* _WS_PARAM_FILE::SecName() const
	internal static unsafe char *
	WsParamSectionName(WS_PARAM_FILE *a)
	{
		// The section name is read from the string item embedded at byte offset 184. It is
		// returned as a char pointer into that item, so it stays valid only while the
		// WS_PARAM_FILE lives.
		return xjz((NativeStrings.ItemPointer*)((byte*)a + 184));
	}

	// void _WS_PARAM_FILE::~_WS_PARAM_FILE(UINT __flags)
	internal static unsafe void*
	WsParamFileDestroy(WS_PARAM_FILE *a, uint __flags)
	{
		// Teardown through xsy comes before the optional delete, for the same reason as in
		// LightParamDestroy.
		xsy(a);
		if ((__flags & 1u) != 0u)
			delete(a);
		return a;
	}
	#endregion

	#region _SCH_LIST
	// _SCH_LIST& _SCH_LIST::operator=(const _SCH_LIST &m)
	internal static unsafe SCH_LIST *
	SchListAssign(SCH_LIST *a, SCH_LIST *source)
	{
		// Both lists are reinterpreted as STR2_LIST, so a SCH_LIST must begin with that layout for
		// xso to copy it correctly.
		xso((STR2_LIST*)a, (STR2_LIST*)source);
		return a;
	}

	// void _SCH_LIST::~_SCH_LIST(UINT __flags)
	internal static unsafe void*
	SchListDestroy(SCH_LIST *a, uint __flags)
	{
		// Teardown through qhh, then delete only when bit 0 of __flags is set.
		qhh(a);
		if ((__flags & 1u) != 0u)
			delete(a);
		return a;
	}
	#endregion

	#region Element lists
	internal static unsafe void
	ElementListBaseDestruct(ElementListBase *a)
	{
		// The element list is handed to rvj as a ListBaseStorage; no memory of a itself is freed
		// here.
		rvj((ListBaseStorage*)a);
	}

	internal static unsafe void
	CatSyncInfoManDestruct(CAT_SYNC_INFO_MAN *a)
	{
		// Teardown is handed to rvl, which sees the manager as a SyncInfoStorage.
		rvl((SyncInfoStorage*)a);
	}

	internal static unsafe void
	ElementListHeaderDestruct(ElementListHeader *a)
	{
		// The header is torn down as a CList2ElBs; this method never frees the header's own
		// memory, and ElementListHeaderDestroy adds that step.
		xol((CList2ElBs*)a);
	}

	internal static unsafe ElementListHeader *
	ElementListHeaderAssign(ElementListHeader *a, ElementListHeader *source)
	{
		// Copying goes through xpb on the CList2ElBs view. PlayXSetElemAssign depends on this to
		// copy the list part that sits at the start of a PLAY_X_SET_ELEM.
		xpb((CList2ElBs*)a, (CList2ElBs*)source);
		return a;
	}

	internal static unsafe void*
	ElementListHeaderDestroy(ElementListHeader *a, uint __flags)
	{
		// Teardown comes first so the list parts are released before delete frees the header's
		// memory.
		ElementListHeaderDestruct(a);
		if ((__flags & 1u) != 0u)
			delete(a);
		return a;
	}

	internal static unsafe void
	ListProxyDestruct(ListProxy *a)
	{
		// The list inside a ListProxy starts 4 bytes in, the same offset the P_COMPLEX_LIST
		// wrappers use for ListSet.
		xop((CList2Base*)((byte*)a + 4));
	}
	#endregion

	#region PLAY_X_SET_ELEM
	// PLAY_X_SET_ELEM& PLAY_X_SET_ELEM::operator=(const PLAY_X_SET_ELEM &elem)
	internal static unsafe PLAY_X_SET_ELEM *
	PlayXSetElemAssign(PLAY_X_SET_ELEM *a, PLAY_X_SET_ELEM *source)
	{
		// The element starts with an ElementListHeader, so that part is copied first. The ints at
		// offsets 12 and 16 are then copied as plain values.
		ElementListHeaderAssign((ElementListHeader*)a, (ElementListHeader*)source);
		*(int*)((byte*)a + 12) = *(int*)((byte*)source + 12);
		*(int*)((byte*)a + 16) = *(int*)((byte*)source + 16);
		// The bounds at offset 20 are copied through xiz rather than byte by byte, so any storage
		// they own goes through that routine.
		xiz((NativeStrings.Bounds*)((byte*)a + 20), (NativeStrings.Bounds*)((byte*)source + 20));
		return a;
	}

	// void PLAY_X_SET_ELEM::~PLAY_X_SET_ELEM(UINT __flags)
	internal static unsafe void*
	PlayXSetElemDestroy(PLAY_X_SET_ELEM *a, uint __flags)
	{
		// Teardown through qhq, then delete only when bit 0 of __flags is set.
		qhq(a);
		if ((__flags & 1u) != 0u)
			delete(a);
		return a;
	}
	#endregion

	#region PLAY_X_SET_LIST
	// void PLAY_X_SET_LIST::lock()
	internal static unsafe void
	PlayXSetListLock(PLAY_X_SET_LIST *a)
	{
		// The critical section sits at byte offset 16 of the list. Each lock must be matched by
		// PlayXSetListUnlock on the same list.
		xtn((CRIT_SEC*)((byte*)a + 16), uint.MaxValue);
	}

	// void PLAY_X_SET_LIST::unlock()
	internal static unsafe void
	PlayXSetListUnlock(PLAY_X_SET_LIST *a)
	{
		// This releases the critical section that PlayXSetListLock entered, found at the same
		// offset 16.
		xto((CRIT_SEC*)((byte*)a + 16));
	}

	// PLAY_X_SET_LIST& PLAY_X_SET_LIST::operator=(const PLAY_X_SET_LIST &lst)
	internal static unsafe PLAY_X_SET_LIST *
	PlayXSetListAssign(PLAY_X_SET_LIST *a, PLAY_X_SET_LIST *source)
	{
		// The list part is copied through its ListProxy view first. xsm then handles the critical
		// section at offset 16, so that member is never copied as raw bytes.
		qid((ListProxy*)a, (ListProxy*)source);
		xsm((CRIT_SEC*)((byte*)a + 16), (CRIT_SEC*)((byte*)source + 16));
		return a;
	}

	// void PLAY_X_SET_LIST::~PLAY_X_SET_LIST(UINT __flags)
	internal static unsafe void*
	PlayXSetListDestroy(PLAY_X_SET_LIST *a, uint __flags)
	{
		// Teardown through qhy, then delete only when bit 0 of __flags is set.
		qhy(a);
		if ((__flags & 1u) != 0u)
			delete(a);
		return a;
	}
	#endregion

	#region _SH_PARAM_FILE
	// BOOL _SH_PARAM_FILE::UseModelFunction() const
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool
	ShParamUseModelFunction(SH_PARAM_FILE *a)
	{
		// A one-byte flag at offset 345; any nonzero byte reads as true. The flag at 344 is read
		// by ShParamMakeResearchCards.
		return *((byte*)a + 345) != 0;
	}

	// BOOL _SH_PARAM_FILE::KtVisibilityAngle() const
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool
	ShParamKtVisibilityAngle(SH_PARAM_FILE *a)
	{
		// This is true only when both tests pass: xiw must return false for the item at offset
		// 576, and the int at 580 must be greater than 0. For example, an int of 0 or less gives
		// false whatever xiw returns.
		return !xiw((NativeStrings.ItemPointer*)((byte*)a + 576)) && *(int*)((byte*)a + 580) > 0;
	}

	// BOOL _SH_PARAM_FILE::KeepVisibleMarksAlways() const
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool
	ShParamKeepVisibleMarksAlways(SH_PARAM_FILE *a)
	{
		// A one-byte flag at offset 650. Its neighbours at 649 and 651 belong to the
		// marker-correction and data-part getters.
		return *((byte*)a + 650) != 0;
	}

	// BOOL _SH_PARAM_FILE::KeepVisibleDataPartAlways() const
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool
	ShParamKeepVisibleDataPartAlways(SH_PARAM_FILE *a)
	{
		// A one-byte flag at offset 651; any nonzero value counts as true.
		return *((byte*)a + 651) != 0;
	}

	// BOOL _SH_PARAM_FILE::MakeResearchCards() const
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool
	ShParamMakeResearchCards(SH_PARAM_FILE *a)
	{
		// A one-byte flag at offset 344, next to the model-function flag at 345.
		return *((byte*)a + 344) != 0;
	}

	// UINT _SH_PARAM_FILE::GetSystemType() const
	internal static unsafe int
	ShParamGetSystemType(SH_PARAM_FILE *a)
	{
		// The int at offset 528 is returned unchanged; no range is checked here.
		return *(int*)((byte*)a + 528);
	}

	// double _SH_PARAM_FILE::GetMagneticDeclination() const
	internal static unsafe double
	ShParamGetMagneticDeclination(SH_PARAM_FILE *a)
	{
		// An 8-byte double at offset 536, returned as stored.
		return *(double*)((byte*)a + 536);
	}

	// UINT _SH_PARAM_FILE::GetMapUseMode() const
	internal static unsafe int
	ShParamGetMapUseMode(SH_PARAM_FILE *a)
	{
		// The int at offset 256, returned unchanged.
		return *(int*)((byte*)a + 256);
	}

	// MARKS_CORRECTION _SH_PARAM_FILE::GetMarksCorrectionAlgorithm() const
	internal static unsafe MARKS_CORRECTION
	ShParamGetMarksCorrectionAlgorithm(SH_PARAM_FILE *a)
	{
		// The int at offset 560 is cast to MARKS_CORRECTION, so a stored value outside the enum's
		// named members still comes back as that enum type.
		return (MARKS_CORRECTION)(*(int*)((byte*)a + 560));
	}

	// BOOL _SH_PARAM_FILE::UseMarkerCorrection() const
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool
	ShParamUseMarkerCorrection(SH_PARAM_FILE *a)
	{
		// A one-byte flag at offset 649; any nonzero value counts as true.
		return *((byte*)a + 649) != 0;
	}
	#endregion

	#region Others
	// BOOL operator==(TCHAR *str1, const CString &str2)
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool
	AreStringsEqual(NativeStrings.AnsiString *str1, NativeStrings.AnsiString *str2)
	{
		// xip gives the character data of str2, and xsp compares it with str1. Only a result of
		// exactly 0 counts as equal; any nonzero result gives false.
		return xsp(str1, xip((NativeStrings.NativeStringFieldPtr*)str2)) == 0;
	}
	#endregion

	#region std.vector_bool::vector_bool
	internal static unsafe Std.StdVector *
	VectorBoolCopyConstruct(Std.StdVector *a, Std.StdVector *_Other)
	{
		// The target storage is initialized before CopyConstructAli fills it from _Other.
		InitVector((Std.AliBuffer*)a);
		// a is returned, as a C++ copy constructor yields the object it built.
		CopyConstructAli((Std.AliBuffer*)a, (Std.AliBuffer*)_Other);
		return a;
	}

	internal static unsafe void
	VectorBoolDestruct(Std.StdVector *a)
	{
		// This releases the storage held by the vector. It does not free the StdVector header
		// itself.
		DestroyVector((Std.AliBuffer*)a);
	}
	#endregion

	#region TCurveInfo
	// CHANGE_ELEM* TCurveInfo::GetHeadPosition() const
	internal static unsafe CHANGE_ELEM *
	CurveInfoGetHeadPosition(ChangeList *a)
	{
		// The CHANGE_ELEM list is reinterpreted as CList2ElBs, and each TCurveInfo call forwards
		// to a shared list routine. Its result is cast back to CHANGE_ELEM, so the list's elements
		// must begin with the CList2ElBs layout.
		return (CHANGE_ELEM*)xpz((CList2ElBs*)a);
	}

	// CHANGE_ELEM* TCurveInfo::GetTailPosition() const
	internal static unsafe CHANGE_ELEM *
	CurveInfoGetTailPosition(ChangeList *a)
	{
		return (CHANGE_ELEM*)xqa((CList2ElBs*)a);
	}

	internal static unsafe CHANGE_ELEM *
	CurveInfoGetHead(ChangeList *a)
	{
		return (CHANGE_ELEM*)xom((CList2ElBs*)a);
	}

	internal static unsafe CHANGE_ELEM *
	CurveInfoGetTail(ChangeList *a)
	{
		return (CHANGE_ELEM*)xon((CList2ElBs*)a);
	}

	/// <summary>
	/// This overload forwards c to xom unchanged; the wrapper itself does not check its range.
	/// </summary>
	internal static unsafe CHANGE_ELEM *
	CurveInfoGetHead(ChangeList *a, uint c)
	{
		return (CHANGE_ELEM*)xom((CList2ElBs*)a, c);
	}

	/// <summary>
	/// c is passed to xon unchanged, as in the head overload.
	/// </summary>
	internal static unsafe CHANGE_ELEM *
	CurveInfoGetTail(ChangeList *a, uint c)
	{
		return (CHANGE_ELEM*)xon((CList2ElBs*)a, c);
	}

	// CHANGE_ELEM* TCurveInfo::GetPrev(CHANGE_ELEM* &rPosition) const
	internal static unsafe CHANGE_ELEM *
	CurveInfoGetPrev(ChangeList *a, CHANGE_ELEM *p)
	{
		// Both the list and the position element are cast to CList2ElBs before xqb is called.
		return (CHANGE_ELEM*)xqb((CList2ElBs*)a, (CList2ElBs*)p);
	}

	// CHANGE_ELEM* TCurveInfo::GetNext(CHANGE_ELEM* &rPosition) const
	internal static unsafe CHANGE_ELEM *
	CurveInfoGetNext(ChangeList *a, CHANGE_ELEM *e)
	{
		return (CHANGE_ELEM*)xqc((CList2ElBs*)a, (CList2ElBs*)e);
	}

	// CHANGE_ELEM* TCurveInfo::GetPrevEx(CHANGE_ELEM* &rPosition) const
	internal static unsafe CHANGE_ELEM *
	CurveInfoGetPrevEx(ChangeList *a, CHANGE_ELEM *e)
	{
		return (CHANGE_ELEM*)xqd((CList2ElBs*)a, (CList2ElBs*)e);
	}

	internal static unsafe CHANGE_ELEM *
	CurveInfoRemoveHeadEx(ChangeList *a)
	{
		// The Ex removal calls xqg, while RemoveHead calls xqe, so the two are not
		// interchangeable.
		return (CHANGE_ELEM*)xqg((CList2ElBs*)a);
	}

	// CHANGE_ELEM* TCurveInfo::RemoveHead()
	internal static unsafe CHANGE_ELEM *
	CurveInfoRemoveHead(ChangeList *a)
	{
		return (CHANGE_ELEM*)xqe((CList2ElBs*)a);
	}

	// CHANGE_ELEM* TCurveInfo::RemoveTail()
	internal static unsafe CHANGE_ELEM *
	CurveInfoRemoveTail(ChangeList *a)
	{
		return (CHANGE_ELEM*)xqf((CList2ElBs*)a);
	}

	// CHANGE_ELEM* TCurveInfo::RemoveTailEx(CHANGE_ELEM *&h)
	internal static unsafe CHANGE_ELEM *
	CurveInfoRemoveTailEx(ChangeList *a, CHANGE_ELEM *h)
	{
		// h is passed to xqh as the element to remove from the tail end.
		return (CHANGE_ELEM*)xqh((CList2ElBs*)a, (CList2ElBs*)h);
	}
	#endregion

	#region SeparationRecord
	//void SeparationRecord::setFlagSeparated(bool on)
	internal static unsafe void
	SeparationRecordSetFlagSeparated(BufferHeader *a, int on)
	{
		*(int*)((byte*)a + 20) = on;
	}

	// void SeparationRecord::Copy(const SeparationRecord& other)
	internal static unsafe void
	SeparationRecordCopy(BufferHeader *a, BufferHeader *other)
	{
		// qjl runs on the target before anything is copied. The flag at offset 20 is then copied
		// as a plain int.
		qjl(a);
		*(int*)((byte*)a + 20) = *(int*)((byte*)other + 20);
		// The vector contents are moved, not copied. After this call other's buffer, count and
		// capacity are zero, and a owns the buffer other had.
		SafeIntVectorCopy((DequeHeader*)a, (DequeHeader*)other);
	}
	#endregion

	#region SafeIntVector
	// void SafeIntVector::resize_capacity()
	internal static unsafe void
	SafeIntVectorResizeCapacity(DequeHeader *a)
	{
		int count = *(int*)((byte*)a + 8);
		int capacity = *(int*)((byte*)a + 12);
		int step = *(int*)((byte*)a + 16);
		// Count and capacity are each rounded up to whole multiples of step. With step 1024, the
		// value SafeIntVectorZero sets, a count of 1500 rounds to 2048 and a capacity of 1024
		// stays 1024. A count of 0 always gives 0. Step must be positive.
		int newCapacity = count != 0 ? ((count - 1 > 0 ? count - 1 : 0) / step + 1) * step : 0;
		int oldCapacity = capacity != 0 ? ((capacity - 1 > 0 ? capacity - 1 : 0) / step + 1) * step : 0;
		// Nothing changes when both rounded sizes match and the count still fits. A capacity of
		// 2048 with a count of 100 does not match (1024 against 2048), so the buffer shrinks as
		// well as grows.
		if (newCapacity == oldCapacity && count <= capacity)
			return;
		if (newCapacity != 0)
		{
			void* data;
			// realloc keeps the existing elements when a buffer already exists; otherwise malloc
			// starts a new one. Each slot is 4 bytes, so newCapacity 2048 asks for 8192 bytes.
			if (*(int*)((byte*)a + 4) != 0)
				data = realloc(*(int*)((byte*)a + 4), (uint)(newCapacity * 4));
			else
				data = malloc((uint)(newCapacity * 4));
			*(int*)((byte*)a + 4) = (int)data;
			*(int*)((byte*)a + 12) = newCapacity;
		}
		else
		{
			// A count of zero frees the buffer and clears the pointer and capacity, so an empty
			// vector holds no allocation.
			free(*(int*)((byte*)a + 4));
			*(int*)((byte*)a + 4) = 0;
			*(int*)((byte*)a + 12) = 0;
		}
	}

	// SafeIntVector& SafeIntVector::operator=(const SafeIntVector &src)
	internal static unsafe DequeHeader *
	SafeIntVectorAssign(DequeHeader *a, DequeHeader *src)
	{
		// Clearing first sets the count to 0 and frees a's old buffer, so none of a's old slots
		// survive.
		SafeIntVectorClear(a);
		int count = SafeIntVectorSize(src);
		qkr(a, count, 0);
		for (int i = 0; i < count; i++)
			*qkj(a, i) = *qkj(src, i);
		return a;
	}

	// void SafeIntVector::zero()
	internal static unsafe void
	SafeIntVectorZero(DequeHeader *a)
	{
		*(int*)((byte*)a + 8) = 0;
		*(int*)((byte*)a + 12) = 0;
		*(int*)((byte*)a + 4) = 0;
		*(int*)((byte*)a + 16) = 1024;
	}

	// int SafeIntVector::size() const
	internal static unsafe int
	SafeIntVectorSize(DequeHeader *a)
	{
		// The count at offset 8 is the number of elements in use, not the capacity at offset 12.
		return *(int*)((byte*)a + 8);
	}

	internal static unsafe int
	SafeIntVectorAppend(DequeHeader *a, MAP_BASE *what)
	{
		qkf(a, -1, what);
		// The count is read after qkf returns, and one is subtracted. If the vector holds 3
		// elements after the call, the result is 2.
		return *(int*)((byte*)a + 8) - 1;
	}

	internal static unsafe int
	SafeIntVectorPrepend(DequeHeader *a, MAP_BASE *what)
	{
		qkg(a, 0, what);
		// The result is always 0, whatever qkg did with the vector.
		return 0;
	}

	// void SafeIntVector::clear()
	internal static unsafe void
	SafeIntVectorClear(DequeHeader *a)
	{
		*(int*)((byte*)a + 8) = 0;
		// Setting the count to 0 before resizing makes the rounded size 0, so
		// SafeIntVectorResizeCapacity frees the buffer.
		SafeIntVectorResizeCapacity(a);
	}

	// MAP_BASE **SafeIntVector::operator[](int ind)
	internal static unsafe MAP_BASE **
	SafeIntVectorAt(DequeHeader *a, int ind)
	{
		return qkj(a, ind);
	}

	// MAP_BASE **SafeIntVector::p_array()
	internal static unsafe MAP_BASE **
	SafeIntVectorData(DequeHeader *a)
	{
		// The raw buffer pointer is read from offset 4. It is null when the vector holds no
		// allocation, and it can move after any step that reallocates.
		return (MAP_BASE**)*(int*)((byte*)a + 4);
	}

	// void SafeIntVector::fill_with_zeropointers()
	internal static unsafe void
	SafeIntVectorFillWithZeroPointers(DequeHeader *a)
	{
		MAP_BASE** data = SafeIntVectorData(a);
		// An empty vector has no buffer, so the null check skips memset. Only count slots are
		// zeroed (4 bytes each); spare capacity beyond the count is left as it is.
		if (data != null)
			memset(data, 0, (uint)(*(int*)((byte*)a + 8) * 4));
	}

	// void SafeIntVector::make_null_copy(const SafeIntVector &src_arr)
	internal static unsafe void
	SafeIntVectorMakeNullCopy(DequeHeader *a, DequeHeader *src_arr)
	{
		// The source is only asked for its size; none of its elements are read.
		SafeIntVectorClear(a);
		qkr(a, SafeIntVectorSize(src_arr), 0);
		// The target is sized to the source count and each slot is then set to null.
		int count = SafeIntVectorSize(src_arr);
		for (int i = 0; i < count; i++)
			*qkj(a, i) = null;
	}

	// void SafeIntVector::cpyc_array(MAP_BASE **const &src_array, int num_elems)
	internal static unsafe void
	SafeIntVectorCopyArray(DequeHeader *a, MAP_BASE **src_array, int num_elems)
	{
		// memcpy writes to the pointer qkr returns, copying num_elems * 4 bytes, one pointer per 4
		// bytes. num_elems must not be negative.
		memcpy((void*)qkr(a, num_elems, 0), src_array, (uint)(num_elems * 4));
	}

	// void SafeIntVector::Copy(const SafeIntVector &other)
	internal static unsafe void
	SafeIntVectorCopy(DequeHeader *a, DequeHeader *other)
	{
		// Clearing releases a's own buffer before it takes over other's pointer, count and
		// capacity. The step at offset 16 is not copied, so a keeps its own growth step.
		SafeIntVectorClear(a);
		*(int*)((byte*)a + 4) = *(int*)((byte*)other + 4);
		*(int*)((byte*)a + 8) = *(int*)((byte*)other + 8);
		*(int*)((byte*)a + 12) = *(int*)((byte*)other + 12);
		*(int*)((byte*)other + 4) = 0;
		*(int*)((byte*)other + 8) = 0;
		*(int*)((byte*)other + 12) = 0;
	}

	// SafeIntVector::Iter *SafeIntVector::GetHeadPosition(SafeIntVector::Iter *__stdretval)
	internal static unsafe DequeHeader.Iter *
	SafeIntVectorGetHeadPosition(DequeHeader *a, DequeHeader.Iter *__stdretval)
	{
		// The head iterator starts at index 0, which on an empty vector equals the tail position.
		InitElementIterator(__stdretval, a, 0);
		return __stdretval;
	}

	// SafeIntVector::Iter *SafeIntVector::GetTailPosition(SafeIntVector::Iter *__stdretval)
	internal static unsafe DequeHeader.Iter *
	SafeIntVectorGetTailPosition(DequeHeader *a, DequeHeader.Iter *__stdretval)
	{
		// The tail iterator is set to index size, one past the last element. A loop stops when it
		// reaches that index.
		InitElementIterator(__stdretval, a, SafeIntVectorSize(a));
		return __stdretval;
	}
	#endregion

	#region P_LIST
	// P_LIST* P_LIST::GetHeadPosition() const
	internal static unsafe P_LIST *
	PListGetHeadPosition(PListContainer *a)
	{
		// The P_LIST wrappers follow the same pattern as the TCurveInfo ones. Each one casts the
		// container to CList2ElBs and the result back to P_LIST.
		return (P_LIST*)xpz((CList2ElBs*)a);
	}

	// P_LIST* P_LIST::GetTailPosition() const
	internal static unsafe P_LIST *
	PListGetTailPosition(PListContainer *a)
	{
		return (P_LIST*)xqa((CList2ElBs*)a);
	}

	internal static unsafe P_LIST *
	PListGetHead(PListContainer *a)
	{
		return (P_LIST*)xom((CList2ElBs*)a);
	}

	internal static unsafe P_LIST *
	PListGetTail(PListContainer *a)
	{
		return (P_LIST*)xon((CList2ElBs*)a);
	}

	internal static unsafe P_LIST *
	PListGetHead(PListContainer *a, uint c)
	{
		// c is passed to xom unchanged.
		return (P_LIST*)xom((CList2ElBs*)a, c);
	}

	internal static unsafe P_LIST *
	PListGetTail(PListContainer *a, uint c)
	{
		return (P_LIST*)xon((CList2ElBs*)a, c);
	}

	// P_LIST* P_LIST::GetPrev(P_LIST* &rPosition) const
	internal static unsafe P_LIST *
	PListGetPrev(PListContainer *a, P_LIST *p)
	{
		// Both the container and the position element are cast to CList2ElBs for xqb.
		return (P_LIST*)xqb((CList2ElBs*)a, (CList2ElBs*)p);
	}

	// P_LIST* P_LIST::GetNext(P_LIST* &rPosition) const
	internal static unsafe P_LIST *
	PListGetNext(PListContainer *a, P_LIST *e)
	{
		return (P_LIST*)xqc((CList2ElBs*)a, (CList2ElBs*)e);
	}

	// P_LIST* P_LIST::GetPrevEx(P_LIST* &rPosition) const
	internal static unsafe P_LIST *
	PListGetPrevEx(PListContainer *a, P_LIST *e)
	{
		return (P_LIST*)xqd((CList2ElBs*)a, (CList2ElBs*)e);
	}

	internal static unsafe P_LIST *
	PListRemoveHeadEx(PListContainer *a)
	{
		// The Ex removal calls xqg, and PListRemoveHead calls xqe.
		return (P_LIST*)xqg((CList2ElBs*)a);
	}

	// P_LIST* P_LIST::RemoveHead()
	internal static unsafe P_LIST *
	PListRemoveHead(PListContainer *a)
	{
		return (P_LIST*)xqe((CList2ElBs*)a);
	}

	// P_LIST* P_LIST::RemoveTail()
	internal static unsafe P_LIST *
	PListRemoveTail(PListContainer *a)
	{
		return (P_LIST*)xqf((CList2ElBs*)a);
	}

	// P_LIST* P_LIST::RemoveTailEx(P_LIST *&h)
	internal static unsafe P_LIST *
	PListRemoveTailEx(PListContainer *a, P_LIST *h)
	{
		// h is passed to xqh as the element for the tail-end removal.
		return (P_LIST*)xqh((CList2ElBs*)a, (CList2ElBs*)h);
	}
	#endregion

	#region P_COMPLEX_LIST
	internal static unsafe P_LIST *
	ComplexListGetHeadPosition(ListSet *a)
	{
		// Every P_COMPLEX_LIST wrapper works on the CList2Base embedded 4 bytes into ListSet, the
		// same offset ListProxyDestruct uses.
		return (P_LIST*)xrq((CList2Base*)((byte*)a + 4));
	}

	internal static unsafe P_LIST *
	ComplexListGetTailPosition(ListSet *a)
	{
		return (P_LIST*)xoq((CList2Base*)((byte*)a + 4));
	}

	internal static unsafe P_LIST *
	ComplexListGetHead(ListSet *a)
	{
		return (P_LIST*)xor((CList2Base*)((byte*)a + 4));
	}

	internal static unsafe P_LIST *
	ComplexListGetTail(ListSet *a, uint c)
	{
		// c is forwarded to xrr unchanged.
		return (P_LIST*)xrr((CList2Base*)((byte*)a + 4), c);
	}

	internal static unsafe P_LIST *
	ComplexListGetNext(ListSet *a, uint c)
	{
		return (P_LIST*)xrs((CList2Base*)((byte*)a + 4), c);
	}

	internal static unsafe P_LIST *
	ComplexListGetPrev(ListSet *a, P_LIST *where, P_LIST *what)
	{
		// where and what are both passed to xrt; ComplexListRemove calls the same routine with
		// where set to null.
		return (P_LIST*)xrt((CList2Base*)((byte*)a + 4), (CList2ElBs*)where, (CList2ElBs*)what);
	}

	internal static unsafe P_LIST *
	ComplexListRemoveAt(ListSet *a, P_LIST *where, P_LIST *what)
	{
		return (P_LIST*)xru((CList2Base*)((byte*)a + 4), (CList2ElBs*)where, (CList2ElBs*)what);
	}

	internal static unsafe ListSet*
	ComplexListRemove(ListSet *a, P_LIST *e)
	{
		// where is passed as null and xrt's result is dropped. The list itself is returned so
		// calls can follow one another.
		xrt((CList2Base*)((byte*)a + 4), null, (CList2ElBs*)e);
		return a;
	}

	// P_LIST* P_COMPLEX_LIST::Locate(P_LIST *what)
	internal static unsafe P_LIST *
	ComplexListLocate(ListSet *a, P_LIST *what)
	{
		// Each Locate variant forwards to its own routine (xrv, xrw, xry), so their results may
		// differ for the same element.
		return (P_LIST*)xrv((CList2Base*)((byte*)a + 4), (CList2ElBs*)what);
	}

	// P_LIST* P_COMPLEX_LIST::LocateEx(P_LIST *what)
	internal static unsafe P_LIST *
	ComplexListLocateEx(ListSet *a, P_LIST *what)
	{
		return (P_LIST*)xrw((CList2Base*)((byte*)a + 4), (CList2ElBs*)what);
	}

	// P_LIST* P_COMPLEX_LIST::locate(P_LIST *what)
	internal static unsafe P_LIST *
	ComplexListLocateInternal(ListSet *a, P_LIST *what)
	{
		return (P_LIST*)xry((CList2Base*)((byte*)a + 4), (CList2ElBs*)what);
	}

	// void P_COMPLEX_LIST::move_head_tail()
	internal static unsafe void
	ComplexListMoveHeadTail(ListSet *a)
	{
		// The list at offset 4 is handed to xrx; no element pointer is passed.
		xrx((CList2Base*)((byte*)a + 4));
	}

	// void P_COMPLEX_LIST::move_tail_head()
	internal static unsafe void
	ComplexListMoveTailHead(ListSet *a)
	{
		xrz((CList2Base*)((byte*)a + 4));
	}
	#endregion
	#region P_COMPLEX_LISTItr
	// P_COMPLEX_LIST::Iter *P_COMPLEX_LIST::GetHeadPosition(P_COMPLEX_LIST::Iter *__stdretval)
	internal static unsafe ListSet.Iter *
	ComplexListGetHeadIterator(ListSet *a, ListSet.Iter *__stdretval)
	{
		// The head iterator starts from the element ComplexListGetTailPosition returns, and the
		// forward tail iterator starts from null.
		InitListIterator(__stdretval, ComplexListGetTailPosition(a));
		return __stdretval;
	}

	// P_COMPLEX_LIST::Iter *P_COMPLEX_LIST::GetTailPosition(P_COMPLEX_LIST::Iter *__stdretval)
	internal static unsafe ListSet.Iter *
	ComplexListGetTailIterator(ListSet *a, ListSet.Iter *__stdretval)
	{
		// A null position stands for the end, so iteration from the head stops when it reaches
		// null.
		InitListIterator(__stdretval, null);
		return __stdretval;
	}

	// P_COMPLEX_LIST::RIter *P_COMPLEX_LIST::GetHeadRPosition(P_COMPLEX_LIST::RIter *__stdretval)
	internal static unsafe ListSet.RIter *
	ComplexListGetHeadReverseIterator(ListSet *a, ListSet.RIter *__stdretval)
	{
		// The reverse head iterator starts from ComplexListGetHead's element, and its end is also
		// marked by null.
		InitListReverseIterator(__stdretval, ComplexListGetHead(a));
		return __stdretval;
	}

	// P_COMPLEX_LIST::RIter *P_COMPLEX_LIST::GetTailRPosition(P_COMPLEX_LIST::RIter *__stdretval)
	internal static unsafe ListSet.RIter *
	ComplexListGetTailReverseIterator(ListSet *a, ListSet.RIter *__stdretval)
	{
		// A null position marks the end of reverse iteration, as in the forward case.
		InitListReverseIterator(__stdretval, null);
		return __stdretval;
	}
	#endregion

	#region StdMap
	internal static unsafe Std.StdMap *
	StdMapCopyConstruct(Std.StdMap *a, Std.StdMap *_Other)
	{
		// The storage is initialized before CopyConstructBkp copies _Other into it.
		InitVectorStorage((Std.BkpBuffer*)a);
		CopyConstructBkp((Std.BkpBuffer*)a, (Std.BkpBuffer*)_Other);
		return a;
	}
	#endregion

	#region CKeyElem
	// BOOL CKeyElem::isModified(unsigned int key)
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool
	KeyElemIsModified(DbStructMap *a, uint key)
	{
		// The key array sits at byte offset 24. CSortedKey's AddKey also works on the array at
		// that offset.
		AwpArray* keys = (AwpArray*)((byte*)a + 24);
		// True only when exactly one key is stored and it equals key. For example, keys {5} with
		// key 5 gives true, while keys {5, 7} gives false. The stored value is read as an int and
		// compared with key cast to int.
		return GetUintCount(keys) == 1 && *(int*)GetUintAt(keys, 0) == (int)key;
	}
	#endregion

	#region T_KEY_PTR
	// void *T_KEY_PTR::operator[](unsigned int key_type) const
	internal static unsafe void*
	KeyPtrAt(DB_STRUCT_ITEM *el, uint key_type)
	{
		// The element is reinterpreted as KEY_ELEM, and key_type is passed to xqw unchanged.
		return xqw((KEY_ELEM*)el, key_type);
	}
	#endregion

	#region CSortedKey
	// BOOL CSortedKey::AddKey(T_KEY_ARRAY *t_key_arr, BOOL unique)
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool
	SortedKeyAddKey(DbStructMap *a, T_KEY_ARRAY *t_key_arr, [MarshalAs(UnmanagedType.U1)] bool unique)
	{
		// unique is passed straight to nqp together with the key array at offset 24.
		return nqp((T_DWORD_ARR*)((byte*)a + 24), t_key_arr, unique);
	}

	// int CSortedKey::LocateHalfIndex(T_KEY_ARRAY *t_key_arr)
	internal static unsafe int
	SortedKeyLocateHalfIndex(DbStructMap *a, T_KEY_ARRAY *t_key_arr)
	{
		// AddKey is always called with unique true. When it returns true the position comes from
		// qmq(a, t_key_arr, 1, 0); when it returns false it comes from qmr.
		if (SortedKeyAddKey(a, t_key_arr, true))
			return qmq(a, t_key_arr, 1, 0);
		return qmr(a, t_key_arr);
	}

	// DB_STRUCT_ITEM *CSortedKey::GetPelem(T_KEY_ARRAY *t_key_arr, int *index)
	internal static unsafe DB_STRUCT_ITEM *
	SortedKeyGetPelem(DbStructMap *a, T_KEY_ARRAY *t_key_arr, int *index)
	{
		// The position is found once and used both for the output index and for the element
		// lookup, so the two always agree.
		int position = SortedKeyLocateHalfIndex(a, t_key_arr);
		// index may be null; in that case the position is only used for the lookup.
		if (index != null)
			*index = position;
		return qno((DbStructCollection*)a, position);
	}

	// DB_STRUCT_ITEM *CSortedKey::ModPelem(T_KEY_ARRAY *t_key_arr, int *index)
	internal static unsafe DB_STRUCT_ITEM *
	SortedKeyModPelem(DbStructMap *a, T_KEY_ARRAY *t_key_arr, int *index)
	{
		// This skips AddKey and always takes the position from qmq, the path LocateHalfIndex takes
		// when AddKey succeeds.
		int position = qmq(a, t_key_arr, 1, 0);
		if (index != null)
			*index = position;
		return qno((DbStructCollection*)a, position);
	}

	// DB_STRUCT_ITEM *CSortedKey::GetPelemEx(T_KEY_ARRAY *t_key_arr, int *index)
	internal static unsafe DB_STRUCT_ITEM *
	SortedKeyGetPelemEx(DbStructMap *a, T_KEY_ARRAY *t_key_arr, int *index)
	{
		// This always uses qmr, the path LocateHalfIndex takes when AddKey returns false.
		int position = qmr(a, t_key_arr);
		if (index != null)
			*index = position;
		return qno((DbStructCollection*)a, position);
	}
	#endregion

	#region CSortedKey_Itr
	// void CSortedKey::Iter::Copy(Iter &src)
	internal static unsafe void
	SortedKeyIterCopy(DbStructMap *a, DbStructMap *src)
	{
		// qnl runs on the target first. Each of src's pointers is then appended in order, so both
		// iterators refer to the same items without copying them.
		qnl((DbStructCollection*)a);
		int count = SafeIntPtrVectorSize((DbItemArray*)src);
		for (int i = 0; i < count; i++)
			SafeIntPtrVectorAppend((DbItemArray*)a, *SafeIntPtrVectorAt((DbItemArray*)src, i));
	}
	#endregion

	#region SortedPtrList
	// void SortedPtrList::setFlagModified(BOOL on)
	internal static unsafe void
	SortedPtrListSetFlagModified(DbStructCollection *a, int on)
	{
		*(int*)((byte*)a + 20) = on;
	}

	// void SortedPtrList::Copy(const SortedPtrList &other)
	internal static unsafe void
	SortedPtrListCopy(DbStructCollection *a, DbStructCollection *other)
	{
		// qnl runs on the target first. The modified flag at offset 20 is then copied as a plain
		// int.
		qnl(a);
		*(int*)((byte*)a + 20) = *(int*)((byte*)other + 20);
		// The pointer vector is moved, not copied. After this call other is empty and a owns its
		// buffer.
		SafeIntPtrVectorCopy((DbItemArray*)a, (DbItemArray*)other);
	}
	#endregion

	#region SafeIntPtrVector
	// void SafeIntPtrVector::resize_capacity()
	internal static unsafe void
	SafeIntPtrVectorResizeCapacity(DbItemArray *a)
	{
		int count = *(int*)((byte*)a + 8);
		int capacity = *(int*)((byte*)a + 12);
		int step = *(int*)((byte*)a + 16);
		// This uses the same rounding as SafeIntVectorResizeCapacity. With step 100, the value
		// SafeIntPtrVectorZero sets, a count of 250 gives ((249 / 100) + 1) * 100 = 300.
		int newCapacity = count != 0 ? ((count - 1 > 0 ? count - 1 : 0) / step + 1) * step : 0;
		int oldCapacity = capacity != 0 ? ((capacity - 1 > 0 ? capacity - 1 : 0) / step + 1) * step : 0;
		// No reallocation happens when the rounded sizes match and the count fits within the
		// capacity.
		if (newCapacity == oldCapacity && count <= capacity)
			return;
		if (newCapacity != 0)
		{
			void* data;
			// An existing buffer is grown or shrunk with realloc, which keeps its contents;
			// otherwise malloc allocates a new one of newCapacity * 4 bytes.
			if (*(int*)((byte*)a + 4) != 0)
				data = realloc(*(int*)((byte*)a + 4), (uint)(newCapacity * 4));
			else
				data = malloc((uint)(newCapacity * 4));
			*(int*)((byte*)a + 4) = (int)data;
			*(int*)((byte*)a + 12) = newCapacity;
		}
		else
		{
			// A rounded size of 0 frees the buffer and clears both the pointer and the capacity.
			free(*(int*)((byte*)a + 4));
			*(int*)((byte*)a + 4) = 0;
			*(int*)((byte*)a + 12) = 0;
		}
	}

	// SafeIntPtrVector& SafeIntPtrVector::operator=(const SafeIntPtrVector &src)
	internal static unsafe DbItemArray *
	SafeIntPtrVectorAssign(DbItemArray *a, DbItemArray *src)
	{
		SafeIntPtrVectorClear(a);
		int count = SafeIntPtrVectorSize(src);
		// After clearing, a is sized through qor(a, count, 0). The loop then copies each pointer
		// slot by index; the DB_STRUCT_ITEM objects are shared, not duplicated.
		qor(a, count, 0);
		for (int i = 0; i < count; i++)
			*qoj(a, i) = *qoj(src, i);
		return a;
	}

	// void SafeIntPtrVector::zero()
	internal static unsafe void
	SafeIntPtrVectorZero(DbItemArray *a)
	{
		*(int*)((byte*)a + 8) = 0;
		*(int*)((byte*)a + 12) = 0;
		*(int*)((byte*)a + 4) = 0;
		*(int*)((byte*)a + 16) = 100;
	}

	// int SafeIntPtrVector::size() const
	internal static unsafe int
	SafeIntPtrVectorSize(DbItemArray *a)
	{
		// The in-use count at offset 8 is returned, not the capacity.
		return *(int*)((byte*)a + 8);
	}

	internal static unsafe int
	SafeIntPtrVectorAppend(DbItemArray *a, DB_STRUCT_ITEM *what)
	{
		qof(a, -1, what);
		// The count is read after qof, minus one; a vector left holding 4 elements returns 3.
		return *(int*)((byte*)a + 8) - 1;
	}

	internal static unsafe int
	SafeIntPtrVectorPrepend(DbItemArray *a, DB_STRUCT_ITEM *what)
	{
		qog(a, 0, what);
		// The result is always 0.
		return 0;
	}

	// void SafeIntPtrVector::clear()
	internal static unsafe void
	SafeIntPtrVectorClear(DbItemArray *a)
	{
		*(int*)((byte*)a + 8) = 0;
		// Setting the count to 0 makes the rounded size 0, so the resize step frees the buffer.
		SafeIntPtrVectorResizeCapacity(a);
	}

	// DB_STRUCT_ITEM **SafeIntPtrVector::operator[](int ind)
	internal static unsafe DB_STRUCT_ITEM **
	SafeIntPtrVectorAt(DbItemArray *a, int ind)
	{
		return qoj(a, ind);
	}

	// DB_STRUCT_ITEM **SafeIntPtrVector::p_array()
	internal static unsafe DB_STRUCT_ITEM **
	SafeIntPtrVectorData(DbItemArray *a)
	{
		// This may be null for a vector with no allocation, and it can move after any
		// reallocation.
		return (DB_STRUCT_ITEM**)*(int*)((byte*)a + 4);
	}

	// void SafeIntPtrVector::fill_with_zeropointers()
	internal static unsafe void
	SafeIntPtrVectorFillWithZeroPointers(DbItemArray *a)
	{
		DB_STRUCT_ITEM** data = SafeIntPtrVectorData(a);
		// The null check skips an empty vector. Only count slots are zeroed, 4 bytes each.
		if (data != null)
			memset(data, 0, (uint)(*(int*)((byte*)a + 8) * 4));
	}

	// void SafeIntPtrVector::make_null_copy(const SafeIntPtrVector &src_arr)
	internal static unsafe void
	SafeIntPtrVectorMakeNullCopy(DbItemArray *a, DbItemArray *src_arr)
	{
		// src_arr is only asked for its size; its pointers are never read.
		SafeIntPtrVectorClear(a);
		qor(a, SafeIntPtrVectorSize(src_arr), 0);
		// The slots are sized to the source count and every pointer is set to null.
		int count = SafeIntPtrVectorSize(src_arr);
		for (int i = 0; i < count; i++)
			*qoj(a, i) = null;
	}

	// void SafeIntPtrVector::cpyc_array(DB_STRUCT_ITEM **const &src_array, int num_elems)
	internal static unsafe void
	SafeIntPtrVectorCopyArray(DbItemArray *a, DB_STRUCT_ITEM **src_array, int num_elems)
	{
		// num_elems * 4 bytes are copied into the pointer returned by qor; num_elems must not be
		// negative.
		memcpy((void*)qor(a, num_elems, 0), src_array, (uint)(num_elems * 4));
	}

	// void SafeIntPtrVector::Copy(const SafeIntPtrVector &other)
	internal static unsafe void
	SafeIntPtrVectorCopy(DbItemArray *a, DbItemArray *other)
	{
		// a's old buffer is released before it takes over other's pointer, count and capacity.
		// other is left empty, and a keeps its own step at offset 16.
		SafeIntPtrVectorClear(a);
		*(int*)((byte*)a + 4) = *(int*)((byte*)other + 4);
		*(int*)((byte*)a + 8) = *(int*)((byte*)other + 8);
		*(int*)((byte*)a + 12) = *(int*)((byte*)other + 12);
		*(int*)((byte*)other + 4) = 0;
		*(int*)((byte*)other + 8) = 0;
		*(int*)((byte*)other + 12) = 0;
	}

	// SafeIntPtrVector::Iter *SafeIntPtrVector::GetHeadPosition(SafeIntPtrVector::Iter *__stdretval)
	internal static unsafe DbItemArray.Iter *
	SafeIntPtrVectorGetHeadPosition(DbItemArray *a, DbItemArray.Iter *__stdretval)
	{
		// The head iterator starts at index 0.
		InitIndexIterator(__stdretval, a, 0);
		return __stdretval;
	}

	// SafeIntPtrVector::Iter *SafeIntPtrVector::GetTailPosition(SafeIntPtrVector::Iter *__stdretval)
	internal static unsafe DbItemArray.Iter *
	SafeIntPtrVectorGetTailPosition(DbItemArray *a, DbItemArray.Iter *__stdretval)
	{
		// The tail iterator is set to index size, one past the last pointer.
		InitIndexIterator(__stdretval, a, SafeIntPtrVectorSize(a));
		return __stdretval;
	}
	#endregion

	#region MAP_COLOR
	internal static unsafe SearchTreeHeader*
	SearchTreeHeaderInit(SearchTreeHeader *a)
	{
		// The core slot at the start of the header is initialized first, then the index slot 8
		// bytes in. The header is returned, as a constructor yields its object.
		InitSearchTreeCore((srutil.BckSlot*)a);
		InitSearchTreeIndex((srutil.BclSlot*)((byte*)a + 8));
		return a;
	}
	#endregion

	#region T_AnswerList
	// tDB_AnswerElem* T_AnswerList::GetHeadPosition() const
	internal static unsafe tDB_AnswerElem*
	AnswerListGetHeadPosition(AnswerList *a)
	{
		// The answer-list wrappers cast the list to CList2ElBs and each result to tDB_AnswerElem,
		// forwarding to the same routines as the other typed lists.
		return (tDB_AnswerElem*)xpz((CList2ElBs*)a);
	}

	// tDB_AnswerElem* T_AnswerList::GetTailPosition() const
	internal static unsafe tDB_AnswerElem*
	AnswerListGetTailPosition(AnswerList *a)
	{
		return (tDB_AnswerElem*)xqa((CList2ElBs*)a);
	}

	// tDB_AnswerElem* T_AnswerList::GetHead() const
	internal static unsafe tDB_AnswerElem*
	AnswerListGetHead(AnswerList *a)
	{
		return (tDB_AnswerElem*)xom((CList2ElBs*)a);
	}

	// tDB_AnswerElem* T_AnswerList::GetTail() const
	internal static unsafe tDB_AnswerElem*
	AnswerListGetTail(AnswerList *a)
	{
		return (tDB_AnswerElem*)xon((CList2ElBs*)a);
	}

	internal static unsafe tDB_AnswerElem*
	AnswerListGetHead(AnswerList *a, uint c)
	{
		// c is forwarded to xom unchanged.
		return (tDB_AnswerElem*)xom((CList2ElBs*)a, c);
	}

	internal static unsafe tDB_AnswerElem*
	AnswerListGetTail(AnswerList *a, uint c)
	{
		return (tDB_AnswerElem*)xon((CList2ElBs*)a, c);
	}

	// tDB_AnswerElem* T_AnswerList::GetPrev(tDB_AnswerElem* &rPosition) const
	internal static unsafe tDB_AnswerElem*
	AnswerListGetPrev(AnswerList *a, tDB_AnswerElem *p)
	{
		// Both the list and the position element are cast to CList2ElBs for xqb.
		return (tDB_AnswerElem*)xqb((CList2ElBs*)a, (CList2ElBs*)p);
	}

	// tDB_AnswerElem* T_AnswerList::GetNext(tDB_AnswerElem* &rPosition) const
	internal static unsafe tDB_AnswerElem*
	AnswerListGetNext(AnswerList *a, tDB_AnswerElem *e)
	{
		return (tDB_AnswerElem*)xqc((CList2ElBs*)a, (CList2ElBs*)e);
	}

	// tDB_AnswerElem* T_AnswerList::GetPrevEx(tDB_AnswerElem* &rPosition) const
	internal static unsafe tDB_AnswerElem*
	AnswerListGetPrevEx(AnswerList *a, tDB_AnswerElem *e)
	{
		return (tDB_AnswerElem*)xqd((CList2ElBs*)a, (CList2ElBs*)e);
	}

	internal static unsafe tDB_AnswerElem*
	AnswerListRemoveHeadEx(AnswerList *a)
	{
		// The Ex removal uses xqg, while AnswerListRemoveHead uses xqe.
		return (tDB_AnswerElem*)xqg((CList2ElBs*)a);
	}

	// tDB_AnswerElem* T_AnswerList::RemoveHead() throw(...)
	internal static unsafe tDB_AnswerElem*
	AnswerListRemoveHead(AnswerList *a)
	{
		return (tDB_AnswerElem*)xqe((CList2ElBs*)a);
	}

	// tDB_AnswerElem* T_AnswerList::RemoveTail() throw(...)
	internal static unsafe tDB_AnswerElem*
	AnswerListRemoveTail(AnswerList *a)
	{
		return (tDB_AnswerElem*)xqf((CList2ElBs*)a);
	}

	// tDB_AnswerElem* T_AnswerList::RemoveTailEx(tDB_AnswerElem *&h) throw(...)
	internal static unsafe tDB_AnswerElem*
	AnswerListRemoveTailEx(AnswerList *a, tDB_AnswerElem *h)
	{
		// h is passed to xqh for the tail-end removal.
		return (tDB_AnswerElem*)xqh((CList2ElBs*)a, (CList2ElBs*)h);
	}
	#endregion

	#region ListCore
	internal static unsafe Std.ListCore*
	ListCoreConstruct(Std.ListCore *a)
	{
		// The list storage is initialized in place and a is returned, as a constructor yields its
		// object.
		InitListStorage((Std.BkqBuffer*)a);
		return a;
	}

	internal static unsafe Std.ListCore *
	ListCoreCopyConstruct(Std.ListCore *a, Std.ListCore *_Other)
	{
		// The storage is initialized before CopyConstructBkq copies _Other into it.
		InitListStorage((Std.BkqBuffer*)a);
		CopyConstructBkq((Std.BkqBuffer*)a, (Std.BkqBuffer*)_Other);
		return a;
	}

	internal static unsafe void
	ListCoreDestruct(Std.ListCore *a)
	{
		// This releases the list's storage but not the ListCore header itself.
		DestroyListStorage((Std.BkqBuffer*)a);
	}
	#endregion

	#region SCH_ORDER_ELEM
	// void *SCH_ORDER_ELEM::operator[](unsigned int key_type) const
	internal static unsafe void*
	SchOrderElemAt(SCH_ORDER_ELEM *el, uint key_type)
	{
		// The element is reinterpreted as KEY_ELEM, the same lookup KeyPtrAt uses, and key_type is
		// passed to xqw unchanged.
		return xqw((KEY_ELEM*)el, key_type);
	}
	#endregion
}
